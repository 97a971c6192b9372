using UnityEngine;

/// <summary>
/// Closes the pause panel, which resumes play through the 3-2-1 countdown.
/// </summary>
public class UIPauseResumeBtn : MonoBehaviour {

	void OnClick()
	{
		NGUITools.PlaySound(DMSoundManager.Instance.uiClickNormalAudioClip);
		UIPausePanel.Instance.Hide();
	}
}
