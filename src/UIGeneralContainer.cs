using UnityEngine;

/// <summary>
/// Singleton overlay holding the more-life button and a full-screen tap blocker; Create must run
/// before Show, Hide or the blocker methods.
/// </summary>
public class UIGeneralContainer : MonoBehaviour {

    // 스태틱 인스턴스가 인스턴스를 가짐
    protected static UIGeneralContainer instance = null;		// 자기 자신 인스턴스.

    // 오브젝트 인스턴스에 접근하고자 할때 이 프로퍼티를 사용
    public static UIGeneralContainer Instance {
        get {
            return instance;
        }
    }
	
	#region Created At CreateUIGeneralContainer
	private new GameObject gameObject;
	private Collider _tapBlockerCollider;
	#endregion

	/// <summary>
	/// The first instance wins; a later duplicate destroys its own object so Instance keeps
	/// pointing at the original.
	/// </summary>
	void Awake()
	{
		// 이미 다른 인스턴스가 존재함
		if( instance != null && instance != this ) {
			Destroy( base.gameObject );
			return;
		}
		
		instance = this;
	}
	
	/// <summary>
	/// Clears the static reference so a stale destroyed instance is not handed out after quitting.
	/// </summary>
	void OnApplicationQuit()
	{
		instance = null;
	}

	public UIGeneralMoreLifeBtn moreLifeBtn {
		get;
		private set;
	}

	#region Created At CreateUIGeneralContainer

	public void Create()
	{
		// Caches the hiding field so TweenAlpha can target this object without repeated property
		// lookups.
		gameObject = base.gameObject;
		
		UIWidget container = GetComponent<UIWidget>();
		// Starts fully transparent; Show fades it in.
		container.alpha = 0f;
		
		Transform _transContainer = transform;
		
		Transform transMoreLifeBtn = _transContainer.Find( "More Life Btn" );
		moreLifeBtn = transMoreLifeBtn.GetComponent<UIGeneralMoreLifeBtn>();
		moreLifeBtn.Create( DMGameManager.MoreLifeBtnWidth, DMGameManager.BtmBtnHeightBig, DMGameManager.DefaultPadding );
		// Anchors the button to the right edge: x is half the screen width minus half the button
		// width, minus padding.
		transMoreLifeBtn.localPosition = new Vector3( ( Screen.width - DMGameManager.MoreLifeBtnWidth ) * 0.5f - DMGameManager.DefaultPadding, DMGameManager.BtmBtnPosY, 0f );
		
		// 터치방지 박스
		Transform transTapBlocker = _transContainer.Find( "Tap Blocker" );
		_tapBlockerCollider = transTapBlocker.GetComponent<Collider>();
		// The blocker starts disabled so taps pass through until Hide or ShowBlockerOnly turns it
		// on.
		_tapBlockerCollider.enabled = false;
		
		UIWidget widTapBlocker = transTapBlocker.GetComponent<UIWidget>();
		// Sized to the whole screen so an enabled collider catches every tap.
		widTapBlocker.width = Screen.width;
		widTapBlocker.height = Screen.height;
	}

	public void Show( bool isPlayResult )
	{
		// Taps are allowed again while fading in, even before the fade ends. A hide's finish call
		// still queued on the reused tween is dropped, so it cannot reset the button shown now.
		_tapBlockerCollider.enabled = false;
		TweenAlpha.Begin( gameObject, DMGameManager.UIFadeAniDurationNormal, 1f ).onFinished.Clear();
		
		if( isPlayResult ) {
			moreLifeBtn.ShowChildrenButtons();
		}
	}

	public void Hide()
	{
		// Blocks taps during the 0.3 second fade-out so the fading buttons cannot be pressed.
		_tapBlockerCollider.enabled = true;
		TweenAlpha tween = TweenAlpha.Begin( gameObject, DMGameManager.UIFadeAniDurationNormal, 0f );
		// Added as one-shot, so repeated Hide calls do not pile up handlers on the tween.
		EventDelegate.Add( tween.onFinished, FinishAlphaHideAnimation, true );

		moreLifeBtn.HideChildrenButtons();
	}

	/// <summary>
	/// Resets the button only after the fade ends, so the reset is not visible.
	/// </summary>
	public void FinishAlphaHideAnimation()
	{
		moreLifeBtn.Init();
	}

	// 터치방지 박스만 보임
	public void ShowBlockerOnly()
	{
		_tapBlockerCollider.enabled = true;
	}

	// 터치방지 박스만 숨김
	public void HideBlockerOnly()
	{
		_tapBlockerCollider.enabled = false;
	}
	#endregion
}
