using UnityEngine;

/// <summary>
/// Closes the credits screen through its singleton.
/// </summary>
public class UICreditCloseBtn : MonoBehaviour {

	public UICreditCloseBtn()
	{
	}

	void OnClick()
	{
		UICreditPanel.Instance.Hide();
	}
}
