/*
 * A predict-change special object: Awake fixes its ability, and isUsing is true from Shoot until
 * the next Init clears it.
 */
using UnityEngine;

public class PlayFallingSpecialPredictChangeObject : PlayFallingSpecialAtlasObject
{
	protected override void Awake ()
	{
		base.Awake ();

		abilityType = FallingObjAbilityType.PredictChange;
	}


	public override void Init ()
	{
		base.Init ();

		isUsing = false;
	}


	public override void Shoot (FallingObjAbilityType newAbilityType, float size)
	{
		base.Shoot (newAbilityType, size);

		isUsing = true;
	}


	public bool isUsing { get; private set; }
}
