/*
 * Normal home-screen falling object. It adds a shadow that Shoot turns on and Clicked turns off,
 * and each Init picks a random dark gray collision colour.
 */
using UnityEngine;
using System;

/// <summary>
/// 홈화면에서 떨어지는 일반 오브젝트
/// </summary>
public class HomeFallingNormalObject : HomeFallingObject
{	
	private FS_ShadowSimple shadow;

	protected override void Awake()
	{
		base.Awake();

		abilityType = FallingObjAbilityType.Normal;

		shadow = GetComponent<FS_ShadowSimple>();

		// The shadow reaches 4 units past the height where objects start falling.
		shadow.maxProjectionDistance = DMGameManager.fallingObjStartPosY + 4.0f;
	}

	public override void Init ()
	{
		base.Init ();

		float value = UnityEngine.Random.Range(0.1f, 0.3f);
		// Gray between 0.1 and 0.3, with alpha between 0 and collisionPSAlpha (0.2 by default).
		collisionPSColor = new Color(value, value, value, collisionPSAlpha - UnityEngine.Random.Range(0.0f, collisionPSAlpha));
	}
	public override void Shoot(float size)
	{
		base.Shoot (size);
		
		shadow.enabled = true;
	}
	
	public override void Clicked ()
	{
		base.Clicked ();
		
		shadow.enabled = false;
	}
}
