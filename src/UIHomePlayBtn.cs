using UnityEngine;

public class UIHomePlayBtn : MonoBehaviour
{
	void OnClick()
	{
		// Only from the home screen with its UI up; the turn to play hides the home UI at once.
		if (DMGameManager.Instance.gameSceneState != DMGameSceneState.Home) return;
		DMGameManager.Instance.StartPlayMode();
	}
}
