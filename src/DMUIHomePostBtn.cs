/*
 * On click, plays the normal click sound, counts a social post toward home grade progress, then
 * opens the platform share intent with a fixed title and message.
 */
using UnityEngine;

public class DMUIHomePostBtn : MonoBehaviour
{
	void OnClick()
	{
		NGUITools.PlaySound(DMSoundManager.Instance.uiClickNormalAudioClip);

		DMDataGradeManager.Instance.gradeHomeManager.AddProgressCountSNSPost();

		AndroidSocialGate.StartShareIntent("BlocKing", "BlocKing ( #blockingbydmongs ) Download => market://details?id=com.zalnovex.games.blocking", string.Empty);
	}
}
