/*
 * Handles a click by opening a social media page in the system browser.
 */
using UnityEngine;

public class UIDMONGSFacebookPageBtn : MonoBehaviour {

	void OnClick()
	{
		Application.OpenURL("https://www.facebook.com/dmongslab");
	}
}
