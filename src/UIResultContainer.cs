/*
 * Singleton result screen with a continue button and a give-up button stacked at the bottom.
 * Create must run before Show or Hide: it hides the panel, sizes a full-screen background and lays
 * out both buttons and their labels from the shared big button height. Show fades the panel in
 * with the button colliders off. Only when that fade finishes does it re-initialise the 3D play
 * mode, dim the background to half alpha, enable the buttons and save data. Hide fades out, resets
 * the continue button and disables every collider.
 */
using UnityEngine;

public class UIResultContainer : MonoBehaviour {

	GameObject gameObject;
	Transform transform;
	
	Collider bgCollider;
	UISprite bgSprite;
	GameObject bgGameObject;
	
	UIResultContinueBtn continueBtn;
	UIResultQuitBtn quitBtn;
	
	protected static UIResultContainer instance = null;
	public static UIResultContainer Instance {
		get { return instance; }
	}
	
	void Awake() {
		if(instance != null && instance != this) {
			Destroy(base.gameObject);
			return;
		}
		instance = this;
	}
	
	void OnApplicationQuit() {
		instance = null;
	}
	
	public bool isShown { get; private set; }
	
	public void Create() {
		gameObject = base.gameObject;
		transform = base.transform;

		// set alpha 0
        GetComponent<UIWidget>().alpha = 0;
		
		// bg
		isShown = false;
		Transform tBG = transform.Find("Background");
		bgCollider = tBG.GetComponent<Collider>();
		bgSprite = tBG.GetComponent<UISprite>();
		bgGameObject = tBG.gameObject;

		bgSprite.width = Screen.width;
		bgSprite.height = Screen.height;
		
		// cal bottom btn info
		int btmBtnWidth = Screen.width - DMGameManager.MoreLifeBtnWidth - DMGameManager.DefaultPadding * 3;
		// The buttons take the screen width minus the more-life button and three paddings, shifted
		// so their left edge sits one padding in. Width 1000, more-life 200 and padding 20 give
		// width 740 at x -110.
		int btmBtnPosX = -(int)((Screen.width - btmBtnWidth) * 0.5f - DMGameManager.DefaultPadding);
		
		CreateBottomWigets(btmBtnWidth, btmBtnPosX);
		
		// The background collider is enabled only between Show and Hide.
		bgCollider.enabled = false;
	}
	
	private void CreateBottomWigets(int btmBtnWidth, int btmBtnPosX) {
		
		// CONTINUE BUTTON
		Transform tContinue = transform.Find("Continue Btn");
		continueBtn = tContinue.GetComponent<UIResultContinueBtn>();
		Transform tQuit = transform.Find("Give Up Btn");
		quitBtn = tQuit.GetComponent<UIResultQuitBtn>();

		// size and position
		UISprite sprWrapContinue = tContinue.GetComponent<UISprite>();
        UISpriteData atlasData = sprWrapContinue.GetAtlasSprite();
        int lBorder = atlasData.borderLeft;
		// Every size comes from the big button height less the sprite's left border on both sides.
		// Height 200 with border 20 gives padding 16, title height 144, title font 86 and small
		// labels 58.
		int paddingScrn = (int)((DMGameManager.BtmBtnHeightBig - lBorder * 2) * 0.1f);
		int titleLabelHeight = DMGameManager.BtmBtnHeightBig - lBorder * 2 - paddingScrn;
		int lifeCountLabelFontSize = (int)(titleLabelHeight * 0.6f);
		int labelHeight = titleLabelHeight - lifeCountLabelFontSize;
		// This places the small labels near the top inside the border: (200 - 58) / 2 - 20 = 51
		// with the numbers above.
		int btmLabelsPosY = (int)((DMGameManager.BtmBtnHeightBig - labelHeight) * 0.5f - lBorder);
		// Each small label gets half the inner width, so a title and its number fit side by side.
		int btmLabelWidth = (int)((btmBtnWidth - lBorder * 2) * 0.5f);
		
		// title label
		Vector3 vecTitleLabelPos = new Vector3(0, -((DMGameManager.BtmBtnHeightBig - lifeCountLabelFontSize) * 0.5f - lBorder), 0);
		
		// wrapper
		tContinue.localPosition = new Vector3(btmBtnPosX, DMGameManager.BtmBtnPosY, 0);
		sprWrapContinue.width = btmBtnWidth;
		sprWrapContinue.height = DMGameManager.BtmBtnHeightBig;

		// icon
		Transform tIcon = tContinue.Find("Icon");
		UISprite sprIcon = tIcon.GetComponent<UISprite>();
        UISpriteData iconData = sprIcon.GetAtlasSprite();
		// The icon keeps the atlas sprite's aspect ratio at the small label height.
		int sprIconWidth = (int)(labelHeight * ((float)iconData.width / iconData.height));
		sprIcon.width = sprIconWidth;
		sprIcon.height = labelHeight;
		tIcon.localPosition = new Vector3(-paddingScrn, btmLabelsPosY, 0);

		// life count label
		Transform tLifeCount = tContinue.Find("Life Count Label");
        UILabel lblLifeCount = tLifeCount.GetComponent<UILabel>();
		lblLifeCount.width = btmLabelWidth;
		lblLifeCount.height = lblLifeCount.fontSize = labelHeight;
		tLifeCount.localPosition = new Vector3(0f, btmLabelsPosY, 0f);

		// title label
		Transform tTitleLabel = tContinue.Find("Title Label");
        UILabel lblTitle = tTitleLabel.GetComponent<UILabel>();
		lblTitle.width = btmBtnWidth - lBorder * 2;
		lblTitle.fontSize = lblTitle.height = lifeCountLabelFontSize;
		tTitleLabel.localPosition = vecTitleLabelPos;
		
		
		// QUIT BUTTON
		
		// size and position
		tQuit.localPosition = new Vector3(btmBtnPosX, DMGameManager.BtmBtnPosY + DMGameManager.BtmBtnHeightBig + DMGameManager.DefaultPadding, 0);
		// The quit button sits one button height plus one padding above the continue button, with
		// the same width and height.
		UISprite sprWrapQuit = tQuit.GetComponent<UISprite>();
		sprWrapQuit.width = btmBtnWidth;
		sprWrapQuit.height = DMGameManager.BtmBtnHeightBig;
		
		// score label
		Transform tScoreLabel = tQuit.Find("Score Title Label");
        UILabel lblScore = tScoreLabel.GetComponent<UILabel>();
		lblScore.width = btmLabelWidth;
		lblScore.height = lblScore.fontSize = labelHeight;
		tScoreLabel.localPosition = new Vector3(-paddingScrn, btmLabelsPosY, 0);

		// score number label
		Transform tScoreNumberLabel = tQuit.Find("Score Number Label");
		UILabel lblScoreNumber = tScoreNumberLabel.GetComponent<UILabel>();
		lblScoreNumber.width = btmLabelWidth;
		lblScoreNumber.height = lblScoreNumber.fontSize = labelHeight;
		// Puts the number label against the right inner edge; 740 wide with 350-pixel labels gives
		// (740 - 350) / 2 - 20 = 175.
		tScoreNumberLabel.localPosition = new Vector3((btmBtnWidth - btmLabelWidth) * 0.5f - lBorder, btmLabelsPosY, 0);

		// title label
		Transform tQuitTitleLabel = tQuit.Find("Title Label");
		UILabel lblQuitTitle = tQuitTitleLabel.GetComponent<UILabel>();
		lblQuitTitle.width = btmBtnWidth - lBorder * 2;
		lblQuitTitle.fontSize = lblQuitTitle.height = lifeCountLabelFontSize;
		tQuitTitleLabel.localPosition = vecTitleLabelPos;
	}

    public void Show() {
        isShown = true;
        // Both colliders stay off until FinishAlphaShowAnimation runs, so neither button can be
        // pressed while the panel fades in.
        TweenAlpha tweenAlphaIn = TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 1f);
        EventDelegate.Add(tweenAlphaIn.onFinished, FinishAlphaShowAnimation, true);
		
		bgCollider.enabled = true;
		bgSprite.alpha = 1;
		continueBtn.Show();
        continueBtn.DisableCollider();
        quitBtn.DisableCollider();
		quitBtn.Show();
        // Passes the current wave index to the wave info container.
        UIWaveInfoContainer.Instance.Show(DMPlayManager.Instance.waveIndex, false);
    }

    public void FinishAlphaShowAnimation() {
        // Play mode is re-initialised only after the panel is fully opaque; the background then
        // drops to half alpha.
        DM3DContainer.Instance.InitPlayMode();

        TweenAlpha.Begin(bgGameObject, DMGameManager.UIFadeAniDurationNormal, 0.5f);

        continueBtn.EnableCollider();
        quitBtn.EnableCollider();

        // Data is saved each time the result screen finishes appearing.
        DMDataManager.Instance.Save();
    }

    public void Hide() {
        isShown = false;
		TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 0);
		bgCollider.enabled = false;
        // Init stops any need-more-life flash still running on the continue button.
        continueBtn.Init();
        continueBtn.DisableCollider();
        quitBtn.DisableCollider();
        UIWaveInfoContainer.Instance.Hide();
    }
}
