/*
 * On click, plays the normal click sound and hides the exit panel.
 */
using UnityEngine;

public class DMUIExitCancelBtn : MonoBehaviour
{
	private void OnClick()
	{
		NGUITools.PlaySound( DMSoundManager.Instance.uiClickNormalAudioClip );
		DMUIExitPanel.Instance.Hide();
	}
}
