/*
 * Handles a click by opening the music license page in the system browser.
 */
using UnityEngine;

public class UICreditMusicLicenseBtn : MonoBehaviour {

	void OnClick()
	{
		Application.OpenURL("http://creativecommons.org/licenses/by/3.0/");
	}
}
