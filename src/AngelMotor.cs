/*
 * Moves a figure that descends, bobs and turns toward the player. It falls until just under 0.68,
 * then bobs between 0.68 and 0.72. After GoAway it rises at 1.5 units per second and destroys
 * itself above 2.5. Each FixedUpdate converts the player's position into local x/z, both to steer
 * and to serve GetPlayerDirection. The player lookup is cached in static fields shared by every
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AngelMotor : MonoBehaviour
{
    public AudioClip itsInSoundClip;
    public float itsInSoundVolume;
    public AudioClip itsOutSoundClip;
    public float itsOutSoundVolume;
    public static GameObject itsPlayer;
    public static Transform itsPlayerTransform;
    private Transform itsTransform;
    private Vector2 itsPlayerDirection;
    private float itsSpeedV;

    static AngelMotor()
    {
    }

    public AngelMotor()
    {
    }

    public virtual void Awake()
    {
        this.itsTransform = base.transform;
        // Initial direction of 100 units along -y, used until the first FixedUpdate replaces it.
        this.itsPlayerDirection = Vector2.up * -100f;
        this.itsSpeedV = -2.5f;
    }

    public virtual IEnumerator Start()
    {
        // Only the first instance looks the player up by tag; later ones reuse the static cache.
        // Unity's bool check on GameObject also repeats the search if the cached player was
        // destroyed.
        if (!AngelMotor.itsPlayer)
        {
            AngelMotor.itsPlayer = GameObject.FindWithTag("Player");
            AngelMotor.itsPlayerTransform = AngelMotor.itsPlayer.transform;
        }
        // Waits one frame before playing the entry sound.
        yield return null;

        base.audio.PlayOneShot(this.itsInSoundClip, this.itsInSoundVolume);
        yield break;
    }

    public virtual void FixedUpdate()
    {
        Vector3 localPosition;
        float rotationSpeed;
        localPosition = this.itsTransform.InverseTransformPoint(AngelMotor.itsPlayerTransform.position);
        this.itsPlayerDirection = new Vector2(localPosition.x, localPosition.z);
        rotationSpeed = 0f;
        // Near the ground it turns gently toward a nearby player. Higher up it spins fast whenever
        // the player is more than 30 degrees off local forward (+z).
        if (this.itsTransform.position.y < 1f)
        {
            if ((this.itsPlayerDirection.magnitude < 10f) &&
                (Vector2.Angle(this.itsPlayerDirection, Vector2.up) > 1f))
            {
                // The turn rate grows as the player nears: at distance 5 it is (11 - 5) * 6 = 36
                // degrees per second, with the sign following the player's side.
                rotationSpeed = (11f - this.itsPlayerDirection.magnitude) * ((0f < this.itsPlayerDirection.x) ? 6f : -6f);
            }
        }
        else if (Vector2.Angle(this.itsPlayerDirection, Vector2.up) > 30f)
        {
            rotationSpeed = ((0f < this.itsPlayerDirection.x) ? 1080f : -1080f);
        }
        this.itsTransform.Rotate((Vector3.up * rotationSpeed) * Time.deltaTime);
        // Vertical speed doubles as the state: below zero is falling or bobbing down, 0.05 is
        // bobbing up, and 1 or more is leaving after GoAway.
        if (this.itsSpeedV < 0f)
        {
            if (this.itsTransform.position.y < 0.68f)
            {
                this.itsSpeedV = 0.05f;
            }
        }
        else if (this.itsSpeedV >= 1f)
        {
            if (2.5f < this.itsTransform.position.y)
            {
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
        else if (0.72f < this.itsTransform.position.y)
        {
            this.itsSpeedV = -0.05f;
        }
        this.itsTransform.Translate(Vector3.up * this.itsSpeedV * Time.deltaTime);
    }

    public virtual void GoAway()
    {
        this.itsSpeedV = 1.5f;
        StartCoroutine_Auto(this.PlayOutSound());
        return;
    }

    public virtual Vector2 GetPlayerDirection()
    {
        return this.itsPlayerDirection;
    }

    private IEnumerator PlayOutSound()
    {
        // The exit sound plays 0.1 s after the rise starts.
        yield return new WaitForSeconds(0.1f);
        base.audio.PlayOneShot(this.itsOutSoundClip, this.itsOutSoundVolume);
        yield break;
    }

    public virtual void Main()
    {
    }
}
