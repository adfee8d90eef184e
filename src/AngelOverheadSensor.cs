/*
 * When anything enters this trigger, tells the GameMenuController on the parent object to start
 * running.
 */
using System;
using UnityEngine;

[Serializable]
public class AngelOverheadSensor : MonoBehaviour
{
    public AngelOverheadSensor()
    {
    }

    public virtual void OnTriggerEnter()
    {
        GameMenuController menu = (GameMenuController)this.transform.parent.GetComponent(typeof(GameMenuController));
        menu.StartRunning();
        return;
    }

    public virtual void Main()
    {
    }
}
