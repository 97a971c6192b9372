/*
 * Supplies per-wave difficulty values for play mode: drop spacing, special-object frequency,
 * falling drag, shape, special ability, and obstacle mesh, animation and count. Each is chosen
 * from the wave index plus Random.Range. Most methods keep no state, but the special-ability
 * choice remembers which wave last got its one-time ability, and FinishPlayMode clears that memory
 * between runs. MaxObsCountNormalWave must be set by a caller before obstacle counts are
 * requested.
 */
using UnityEngine;

public class DMLevelManager : MonoBehaviour
{
    #region Unique
    protected static DMLevelManager instance = null;
    public static DMLevelManager Instance { get { return instance; } }
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }
    void OnApplicationQuit()
    {
        instance = null;
    }
    #endregion

    #region General
    public int MaxObsCountNormalWave { get; set; }
    const int MinObstacleCount = 4;

    /// <summary>
    /// Wave indices that already produced their one-time TapAdd or PredictChange ability; -1 means
    /// none yet.
    /// </summary>
    int lastAppearTapCountWaveIndex = -1, lastAppearPredictChangeWaveIndex = -1;

    float MaxDrag = 1.5f, MinDrag = 0.5f;
    float MaxWaveMinDragIndex = 20;
    #endregion

    #region PlayMode
    public void FinishPlayMode()
    {
        lastAppearTapCountWaveIndex = lastAppearPredictChangeWaveIndex = -1;
    }
    /// <summary>
    /// Every fourth wave from 2 onward (2, 6, 10, ...) drops objects 0.5 seconds apart; all other
    /// waves use 1 second.
    /// </summary>
    public float GetPlayNextWaveFallingObjDelay(int waveIndex)
    {
        switch (waveIndex % 4)
        {
            default: return 1.0f;
            case 2: return 0.5f;
        }
    }
    /// <summary>
    /// Waves 11, 23, 35 and so on return 2, which makes DMPlayManager space special drops at the
    /// tightest interval. Other waves return 5.
    /// </summary>
    public int GetPlayNextWaveMaxSpecialObjShowNum(int waveIndex)
    {
        return (waveIndex % 12) == 11 ? 2 : 5;
    }
    /// <summary>
    /// Drag falls linearly from MaxDrag at wave 0 to MinDrag at wave 20 and then stays there. Wave
    /// 10 gives 0.5 + 1.0 * 10 / 20 = 1.0.
    /// </summary>
    public float GetPlayNextFallingObjDrag(int waveIndex)
    {
        if (waveIndex < MaxWaveMinDragIndex)
        {
            return MinDrag + (MaxDrag - MinDrag) * (MaxWaveMinDragIndex - waveIndex) / MaxWaveMinDragIndex;
        }
        else
        {
			return MinDrag;	
		}
    }
    /// <summary>
    /// The int overload of Random.Range excludes its upper bound. Range(0, 3) therefore picks from
    /// the first three shape values, and Range(1, 3) from the second and third.
    /// </summary>
    public FallingObjShapeType GetPlayNextFallingObjShapeType(int waveIndex)
    {
        switch (waveIndex)
        {
            case 0: return FallingObjShapeType.Sphere;
            case 1: return FallingObjShapeType.Cube;
            case 2: return (FallingObjShapeType)Random.Range(1, 1);  // Cube,
            case 3: return (FallingObjShapeType)Random.Range(0, 3);  // Sphere, Cube, Prism
            case 4: return (FallingObjShapeType)Random.Range(1, 3);  // Cube, Prism,
            default: return (FallingObjShapeType)Random.Range(0, 3);  // Sphere, Cube, Prism
		}
    }
    /// <summary>
    /// Waves 3, 8, 13 and so on give PredictChange on their first request. Waves 4, 9, 14 and so on
    /// give TapAdd on theirs, but only while missedTapCountCauseSpecialObj is zero or more;
    /// otherwise that request stays Normal. Every later request in those waves, and every request
    /// in other waves, draws an ability value from 3 to 5.
    /// </summary>
    public FallingObjAbilityType GetPlayNextFallingObjSpecialAbilityType(int waveIndex)
    {
        FallingObjAbilityType abilityType = FallingObjAbilityType.Normal;
        switch (waveIndex % 5)
        {
            case 4:
                if (lastAppearTapCountWaveIndex == waveIndex)
                {
                    abilityType = (FallingObjAbilityType)Random.Range(3, 6);
                }
                else
                {
                    lastAppearTapCountWaveIndex = waveIndex;
                    // 블럭에서 못 막아 내린 것 중에만 특수물체를 만들수 있다.
                    if (DMPlayManager.Instance.missedTapCountCauseSpecialObj >= 0)
                    {
                        abilityType = FallingObjAbilityType.TapAdd;
                    }
                }
                break;
            case 3:
                if (lastAppearPredictChangeWaveIndex == waveIndex)
                {
                    abilityType = (FallingObjAbilityType)Random.Range(3, 6);
                }
                else
                {
                    lastAppearPredictChangeWaveIndex = waveIndex;
                    abilityType = FallingObjAbilityType.PredictChange;
                }
                break;
            default:
                abilityType = (FallingObjAbilityType)Random.Range(3, 6);
                break;
        }

        return abilityType;
    }

    public ObstacleObjMeshType GetPlayNextObstacleObjMeshType(int waveIndex)
    {
        // Random.Range(0, 2) picks the first or second mesh value with equal chance.
        return (ObstacleObjMeshType)Random.Range(0, 2);
    }

    public ObstacleObjAniType GetPlayNextObstacleObjAniType(int waveIndex, ObstacleObjMeshType meshType)
    {
        // 75% 확률로 에니메이션이 있다.
        if (Random.Range(0, 4) == 0) return ObstacleObjAniType.None;

        // Animation variety grows in blocks of four waves. Waves 0-3 only scale cylinders, and 4-7
        // add rotating cubes. In waves 8-11 half the animated obstacles move on X. From wave 12 a
        // third move on X and a third on Z. A mesh type that no case matches falls through to
        // None.
        switch (waveIndex / 4)
        {
            case 0:
                // Scale
                if (meshType == ObstacleObjMeshType.Cylinder) return ObstacleObjAniType.Scale;
                break;
            case 1:
                if (meshType == ObstacleObjMeshType.Cylinder) return ObstacleObjAniType.Scale;
                else if (meshType == ObstacleObjMeshType.Cube) return ObstacleObjAniType.Rotate;
                break;
            case 2:
                switch (Random.Range(0, 2))
                {
                    case 0: return ObstacleObjAniType.PosX;
                    default:
                        if (meshType == ObstacleObjMeshType.Cylinder) return ObstacleObjAniType.Scale;
                        else if (meshType == ObstacleObjMeshType.Cube) return ObstacleObjAniType.Rotate;
                        break;
                }
                break;
            default:
                switch (Random.Range(0, 3))
                {
                    case 0: return ObstacleObjAniType.PosX;
                    case 1: return ObstacleObjAniType.PosZ;
                    default:
                        if (meshType == ObstacleObjMeshType.Cylinder) return ObstacleObjAniType.Scale;
                        else if (meshType == ObstacleObjMeshType.Cube) return ObstacleObjAniType.Rotate;
                        break;
                }
                break;
        }

        return ObstacleObjAniType.None;
    }
    /// <summary>
    /// Every seventh wave (6, 13, 20, ...) has no obstacles. With MaxObsCountNormalWave at 10,
    /// waves up to 10 get 5 to 9 obstacles and later waves get 4 to 9, because the upper bound is
    /// exclusive.
    /// </summary>
    public int GetPlayNextObstacleObjCount(int waveIndex)
    {
        if ((waveIndex % 7) == 6) return 0;
        if (waveIndex > 10) return Random.Range(MinObstacleCount, MaxObsCountNormalWave);
        return Random.Range((int)(MaxObsCountNormalWave * 0.5f), MaxObsCountNormalWave);
    }


    #endregion
}
