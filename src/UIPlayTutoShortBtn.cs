/*
 * Click handler that opens the short tutorial panel through its singleton.
 */
using UnityEngine;

public class UIPlayTutoShortBtn : MonoBehaviour {

    void OnClick() {
        UITutoShortPanel.Instance.Show();
    }
}
