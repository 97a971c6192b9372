/*
 * Pools the home-screen falling cubes in two free lists, normal and special, plus a list of cubes
 * in flight. CreateObjects builds the pools over several frames and tells DM3DContainer when it is
 * done; until then the lists are null, so the other methods must wait for that signal. Shoot moves
 * a free cube into the in-flight list, Unused moves it back according to its ability type, and
 * Init returns every cube at once. Clicked builds a fresh atomize effect, combining pop and
 * disintegrate, for a pressed cube.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeFallingObjectContainer : MonoBehaviour
{    
    #region 캐싱 변수
    private Transform _transform;
    private AudioSource _audioSource;
    #endregion
    
    /// <summary>
    /// Cubes that are falling or still playing their click effect; they leave this list through
    /// Unused or Init.
    /// </summary>
    protected List<FallingObject> _lUsingObj;
    protected List<FallingObject> _lUnusedNormalCube;
    protected List<FallingObject> _lUnusedSpecialCube;
        
    private float ExplosionEffectDuration = 1.5f;

    private AtomizerEffect _atomEffect;
    private Pop _pop;
    private Disintegrate _disintegrate;                        

    private void Awake()
    {
        _transform = this.transform;
        _audioSource = GetComponent<AudioSource>();
    }

    public void CreateObjects()
    {
        StartCoroutine(EnumCreateObjects());
    }

    private IEnumerator EnumCreateObjects()
    {
        // Creation begins at the end of the current frame, so the lists stay null until then.
        yield return new WaitForEndOfFrame();

        // The spawn point sits 1.5 largest-normal-sizes above fallingObjStartPosY; for example, a
        // max size of 1 puts it 1.5 units above.
        _transform.localPosition = new Vector3(0f, DMGameManager.fallingObjStartPosY + DMHomeManager.fallingNormalObjMaxSize * 1.5f, 
            _transform.localPosition.z);

        _lUsingObj = new List<FallingObject>(DMQualityManager.Instance.homeMaxFallingObjCountAtOnce);
        _lUnusedNormalCube = new List<FallingObject>(DMQualityManager.Instance.homeMaxFallingObjCountAtOnce);
        // The special pool's capacity follows the point-light limit rather than the falling-object
        // count.
        _lUnusedSpecialCube = new List<FallingObject>(DMQualityManager.Instance.maxUsingPointLightCount);
        
        var fallingNormalCubePref = Resources.Load("Prefab/3D/HomeFallingNormalCube") as GameObject;
        var fallingSpecialCubePref = Resources.Load("Prefab/3D/HomeFallingSpecialCube") as GameObject;

        Transform fallingObjTrans;
        FallingObject fallingObj;

        for (int i = 0; i < DMQualityManager.Instance.homeMaxFallingObjCountAtOnce; ++i)
        {
            fallingObjTrans = (Instantiate(fallingNormalCubePref) as GameObject).transform;
            fallingObjTrans.parent = _transform;
            fallingObjTrans.localPosition = Vector3.zero;
            fallingObj = fallingObjTrans.GetComponent<FallingObject>();
            fallingObj.shapeType = FallingObjShapeType.Cube;
            fallingObjTrans.GetComponent<DMTPMeshTexture>().Create(DM3DContainer.Instance.fallingHomeNormalMat,
                DM3DContainer.Instance.fallingObjHomeTPAtlasPath);
            _lUnusedNormalCube.Add(fallingObj);
            // Creating one instance per frame spreads the cost, so N normal plus M special cubes
            // take N + M frames.
            yield return null;
        }

        for (int i = 0; i < DMQualityManager.Instance.maxUsingPointLightCount; ++i)
        {
            fallingObjTrans = (Instantiate(fallingSpecialCubePref) as GameObject).transform;
            fallingObjTrans.parent = _transform;
            fallingObjTrans.localPosition = Vector3.zero;
            fallingObj = fallingObjTrans.GetComponent<FallingObject>();
            fallingObj.shapeType = FallingObjShapeType.Cube;
            fallingObjTrans.GetComponent<DMTPMeshTexture>().Create(DM3DContainer.Instance.fallingHomeSpecialMat,
                DM3DContainer.Instance.fallingObjHomeTPAtlasPath);
            _lUnusedSpecialCube.Add(fallingObj);
            yield return null;
        }

        // Callers must wait for this signal before calling Shoot, Init or Stop.
        DM3DContainer.Instance.FinishCreateHomeFallingObjects();        
    }

    public void Init()
    {
        FallingObject tmpFallingObj;
        // Each cube goes back to the pool that matches its ability type: Normal to the normal
        // list, any other type to the special list.
        for (int i = 0; i < _lUsingObj.Count; ++i)
        {
            tmpFallingObj = _lUsingObj[i];
            tmpFallingObj.Init();
            switch (tmpFallingObj.abilityType)
            {
                case FallingObjAbilityType.Normal:
                    _lUnusedNormalCube.Add(tmpFallingObj);
                    break;
                default:
                    _lUnusedSpecialCube.Add(tmpFallingObj);
                    break;
            }
        }        
        // The list is cleared only after the loop, because the loop walks it by index.
        _lUsingObj.Clear();
    }
    
    public void Stop()
    {
        // Stop only pauses the cubes in flight; they stay in the in-flight list until Init or
        // Unused runs.
        PauseAllObjects();
    }

    // RigidBody 때문에 State.PAUSE로는 Object 를 멈출 수 없어서 필요함.
    private void PauseAllObjects()
    {
        FallingObject fallingObj;
        for (int i = 0; i < _lUsingObj.Count; ++i)
        {
            fallingObj = _lUsingObj[i];            
            fallingObj.Pause();
        }
    }

    /// <summary>
    /// Shoot with Normal takes index 0 of the normal list without checking, so it requires this to
    /// return true.
    /// </summary>
    public bool HasUnusedNormalObjects()
    {
        return _lUnusedNormalCube.Count > 0;
    }

    public bool HasUnusedSpecialObjects()
    {
        return _lUnusedSpecialCube.Count > 0;
    }
    
    public void Shoot(FallingObjAbilityType abilityType)
    {
        float size;
        FallingObject fallingObj;

        switch (abilityType)
        {
            case FallingObjAbilityType.Normal:
                {
                    // Float Random.Range includes both ends, so any size from the normal minimum
                    // to the normal maximum can come out.
                    size = Random.Range(DMHomeManager.fallingNormalObjMinSize, DMHomeManager.fallingNormalObjMaxSize);
                    fallingObj = _lUnusedNormalCube[0];
                    _lUnusedNormalCube.RemoveAt(0);
                    fallingObj.Shoot(size);
                }
                break;
            default:
                {
                    // When no special cube is free, a normal cube with a random normal size is
                    // shot instead, and that fallback still needs a free normal cube.
                    if (_lUnusedSpecialCube.Count > 0)
                    {
                        // Special cubes always drop at the one fixed special size.
                        size = DMHomeManager.fallingSpecialObjSize;
                        fallingObj = _lUnusedSpecialCube[0];
                        _lUnusedSpecialCube.RemoveAt(0);
                        ((HomeFallingSpecialObject)fallingObj).Shoot(abilityType, size);
                    }
                    else
                    {
                        size = Random.Range(DMHomeManager.fallingNormalObjMinSize, DMHomeManager.fallingNormalObjMaxSize);
                        fallingObj = _lUnusedNormalCube[0];
                        _lUnusedNormalCube.RemoveAt(0);
                        fallingObj.Shoot(size);
                    }                    
                }
                break;
        }
        // Tracked here so that Stop and Init can reach every cube in flight.
        _lUsingObj.Add(fallingObj);

        System.GC.Collect();
    }

    public void Clicked(GameObject fallingGameObject)
    {        
        PlayAtomEffect();
        // Uses the effect built just above; when it finishes, FinishAtomEffect turns off this
        // container's audio source.
        Atomizer.Atomize(fallingGameObject, _atomEffect, FinishAtomEffect);
    }

    private void PlayAtomEffect()
    {
        // A new effect is built for every press, overwriting the fields, so each Atomize call gets
        // the effect made right before it.
        _atomEffect = Atomizer.CreateEffect();
        _atomEffect.ParticleSize = DMQualityManager.Instance.homeFallingObjAtomEffectBlockedParticleSize;
        _atomEffect.MaxParticleCount = DMQualityManager.Instance.homeFallingObjAtomEffectBlockedMaxParticleCount;

        _pop = new Pop();
        _pop.Duration = ExplosionEffectDuration;
        _pop.Force = 1f;

        _disintegrate = new Disintegrate();
        _disintegrate.Duration = ExplosionEffectDuration;
        // The cube fades to fully transparent black over the same 1.5 s as the pop.
        _disintegrate.FadeColour = new Color(0f, 0f, 0f, 0f);                
                
        _atomEffect = _atomEffect.Combine(_pop).Combine(_disintegrate);
    }

    private void FinishAtomEffect()
    {
        _audioSource.enabled = false;
    }

    /// <summary>
    /// The reverse of Shoot, called from a cube's click coroutine; Remove does nothing if the cube
    /// is no longer in the in-flight list.
    /// </summary>
    public void Unused(HomeFallingObject fallingObj)
    {
        switch (fallingObj.abilityType)
        {
            case FallingObjAbilityType.Normal:
                _lUnusedNormalCube.Add(fallingObj);
                break;
            default:
                _lUnusedSpecialCube.Add(fallingObj);
                break;
        }
        _lUsingObj.Remove(fallingObj);
    }
}
