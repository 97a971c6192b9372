/*
 * Singleton container for the play screen. Create must run before Show or Hide: it caches the root
 * object, sets the widget alpha to zero, looks up the tap, top and predict-info children by name,
 * and calls the top container's own Create. Show fades the whole widget in. If the notification
 * container is appearing or showing at that moment, Show first moves the top bar down. Hide always
 * moves the top bar back up and fades out. Both also show or hide the 3D tap-door back panel.
 */
using UnityEngine;

public class UIPlayContainer : MonoBehaviour {

	protected static UIPlayContainer instance = null;
	public static UIPlayContainer Instance {
		get { return instance; }
	}
	
	void Awake() {
		// A second instance destroys its own GameObject, so the first one stays registered.
		if(instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}
	
	void OnApplicationQuit() {
		instance = null;
	}
    
    public UIPlayTapContainer tapContainer { get; private set; }
    public UIPlayTopContainer topContainer { get; private set; }
    public UIPlayPredictInfoContainer predictInfoContainer { get; private set; }

    GameObject _gameObject;

    public void Create() {
        _gameObject = gameObject;

        // set alpha 0
        GetComponent<UIWidget>().alpha = 0;

        Transform t = transform;

        tapContainer = t.Find("Tap Container").GetComponent<UIPlayTapContainer>();
        topContainer = t.Find("Top Container").GetComponent<UIPlayTopContainer>();
        topContainer.Create();
        predictInfoContainer = t.Find("Predict Info Container").GetComponent<UIPlayPredictInfoContainer>();
    }

    public void Show() {
        if(UINotificationContainer.Instance.notifState == DMNotificationState.Appearing ||
            UINotificationContainer.Instance.notifState == DMNotificationState.Showing) {
            topContainer.DescendBecauseNotification();
        }
        TweenAlpha.Begin(_gameObject, DMGameManager.UIFadeAniDurationNormal, 1);
		
		// show 3d tap door back panel
		Behind3DTapDoorPanel.Instance.Show();
    }

    public void Hide() {
        topContainer.AscendBecauseNotification();
        TweenAlpha.Begin(_gameObject, DMGameManager.UIFadeAniDurationNormal, 0);
		
		// hide 3d tap door back panel
		Behind3DTapDoorPanel.Instance.Hide();
    }
}
