/*
 * The base falling object for play mode. When a gate block's trigger calls Blocked, the object
 * scores once, plays its destroy particles and the blocked clip, and hides and freezes itself.
 * After DestroyEffectDuration, a coroutine resets it with Init and returns it to
 * fallingObjContainer. Collisions with obstacles play a sound chosen by the obstacle's animation
 * and the object's ability type, and fast collisions with any surface spawn a spark burst.
 * CreateDestroyPS must have run before the first Blocked call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayFallingObject : FallingObject
{
    /// <summary>
    /// Must be set before a destroy effect ends, because FinishDestroyEffect returns the object
    /// through it.
    /// </summary>
    public PlayFallingObjectContainer fallingObjContainer { get; set; }

    /// <summary>
    /// Stops a second Blocked call from scoring again; Init clears it.
    /// </summary>
    public bool isBlocked { get; protected set; }

    public const string TagFalling = "Falling";
    
    protected ParticleSystem destroyPS;    

    private const float MaxMagnitudeNormalCollisionAudio = 9.81F;
    private const float MinMagnitudeNormalCollisionAudio = 1f;
        
    public override void Init() // 사용되지 않으면 = Unused
    {               
        base.Init();

        // Cancels a pending return, so an object reset early is not handed back to the container a
        // second time.
        StopCoroutine("EnumFinishDestroyEffect");        
        isBlocked = false;
    }

    public void SetDrag(float drag)
    {
        rigidbody.drag = drag;
    }

    public virtual void SuccessBlockingFallingObject()
    {
        DMDataManager.Instance.AddCurrScore(1);
        UIPlayContainer.Instance.topContainer.SetScore(DMDataManager.Instance.GetCurrScoreNum());
    }

    /// <summary>
    /// return : blockTrigger(PlayBlock)에서 사용됨 
    /// </summary>
    /// <returns></returns>    
    public virtual bool Blocked()
    {
        // A repeat call returns false, which PlayBlock uses to skip removing a block.
        if (isBlocked)  
        {
            return false;    
        }
        isBlocked = true;

        SuccessBlockingFallingObject();  // 먼저 Scoreboar count를 빠르게 업데이트시키기 위함
        DoBlockEffect();

        renderer.enabled = collider.enabled = false;
        if(!rigidbody.isKinematic) {
            rigidbody.velocity = Vector3.zero;
            rigidbody.isKinematic = true;
        }

        System.GC.Collect();

        return true;        
    }

    public virtual void CreateDestroyPS(UnityEngine.Object objDestroyPSPref)
    {                
        destroyPS = (Instantiate(objDestroyPSPref) as GameObject).GetComponent<ParticleSystem>();
        // The particles are parented at the object's centre so they burst where it was blocked.
        destroyPS.transform.parent = transform;
        destroyPS.transform.localPosition = Vector3.zero;
    }

    protected void DoBlockEffect()
    {
        StartCoroutine("EnumFinishDestroyEffect");
        // Stop and Clear before Play, so a reused system restarts from empty.
        destroyPS.Stop();
        destroyPS.Clear();
        destroyPS.Play();
        audioSource.enabled = true;
        audioSource.clip = DMSoundManager.Instance.fallingObjBlockedAudioClip;
        audioSource.volume = 1f;        
        audioSource.Play();
    }
    private IEnumerator EnumFinishDestroyEffect()
    {
        yield return new WaitForSeconds(PlayFallingObjectContainer.DestroyEffectDuration);
        FinishDestroyEffect();
        yield return null;
    }

    protected virtual void FinishDestroyEffect()
    {        
        // The clip is stopped and the object reset before it rejoins the container's free list.
        audioSource.Stop();
        Init();
        fallingObjContainer.UnUsed(this);

        System.GC.Collect();
    }

    private void OnCollisionEnter(Collision collision)
    {
        float magnitude = collision.relativeVelocity.magnitude;

        // Sound applies only to obstacle hits; the spark burst below applies to any surface.
        if (collision.gameObject.tag == DMGameManager.TagObstacle)
        {
            PlayObstacleObject obstacleObject = collision.gameObject.GetComponent<PlayObstacleObject>();
            if (obstacleObject == null)
            {
                // Returning here also skips the spark burst for this contact.
                Debug.Log("Error! PlayFallingObject is collided with " + collision.gameObject.name + ". But it doesn't have PlayObstacleBody.");
                return;
            }

            // Audio
            if (magnitude > MinMagnitudeNormalCollisionAudio && !audioSource.isPlaying)
            {
                float volume = 1f;

                // Obstacles with the Scale animation get the bouncy clip at full volume, with no
                // speed scaling.
                if (obstacleObject.aniType == ObstacleObjAniType.Scale)
                {
                    audioSource.clip = DMSoundManager.Instance.playFallingObjBouncyCollisionAudioClip;
                }
                else
                {
                    float partVolume;
                    if (abilityType == FallingObjAbilityType.Normal)
                    {
                        int audioIndex = Random.Range(0, DMSoundManager.Instance.arrFallingObjAllCollisionAudioClip.Length);
                        audioSource.clip = DMSoundManager.Instance.arrFallingObjAllCollisionAudioClip[audioIndex];
                        partVolume = 0.75f;
                    }
                    else
                    {
                        int audioIndex = Random.Range(0, DMSoundManager.Instance.arrFallingObjBigCollisionAudioClip.Length);
                        audioSource.clip = DMSoundManager.Instance.arrFallingObjBigCollisionAudioClip[audioIndex];
                        // Normal objects are weighted at 0.75 and every other ability at 1.
                        partVolume = 1f;
                    }

                    if (magnitude < MaxMagnitudeNormalCollisionAudio)
                    {
                        // For example, magnitude 5.405 gives 0.5, which a Normal object's weight
                        // turns into 0.375.
                        volume = (magnitude - MinMagnitudeNormalCollisionAudio) / (MaxMagnitudeNormalCollisionAudio - MinMagnitudeNormalCollisionAudio);
                    }
                    volume *= partVolume;

                    // A hit too quiet to hear returns from the whole method, so that contact gets
                    // no spark burst either.
                    if (volume < 0.1f)
                    {
                        return;
                    }
                }

                audioSource.volume = volume;
                audioSource.enabled = true;
                audioSource.Play();
            }
        }

        // Particle
        if (magnitude > DM3DContainer.MinMagnitudePlayCollisionPS)
        {            
            if (collision.contacts.Length > 0)
            {
                DM3DContainer.Instance.PlayFallingObjCollisionPSRandomColor(collision.contacts[0].point, collisionPSColor);
            }
        }
                        
        System.GC.Collect();
    }
}
