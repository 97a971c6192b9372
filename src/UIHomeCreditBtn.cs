/*
 * On click, recalculates the home screen's hidden UI, then shows the credit panel.
 */
using UnityEngine;

public class UIHomeCreditBtn : MonoBehaviour
{
	void OnClick()
	{
		DMHomeManager.Instance.RecalculateHideUI();
		UICreditPanel.Instance.Show();
	}
}
