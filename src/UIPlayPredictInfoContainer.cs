/*
 * At Start, sizes a full-width background banner around a description label and hides it.
 * Afterwards it fades the banner in or out on request; Show resets alpha to zero first, so it
 * always fades in from invisible.
 */
using UnityEngine;

public class UIPlayPredictInfoContainer : MonoBehaviour {

	GameObject gameObject;
	UIWidget wiget;
	
	void Start() {
		gameObject = base.gameObject;
		wiget = GetComponent<UIWidget>();
		// set alpha 0
        wiget.alpha = 0;
		
		Transform t = transform;
		Transform tBg = t.Find("Background");
		Transform tDesc = t.Find("Desc");
		UILabel lDesc = tDesc.GetComponent<UILabel>();
		UISprite sprBg = tBg.GetComponent<UISprite>();
		
		int descFontSize = (int)(DMGameManager.TopContainerHeightNormal * 0.6f);
		lDesc.width = Screen.width - DMGameManager.DefaultPadding * 2;
		lDesc.height = lDesc.fontSize = descFontSize;
		lDesc.spacingY = (int)(descFontSize * 0.2f);
		tDesc.localPosition = new Vector3(0f, -lDesc.spacingY * 0.5f, 0f);
		sprBg.width = Screen.width;
		// The height is the label's printed height plus padding above and below, so it has to be
		// read after the font size and width are set.
		sprBg.height = (int)(lDesc.printedSize.y + DMGameManager.DefaultPadding * 2);
	}
	
	public void Show() {
		wiget.alpha = 0;
		TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 1);
	}
	
	public void Hide() {
		TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 0);
	}
	
}
