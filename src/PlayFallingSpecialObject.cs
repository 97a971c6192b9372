/*
 * A falling object with a special ability that the player taps. Awake binds a child tap collider,
 * and a press on that collider calls Clicked. Shoot enables the collider and stores the ability.
 * It also borrows the container's particle system for that ability and colours the destroy
 * particles, an optional pooled light and the collision particles. Clicked runs Blocked first and
 * applies the ability only when Blocked returns true. Blocked turns off the tap collider, stops
 * the borrowed particles and fades the light, while Init returns a held light to the pool.
 */
using UnityEngine;
using System;

public class PlayFallingSpecialObject : PlayFallingObject
{
    protected PlayFallingSpecialTapCollider tapCollider;


    protected SpecialFallingObjectLight fallingObjLight;


    protected override void Awake ()
    {
        base.Awake ();

        // The child must be named exactly "Falling Special Tap Collider" and carry the tap
        // collider component, or Find or GetComponent yields null and this line throws.
        tapCollider = transform.Find ("Falling Special Tap Collider").GetComponent<PlayFallingSpecialTapCollider> ();
        tapCollider.Create (this);

        // Subclasses set their own type after base.Awake, so a plain special object starts with no
        // ability until Shoot sets one.
        abilityType = FallingObjAbilityType.None;
    }


    public override void Init ()
    {
        base.Init ();

        // Taps stay off between uses; in this class only Shoot and Resume enable the collider
        // again.
        tapCollider.Disable ();

        if (fallingObjLight != null)
        {
            DMGameManager.Instance.ReturnSpecialFallingObjectLight (fallingObjLight);
            fallingObjLight = null;
        }

        rigidbody.drag = DMPlayManager.Instance.currWaveSpecialObjDrag;
    }


    public override void Pause ()
    {
        base.Pause ();

        // Pausing also turns taps off, so Clicked cannot fire while the object is stopped.
        tapCollider.Disable ();
    }


    public override void Resume ()
    {
        base.Resume ();

        // Taps are enabled without any check; Clicked still goes through Blocked before acting.
        tapCollider.Enable ();
    }


    public virtual void Shoot (FallingObjAbilityType newAbilityType, float size)
    {
        base.Shoot (size);

        tapCollider.Enable ();

        // The passed type replaces whatever Awake set, including a subclass's fixed type.
        abilityType = newAbilityType;

        Transform traParticleSystem;
        // White is kept for any type without its own colour case, such as None.
        float fltR = 1.0f, fltG = 1.0f, fltB = 1.0f;

        switch (newAbilityType)
        {
        case FallingObjAbilityType.ScoreBomb:
            // The particle system is a single instance held by the container; it is moved under
            // this object and set to its origin before playing, and the null test uses Unity's
            // object-to-bool check.
            if (fallingObjContainer.specialScoreBombPS)
            {
                traParticleSystem = fallingObjContainer.specialScoreBombPS.transform;

                traParticleSystem.parent = transform;
                traParticleSystem.localPosition = Vector3.zero;

                fallingObjContainer.specialScoreBombPS.Play ();
            }
            fltR = 0.0f;
            fltG = 1.0f;
            fltB = 0.25f;
            break;

        case FallingObjAbilityType.Gravity:
            if (fallingObjContainer.specialGravityPS)
            {
                traParticleSystem = fallingObjContainer.specialGravityPS.transform;

                traParticleSystem.parent = transform;
                traParticleSystem.localPosition = Vector3.zero;

                fallingObjContainer.specialGravityPS.Play ();
            }
            fltR = 0.9f;
            fltG = 0.25f;
            fltB = 1.0f;
            break;

        case FallingObjAbilityType.Lightning:
            if (fallingObjContainer.specialLightningPS)
            {
                traParticleSystem = fallingObjContainer.specialLightningPS.transform;

                traParticleSystem.parent = transform;
                traParticleSystem.localPosition = Vector3.zero;

                fallingObjContainer.specialLightningPS.Play ();
            }
            fltR = 1.0f;
            fltG = 1.0f;
            fltB = 0.0f;
            break;

        // TapAdd and PredictDirection play no particle system and stay white.
        case FallingObjAbilityType.TapAdd:
			fltR = 1.0f;
			fltG = 1.0f;
			fltB = 1.0f;
		break;

		case FallingObjAbilityType.PredictChange:
			if (fallingObjContainer.specialPredictChangePS)
			{
				traParticleSystem = fallingObjContainer.specialPredictChangePS.transform;

				traParticleSystem.parent = transform;
				traParticleSystem.localPosition = Vector3.zero;

				fallingObjContainer.specialPredictChangePS.Play ();
			}
			fltR = 1.0f;
			fltG = 0.25f;
			fltB = 0.0f;
		break;

		case FallingObjAbilityType.PredictDirection:
			fltR = 1.0f;
			fltG = 1.0f;
			fltB = 1.0f;
		break;
        }

        // Both colour helpers need the final RGB, so they run after the switch.
        SetFallingObjLight (fltR, fltG, fltB);
        SetCollisionColor (fltR, fltG, fltB);
    }


    protected virtual void SetFallingObjLight (float r, float g, float b)
    {
        Color colorIllum = new Color (r, g, b);

        // The destroy particles take the colour even when no light is used.
        destroyPS.startColor = colorIllum;

        // A light is taken only when the quality setting asks for one and the manager returns one;
        // otherwise fallingObjLight stays null and Init and Blocked skip it.
        if (!DMQualityManager.Instance.needToGetLightForPlaySpecial)
            return;

        fallingObjLight = DMGameManager.Instance.GetSpecialFallingObjectLight ();
        if (fallingObjLight == null)
            return;

        fallingObjLight.StartIllumination (colorIllum, 1.5f, 4.0f);

        Transform traLight = fallingObjLight.GetTransform ();
        // Parenting at this object's origin makes the light follow it.
        traLight.parent = transform;
        traLight.localPosition = Vector3.zero;
    }


    void SetCollisionColor (float r, float g, float b)
    {
        // One random offset from 0 to 0.1 is added to all three channels; ScoreBomb's 0, 1, 0.25
        // with an offset of 0.05 becomes 0.05, 1.05, 0.3, so channels can pass 1.
        float f = UnityEngine.Random.Range (0.0f, 0.1f);

        collisionPSColor = new Color (r + f, g + f, b + f, collisionPSAlpha);
    }


    public override void SuccessBlockingFallingObject ()
    {
        // ScoreBomb adds nothing here because its reward is added in Clicked; PredictDirection
        // adds the predict win amount and every other type adds 1.
        switch (abilityType)
        {
        case FallingObjAbilityType.ScoreBomb:
		break;

		case FallingObjAbilityType.PredictDirection:
			DMDataManager.Instance.AddCurrScore (DMPlayManager.PredictWinScoreAmount);
        break;

        default:
            DMDataManager.Instance.AddCurrScore (1);
            break;
        }

        UIPlayContainer.Instance.topContainer.SetScore (DMDataManager.Instance.GetCurrScoreNum ());
    }


    public virtual void Clicked ()
    {
        // Blocked does the teardown first; if it returns false, no effect, score or progress count
        // is applied.
        if (!Blocked ())
            return;

        switch (abilityType)
        {
        case FallingObjAbilityType.ScoreBomb:
            DMDataManager.Instance.AddCurrScore (DMPlayManager.ScoreBombAmount);
            UIPlaySpecialObjInfoContainer.Instance.ShowScoreAdding (transform, DMPlayManager.ScoreBombAmount);
            fallingObjContainer.DoSpecialScoreBomb ();
            DMDataGradeManager.Instance.gradePlayManager.AddProgressCountScoreBombPop ();

            // The display is refreshed here because SuccessBlockingFallingObject adds no score for
            // ScoreBomb.
            UIPlayContainer.Instance.topContainer.SetScore (DMDataManager.Instance.GetCurrScoreNum ());
            break;

        case FallingObjAbilityType.Gravity:
            fallingObjContainer.DoSpecialGravity ();
            DMDataGradeManager.Instance.gradePlayManager.AddProgressCountGravityPop ();
            break;

        case FallingObjAbilityType.Lightning:
            fallingObjContainer.DoSpecialLightning ();
            DMDataGradeManager.Instance.gradePlayManager.AddProgressCountLightningPop ();
            break;

        case FallingObjAbilityType.TapAdd:
            // The miss counter is decremented before AddTapCount is called.
            DMPlayManager.Instance.missedTapCountCauseSpecialObj--;
            DMPlayManager.Instance.AddTapCount ();
            DMDataGradeManager.Instance.gradePlayManager.AddProgressCountTapAddPop ();
        break;

		case FallingObjAbilityType.PredictChange:
			DMPlayManager.Instance.ReadyPredictMode();

			// PredictChange stops its own particles here, since Blocked leaves them running for
			// this type.
			if (fallingObjContainer.specialPredictChangePS)
			{
				fallingObjContainer.specialPredictChangePS.Stop ();
				fallingObjContainer.specialPredictChangePS.Clear ();
			}
		break;

        default:
            // Unlisted types such as None or PredictDirection log and return before the collection
            // below, after Blocked has already run.
            Debug.Log ("Error! " + abilityType.ToString () + " is not allowed in Special Faling Object.");
            return;
        }

        // A full garbage collection runs after each handled tap.
        System.GC.Collect ();
    }


    public override bool Blocked ()
    {
        // When the base refuses, nothing is torn down and false is returned.
        if (!base.Blocked ())
            return false;

        // Disabling the tap collider stops further presses on this object.
        tapCollider.Disable ();

        switch (abilityType)
        {
        case FallingObjAbilityType.ScoreBomb:
            if (fallingObjContainer.specialScoreBombPS)
            {
                fallingObjContainer.specialScoreBombPS.Stop ();
                fallingObjContainer.specialScoreBombPS.Clear ();
            }
            break;

        case FallingObjAbilityType.Gravity:
            if (fallingObjContainer.specialGravityPS)
            {
                fallingObjContainer.specialGravityPS.Stop ();
                fallingObjContainer.specialGravityPS.Clear ();
            }
            break;

        case FallingObjAbilityType.Lightning:
            if (fallingObjContainer.specialLightningPS)
            {
                fallingObjContainer.specialLightningPS.Stop ();
                fallingObjContainer.specialLightningPS.Clear ();
            }
            break;

        case FallingObjAbilityType.TapAdd:
		break;

		case FallingObjAbilityType.PredictChange:
		break;

		case FallingObjAbilityType.PredictDirection:
			if (fallingObjContainer.specialPredictChangePS)
			{
				fallingObjContainer.specialPredictChangePS.Stop ();
				fallingObjContainer.specialPredictChangePS.Clear ();
			}
        break;

        default:
            Debug.Log ("Error! " + abilityType.ToString () + " is not allowed in Special Faling Object.");
            // For an unlisted type the tap collider is already off, but false is returned and the
            // light is not faded.
            return false;
        }

        // The light, if held, is told to stop over 1.0; the field is cleared and the light
        // returned only by the next Init.
        if (fallingObjLight != null)
            fallingObjLight.StopIllumination (1.0f);

        return true;
    }


    protected override void FinishDestroyEffect ()
    {
        // The container resets the particle system for this ability before the base finishes the
        // destroy effect.
        fallingObjContainer.InitSpecialParticleSystem(abilityType);

        base.FinishDestroyEffect ();
    }
}
