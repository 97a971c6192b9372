/*
 * Shows a centred caption made of a wave title and a wave number, fading it in and, optionally,
 * out again after a hold. Start sizes both labels from the top container height, capped at
 * MaxFontSize, and measures the title's printed width once. Show then lays the two labels out
 * around the centre using the number's printed width and fades the caption in. The singleton
 * handling matches the resume panel.
 */
using UnityEngine;

public class UIWaveInfoContainer : MonoBehaviour {

	protected static UIWaveInfoContainer instance = null;
	public static UIWaveInfoContainer Instance {
		get {return instance;}
	}	
	
	new GameObject gameObject;
	UIWidget wiget;
	
	Transform waveTitleLabelTrans;
	Transform waveIndexLabelTrans;
	UILabel waveIndexLabel;
	float waveTitleWidth;
	
	int waveNumPosY;
	
	// TWEEN
	TweenAlpha tweenAlpha;
	
	void Awake() {
		if ( instance != null && instance != this ) {
			Destroy( base.gameObject );
			return;
		}		
		instance = this;		
	}
	
	void OnApplicationQuit() {
		instance = null;
	}	

	// Use this for initialization
	void Start () {
		gameObject = base.gameObject;
	
		wiget = GetComponent<UIWidget>();
		wiget.alpha = 0f;
		
		Transform trans = transform;
		waveTitleLabelTrans = trans.Find( "Wave Title Label" );
		waveIndexLabelTrans = trans.Find( "Wave Index Label" );
		waveIndexLabel = waveIndexLabelTrans.GetComponent<UILabel>();
		
		int numFontSize = DMGameManager.TopContainerHeightNormal;
		if ( numFontSize > DMGameManager.MaxFontSize ) {
			numFontSize = DMGameManager.MaxFontSize;
		}
		// Letter spacing is 20% of the font size; for example, 60 gives 12.
		int spacingX = (int)(numFontSize*0.2f);
		
		waveNumPosY = numFontSize;
		
		UILabel waveTitleLabel = waveTitleLabelTrans.GetComponent<UILabel>();
		waveTitleLabel.fontSize = waveTitleLabel.height = numFontSize;
		waveTitleLabel.spacingX = spacingX;
		waveTitleWidth = waveTitleLabel.printedSize.x;
		
		waveIndexLabel.fontSize = waveIndexLabel.height = numFontSize;
		waveIndexLabel.spacingX = spacingX;
	}
	
	public void Show( int waveIndex, bool autoHide ) {
		waveIndexLabel.text = waveIndex.ToString( DMDataManager.Instance.numFormatInfo );
		// With a title width of 200, a number width of 40 and a padding of 20, the half width is
		// 130, so the title goes to x = 70 and the number to 130 minus the index label's width.
		int halfWaveInfoWidth = (int)(0.5f*(waveTitleWidth+waveIndexLabel.printedSize.x+DMGameManager.DefaultPadding));
		waveTitleLabelTrans.localPosition = new Vector3( -(halfWaveInfoWidth-waveTitleWidth), waveNumPosY, 0f );
		waveIndexLabelTrans.localPosition = new Vector3( (halfWaveInfoWidth-waveIndexLabel.width), waveNumPosY, 0f );
	
		tweenAlpha = TweenAlpha.Begin( gameObject, DMGameManager.UIFadeAniDurationNormal, 1f );
		// TweenAlpha.Begin reuses the existing tween, so the delay left by an auto-hide fade-out
		// has to be reset to zero here.
		tweenAlpha.delay = 0;
		if ( autoHide ) {
			EventDelegate.Add( tweenAlpha.onFinished, FinishAlphaShowAnimation, true );
		}
	}
	
	public void FinishAlphaShowAnimation() {
		tweenAlpha = TweenAlpha.Begin( gameObject, DMGameManager.UIFadeAniDurationNormal, 0f );
		// The fade-out waits WaveInfoShowDuration before starting, which sets how long the caption
		// stays fully visible.
		tweenAlpha.delay = DMPlayManager.WaveInfoShowDuration;
	}
	
	public void Hide() {
		tweenAlpha = TweenAlpha.Begin( gameObject, DMGameManager.UIFadeAniDurationNormal, 0f );
		// A manual hide fades out at once, replacing any pending delayed fade-out on the same
		// tween.
		tweenAlpha.delay = 0;
	}
}
