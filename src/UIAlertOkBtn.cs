using UnityEngine;

/// <summary>
/// Closes the alert; the button is only active on alerts the player may close.
/// </summary>
public class UIAlertOkBtn : MonoBehaviour {

	void OnClick()
	{
		NGUITools.PlaySound(DMSoundManager.Instance.uiClickNormalAudioClip);
		UIAlertPanel.Instance.Hide(true, true);
	}
}
