/*
 * Special falling object that Awake fixes to the TapAdd ability; its isUsing flag turns on when it
 * is shot and off on Init.
 */
using UnityEngine;

public class PlayFallingSpecialNativeADObject : PlayFallingSpecialObject
{
  public bool isUsing { get; private set; }

  protected override void Awake()
  {
    base.Awake();

    abilityType = FallingObjAbilityType.TapAdd;
  }

  public override void Init()
  {
    base.Init();

    isUsing = false;
  }

  public override void Shoot(FallingObjAbilityType newAbilityType, float size)
  {
    base.Shoot(newAbilityType, size);

    isUsing = true;
  }
}
