/*
 * Tilts the object 0.8 degrees about its local x axis for 0.1 seconds, then resets it to zero
 * rotation. Knock is meant to run as a coroutine after Start has cached the transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CameraKnocker : MonoBehaviour
{
    private Transform itsTransform;
    private Vector3 itsBaseEuler;
    private Vector3 itsKnockEuler;

    public CameraKnocker()
    {
    }

    public virtual void Start()
    {
        this.itsTransform = base.transform;
        this.itsBaseEuler = Vector3.zero;
        this.itsKnockEuler = new Vector3(0.8f, 0f, 0f);
    }

    public virtual IEnumerator Knock()
    {
        this.itsTransform.localEulerAngles = this.itsKnockEuler;
        yield return new WaitForSeconds(0.1f);
        this.itsTransform.localEulerAngles = this.itsBaseEuler;
        yield break;
    }

    public virtual void Main()
    {
    }
}
