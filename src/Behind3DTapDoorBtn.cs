/*
 * Handles a press on one gate strip. It asks DMPlayManager to tap the gate at gateIndex and plays
 * a fail or success sound by the result. On success it also shows that gate's tap sprite.
 */
using UnityEngine;

public class Behind3DTapDoorBtn : MonoBehaviour
{
    public int gateIndex { get; set; }

    //---------------------------------------------------------------------------------------
    // method

    void OnPress(bool isDown)
    {
        // Only the press-down edge counts; the release call is ignored.
        if (!isDown)
            return;

        if (!DMPlayManager.Instance.TapGate(gateIndex))
        {
            NGUITools.PlaySound(DMSoundManager.Instance.tapFailAudioClip);
        }
        else
        {
            NGUITools.PlaySound(DMSoundManager.Instance.tapSuccessAudioClip);
            UIPlayContainer.Instance.tapContainer.ShowTapSprite(gateIndex);
        }

        System.GC.Collect();
	}

    public void Enable()
    {
        GetComponent<Collider>().enabled = true;
    }

    public void Disable()
    {
        GetComponent<Collider>().enabled = false;
    }
}
