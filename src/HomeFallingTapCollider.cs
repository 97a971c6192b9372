/*
 * A child collider that forwards a press to its owning HomeFallingObject. Create must run first,
 * from the owner's Awake; after that the owner turns it on at Shoot and off at Init and Clicked.
 */
using UnityEngine;

public class HomeFallingTapCollider : MonoBehaviour
{
    private GameObject _gameObject;
    private HomeFallingObject _fallingObj;
    private Collider _collider;
    private int _tapColliderlayer;

    public void Create(HomeFallingObject fallingObj)
    {
        this._fallingObj = fallingObj;        
        _gameObject = this.gameObject;
        _collider = GetComponent<Collider>();
        _collider.enabled = false;
        // The layer is stored at Create time, and Enable puts it back.
        _tapColliderlayer = _gameObject.layer;
    }

    public void Enable()
    {
        
        _gameObject.layer = _tapColliderlayer;
        _collider.enabled = true;
    }
    public void Disable()
    {                
        _collider.enabled = false;
    }
    
    private void OnPress(bool isDown)
    {
        // Only the press-down event counts, so a press followed by a release clicks once.
        if (!isDown) 
            return;

        _fallingObj.Clicked();
    }
}
