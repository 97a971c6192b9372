using UnityEngine;

/// <summary>
/// Closes the short help through its singleton.
/// </summary>
public class UITutoShortCloseBtn : MonoBehaviour {

	void OnClick()
	{
		NGUITools.PlaySound(DMSoundManager.Instance.uiClickNormalAudioClip);
		UITutoShortPanel.Instance.Hide();
	}
}
