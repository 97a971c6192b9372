// Stand-in for UIFollowTarget (Tasharen's HUDText add-on for NGUI, outside code, not served by any
// registry): each frame places its object over the 3D target, from the target's viewport point in
// gameCamera to uiCamera's world point, with local z 0.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    public Camera uiCamera;

    void Update()
    {
        if (!target || !gameCamera || !uiCamera) return;
        Vector3 viewport = gameCamera.WorldToViewportPoint(target.position);
        Transform t = transform;
        t.position = uiCamera.ViewportToWorldPoint(viewport);
        Vector3 local = t.localPosition;
        local.z = 0f;
        t.localPosition = local;
    }
}
