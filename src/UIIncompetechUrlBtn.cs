/*
 * Handles a click by opening a music website in the system browser.
 */
using UnityEngine;

public class UIIncompetechUrlBtn : MonoBehaviour {

	void OnClick()
	{
		Application.OpenURL("http://www.incompetech.com");
	}
}
