/*
 * One block of a gate. It stays hidden with its collider off until TurnOn, and when a falling play
 * object enters its trigger and accepts Blocked, it removes the top block of its container.
 */
using UnityEngine;
using System.Collections;

public class PlayBlock : MonoBehaviour
{
    private PlayBlockContainer _blockContainer;
    private Collider _collider;
    private Renderer _renderer;
    /// <summary>
    /// Cleared at the end of the frame by EnumBlocked; until then this block ignores further
    /// blocked objects.
    /// </summary>
    private bool _isBlockedAtThisFrame;
    
    public void Create(PlayBlockContainer blockContainer, int gateIndex)
    {
        _blockContainer = blockContainer;
        _collider = GetComponent<Collider>();
        _renderer = GetComponent<Renderer>();
        _isBlockedAtThisFrame = false;
        Init();        
    }
    
    public void Init()
    {
        _collider.enabled = false;
        _renderer.enabled = false;
    }
    
    private void OnTriggerEnter(Collider other)
    {
        PlayFallingObject fallingPlayObj = other.GetComponent<PlayFallingObject>();

        if (fallingPlayObj != null)
        {
            // Blocked returns false for an object that is already blocked, so each object counts
            // once. Blocked still runs and scores before the same-frame check, so a second object
            // arriving in the same frame is scored but removes no block.
            if (fallingPlayObj.Blocked())
            {
                if (_isBlockedAtThisFrame)
                {
                    return;
                }
                _isBlockedAtThisFrame = true;
                // Only objects with a non-Normal ability add to the missed-tap count.
                if(fallingPlayObj.abilityType != FallingObjAbilityType.Normal)
                {
                    DMPlayManager.Instance.missedTapCountCauseSpecialObj++;
                }
                // TurnOff removes the container's most recently enabled block, which need not be
                // this block.
                _blockContainer.TurnOff();
                StartCoroutine(EnumBlocked());
            }
        }
    }

    private IEnumerator EnumBlocked()
    {
        yield return new WaitForEndOfFrame();
        _isBlockedAtThisFrame = false;
    }
    
    public bool TurnOn()
    {
        // Returns false when the block is already on, and then leaves its state unchanged.
        if (_collider.enabled) 
        {
            return false;
        }
        _collider.enabled = true;
        _renderer.enabled = true;
        return true;
    }
}
