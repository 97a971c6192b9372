/*
 * Controls one pooled obstacle: its slot position, the fade steps PlayObstacleContainer drives,
 * and the playing animation chosen by aniType. Create must be called once after instantiation,
 * because it caches the transform and finds the Body and DepthCollisionChecker children. On depth
 * contact the obstacle leaves a show in progress, pauses its PosZ motion, or tweens away and
 * resets.
 */
using UnityEngine;
using System.Collections;

public class PlayObstacleObject : MonoBehaviour
{
    GameObject _gameObject;
    Transform _transform;
    PlayObstacleContainer _obsContainer;

    public ObstacleObjMeshType objMeshType { get; private set; }
    public PlayObstacleBody body { get; private set; }
    PlayObstacleDepthCollisionChecker _depthCollisionChecker;
    Vector3 _vec3Pos;
    public float aniPosLeft { get; set; }
    public float aniPosRight { get; set; }
    public PlayObstacleArrange obsArrange { get; set; }
    public ObstacleObjAniType aniType { get; private set; }
    
    float _aniPercent;
    bool _clockWise = true;

    //---------------------------------------------------------------------------------------
    // method

    public void Create(PlayObstacleContainer obsContainer, ObstacleObjMeshType _objMeshType)
    {
        _obsContainer = obsContainer;
        objMeshType = _objMeshType;
        _gameObject = gameObject;
        _transform = transform;
        body = _transform.Find("Body").GetComponent<PlayObstacleBody>();
        body.Create(this);

        _depthCollisionChecker = _transform.Find("DepthCollisionChecker").GetComponent<PlayObstacleDepthCollisionChecker>();
        Init();
    }

    /// <summary>
    /// Also the oncomplete target of HideSelf's tween; it cancels a pending PosZ restart.
    /// </summary>
    public void Init()
    {
        body.Init();
        aniType = ObstacleObjAniType.None;
        _aniPercent = 0f;
        StopCoroutine("EnumRestartAniPosZ");
    }

    public void SetPosition(Vector3 vec3Pos)
    {
        _vec3Pos = vec3Pos;
        _transform.localPosition = vec3Pos;
    }

    public void SetPositionZ(float posZ)
    {
        _vec3Pos.z = posZ;
        _transform.localPosition = _vec3Pos;
    }

    public void ReadyToShow(ObstacleObjAniType obsAniType, PhysicMaterial physicMat)
    {
        aniType = obsAniType;

        // The depth trigger's radius comes from the size the body reports for the fully shown
        // obstacle.
        float completeSize = body.ReadyToShow(obsAniType, physicMat);
        _depthCollisionChecker.EnableCollider(completeSize);

        switch (aniType)
        {
            case ObstacleObjAniType.Rotate:
                _transform.eulerAngles = new Vector3(0f, 0f, 0f);
                break;
            default:
                break;
        }
    }

    public void ChangeAniType(ObstacleObjAniType obsAniType)
    {
        aniType = obsAniType;
        body.SetAniColor(obsAniType);
    }

    public void ReadyToHide()
    {
        // Cancels a pending PosZ restart so that an obstacle on its way out does not start moving
        // again a second later.
        StopCoroutine("EnumRestartAniPosZ");
    }

    /// <summary>
    /// Tweens to z = -3 over a time in proportion to the distance left: from z = 0 it takes 3 / 3 *
    /// 2 = 2 seconds, and from -1.5 it takes 1. When the tween ends, iTween sends Init to this
    /// object.
    /// </summary>
    public void HideSelf()
    {
        _depthCollisionChecker.DisableCollider();

        Hashtable hash = new Hashtable(5);
        hash.Add("z", -3f);
        hash.Add("time", Mathf.Abs(_transform.localPosition.z + 3f) / 3.0f * PlayObstacleContainer.AniChangeArrangeDuration);
        hash.Add("oncompletetarget", _gameObject);
        hash.Add("oncomplete", "Init");
        hash.Add("easetype", iTween.EaseType.easeInQuad);
        iTween.MoveTo(_gameObject, hash);
    }

    public void Show(float posZ, float alpha)
    {
        // Only raises z, so an obstacle already past posZ keeps its place while its alpha still
        // changes.
        if (_vec3Pos.z < posZ)
        {
            SetPositionZ(posZ);
        }
        BodySetAlpha(alpha);
    }

    public void Hide(float posZ, float alpha)
    {
        if (_vec3Pos.z > posZ)
        {
            SetPositionZ(posZ);
        }
        BodySetAlpha(alpha);
    }

    void BodySetAlpha(float alpha)
    {
        // Rows further up are dimmer: row 0 keeps the full alpha, while row 4 gets 1 - 4/5 = 0.2
        // of it, so 0.6 becomes 0.12.
        body.SetAlpha((1.0f - obsArrange.row * 1.0f / PlayObstacleContainer.MaxRowCount) * alpha);
    }

    /// <summary>
    /// Disabling the trigger first means one contact is reported once. During a rearrangement only
    /// a showing obstacle is affected. Otherwise a PosZ obstacle freezes for one second, then
    /// resumes with the trigger back on, and any other type hides itself.
    /// </summary>
    public void DepthCollided()
    {
        _depthCollisionChecker.DisableCollider();

        if (_obsContainer.isChangeArrangeAnimating)
        {
            _obsContainer.CannotAnimateShow(this);
        }
        else
        {
            if (aniType == ObstacleObjAniType.PosZ)
            {
                aniType = ObstacleObjAniType.None;
                StartCoroutine("EnumRestartAniPosZ");
            }
            else
            {
                HideSelf();
            }
        }
    }

    IEnumerator EnumRestartAniPosZ()
    {
        yield return new WaitForSeconds(1f);
        aniType = ObstacleObjAniType.PosZ;
        _depthCollisionChecker.EnableCollider();
    }

    public void FinishAnimationToShow(float alpha)
    {
        SetPositionZ(0f);
        BodySetAlpha(alpha);

        switch (aniType)
        {
            case ObstacleObjAniType.PosZ:
                // aniType 이 PosZ 인 경우는 장애물이 캐릭터에 닿았다가 다시 나오는 케이스인데,
                // 이 때 만약 collider 를 disable 하지 않으면 재등장 후 다시 DepthCollided 가 실행된다
                _depthCollisionChecker.DisableCollider();
                break;
        }
    }

    /// <summary>
    /// percentAdd is the fraction of a one-second cycle. Rotate turns 0 to 180 degrees about z and
    /// back, and PosZ moves between z = 0 and about -2.7. PosX moves x by percentAdd units, about
    /// one unit a second, bouncing between aniPosLeft and aniPosRight.
    /// </summary>
    public void AnimatePlaying(float percentAdd)
    {
        switch (aniType)
        {
            case ObstacleObjAniType.Rotate:
                CalcAniPercent(percentAdd);
                _transform.eulerAngles = new Vector3(0f, 0f, _aniPercent * 180f);
                break;

            case ObstacleObjAniType.Scale:
                CalcAniPercent(percentAdd);
                body.AnimateScale(_aniPercent);
                break;

            case ObstacleObjAniType.PosX:
                if (_clockWise)
                {
                    _vec3Pos.x += percentAdd;
                    if (_vec3Pos.x >= aniPosRight)
                    {
                        _vec3Pos.x = aniPosRight;
                        _clockWise = !_clockWise;
                    }
                }
                else
                {
                    _vec3Pos.x -= percentAdd;
                    if (_vec3Pos.x <= aniPosLeft)
                    {
                        _vec3Pos.x = aniPosLeft;
                        _clockWise = !_clockWise;
                    }
                }
                _transform.localPosition = _vec3Pos;
                break;

            case ObstacleObjAniType.PosZ:
                CalcAniPercent(percentAdd);
                SetPositionZ(-2.6999998f * _aniPercent);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Ping-pongs _aniPercent between 0 and 1, clamping and reversing at each end; _clockWise is
    /// the same direction flag that PosX uses.
    /// </summary>
    void CalcAniPercent(float percentAdd)
    {
        if (_clockWise)
        {
            _aniPercent += percentAdd;
            if (_aniPercent > 1f)
            {
                _aniPercent = 1f;
                _clockWise = !_clockWise;
            }
        }
        else
        {
            _aniPercent -= percentAdd;
            if (_aniPercent < 0f)
            {
                _aniPercent = 0f;
                _clockWise = !_clockWise;
            }
        }
    }
}
