using UnityEngine;

/// <summary>
/// Closes the level-up notice through its singleton.
/// </summary>
public class UIGradeLvUpCloseBtn : MonoBehaviour {

	public UIGradeLvUpCloseBtn()
	{
	}

	void OnClick()
	{
		UIGradeLvUpPanel.Instance.Hide();
	}
}
