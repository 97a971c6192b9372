/*
 * Keeps a sphere trigger 1.5 units ahead on its parent obstacle's local z, disabled until
 * EnableCollider is called. While enabled, a collider tagged as falling that enters it is reported
 * to the parent through DepthCollided. EnableCollider with a size sets the radius to half of it,
 * so the sphere spans that size.
 */
using UnityEngine;

public class PlayObstacleDepthCollisionChecker : MonoBehaviour
{
    SphereCollider _sphereCollider;
    PlayObstacleObject _obsObj;

    //---------------------------------------------------------------------------------------
    // method

    void Start()
    {
        _sphereCollider = GetComponent<SphereCollider>();
        _sphereCollider.enabled = false;

        Transform thisTrans = transform;
        thisTrans.localPosition = new Vector3(0, 0, 1.5f);

        _obsObj = thisTrans.parent.GetComponent<PlayObstacleObject>();
    }

    public void EnableCollider()
    {
        _sphereCollider.enabled = true;
    }

    public void EnableCollider(float size)
    {
        _sphereCollider.enabled = true;
        _sphereCollider.radius = size * 0.5f;
    }

    public void DisableCollider()
    {
        _sphereCollider.enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == PlayFallingObject.TagFalling)
        {
            _obsObj.DepthCollided();
        }
    }
}
