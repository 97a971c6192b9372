/*
 * Plays a three-two-one countdown over a full-screen tap blocker, then resumes play. Start builds
 * three count labels from a prefab, numbered 1 to 3, and Show begins with the last one, which
 * shows 3. Each label slides in from the right while growing and brightening, holds, then slides
 * out to the left and asks the panel singleton for the next count. After the label showing 1, the
 * panel calls DMGameManager.Instance.Play and turns the blocker off.
 */
using UnityEngine;

public class UIResumeCountLabel : MonoBehaviour {
	
	public const float AniDuration =0.3f;

	GameObject _gameObject;
	Transform _transform;
	UILabel _label;
	/// <summary>
	/// Horizontal offset equal to the font size; with a font size of 120, a label enters from x =
	/// 120 and leaves toward x = -120 inside a 240-wide label.
	/// </summary>
	float _moveDist;
	
	// Tween
	TweenAlpha _tweenAlpha;
	TweenPosition _tweenPos;
	TweenScale _tweenScale;
	Vector3 _vec3Pos = Vector3.zero;
	Vector3 _vec3HideScale = new Vector3( 0.3f, 0.3f, 0.3f );
	
	public void Create( int count, int fontSize ) {
		_gameObject = gameObject;
		_transform = transform;
		
		_moveDist = fontSize;
		
		_label = GetComponent<UILabel>();
		_label.width = fontSize*2;
		_label.height = _label.fontSize = fontSize;
		_label.text = count.ToString();
		_label.alpha = 0.0f;
	}
	
	public void Init() {
		// These near-instant tweens cut short any running animation and leave the digit centred,
		// at zero scale and invisible. The finish calls still queued on the alpha tween are
		// dropped, so the cut-short countdown does not go on to the next digit.
		_tweenPos = TweenPosition.Begin( _gameObject, 0.01f, Vector3.zero );
		_tweenScale = TweenScale.Begin( _gameObject, 0.01f, Vector3.zero );
		_tweenAlpha = TweenAlpha.Begin( _gameObject, 0.01f, 0.0f );
		// Without this clear, the cut-short label would still call FinishShowAnimation or
		// FinishDelayAnimation and advance the countdown.
		_tweenAlpha.onFinished.Clear();
	}
	
	public void Show() {
		_transform.localScale = Vector3.one;
		
		_vec3Pos.x = _moveDist;
		_transform.localPosition = _vec3Pos;
		_transform.localScale = _vec3HideScale;
		_label.alpha = 0.5f;
		
		_tweenPos = TweenPosition.Begin( _gameObject, AniDuration, Vector3.zero );
		_tweenScale = TweenScale.Begin( _gameObject, AniDuration, Vector3.one );
		_tweenAlpha = TweenAlpha.Begin( _gameObject, AniDuration, 0.8f );
		
		// Time scale is ignored so these tweens still run while Time.timeScale is zero.
		_tweenPos.ignoreTimeScale = _tweenScale.ignoreTimeScale = _tweenAlpha.ignoreTimeScale = true;
		
		EventDelegate.Add( _tweenAlpha.onFinished, FinishShowAnimation, true );		
	}
	
	public void FinishShowAnimation() {
		// The hold is an alpha tween from 0.8 to 1 over 0.7 seconds; its finish starts the exit.
		_tweenAlpha = TweenAlpha.Begin( _gameObject, 0.7f, 1.0f );
		_tweenAlpha.ignoreTimeScale = true;
		EventDelegate.Add( _tweenAlpha.onFinished, FinishDelayAnimation, true );
	}
	
	public void FinishDelayAnimation() {
		_vec3Pos.x = -_moveDist;
		
		TweenPosition.Begin( _gameObject, AniDuration, _vec3Pos );
		TweenScale.Begin( _gameObject, AniDuration, _vec3HideScale );
		TweenAlpha.Begin( _gameObject, AniDuration, 0.0f );
		
		// The next count starts as this one begins leaving, so the two overlap for AniDuration.
		UIResumePanel.Instance.ShowNextCount();		
	}
}

public class UIResumePanel : MonoBehaviour {

	protected static UIResumePanel instance = null;
	public static UIResumePanel Instance {
		get {return instance;}
	}
	
	UIResumeCountLabel[] _arrCountLabel = null;
	Collider _tapBlockerCollider;
	int _currCountIndex = -1;
	
	void Awake() {
		if ( instance != null && instance != this ) {
			Destroy( gameObject );
			return;
		}
		instance = this;
	}
	
	void OnApplicationQuit() {
		instance = null;
	}
	
	void Start() {
		Transform trans = transform;
		
		Transform tapBlocker = trans.Find( "Tap Blocker" );
		_tapBlockerCollider = tapBlocker.GetComponent<Collider>();
		_tapBlockerCollider.enabled = false;
		
		UIWidget tapBlockWiget = tapBlocker.GetComponent<UIWidget>();
		tapBlockWiget.width = Screen.width;
		tapBlockWiget.height = Screen.height;
		
		// The font size is 20% of the screen width, capped by MaxFontSize; a 1080-pixel-wide
		// screen gives 216 before the cap.
		int countLabelFontSize = (int)(Screen.width*0.2f);
		if ( countLabelFontSize > DMGameManager.MaxFontSize ) {
			countLabelFontSize = DMGameManager.MaxFontSize;
		}
		
		_arrCountLabel = new UIResumeCountLabel[3];
		Object obj = Resources.Load( "Prefab/UI/Resume Count Label" );	
		GameObject gameObj;
		UIResumeCountLabel resumeCountLabel;
		for ( int i=0; i<_arrCountLabel.Length; ++i ) {
			gameObj = Instantiate( obj ) as GameObject;
			gameObj.transform.parent = trans;
			resumeCountLabel = gameObj.GetComponent<UIResumeCountLabel>();
			// Label i shows the number i+1, so index 2 is 3 and index 0 is 1.
			resumeCountLabel.Create( i+1, countLabelFontSize );
			_arrCountLabel[i] = resumeCountLabel;
		}
	}
	
	public void Show() {
		// If Start has not built the labels yet, play resumes at once with no countdown.
		if ( _arrCountLabel == null ){
			DMGameManager.Instance.Play();
			return;
		}
		
		// A countdown already running is cut short before restarting from 3.
		if ( _currCountIndex >= 0 ) {
			_arrCountLabel[_currCountIndex].Init();
		}
		
		_tapBlockerCollider.enabled = true;
		
		_currCountIndex = _arrCountLabel.Length-1;
		_arrCountLabel[_currCountIndex].Show();
	}
	
	public void ShowNextCount() {
		_currCountIndex--;
		// Falling below index 0 means the label showing 1 has finished.
		if ( _currCountIndex < 0 ) {
			DMGameManager.Instance.Play();
			_tapBlockerCollider.enabled = false;
			return;
		}
		
		_arrCountLabel[_currCountIndex].Show();
	}
	
	public void Hide() {
		if ( _arrCountLabel == null ){
			return;
		}
		
		_tapBlockerCollider.enabled = false;
		
		// Setting the index to -1 marks that no label is active, so a later Show or Hide skips the
		// reset.
		if ( _currCountIndex >= 0 ) {
			_arrCountLabel[_currCountIndex].Init();
			_currCountIndex = -1;
		}
	}	
}
