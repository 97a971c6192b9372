using UnityEngine;

public class UIHomeMoreGamesBtn : MonoBehaviour
{
	void OnClick()
	{
		// Recalculate hidden home UI before the more-games wall opens over it.
		DMHomeManager.Instance.RecalculateHideUI();
		DMADMoreGamesManager.Instance.ShowMoreGames();
	}
}
