using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Toast banner at the top edge. Toasts show one at a time: each fades in, stays ShowDuration
/// seconds and fades out, then the next queued one follows. A progress toast ("N more to your
/// best") replaces the text of a shown or queued toast of the same type instead of queuing again,
/// since it is sent on every step. While a toast is up, the top bar of the current screen (home or
/// play) moves down out of its way, and it moves back up when the last toast is gone. The timing
/// runs on real time, so a toast also comes and goes over a panel that paused the game.
/// </summary>
public class UINotificationContainer : MonoBehaviour {

	public const float AniDuration = 0.3f;
	public const float ShowDuration = 2.5f;

	/// <summary>
	/// One waiting or shown toast.
	/// </summary>
	class Notification
	{
		public string text;
		public bool isProgress;
		public DMNotificationType type;
	}

	protected static UINotificationContainer instance = null;
	public static UINotificationContainer Instance {
		get { return instance; }
	}

	void Awake() {
		// A second copy destroys its own game object so the first instance stays the only one.
		if(instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}

	void OnApplicationQuit() {
		instance = null;
	}

	public DMNotificationState notifState { get; private set; }

	GameObject _gameObject;
	UILabel _label;
	bool _isCreated;
	Notification _currNotif;
	List<Notification> _lWaitingNotif = new List<Notification>();
	float _hideTime;

	void Start() {
		Create();
	}

	/// <summary>
	/// Lays the banner out in the strip that the top bars leave free when they move down (12% of
	/// the screen width).
	/// </summary>
	void Create() {
		if(_isCreated) {
			return;
		}
		_isCreated = true;

		_gameObject = gameObject;
		Transform t = transform;

		// set alpha 0
		GetComponent<UIWidget>().alpha = 0;
		notifState = DMNotificationState.None;

		int padding = DMGameManager.DefaultPadding;
		int height = (int)(Screen.width * 0.12f) - padding;
		int width = Screen.width - padding * 2;
		t.localPosition = new Vector3(0, (Screen.height - height) * 0.5f - padding, 0);

		UISprite bgSprite = t.Find("Background").GetComponent<UISprite>();
		bgSprite.width = width;
		bgSprite.height = height;

		_label = t.Find("Label").GetComponent<UILabel>();
		_label.width = width - padding * 2;
		_label.height = _label.fontSize = (int)(height * 0.45f);
		_label.text = string.Empty;
	}

	public void Show(string text, bool isProgress, DMNotificationType type) {
		Create();

		if(isProgress) {
			// The shown toast of the same kind takes the new text and stays up for a full time
			// again.
			if(_currNotif != null && _currNotif.isProgress && _currNotif.type == type &&
				(notifState == DMNotificationState.Appearing || notifState == DMNotificationState.Showing)) {
				_currNotif.text = text;
				_label.text = text;
				_hideTime = Time.realtimeSinceStartup + ShowDuration;
				return;
			}
			// A waiting one of the same kind only gets the newer text.
			for(int i = 0; i < _lWaitingNotif.Count; ++i) {
				if(_lWaitingNotif[i].isProgress && _lWaitingNotif[i].type == type) {
					_lWaitingNotif[i].text = text;
					return;
				}
			}
		}

		Notification notif = new Notification();
		notif.text = text;
		notif.isProgress = isProgress;
		notif.type = type;
		_lWaitingNotif.Add(notif);

		if(notifState == DMNotificationState.None) {
			ShowNext();
		}
	}

	/// <summary>
	/// Drops every waiting toast; the shown one goes after delay seconds (at once for 0).
	/// </summary>
	public void ClearAll(float delay) {
		_lWaitingNotif.Clear();

		if(notifState == DMNotificationState.Appearing || notifState == DMNotificationState.Showing) {
			StopCoroutine("EnumWaitToHide");
			if(delay <= 0) {
				Hide();
			}
			else {
				_hideTime = Time.realtimeSinceStartup + delay;
				StartCoroutine("EnumWaitToHide");
			}
		}
	}

	void ShowNext() {
		_currNotif = _lWaitingNotif[0];
		_lWaitingNotif.RemoveAt(0);

		notifState = DMNotificationState.Appearing;
		_label.text = _currNotif.text;

		DescendTopContainer();

		TweenAlpha tween = TweenAlpha.Begin(_gameObject, AniDuration, 1f);
		tween.ignoreTimeScale = true;
		EventDelegate.Add(tween.onFinished, FinishAlphaShowAnimation, true);

		// The stay is counted from the start of the fade-in.
		_hideTime = Time.realtimeSinceStartup + AniDuration + ShowDuration;
		StopCoroutine("EnumWaitToHide");
		StartCoroutine("EnumWaitToHide");
	}

	public void FinishAlphaShowAnimation() {
		// A fade-out that already started (ClearAll) must not be marked as showing.
		if(notifState == DMNotificationState.Appearing) {
			notifState = DMNotificationState.Showing;
		}
	}

	IEnumerator EnumWaitToHide() {
		// _hideTime may be pushed back while waiting, by a progress toast replacing the text.
		while(Time.realtimeSinceStartup < _hideTime) {
			yield return null;
		}
		Hide();
	}

	void Hide() {
		notifState = DMNotificationState.Disappearing;

		TweenAlpha tween = TweenAlpha.Begin(_gameObject, AniDuration, 0f);
		tween.ignoreTimeScale = true;
		EventDelegate.Add(tween.onFinished, FinishAlphaHideAnimation, true);
	}

	public void FinishAlphaHideAnimation() {
		if(notifState != DMNotificationState.Disappearing) {
			return;
		}
		notifState = DMNotificationState.None;
		_currNotif = null;

		if(_lWaitingNotif.Count > 0) {
			// The bar stays down between two toasts.
			ShowNext();
		}
		else {
			_label.text = string.Empty;
			AscendTopContainer();
		}
	}

	/// <summary>
	/// Only the bar of the screen that is up moves; during the turn between home and play neither
	/// does.
	/// </summary>
	void DescendTopContainer() {
		switch(DMGameManager.Instance.gameSceneState) {
		case DMGameSceneState.Home:
		case DMGameSceneState.HomeNoneUI:
			if(UIHomeContainer.Instance != null && UIHomeContainer.Instance.topContainer != null) {
				UIHomeContainer.Instance.topContainer.DescendBecauseNotification();
			}
			break;
		case DMGameSceneState.Play:
			// UIPlayContainer.Show lowers its bar itself when it appears during a toast.
			if(UIPlayContainer.Instance != null && UIPlayContainer.Instance.topContainer != null) {
				UIPlayContainer.Instance.topContainer.DescendBecauseNotification();
			}
			break;
		}
	}

	/// <summary>
	/// Both bars go back up: tweening a bar that is already up to its start position changes
	/// nothing, and the screen may have changed since the bar went down.
	/// </summary>
	void AscendTopContainer() {
		if(UIHomeContainer.Instance != null && UIHomeContainer.Instance.topContainer != null) {
			UIHomeContainer.Instance.topContainer.AscendBecauseNotification();
		}
		if(UIPlayContainer.Instance != null && UIPlayContainer.Instance.topContainer != null) {
			UIPlayContainer.Instance.topContainer.AscendBecauseNotification();
		}
	}
}
