/*
 * A pooled falling cube for the home screen: the container calls Shoot to scale and release it,
 * and physics collisions then play a size-weighted sound and show a crack or a spark burst. On its
 * first contact it also shrinks its enlarged collider back to the prefab size. A press on its
 * child tap collider calls Clicked, which hides and freezes the cube, plays the blocked clip and
 * asks the container to atomize it. Once the clip has finished, a coroutine hands the cube back to
 * the container and calls Init, which leaves the tap collider disabled until the next Shoot.
 */
using UnityEngine;

public class HomeFallingObject : FallingObject
{
    /// <summary>
    /// Relative-speed range mapped to collision volume; speeds at or above the max play at full
    /// volume before the size factor is applied.
    /// </summary>
    private float MaxMagnitudeCollisionAudio = 9.81f;
    private float MinMagnitudeCollisionAudio = 1f;
    /// <summary>
    /// Relative-speed range mapped to crack strength for surfaces tagged "Crack"; speeds above the
    /// max give a value over 1.
    /// </summary>
    private float MaxMagnitudeCrack = 10f;
    private float MinMagnitudeCrack = 2f;
    
    private float size;
    private Vector3 vec3DefaultBoxColliderSize;
    /// <summary>
    /// Set by the first collision after each Shoot, so the collider is restored only once per drop.
    /// </summary>
    private bool isAlreadyCollided;
    private HomeFallingTapCollider tapCollider;
    
    protected override void Awake()
    {
        base.Awake();
        // Needs a child named exactly "Falling Tap Collider" holding a HomeFallingTapCollider; if
        // the child is missing, Find returns null and this line throws.
        tapCollider = transform.Find("Falling Tap Collider").GetComponent<HomeFallingTapCollider>();
        tapCollider.Create(this);
        // Captured before any Shoot enlarges the collider, so it is the prefab size that
        // OnCollisionEnter restores.
        vec3DefaultBoxColliderSize = ((BoxCollider)collider).size;
    }

    public override void Init()
    {
        base.Init();
        transform.localPosition = Vector3.zero;
        // A parked cube cannot be pressed until Shoot enables the tap collider again.
        tapCollider.Disable();
        // A cube the container takes back before its click clip ends is not returned again.
        StopCoroutine("FinishClickAudioEffect");
    }

    public override void Shoot(float size)
    {
        base.Shoot(size);
        tapCollider.Enable();

        this.size = size;

        transform.localScale = new Vector3(size, size, size);
        // Cubes below the special size get a collider edge from 1.2 up toward 1.4, rising linearly
        // with size; cubes at or above it get 1.2. For example, with a minimum size of 1 and a
        // special size of 2, size 1.5 gives 1.2 + 0.2 × 0.5 = 1.3.
        float val = (size >= DMHomeManager.fallingSpecialObjSize) ? 1.2f : 1.2f + 0.2f * (size - DMHomeManager.fallingNormalObjMinSize) / (DMHomeManager.fallingSpecialObjSize - DMHomeManager.fallingNormalObjMinSize);
        ((BoxCollider)collider).size = new Vector3(val, val, val);

        // Cleared here so the next collision puts the prefab collider size back.
        isAlreadyCollided = false;
    }
    
    
    /// <summary>
    /// 오브젝트들이 충돌했을 경우
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        float magnitude = collision.relativeVelocity.magnitude;

        #region 오브젝트 충돌 소리 재생
        // The audioSource.isPlaying check stops a flurry of contacts from restarting a clip that
        // is still playing.
        if (magnitude > MinMagnitudeCollisionAudio && !audioSource.isPlaying)
        {
            float volume = 1f;
            // Size weight: 0.5 at the smallest normal size and 1 at the largest. A size halfway
            // between gives 0.75, and special sizes above the normal max give more than 1.
            float partVolume = 0.5f + 0.5f * (size - DMHomeManager.fallingNormalObjMinSize) / (DMHomeManager.fallingNormalObjMaxSize - DMHomeManager.fallingNormalObjMinSize);
            if (magnitude < MaxMagnitudeCollisionAudio)
            {
                // Linear in speed; for example, magnitude 5.405 gives (5.405 − 1) / 8.81 = 0.5
                // before the size weight.
                volume = (magnitude - MinMagnitudeCollisionAudio) / (MaxMagnitudeCollisionAudio - MinMagnitudeCollisionAudio);
            }
            volume *= partVolume;

            // A collision too soft to hear plays no sound; the crack, spark and collider reset
            // below still follow.
            if (volume >= 0.1f)
            {
                // Cubes in the smaller half of the normal size range draw from the general clip
                // set; larger cubes draw from the big set.
                if (partVolume < 0.75f)
                {
                    int audioIndex = Random.Range(0, DMSoundManager.Instance.arrFallingObjAllCollisionAudioClip.Length);
                    audioSource.clip = DMSoundManager.Instance.arrFallingObjAllCollisionAudioClip[audioIndex];
                }
                else
                {
                    int audioIndex = Random.Range(0, DMSoundManager.Instance.arrFallingObjBigCollisionAudioClip.Length);
                    audioSource.clip = DMSoundManager.Instance.arrFallingObjBigCollisionAudioClip[audioIndex];
                }

                audioSource.volume = volume;
                audioSource.enabled = true;
                audioSource.Play();
            }
        }
        #endregion

        // Crack surfaces get a crack at the first contact point instead of a spark. For example,
        // magnitude 6 gives a crack strength of (6 − 2) / 8 = 0.5.
        if (collision.gameObject.tag == "Crack")
        {
            if (magnitude > MinMagnitudeCrack)
            {
                if (collision.contacts.Length > 0)
                {
                    Vector3 pos = collision.contacts[0].point;
                    float magnitudeValue = (magnitude - MinMagnitudeCrack) / (MaxMagnitudeCrack - MinMagnitudeCrack);
                    DM3DContainer.Instance.crackObjContainer.ShowCrack(pos.x, pos.y, magnitudeValue);
                }
            }
        }
        else
        {
            if (magnitude > 0.5f)
            {
                if (collision.contacts.Length > 0)
                {
                    DM3DContainer.Instance.PlayFallingObjCollisionPSRandomColor(collision.contacts[0].point, collisionPSColor);
                }
            }
        }
        
        // Restoring the prefab size after the first hit means the larger collider only applies
        // while the cube is still falling.
        if(!isAlreadyCollided)
        {
            isAlreadyCollided = true;
            ((BoxCollider)collider).size = vec3DefaultBoxColliderSize;
        }

        System.GC.Collect();
    }

    public virtual void Clicked()
    {
        DM3DContainer.Instance.homeFallingObjContainer.Clicked(this.gameObject);        
        // Disabling the tap collider first means no further press reaches Clicked while the effect
        // plays.
        tapCollider.Disable();
        audioSource.enabled = true;
        audioSource.volume = 1f;
        audioSource.clip = DMSoundManager.Instance.fallingObjBlockedAudioClip;
        audioSource.Play();
        renderer.enabled = collider.enabled = false;
        // The velocity is only zeroed on a body that is still simulated.
        if(!rigidbody.isKinematic) {
            rigidbody.velocity = Vector3.zero;
            rigidbody.isKinematic = true;
        }

        // It is started by name so that Init can cancel it with
        // StopCoroutine("FinishClickAudioEffect").
        StartCoroutine("FinishClickAudioEffect");

        // Pop progress is only counted in the HomeNoneUI scene state.
        if (DMGameManager.Instance.gameSceneState == DMGameSceneState.HomeNoneUI)
        {
            DMDataGradeManager.Instance.gradeHomeManager.AddProgressCountObjPop();
        }
    }

    private System.Collections.IEnumerator FinishClickAudioEffect()
    {                
        // Waits the blocked clip's length plus 0.1 s, then returns the cube to the pool before
        // resetting it.
        yield return new WaitForSeconds(DMSoundManager.Instance.fallingObjBlockedAudioClip.length + 0.1f);                
        DM3DContainer.Instance.homeFallingObjContainer.Unused(this);
        Init();
    }
}
