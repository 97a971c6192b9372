/*
 * Pools the falling shapes the player taps and hands them out one shot at a time. Awake builds
 * empty pools and, above Low quality, the special effects. CreateObjects then fills normal and
 * special pools for cube, sphere and capsule over several frames, and makes one tap-add, one
 * predict-change and one predict-direction object. Shoot moves an object from its pool into the
 * in-use list. The shape comes from a current shape that changes after a random number of shots.
 * UnUsed and Init move objects back by shape and ability, and the special effect methods act on
 * the in-use list and on the shared particle systems.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Play falling object container
/// </summary>
public class PlayFallingObjectContainer : MonoBehaviour
{
  public const float DestroyEffectDuration = 1f; // 터졌을때 사라지는 이펙트 시간

  /// <summary>
  /// Caps how many objects one lightning tap blocks and sets the length of the after-tap lightning
  /// particle array, so the array index in DoSpecialLightning stays in range.
  /// </summary>
  private int MaxLightningDestroyCount = 5;

  private Transform _transform;

  /// <summary>
  /// Objects currently in flight, in shoot order; Shoot stops adding once it holds
  /// DMPlayManager.MaxFallingObjCountAtOnce, and DoSpecialLightning walks it by index.
  /// </summary>
  protected List<PlayFallingObject> _lUsingObj; // 사용중

  /// <summary>
  /// Six free pools, one per shape for normal and for special objects; Shoot takes from the front,
  /// while UnUsed and Init append at the back.
  /// </summary>
  protected List<PlayFallingObject> _lUnusedNormalCube; // 일반 큐브
  protected List<PlayFallingObject> _lUnusedNormalSphere; // 일반 구
  protected List<PlayFallingObject> _lUnusedNormalCapsule; // 일반 캡술
  protected List<PlayFallingObject> _lUnusedSpecialCube; // 특수 큐브
  protected List<PlayFallingObject> _lUnusedSpecialSphere; // 특수 구
  protected List<PlayFallingObject> _lUnusedSpecialCapsule; // 특수 캡술

  /// <summary>
  /// Single-instance specials kept outside the pools; Shoot hands each out only while its isUsing
  /// flag is false.
  /// </summary>
  private PlayFallingSpecialNativeADObject _nativeADCube; // 특수 - 광고
  private PlayFallingSpecialPredictChangeObject predictChangeCube; // 특수 - 예측 변경
  
  /// <summary>
  /// Number of special objects made per shape, so the special pools hold six objects in total.
  /// </summary>
  private int SpecialCountPerShape = 2;

  /// <summary>
  /// Effects played after a special is tapped; like the public special effects below, they stay
  /// null at Low quality.
  /// </summary>
  private ParticleSystem _specialScoreBombAfterTapPS;
  private ParticleSystem _specialGravityAfterTapPS;
  private ParticleSystem[] _arrSpecialLightningAfterTapPS;

  public PlayFallingSpecialPredictDirectionObject predictDirectionCube { /*특수 - 방향 예측
                                                                          * 이건 경우가 다름 - 진짜로 생성하는게 아님
                                                                          * DMLevelManager에서 웨이브 정리에 넣어줌
                                                                          * 그래서, using 순서 상관이 없음*/ get; private set; }

  public ParticleSystem specialScoreBombPS { get; private set; }

  public ParticleSystem specialGravityPS { get; private set; }
  
  public ParticleSystem specialLightningPS { get; private set; }

  public ParticleSystem specialPredictChangePS { get; private set; }

  /// <summary>
  /// Starts as None and gets a real shape on the first Shoot, because a change index of 0 is not
  /// above a shot count of 0.
  /// </summary>
  private FallingObjShapeType _currShootShapeType = FallingObjShapeType.None; // 현재 생산해야하는 도형의 타입
  private int _nextChangeShapeTypeIndex = 0; // 현재 도형을 바꿔야 하는 인덱스 - 이 인덱스보다 커지면 변경해야함
  private int _shootCount = 0; // 지금까지 쏘아올린 횟수

  /// <summary>
  /// Runs before CreateObjects, so the pools exist, empty, when the coroutine fills them; each list
  /// is sized to the number of objects it will hold.
  /// </summary>
  void Awake()
  {
    _transform = transform;

    _lUsingObj = new List<PlayFallingObject>(DMPlayManager.MaxFallingObjCountAtOnce);

    _lUnusedNormalCube = new List<PlayFallingObject>(DMPlayManager.MaxFallingObjCountPerShape);
    _lUnusedNormalSphere = new List<PlayFallingObject>(DMPlayManager.MaxFallingObjCountPerShape);
    _lUnusedNormalCapsule = new List<PlayFallingObject>(DMPlayManager.MaxFallingObjCountPerShape);
    _lUnusedSpecialCube = new List<PlayFallingObject>(SpecialCountPerShape);
    _lUnusedSpecialSphere = new List<PlayFallingObject>(SpecialCountPerShape);
    _lUnusedSpecialCapsule = new List<PlayFallingObject>(SpecialCountPerShape);

    // Play Effect
    if (DMQualityManager.Instance.gameQuality > DMGameQuality.Low)
    {
      // The effect systems are made only when quality is above Low; later uses test them through
      // Unity's object bool, so on Low the specials work without effects.
      specialScoreBombPS = ((GameObject)Instantiate(Resources.Load("Prefab/PS/SpecialScoreBomb"))).GetComponent<ParticleSystem>();

      _specialScoreBombAfterTapPS = ((GameObject)Instantiate(Resources.Load("Prefab/PS/SpecialScoreBomb_afterTap"))).GetComponent<ParticleSystem>();

      specialGravityPS = ((GameObject)Instantiate(Resources.Load("Prefab/PS/SpecialGravity"))).GetComponent<ParticleSystem>();

      _specialGravityAfterTapPS = ((GameObject)Instantiate(Resources.Load("Prefab/PS/SpecialGravity_afterTap"))).GetComponent<ParticleSystem>();

      specialLightningPS = ((GameObject)Instantiate(Resources.Load("Prefab/PS/SpecialLightning"))).GetComponent<ParticleSystem>();

      // 탭했을 때의 전기 이펙트 - 사용하지 않는 이펙트는 화면에 안보이도록 위치시킴
      _arrSpecialLightningAfterTapPS = new ParticleSystem[MaxLightningDestroyCount];
      // Loaded once and instantiated MaxLightningDestroyCount times, one per object a single
      // lightning tap can block, so each blocked object gets its own effect.
      Object specialLightningPSPref = Resources.Load("Prefab/PS/SpecialLightning_afterTap");
      for (int i = 0; i < _arrSpecialLightningAfterTapPS.Length; i++)
      {
        _arrSpecialLightningAfterTapPS[i] = ((GameObject)Instantiate(specialLightningPSPref)).GetComponent<ParticleSystem>();
      }

      specialPredictChangePS = ((GameObject)Instantiate(Resources.Load("Prefab/PS/SpecialPredictChange"))).GetComponent<ParticleSystem>();
    }
  }

  /// <summary>
  /// Call after Awake; the container is lifted to the falling start height plus one special object
  /// size, and every object made here sits at the container's local origin.
  /// </summary>
  public void CreateObjects()
  {
    // FallingObjContainer 는 PlayObject, World(Ground, BackWall, LeftWall, RightWall) 보다 위에 둔다
    _transform.localPosition = new Vector3(0f, DMGameManager.fallingObjStartPosY + DMPlayManager.fallingSpecialObjSize, _transform.localPosition.z);

    // Creation runs as a coroutine, so the pools fill over several frames, and Shoot needs the
    // pools and single objects that exist only once DM3DContainer is told creation has finished.
    StartCoroutine(EnumCreateObjects());
  }
  private IEnumerator EnumCreateObjects()
  {
    // Pref
    Object fallingNormalCubePref = Resources.Load("Prefab/3D/PlayFallingNormalCube");
    Object fallingNormalSpherePref = Resources.Load("Prefab/3D/PlayFallingNormalSphere");
    Object fallingNormalCapsulePref = Resources.Load("Prefab/3D/PlayFallingNormalCapsule");
    Object fallingSpecialCubePref = Resources.Load("Prefab/3D/PlayFallingSpecialCube");
    Object fallingSpecialSpherePref = Resources.Load("Prefab/3D/PlayFallingSpecialSphere");
    Object fallingSpecialCapsulePref = Resources.Load("Prefab/3D/PlayFallingSpecialCapsule");
    // Med quality and above uses the Med destroy effect and lower quality uses Low; every object
    // made below is handed this prefab through CreateDestroyPS.
    Object objDestroyPSPref = ((DMQualityManager.Instance.gameQuality >= DMGameQuality.Med) ?
                                Resources.Load("Prefab/PS/FallingObjDestroy_Med") : Resources.Load("Prefab/PS/FallingObjDestroy_Low"));

    float capsuleSizeRatio = 0.8f; // 캡술은 구랑, 폭이 동일하므로 0.8배로 작게 만든다.

    Vector3 vec3NormalSize = new Vector3(DMPlayManager.fallingNormalObjSize,
                                         DMPlayManager.fallingNormalObjSize,
                                         DMPlayManager.fallingNormalObjSize);

    // A normal size of 1 gives capsules a scale of 0.8 on each axis; the special capsule size
    // below is derived the same way.
    Vector3 vec3NormalCapsuleSize = vec3NormalSize * capsuleSizeRatio;

    Vector3 vec3SpecialSize = new Vector3(DMPlayManager.fallingSpecialObjSize,
                                        DMPlayManager.fallingSpecialObjSize,
                                        DMPlayManager.fallingSpecialObjSize);

    Vector3 vec3SpecialCapsuleSize = vec3SpecialSize * capsuleSizeRatio;

    Transform fallingObjTrans;
    PlayFallingObject fallingObj;

    // 일반 Object
    for (int i = 0; i < DMPlayManager.MaxFallingObjCountPerShape; i++)
    {
      // 정육면체
      fallingObjTrans = ((GameObject)Instantiate(fallingNormalCubePref)).transform;
      // Parenting under the container and zeroing the local position puts each pooled object at
      // the lifted start point until it is shot.
      fallingObjTrans.parent = _transform;
      fallingObjTrans.localPosition = Vector3.zero;
      fallingObjTrans.localScale = vec3NormalSize;
      fallingObj = fallingObjTrans.GetComponent<PlayFallingObject>();
      fallingObj.fallingObjContainer = this;
      // shapeType together with abilityType decides which pool UnUsed and Init return the object
      // to.
      fallingObj.shapeType = FallingObjShapeType.Cube;
      fallingObj.CreateDestroyPS(objDestroyPSPref);
      fallingObjTrans.GetComponent<DMTPMeshTexture>().Create(DM3DContainer.Instance.fallingPlayNormalMat,
                                                                                 DM3DContainer.Instance.fallingObjPlayTPAtlasPath);
      _lUnusedNormalCube.Add(fallingObj);

      // 구체
      fallingObjTrans = ((GameObject)Instantiate(fallingNormalSpherePref)).transform;
      fallingObjTrans.parent = _transform;
      fallingObjTrans.localPosition = Vector3.zero;
      fallingObjTrans.localScale = vec3NormalSize;
      fallingObj = fallingObjTrans.GetComponent<PlayFallingObject>();
      fallingObj.fallingObjContainer = this;
      fallingObj.shapeType = FallingObjShapeType.Sphere;
      fallingObj.CreateDestroyPS(objDestroyPSPref);
      fallingObjTrans.GetComponent<DMTPMeshTexture>().Create(DM3DContainer.Instance.fallingPlayNormalMat,
                                                                                 DM3DContainer.Instance.fallingObjPlayTPAtlasPath);
      _lUnusedNormalSphere.Add(fallingObj);

      // 캡술
      fallingObjTrans = ((GameObject)Instantiate(fallingNormalCapsulePref)).transform;
      fallingObjTrans.parent = _transform;
      fallingObjTrans.localPosition = Vector3.zero;
      fallingObjTrans.localScale = vec3NormalCapsuleSize;
      fallingObj = fallingObjTrans.GetComponent<PlayFallingObject>();
      fallingObj.fallingObjContainer = this;
      fallingObj.shapeType = FallingObjShapeType.Capsule;
      fallingObj.CreateDestroyPS(objDestroyPSPref);
      fallingObjTrans.GetComponent<DMTPMeshTexture>().Create(DM3DContainer.Instance.fallingPlayNormalMat,
                                                                                 DM3DContainer.Instance.fallingObjPlayTPAtlasPath);
      _lUnusedNormalCapsule.Add(fallingObj);

      // Yielding once per set spreads the MaxFallingObjCountPerShape sets of three over as many
      // frames.
      yield return null;
    }

    // 특수 Object
    for (int i = 0; i < SpecialCountPerShape; i++)
    {
      // 정육면체
      fallingObjTrans = ((GameObject)Instantiate(fallingSpecialCubePref)).transform;
      fallingObjTrans.parent = _transform;
      fallingObjTrans.localPosition = Vector3.zero;
      fallingObjTrans.localScale = vec3SpecialSize;
      fallingObj = fallingObjTrans.GetComponent<PlayFallingObject>();
      fallingObj.fallingObjContainer = this;
      fallingObj.shapeType = FallingObjShapeType.Cube;
      fallingObj.CreateDestroyPS(objDestroyPSPref);
      // Special objects differ from the normal ones here only in prefab, size and material.
      fallingObjTrans.GetComponent<DMTPMeshTexture>().Create(DM3DContainer.Instance.fallingPlaySpecialMat,
                                                                                 DM3DContainer.Instance.fallingObjPlayTPAtlasPath);
      _lUnusedSpecialCube.Add(fallingObj);

      // 구체
      fallingObjTrans = ((GameObject)Instantiate(fallingSpecialSpherePref)).transform;
      fallingObjTrans.parent = _transform;
      fallingObjTrans.localPosition = Vector3.zero;
      fallingObjTrans.localScale = vec3SpecialSize;
      fallingObj = fallingObjTrans.GetComponent<PlayFallingObject>();
      fallingObj.fallingObjContainer = this;
      fallingObj.shapeType = FallingObjShapeType.Sphere;
      fallingObj.CreateDestroyPS(objDestroyPSPref);
      fallingObjTrans.GetComponent<DMTPMeshTexture>().Create(DM3DContainer.Instance.fallingPlaySpecialMat,
                                                                                 DM3DContainer.Instance.fallingObjPlayTPAtlasPath);
      _lUnusedSpecialSphere.Add(fallingObj);

      // 캡술
      fallingObjTrans = ((GameObject)Instantiate(fallingSpecialCapsulePref)).transform;
      fallingObjTrans.parent = _transform;
      fallingObjTrans.localPosition = Vector3.zero;
      fallingObjTrans.localScale = vec3SpecialCapsuleSize;
      fallingObj = fallingObjTrans.GetComponent<PlayFallingObject>();
      fallingObj.fallingObjContainer = this;
      fallingObj.shapeType = FallingObjShapeType.Capsule;
      fallingObj.CreateDestroyPS(objDestroyPSPref);
      fallingObjTrans.GetComponent<DMTPMeshTexture>().Create(DM3DContainer.Instance.fallingPlaySpecialMat,
                                                                                 DM3DContainer.Instance.fallingObjPlayTPAtlasPath);
      _lUnusedSpecialCapsule.Add(fallingObj);

      yield return null;
    }

    // Native AD - Only movie - Cube
    {
      // 실제로 생성하지 않지만, Specia Object 이므로 조정을 해야 함
      // - 만약 애드가 생성되면, List에 추가하지말고 하나의 member로 두어 직접 조정
      // - using, unused 가 DM3DAdObjectContainer에서 관리되지 않음(set 으로 동작되지 않음)

      // 정육면체
      fallingObjTrans = ((GameObject)Instantiate(Resources.Load("Prefab/3D/PlayFallingSpecialNativeADCube"))).transform;
      fallingObjTrans.parent = _transform;
      fallingObjTrans.localPosition = Vector3.zero;
      fallingObjTrans.localScale = vec3SpecialSize;
      // Unlike the other objects, it gets no DMTPMeshTexture setup here and is not added to any
      // pool.
      _nativeADCube = fallingObjTrans.GetComponent<PlayFallingSpecialNativeADObject>();
      _nativeADCube.fallingObjContainer = this;
      _nativeADCube.shapeType = FallingObjShapeType.Cube;
      _nativeADCube.CreateDestroyPS(objDestroyPSPref);
    }

    // Special predict change - Cube
    {
      // 정육면체
      fallingObjTrans = ((GameObject)Instantiate(Resources.Load("Prefab/3D/PlayFallingSpecialPredictChangeCube"))).transform;
      fallingObjTrans.parent = _transform;
      fallingObjTrans.localPosition = Vector3.zero;
      fallingObjTrans.localScale = vec3SpecialSize;
      // Made once and kept in a member; Shoot lends it out only while its isUsing is false.
      predictChangeCube = fallingObjTrans.GetComponent<PlayFallingSpecialPredictChangeObject>();
      predictChangeCube.fallingObjContainer = this;
      predictChangeCube.shapeType = FallingObjShapeType.Cube;
      predictChangeCube.CreateDestroyPS(objDestroyPSPref);
      predictChangeCube.GetComponent<DMTPMeshTexture>().Create(DM3DContainer.Instance.fallingPlaySpecialMat,
                                                                                 DM3DContainer.Instance.fallingObjPlayTPAtlasPath);
    }

    // Special predict direction - Cube
    {
      // 정육면체
      fallingObjTrans = ((GameObject)Instantiate(Resources.Load("Prefab/3D/PlayFallingSpecialPredictDirectionCube"))).transform;
      fallingObjTrans.parent = _transform;
      fallingObjTrans.localPosition = Vector3.zero;
      // Uses the normal size with the special material.
      fallingObjTrans.localScale = vec3NormalSize;
      predictDirectionCube = fallingObjTrans.GetComponent<PlayFallingSpecialPredictDirectionObject>();
      predictDirectionCube.fallingObjContainer = this;
      predictDirectionCube.shapeType = FallingObjShapeType.Cube;
      predictDirectionCube.CreateDestroyPS(objDestroyPSPref);
      predictDirectionCube.GetComponent<DMTPMeshTexture>().Create(DM3DContainer.Instance.fallingPlaySpecialMat,
                                                                                 DM3DContainer.Instance.fallingObjPlayTPAtlasPath);
    }

    // Reached after every pool and single object exists.
    DM3DContainer.Instance.FinishCreatePlayFallingObjects();
  }

  /// <summary>
  /// Resets for a new game by returning in-use objects to their pools and re-initing them, clearing
  /// the list and shape counters, and stopping every special effect, then forcing a collection.
  /// </summary>
  public void Init()
  {
    for (int i = 0; i < _lUsingObj.Count; i++)
    {
      PlayFallingObject fallingObj = _lUsingObj[i];

      // Used 에 잔존하면, Unused 로 넘김
      if (fallingObj.abilityType < FallingObjAbilityType.COUNT)
      {
        // Objects whose abilityType is COUNT or above are re-inited but not pooled; the rest go to
        // their shape's pool for Normal or for any other ability.
        switch (fallingObj.shapeType)
        {
          case FallingObjShapeType.Cube:
            switch (fallingObj.abilityType)
            {
              case FallingObjAbilityType.Normal:
                _lUnusedNormalCube.Add(fallingObj);
                break;

              default:
                _lUnusedSpecialCube.Add(fallingObj);
                break;
            }
            break;

          case FallingObjShapeType.Sphere:
            switch (fallingObj.abilityType)
            {
              case FallingObjAbilityType.Normal:
                _lUnusedNormalSphere.Add(fallingObj);
                break;

              default:
                _lUnusedSpecialSphere.Add(fallingObj);
                break;
            }
            break;

          case FallingObjShapeType.Capsule:
            switch (fallingObj.abilityType)
            { 
              case FallingObjAbilityType.Normal:
                _lUnusedNormalCapsule.Add(fallingObj);
                break;

              default:
                _lUnusedSpecialCapsule.Add(fallingObj);
                break;
            }
            break;
        }
      }

      // Runs for every in-use object, whether or not it was pooled above.
      fallingObj.Init();
    }

    // Cleared after the loop, because the loop reads the list by index.
    _lUsingObj.Clear();

    // With None and index 0, the next Shoot picks a new shape.
    _currShootShapeType = FallingObjShapeType.None;
    _nextChangeShapeTypeIndex = 0;
    _shootCount = 0;

    // Special Particle System Init
    for (FallingObjAbilityType fallingObjAbilityType = FallingObjAbilityType.ScoreBomb; 
         fallingObjAbilityType < FallingObjAbilityType.COUNT;
         fallingObjAbilityType++)
    {
      // Covers each ability from ScoreBomb up to COUNT, so each effect is stopped and cleared.
      InitSpecialParticleSystem(fallingObjAbilityType);
    }

    // A full collection runs on every reset.
    System.GC.Collect();
  }

  /// <summary>
  /// Stops and clears one ability's effects. The null test on the main system also guards its
  /// after-tap partner, which Awake creates in the same quality branch. TapAdd and PredictDirection
  /// have nothing to stop.
  /// </summary>
  public void InitSpecialParticleSystem(FallingObjAbilityType abilityType)
  {
    switch (abilityType)
    {
      case FallingObjAbilityType.ScoreBomb:
        if (specialScoreBombPS)
        {
          specialScoreBombPS.Stop();
          specialScoreBombPS.Clear();

          _specialScoreBombAfterTapPS.Stop();
          _specialScoreBombAfterTapPS.Clear();
        }
        break;

      case FallingObjAbilityType.Gravity:
        if (specialGravityPS)
        {
          specialGravityPS.Stop();
          specialGravityPS.Clear();

          _specialGravityAfterTapPS.Stop();
          _specialGravityAfterTapPS.Clear();
        }
        break;

      case FallingObjAbilityType.Lightning:
        if (specialLightningPS)
        {
          specialLightningPS.Stop();
          specialLightningPS.Clear();

          foreach (ParticleSystem ps in _arrSpecialLightningAfterTapPS)
          {
            ps.Stop();
            ps.Clear();
          }
        } 
        break;

      case FallingObjAbilityType.TapAdd:
        break;

      case FallingObjAbilityType.PredictChange:
        if (specialPredictChangePS)
        {
          specialPredictChangePS.Stop();
          specialPredictChangePS.Clear();
        }
        break;

      case FallingObjAbilityType.PredictDirection:
        break;

      default:
        // Any value without a case, such as Normal, only logs.
        Debug.Log("Error! " + abilityType.ToString() + " is not defined at 'PlayFallingObjectContainer - InitSpecialParticleSystem()'");
        break;
    }
  }

  /// <summary>
  /// Pauses each in-use object; they stay in the in-use list.
  /// </summary>
  public void Stop()
  {
    // 현재 id 가 있고 + 터지는 중이 아닌 object를 pause
    foreach (PlayFallingObject fallingObj in _lUsingObj)
    {
      fallingObj.Pause();
    }
  }

  // 모든 사용중인 Falling Object 를 차단함
  public void HideUsingObjects()
  {
    // Blocks each in-use object; they stay in the in-use list until UnUsed or Init moves them out.
    foreach (PlayFallingObject fallingObj in _lUsingObj)
    {
      fallingObj.Blocked();
    }
  }

  /// <summary>
  /// Resets the shot counters, so the next Shoot picks a new shape for the wave. It then applies
  /// the wave's drag to every pooled object; objects already in flight keep their drag.
  /// </summary>
  public void ReadyNextWave()
  {
    _nextChangeShapeTypeIndex = 0;
    _shootCount = 0;

    for (int i = 0; i < _lUnusedNormalCube.Count; i++)
    {
      PlayFallingObject playFallingObj = _lUnusedNormalCube[i];
      playFallingObj.SetDrag(DMPlayManager.Instance.currWaveNormalObjDrag);
    }

    for (int i = 0; i < _lUnusedNormalSphere.Count; i++)
    {
      PlayFallingObject playFallingObj = _lUnusedNormalSphere[i];
      playFallingObj.SetDrag(DMPlayManager.Instance.currWaveNormalObjDrag);
    }

    for (int i = 0; i < _lUnusedNormalCapsule.Count; i++)
    {
      PlayFallingObject playFallingObj = _lUnusedNormalCapsule[i];
      playFallingObj.SetDrag(DMPlayManager.Instance.currWaveNormalObjDrag);
    }
    
    for (int i = 0; i < _lUnusedSpecialCube.Count; i++)
    {
      PlayFallingObject playFallingObj = _lUnusedSpecialCube[i];
      playFallingObj.SetDrag(DMPlayManager.Instance.currWaveSpecialObjDrag);
    }

    for (int i = 0; i < _lUnusedSpecialSphere.Count; i++)
    {
      PlayFallingObject playFallingObj = _lUnusedSpecialSphere[i];
      playFallingObj.SetDrag(DMPlayManager.Instance.currWaveSpecialObjDrag);
    }

    for (int i = 0; i < _lUnusedSpecialCapsule.Count; i++)
    {
      PlayFallingObject playFallingObj = _lUnusedSpecialCapsule[i];
      playFallingObj.SetDrag(DMPlayManager.Instance.currWaveSpecialObjDrag);
    }

    // The two single specials get the special drag too; predictDirectionCube is not touched.
    _nativeADCube.SetDrag(DMPlayManager.Instance.currWaveSpecialObjDrag);

    predictChangeCube.SetDrag(DMPlayManager.Instance.currWaveSpecialObjDrag);
  }

  /// <summary>
  /// 게임 오브젝트 쏨
  /// 
  /// Special Type 을 쏘는 경우
  /// - 알맞은 Type 의 Obj 를 리턴해서 Shoot 하고, 리턴값을 return true
  /// - 만약, 해당 Type 의 것이 unused에 없다면, false return (특수 Type 은 2가지 씩만 사용함)
  /// 
  /// Normal Type 을 쏘는 경우
  /// - 현재 웨이브에서 쏘는 게 가능한 도형을 확인
  ///   - 만약, 없으면 확인하지 못한 도형 중 하나의 타입으로 Change
  ///     - 그럼에도 확인하지 못한 도형이 없다면, 이번 웨이브에서 쏘는 게 불가능
  ///       - GetNextShapeType(-1) 으로 강제 변경
  /// - 해당 도형 중에 unusing 된 Obj 를 Shoot 하고, 리턴값을 return true
  /// - 만약, 해당 Type 의 것이 unused에 없다면, false return
  ///   - 가능한 도형이 아니 경우는 (확인하지 못한 도형이 있다면), 다른 도형으로 타입을 Change 하여 Shoot 함
  ///     - 그럼에도 확인하지 못한 도형이 없다면, 이번 웨이브에서 쏘는 게 불가능 
  ///       - GetNextShapeType(-1) 으로 강제 변경
  /// </summary>
  /// <param name="waveIndex">Wave index. minus value is not check wave infomation</param>
  /// <param name="abilityType">Ability type.</param>
  public bool Shoot(int waveIndex, FallingObjAbilityType abilityType)
  {
    // 현재 최대값과 동일한 갯수가 만들어져 있다면, 더 이상 쏘지 못하게 한다.
    if (_lUsingObj.Count >= DMPlayManager.MaxFallingObjCountAtOnce)
    {
      // A full in-use list refuses the shot before any counter changes.
      return false;
    }

    // Once _shootCount reaches the change index, the shape is re-picked; e.g. with index 4 and
    // count 4 a new shape is chosen and the index moves to between 5 and 10.
    if (_nextChangeShapeTypeIndex <= _shootCount)
    {
      GetNextShapeType(waveIndex);
    }

    // Rises for every shot past the capacity check, including ones that fail below for lack of a
    // free object.
    ++_shootCount;

    PlayFallingObject fallingObj = null;
    
    // Allows one fallback per call: Cube tries Sphere, Sphere tries Capsule and Capsule tries
    // Cube. If that pool is empty too, a random shape is forced and the shot fails.
    bool isChangeProgress = false;

    switch (abilityType)
    {
      case FallingObjAbilityType.Normal:
        switch (_currShootShapeType)
        {
          case FallingObjShapeType.Cube:
            if (_lUnusedNormalCube.Count > 0)
            {
              // Takes the front of the pool, while returns go to the back, so free objects are
              // reused in turn.
              fallingObj = _lUnusedNormalCube[0];
              _lUnusedNormalCube.RemoveAt(0);
            }
            else
            {
              if (!isChangeProgress)
              {
                isChangeProgress = true;
                goto case FallingObjShapeType.Sphere;
              }            

              // Second empty pool: the shape is re-picked at random, the change index moves
              // forward, and false is returned with no object taken.
              GetNextShapeType(-1);
              return false;
            }
            break;

          case FallingObjShapeType.Sphere:
            if (_lUnusedNormalSphere.Count > 0)
            {
              fallingObj = _lUnusedNormalSphere[0];
              _lUnusedNormalSphere.RemoveAt(0);
            }
            else
            {
              if (!isChangeProgress)
              {
                isChangeProgress = true;
                goto case FallingObjShapeType.Capsule;
              }

              GetNextShapeType(-1);
              return false;
            }
            break;

          case FallingObjShapeType.Capsule:
            if (_lUnusedNormalCapsule.Count > 0)
            {
              fallingObj = _lUnusedNormalCapsule[0];
              _lUnusedNormalCapsule.RemoveAt(0);
            }
            else
            {
              if (!isChangeProgress)
              {
                isChangeProgress = true;
                goto case FallingObjShapeType.Cube;
              }

              GetNextShapeType(-1);
              return false;
            }
            break;
        }
        // Normal objects are launched at the normal size.
        fallingObj.Shoot(DMPlayManager.fallingNormalObjSize);
        break;

        // 기존 특수 효과들이 아직 사라지지 않았다면, 쏘지 못함
      case FallingObjAbilityType.ScoreBomb:
        // No new score bomb is shot while the earlier one's effect plays; at Low quality the
        // system is null, so this check never refuses.
        if (specialScoreBombPS && specialScoreBombPS.isPlaying) return false;


        // Passes to default, which takes a special object of the current shape.
        goto default;

      case FallingObjAbilityType.Gravity:
        if (specialGravityPS && specialGravityPS.isPlaying) return false;
        goto default;

      case FallingObjAbilityType.Lightning:
        if (specialLightningPS && specialLightningPS.isPlaying) return false;
        goto default;

      case FallingObjAbilityType.TapAdd:
        // The tap-add object is a single instance, so a second one cannot be in flight; it is not
        // taken from any pool.
        if (_nativeADCube.isUsing) return false;

        fallingObj = _nativeADCube;
        ((PlayFallingSpecialObject)fallingObj).Shoot(abilityType, DMPlayManager.fallingSpecialObjSize);
        break;

      case FallingObjAbilityType.PredictChange:
        if (predictChangeCube.isUsing) return false;
        fallingObj = predictChangeCube;
        ((PlayFallingSpecialObject)fallingObj).Shoot(abilityType, DMPlayManager.fallingSpecialObjSize);
        break;

      case FallingObjAbilityType.PredictDirection:
        // Shot without checking whether it is already in use.
        fallingObj = predictDirectionCube;
        ((PlayFallingSpecialObject)fallingObj).Shoot(abilityType, DMPlayManager.fallingSpecialObjSize);
        break;

      // Serves ScoreBomb, Gravity, Lightning and any ability without its own case, drawing from
      // the special pools with the same one-step fallback as normal objects.
      default:
        switch (_currShootShapeType)
        {
          case FallingObjShapeType.Cube:
            if (_lUnusedSpecialCube.Count > 0)
            {
              fallingObj = _lUnusedSpecialCube[0];
              _lUnusedSpecialCube.RemoveAt(0);
            }
            else
            {
              if (!isChangeProgress)
              {
                isChangeProgress = true;
                goto case FallingObjShapeType.Sphere;
              }                

              GetNextShapeType(-1);
              return false;
            }
            break;

          case FallingObjShapeType.Sphere:
            if (_lUnusedSpecialSphere.Count > 0)
            {
              fallingObj = _lUnusedSpecialSphere[0];
              _lUnusedSpecialSphere.RemoveAt(0);
            }
            else
            {
              if (!isChangeProgress)
              {
                isChangeProgress = true;
                goto case FallingObjShapeType.Capsule;
              }

              GetNextShapeType(-1);
              return false;
            }
            break;

          case FallingObjShapeType.Capsule:
            if (_lUnusedSpecialCapsule.Count > 0)
            {
              fallingObj = _lUnusedSpecialCapsule[0];
              _lUnusedSpecialCapsule.RemoveAt(0);
            }
            else
            {
              if (!isChangeProgress)
              {
                isChangeProgress = true;
                goto case FallingObjShapeType.Cube;
              }

              GetNextShapeType(-1);
              return false;
            }
            break;
        }
        ((PlayFallingSpecialObject)fallingObj).Shoot(abilityType, DMPlayManager.fallingSpecialObjSize);
        break;
    }
    
    // Reached only when an object was taken and shot; each false return above leaves the in-use
    // list unchanged.
    _lUsingObj.Add(fallingObj);

    // A full collection runs after each successful shot.
    System.GC.Collect();

    return true;
  }

  /// <summary>
  /// A negative wave index picks a random shape from Cube up to, but not including, End;
  /// otherwise DMLevelManager chooses. Then the change index moves to a random point 1 to 6 shots
  /// later, e.g. from 3 to between 4 and 9.
  /// </summary>
  private void GetNextShapeType(int waveIndex)
  {
    // Random.Range with ints excludes its upper bound, so End itself is never drawn; a wave index
    // of zero or more leaves the choice to DMLevelManager.
    FallingObjShapeType nextShootShapeType = ((waveIndex < 0) ?
                                              (FallingObjShapeType)Random.Range((int)FallingObjShapeType.Cube, (int)FallingObjShapeType.End) :
                                              DMLevelManager.Instance.GetPlayNextFallingObjShapeType(waveIndex));

    if (_currShootShapeType != nextShootShapeType)
    {
      _currShootShapeType = nextShootShapeType;
    }

    ++_nextChangeShapeTypeIndex;
    _nextChangeShapeTypeIndex = Random.Range(_nextChangeShapeTypeIndex, _nextChangeShapeTypeIndex + 6);
  }

  /// <summary>
  /// Returns a finished object using the same shape and ability routing as Init, then removes it
  /// from the in-use list. Objects with abilityType at or above COUNT are only removed, and
  /// List.Remove does nothing for an object not in the list.
  /// </summary>
  public void UnUsed(PlayFallingObject fallingObj)
  {
    if (fallingObj.abilityType < FallingObjAbilityType.COUNT)
    {
      switch (fallingObj.shapeType)
      {
        case FallingObjShapeType.Cube:
          switch (fallingObj.abilityType)
          {
            case FallingObjAbilityType.Normal:
              _lUnusedNormalCube.Add(fallingObj);
              break;

            default:
              _lUnusedSpecialCube.Add(fallingObj);
              break;
          }
          break;

        case FallingObjShapeType.Sphere:
          switch (fallingObj.abilityType)
          {
            case FallingObjAbilityType.Normal:
              _lUnusedNormalSphere.Add(fallingObj);
              break;

            default:
              _lUnusedSpecialSphere.Add(fallingObj);
              break;
          }
          break;

        case FallingObjShapeType.Capsule:
          switch (fallingObj.abilityType)
          {
            case FallingObjAbilityType.Normal:
              _lUnusedNormalCapsule.Add(fallingObj);
              break;

            default:
              _lUnusedSpecialCapsule.Add(fallingObj);
              break;
          }
          break;
      }
    }

    _lUsingObj.Remove(fallingObj);
  }


  // 점수 bomb special 이펙트
  public void DoSpecialScoreBomb()
  {
    // Does nothing at Low quality. The waiting effect is stopped, and the after-tap effect is
    // moved under the same parent at its origin, so it plays where that effect was.
    if (specialScoreBombPS)
    {
      specialScoreBombPS.Stop();
      specialScoreBombPS.Clear();

      Transform psTrans = _specialScoreBombAfterTapPS.transform;

      // Parent 를 바꿈
      psTrans.parent = specialScoreBombPS.transform.parent;
      psTrans.localPosition = Vector3.zero;

      _specialScoreBombAfterTapPS.Clear();
      _specialScoreBombAfterTapPS.Play();
    }
  }

  // 중력 감소 special 이펙트
  public void DoSpecialGravity()
  {
    // 중력 적용 - 중력이 감소되어 떨어지고 있던 오브젝트도 drag 가 변함
    float currWaveNormalObjDragAdd = 1f + ((DMPlayManager.Instance.currWaveNormalObjDrag) * 1.5f);

    // The new drag grows with the wave's normal drag: drag 2 gives 1 + 2 × 1.5 = 4. Only Normal
    // objects in flight change; pooled ones get the wave drag again in ReadyNextWave.
    for (int i = 0; i < _lUsingObj.Count; i++)
    {
      if (_lUsingObj[i].abilityType == FallingObjAbilityType.Normal)
      {
        _lUsingObj[i].SetDrag(currWaveNormalObjDragAdd);
      }
    }

    // Special Particle play
    if (specialGravityPS)
    {
      // Same swap as the score bomb: the waiting effect stops, then the after-tap effect plays in
      // its place.
      specialGravityPS.Stop();
      specialGravityPS.Clear();

      Transform psTrans = _specialGravityAfterTapPS.transform;

      // Parent 를 바꿈
      psTrans.parent = specialGravityPS.transform.parent;
      psTrans.localPosition = Vector3.zero;

      _specialGravityAfterTapPS.Clear();
      _specialGravityAfterTapPS.Play();
    }
  }

  // 번개 탭 special 이펙트
  public void DoSpecialLightning()
  {
    #region 삭제 하는 갯수 확인하고, 삭제
    // The limit starts at the tappable count, plus one when no tap was missed because of a special
    // object, and is cut to the in-use count. E.g. 3 tappable, 0 missed and 10 in flight gives 4,
    // so indexes 3 down to 0 are checked.
    int maxCount = DMPlayManager.Instance.tappableCount;
    if (DMPlayManager.Instance.missedTapCountCauseSpecialObj == 0)
    {
      ++maxCount;
    }

    if (maxCount > _lUsingObj.Count)
    {
      maxCount = _lUsingObj.Count;
    }

    int lightningCount = 0;
    // At Low quality there are no after-tap effects, so this branch blocks objects without playing
    // any.
    if (_arrSpecialLightningAfterTapPS == null)
    {
      for (int i = maxCount - 1; i >= 0; i--)
      {
        // Specials and objects already blocked are skipped and do not count toward the limit.
        if (_lUsingObj[i].abilityType != FallingObjAbilityType.Normal ||
           _lUsingObj[i].isBlocked)
        {
          continue;
        }

        _lUsingObj[i].Blocked();

        // Stops at MaxLightningDestroyCount blocked objects even if more indexes remain.
        if (++lightningCount >= MaxLightningDestroyCount)
        {
          break;
        }
      }
    }
    else
    {
      for (int i = maxCount - 1; i >= 0; i--)
      {
        if (_lUsingObj[i].abilityType != FallingObjAbilityType.Normal ||
           _lUsingObj[i].isBlocked)
        {
          continue;
        }

        // Effect - 해제될 오브젝트에서 thunder 효과를 줌
        ParticleSystem afterTapParticleSys = _arrSpecialLightningAfterTapPS[lightningCount];
        // lightningCount stays below MaxLightningDestroyCount here, which is the array length, so
        // each blocked object gets a different effect.
        Transform psTrans = afterTapParticleSys.transform;

        // Parent 를 바꿈
        psTrans.parent = _lUsingObj[i].transform;
        // Parented to the object, so the effect follows it.
        psTrans.localPosition = Vector3.zero;

        afterTapParticleSys.Clear();
        afterTapParticleSys.Play();

        _lUsingObj[i].Blocked();

        if (++lightningCount >= MaxLightningDestroyCount)
        {
          break;
        }
      }
    }

    if (lightningCount > 0)
    {
      // The tap count drops by the number of objects actually blocked, not by maxCount.
      DMPlayManager.Instance.SubTapCount(lightningCount);
    }
    #endregion

    if (specialLightningPS)
    {
      // The waiting lightning effect is stopped and cleared after the blocks.
      specialLightningPS.Stop();
      specialLightningPS.Clear();
    }
  }
}
