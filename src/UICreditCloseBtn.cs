/*
 * Handles a click by hiding the credit panel through its shared instance, which must already be
 * set.
 */
using UnityEngine;

public class UICreditCloseBtn : MonoBehaviour {

	void OnClick()
	{
		UICreditPanel.Instance.Hide();
	}
}
