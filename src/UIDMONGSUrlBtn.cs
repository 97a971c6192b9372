/*
 * Handles a click by opening a website in the system browser.
 */
using UnityEngine;

public class UIDMONGSUrlBtn : MonoBehaviour {

	void OnClick()
	{
		Application.OpenURL("http://www.zalnovex.example");
	}
}
