/*
 * Visual and physical body of one obstacle. Create caches the transform, renderer and collider and
 * sets up the mesh texture. Start attaches an EchoGameObject that takes the colour vector as
 * shader properties. ReadyToShow shows the body, gives its cube or cylinder a random size, sizes a
 * cylinder's capsule collider and stores the animation colour. SetAlpha and AnimateScale drive the
 * body afterwards, and Init hides it again. Create must run before the other calls, and SetAlpha
 * needs Start to have run.
 */
using UnityEngine;

public class PlayObstacleBody : MonoBehaviour
{
    private PlayObstacleObject obsObj;

    private Transform _transform;
    private Renderer _renderer;
    private EchoGameObject echoObj;
    private Collider collider;
    private CapsuleCollider capsuleCollider;

    private float _minAniSize;
    private float _maxAniSize;

    private Vector4 vec4Color;


    public void Create (PlayObstacleObject _obsObj)
    {
        obsObj = _obsObj;

        _transform = transform;
        _renderer = _transform.GetComponent<Renderer> ();
        collider = GetComponent<Collider> ();

        if (_obsObj.objMeshType == ObstacleObjMeshType.Cylinder)
            capsuleCollider = (CapsuleCollider)GetComponent<Collider> ();

        vec4Color = new Vector4 (0.0f, 0.0f, 0.0f, 0.0f);

        //attach TP Mesh & Texture Script
        GetComponent<DMTPMeshTexture> ().Create (DM3DContainer.Instance.obstacleMat, DM3DContainer.Instance.obstacleTPAtlasPath);
    }


    void Start ()
    {
        echoObj = EchoGameObject.Add (gameObject);

        echoObj.ShaderSet_echoRGBA (vec4Color);
        echoObj.ShaderPropertiesSubmit ();
    }


    public void Init ()
    {
        _renderer.enabled = false;
        collider.enabled = false;

        // echoObj is null until Start runs, so Init can be called earlier; only the alpha is
        // zeroed and the colour is kept.
        if (echoObj)
        {
            vec4Color.w = 0.0f;

            echoObj.ShaderSet_echoRGBA (vec4Color);
            echoObj.ShaderPropertiesSubmit ();
        }
    }


    public void SetAlpha (float alpha)
    {
        vec4Color.w = alpha;

        // Each alpha change is submitted at once, which also pushes any colour stored by
        // SetAniColor.
        echoObj.ShaderSet_echoRGBA (vec4Color);
        echoObj.ShaderPropertiesSubmit ();
    }


    public float ReadyToShow (ObstacleObjAniType obsAniType, PhysicMaterial physicMat)
    {
        _renderer.enabled = true;
        collider.enabled = true;

        float fltReturnSize = 1.0f;

        // AnimateScale keeps this same depth of 3.1 while it scales a cylinder.
        float fltObsDepth = 3.1f;

        switch (obsObj.objMeshType)
        {
        case ObstacleObjMeshType.Cube:
            float fltObsScaleX = 0.0f, fltObsScaleY = 0.0f;

            // With M as ObstacleMaxSize, rotating cubes become bars with X from 0.75M to M and Y
            // fixed at 0.25M; other cubes get X and Y each from 0.25M to M.
            if (obsAniType == ObstacleObjAniType.Rotate)
            {
                fltObsScaleX = UnityEngine.Random.Range (0.75f * PlayObstacleContainer.ObstacleMaxSize, PlayObstacleContainer.ObstacleMaxSize);
                fltObsScaleY = 0.25f * PlayObstacleContainer.ObstacleMaxSize;
            }
            else
            {
                fltObsScaleX = UnityEngine.Random.Range (0.25f * PlayObstacleContainer.ObstacleMaxSize, PlayObstacleContainer.ObstacleMaxSize);
                fltObsScaleY = UnityEngine.Random.Range (0.25f * PlayObstacleContainer.ObstacleMaxSize, PlayObstacleContainer.ObstacleMaxSize);
            }

            _transform.localScale = new Vector3 (fltObsScaleX, fltObsScaleY, fltObsDepth);

            // The larger side is returned, so a 2 by 0.5 bar returns 2.
            fltReturnSize = fltObsScaleX > fltObsScaleY ? fltObsScaleX : fltObsScaleY;

            break;

        case ObstacleObjMeshType.Cylinder:
            collider.material = physicMat;

            float fltObsSize = 0.0f;

            // A scaling cylinder starts at its minimum, from 0.3M to 0.5M, and AnimateScale grows
            // it toward a maximum from 0.8M to M; other cylinders take one size from 0.3M to M.
            if (obsAniType == ObstacleObjAniType.Scale)
            {
                _minAniSize = UnityEngine.Random.Range (0.3f * PlayObstacleContainer.ObstacleMaxSize, 0.5f * PlayObstacleContainer.ObstacleMaxSize);
                _maxAniSize = UnityEngine.Random.Range (0.8f * PlayObstacleContainer.ObstacleMaxSize, PlayObstacleContainer.ObstacleMaxSize);

                fltObsSize = _minAniSize;
            }
            else
            {
                fltObsSize = UnityEngine.Random.Range (0.3f * PlayObstacleContainer.ObstacleMaxSize, PlayObstacleContainer.ObstacleMaxSize);
            }
            _transform.localScale = new Vector3 (fltObsSize, fltObsSize, fltObsDepth);
            // Collider values are local to the scaled transform: for size 2 the radius is 2 / 6.2,
            // about 0.32, and the height is 1 + 3.1 / 2 = 2.55.
            capsuleCollider.radius = fltObsSize / (2.0f * fltObsDepth);
            capsuleCollider.height = 1.0f + fltObsDepth / fltObsSize;

            fltReturnSize = fltObsSize;
            break;
        }

        SetAniColor (obsAniType);

        return fltReturnSize;
    }


    public void SetAniColor (ObstacleObjAniType aniType)
    {
        switch (aniType)
        {
        case ObstacleObjAniType.Rotate:
            // Only RGB is chosen here with w at 0; the shader receives the colour at the next
            // SetAlpha or Init submit.
            vec4Color = new Vector4 (1.0f, 1.0f, 0.6f, 0.0f);
            break;

        case ObstacleObjAniType.Scale:
            vec4Color = new Vector4 (1.0f, 0.6f, 1.0f, 0.0f);
            break;

        case ObstacleObjAniType.PosZ:
            vec4Color = new Vector4 (0.6f, 0.6f, 1.0f, 0.0f);
            break;

        case ObstacleObjAniType.PosX:
            vec4Color = new Vector4 (1.0f, 0.6f, 0.6f, 0.0f);
            break;

        default:
            vec4Color = new Vector4 (1.0f, 1.0f, 1.0f, 0.0f);
            break;
        }
    }


    public void AnimateScale (float aniPercent)
    {
        // Linear blend between the stored sizes: with 1 and 2, an aniPercent of 0.5 gives 1.5, and
        // the collider is resized with the same formulas as ReadyToShow.
        float fltObsSize = _minAniSize + aniPercent * (_maxAniSize  - _minAniSize);
        float fltObsDepth = 3.1f;

        _transform.localScale = new Vector3 (fltObsSize, fltObsSize, fltObsDepth);

        capsuleCollider.radius = fltObsSize / (2.0f * fltObsDepth);
        capsuleCollider.height = 1.0f + fltObsDepth / fltObsSize;
    }
}
