using UnityEngine;

public class PlayFallingSpecialAtlasObject : PlayFallingSpecialObject
{
  /// Echo Rendering
  /// 
  /*echo은 파티클이 셰이더를 설정하므로, 반드시 셰이더 설정을 마친 다음 파티클이 설정되어야만 합니다.
   * 1.D3 코드가 파티클로부터 셰이더를 설정
   * 2. 파티클이 셰이더 파라미터 설정
   * 3D GameObject에는 2개의 컴포넌트가 사용
   * 1.PracticleSystem
   * 2.ParticleRenderer
   * 
   * fading alpha를 추가하기 위한 2개의 mesh renderer와 전체 alpha 조절을 위해 EchoGameObject에 고유한 쉐이더인 "색상, 투명도"는 Echo 효과를 얻기 위해서 사용됩
   * 
   * 적용 : 셰이더, 파라미터, playFallingObject에 사용(EcoGameObject.cs사용)
   * */
  protected EchoGameObject echoObj = null;

  protected override void Start()
  {
    // echo 효과를 위해...
    echoObj = EchoGameObject.Add(gameObject, true, false, null, null);

    base.Start();
  }

  /// <summary>
  /// Maps light from 0 to 1 onto a glow of 0.7 to 1.2 per channel; e.g. r = 1 gives 0.7 + 0.5 =
  /// 1.2, while alpha stays 1.
  /// </summary>
  protected override void SetFallingObjLight(float r, float g, float b)
  {
    base.SetFallingObjLight(r, g, b);

    float originCheck = 0.7f;
    float changeRange = 0.5f;

    // 하이라이트(origin color최대 = 1f, glow color min = originCheck)
    echoObj.ShaderSet_echoRGBA(
      new Vector4(
        originCheck + (changeRange * r),
        originCheck + (changeRange * g),
        originCheck + (changeRange * b),
        1f));

    // The set values are sent to the shader only by this call.
    echoObj.ShaderPropertiesSubmit();
  }
}
