/*
 * Click handler that opens the pause panel through its singleton.
 */
using UnityEngine;

public class UIPlayPauseBtn : MonoBehaviour {

    void OnClick() {
        UIPausePanel.Instance.Show();
    }

}
