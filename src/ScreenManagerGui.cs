/*
 * Relays a GUI matrix to any ChangeGuiMatrix method on this GameObject, with no error if none
 * exists.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenManagerGui : MonoBehaviour
{
	public ScreenManagerGui ()
	{
	}

	public virtual void ChangeMatrix (Matrix4x4 theGuiMatrix)
	{
		SendMessage("ChangeGuiMatrix", theGuiMatrix, SendMessageOptions.DontRequireReceiver);
	}
}
