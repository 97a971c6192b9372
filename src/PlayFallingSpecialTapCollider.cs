/*
 * Tap target for a special falling object: Create binds the owner and starts the collider
 * disabled, Enable and Disable toggle it, and NGUI's OnPress forwards only press-down events to
 * the owner's Clicked.
 */
using UnityEngine;

public class PlayFallingSpecialTapCollider : MonoBehaviour
{
    private Collider _collider;

    private PlayFallingSpecialObject _fallingObj;


    public void Create (PlayFallingSpecialObject fallingObj)
    {
        _fallingObj = fallingObj;

        _collider = GetComponent<Collider> ();
        _collider.enabled = false;
    }


    public void Enable ()
    {
        _collider.enabled = true;
    }


    public void Disable ()
    {
        _collider.enabled = false;
    }


    void OnPress (bool isDown)
    {
        if (!isDown)
            return;

        _fallingObj.Clicked ();
    }
}
