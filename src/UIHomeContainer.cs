using UnityEngine;

/// <summary>
/// Singleton home UI: the top bar of home buttons (UIHomeTopContainer), the play button and the
/// more-games button. Create must run before Show or Hide; DMGameManager calls it from its Awake,
/// which may come before this object's own Awake.
/// </summary>
public class UIHomeContainer : MonoBehaviour {

	protected static UIHomeContainer instance = null;
	public static UIHomeContainer Instance {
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

	public UIHomeTopContainer topContainer { get; private set; }

	public bool isShown { get; private set; }

	public bool isMoreGamesShown { get; private set; }

	GameObject _gameObject;
	GameObject _moreGamesBtnObj;
	Collider _moreGamesBtnCollider;
	Collider[] _arrCollider;

	public void Create() {
		// Create runs from DMGameManager.Awake, so Instance is set here too in case this Awake has
		// not run yet.
		if(instance == null) {
			instance = this;
		}

		_gameObject = gameObject;

		// set alpha 0
		GetComponent<UIWidget>().alpha = 0;
		isShown = false;
		isMoreGamesShown = false;

		Transform t = transform;

		// The top bar lays out its own buttons in its Start.
		topContainer = t.Find("Top Container").GetComponent<UIHomeTopContainer>();

		// Bottom buttons take the place of the result screen's buttons: left of the more-life
		// button, one padding apart.
		int padding = DMGameManager.DefaultPadding;
		int btmBtnWidth = Screen.width - DMGameManager.MoreLifeBtnWidth - padding * 3;
		int btmBtnPosX = -(int)((Screen.width - btmBtnWidth) * 0.5f - padding);

		// PLAY BUTTON
		Transform tPlay = t.Find("Play Btn");
		CreateButton(tPlay, btmBtnWidth, DMGameManager.BtmBtnHeightBig, "HomePlay");
		tPlay.localPosition = new Vector3(btmBtnPosX, DMGameManager.BtmBtnPosY, 0);

		// MORE GAMES BUTTON: right above the play button, invisible until ShowMoreGames finds
		// games to show.
		Transform tMoreGames = t.Find("More Games Btn");
		CreateButton(tMoreGames, btmBtnWidth, DMGameManager.BtmBtnHeightNormal, "HomeMoreGames");
		tMoreGames.localPosition = new Vector3(btmBtnPosX,
			DMGameManager.BtmBtnPosY + (DMGameManager.BtmBtnHeightBig + DMGameManager.BtmBtnHeightNormal) * 0.5f + padding, 0);
		_moreGamesBtnObj = tMoreGames.gameObject;
		_moreGamesBtnCollider = tMoreGames.GetComponent<Collider>();
		tMoreGames.GetComponent<UIWidget>().alpha = 0;

		// Every button of the home UI, the top bar's included; they take taps only while shown.
		_arrCollider = GetComponentsInChildren<Collider>();
		SetEnableColliders(false);
	}

	private void CreateButton(Transform tBtn, int width, int height, string labelKey) {
		UISprite sprBtn = tBtn.GetComponent<UISprite>();
		sprBtn.width = width;
		sprBtn.height = height;
		((BoxCollider)tBtn.GetComponent<Collider>()).size = new Vector3(width, height, 1);

		UILabel lblBtn = tBtn.Find("Label").GetComponent<UILabel>();
		lblBtn.width = width;
		lblBtn.height = lblBtn.fontSize = (int)(height * 0.5f);
		lblBtn.text = Localization.Get(labelKey);
	}

	private void SetEnableColliders(bool value) {
		for(int i = 0; i < _arrCollider.Length; ++i) {
			_arrCollider[i].enabled = value;
		}
		// The more-games button stays untouchable while it is not revealed.
		_moreGamesBtnCollider.enabled = value && isMoreGamesShown;
	}

	/// <summary>
	/// Buttons take taps again at once, while the fade-in runs. A waiting grade reward shows the
	/// pulsing free-life hint when the player has no life left; UIGeneralMoreLifeBtn hides it when
	/// lives come back from zero.
	/// </summary>
	public void Show() {
		isShown = true;
		SetEnableColliders(true);
		TweenAlpha.Begin(_gameObject, DMGameManager.UIFadeAniDurationNormal, 1f);

		// The top bar's fields are set in its Start, which may not have run yet.
		if(topContainer.pointFreeLifeContainer != null && topContainer.hasGradeReward &&
			DMDataManager.Instance.GetLifeOwnCount() <= 0) {
			topContainer.pointFreeLifeContainer.Show();
		}
	}

	/// <summary>
	/// Buttons stop taking taps at once, so nothing is pressed while it fades out.
	/// </summary>
	public void Hide() {
		isShown = false;
		SetEnableColliders(false);
		TweenAlpha.Begin(_gameObject, DMGameManager.UIFadeAniDurationNormal, 0f);
	}

	/// <summary>
	/// Reveals the more-games button when the ad network has games to show, and takes it away
	/// again when it has none. Called 2 minutes after start and each time the home UI comes back
	/// after that.
	/// </summary>
	public void ShowMoreGames() {
		bool hasMoreGames = DMADMoreGamesManager.Instance != null && DMADMoreGamesManager.Instance.HasMoreGames();
		if(hasMoreGames == isMoreGamesShown) {
			return;
		}
		isMoreGamesShown = hasMoreGames;

		TweenAlpha.Begin(_moreGamesBtnObj, DMGameManager.UIFadeAniDurationNormal, hasMoreGames ? 1f : 0f);
		_moreGamesBtnCollider.enabled = hasMoreGames && isShown;
	}
}
