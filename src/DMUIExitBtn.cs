/*
 * On click, tells the game manager to quit, then quits the application.
 */
using UnityEngine;

public class DMUIExitBtn : MonoBehaviour
{
	private void OnClick()
	{
		// 게임 종료
		DMGameManager.Instance.ApplicationQuit();
		Application.Quit();
    }
}
