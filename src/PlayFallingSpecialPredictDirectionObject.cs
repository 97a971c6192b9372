/*
 * A predict-direction special object that stops mid-fall for a guess. Shoot lowers drag and starts
 * EnuReady, which pauses the object, unlocks tap predict mode and shows the predict info.
 * StartCheckPos resumes it, and EnuCheckPos waits for it to settle, changes the obstacle
 * arrangement, waits again and calls Blocked, which shows the win score. Taps only play the fail
 * sound.
 */
using UnityEngine;
using System.Collections;

public class PlayFallingSpecialPredictDirectionObject : PlayFallingSpecialAtlasObject
{
	private Vector3 vec3LastPos;


	protected override void Awake ()
	{
		base.Awake ();

		abilityType = FallingObjAbilityType.PredictDirection;
	}


	public override void Init ()
	{
		base.Init ();

		// Stopping by string only halts coroutines started by name, which is why both are started
		// with strings.
		StopCoroutine ("EnuReady");
		StopCoroutine ("EnuCheckPos");

		vec3LastPos = Vector3.zero;
	}


	public override void Shoot (FallingObjAbilityType newAbilityType, float size)
	{
		base.Shoot (newAbilityType, size);

		SetDrag (1.0f);

		StartCoroutine ("EnuReady");
	}


	IEnumerator EnuReady ()
	{
		yield return new WaitForSeconds (1.0f);

		float fltLastTime = 0.0f;
		// The object pauses once more than a second has passed after the first wait, or when it
		// falls to one normal object size plus the largest obstacle size above the top obstacle
		// line.
		float fltMinPosY = DM3DContainer.Instance.playObstacleContainer.topLinePosY + DMPlayManager.fallingNormalObjSize + PlayObstacleContainer.ObstacleMaxSize;

		while (true)
		{
			fltLastTime += Time.deltaTime;

			if (fltLastTime > 1.0f || transform.position.y <= fltMinPosY)
			{
				Pause ();

				DMPlayManager.Instance.UnlockTapPredictMode ();

				UIPlayContainer.Instance.predictInfoContainer.Show ();

				yield break;
			}

			yield return null;
		}
	}


	public void StartCheckPos ()
	{
		Resume ();

		StartCoroutine ("EnuCheckPos");
	}


	IEnumerator EnuCheckPos ()
	{
		vec3LastPos = transform.localPosition;

		yield return new WaitForSeconds (3.0f);

		// The loop ends once the object moves no more than one normal object size between samples,
		// taken 3 seconds apart at first and then 1 second apart.
		while (Vector3.Distance (vec3LastPos, transform.localPosition) > DMPlayManager.fallingNormalObjSize) //Not Success
		{
			vec3LastPos = transform.localPosition;

			yield return new WaitForSeconds (1.0f);
		}

		DM3DContainer.Instance.playObstacleContainer.ChangeArrange (false, true);
		yield return new WaitForSeconds (3.0f);

		while (Vector3.Distance (vec3LastPos, transform.localPosition) > DMPlayManager.fallingNormalObjSize) //Not Success
		{
			vec3LastPos = transform.localPosition;

			yield return new WaitForSeconds (1.0f);
		}

		Blocked ();
	}


	public override void Clicked ()
	{
		NGUITools.PlaySound (DMSoundManager.Instance.tapFailAudioClip);
	}


	public override bool Blocked ()
	{
		if (!base.Blocked ())
			return false;

		UIPlaySpecialObjInfoContainer.Instance.ShowScoreAdding (transform, DMPlayManager.PredictWinScoreAmount);

		DMPlayManager.Instance.WinPredictMode ();

		DMDataGradeManager.Instance.gradePlayManager.AddProgressCountPredictSuccess ();

		return true;
	}
}
