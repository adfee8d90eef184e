/*
 * After a 0.7 second delay, raises the legacy particle emitter's rate to between 30 and 40
 * particles per second, once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AngelHaloController : MonoBehaviour
{
    public AngelHaloController()
    {
    }

    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(0.7f);
        base.particleEmitter.minEmission = 30f;
        base.particleEmitter.maxEmission = 40f;
        yield break;
    }

    public virtual void Main()
    {
    }
}
