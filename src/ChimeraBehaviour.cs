/*
 * After a 25 second delay, checks every 2 seconds how far the object is from the world origin.
 * Within 250 units it emits particles for one second, and within 170 it also plays its audio.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChimeraBehaviour : MonoBehaviour
{
    private Transform itsTransform;
    private ParticleEmitter itsEmitter;
    private AudioSource itsAudio;

    public ChimeraBehaviour()
    {
    }

    public virtual void Awake()
    {
        this.itsTransform = base.transform;
        this.itsEmitter = base.particleEmitter;
        this.itsAudio = base.audio;
    }

    public virtual IEnumerator Start()
    {
        float distance;
        distance = 0f;
        yield return new WaitForSeconds(25f);
        // Runs for the object's lifetime. For example, at distance 200 only the one-second
        // emission burst runs, with no sound.
        for (;;)
        {
            distance = this.itsTransform.position.magnitude;
            if (distance < 250f)
            {
                if (distance < 170f)
                {
                    this.itsAudio.Play();
                }
                StartCoroutine_Auto(this.EmitterAction());
            }
            yield return new WaitForSeconds(2f);
        }
    }

    private IEnumerator EmitterAction()
    {
        this.itsEmitter.emit = true;
        yield return new WaitForSeconds(1f);
        this.itsEmitter.emit = false;
        yield break;
    }

    public virtual void Main()
    {
    }
}
