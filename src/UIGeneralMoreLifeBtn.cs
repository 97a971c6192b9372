/*
 * Lays out a life button with its icon, owned-life count label, floating HUD text and a stack of
 * child buy buttons, then animates the shown count. Create sizes every piece from the given width,
 * height and padding and the background sprite's left border, and ends with Init. Count changes go
 * through ResetLifeCount, which reads the stored count and starts the counting coroutine only when
 * none is running. AnimateNeedMoreLife, Init and OnClick share the background tween field: while
 * it is non-null a pulse is running, and setting it back to null ends the pulse.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

// 애니메이션을 부모부터
public class UIGeneralMoreLifeBtn : UIAppearAniParentBtn
{
	GameObject _bgObj;
	GameObject _lifeOwnCountObj;
	UILabel _lifeOwnCountLabel;
	HUDText _lifeCountHUD;
	
	/// <summary>
	/// Non-null only while a pulse from AnimateNeedMoreLife runs; Init, OnClick and the end of the
	/// pulse coroutine reset it to null.
	/// </summary>
	TweenScale _tweenScaleBg = null;
	TweenColor _tweenColorCountLabel = null;
	
	/// <summary>
	/// _lastLifeCount is the number the label has reached, _aniTargetLife is where counting stops,
	/// and _isLifeAnimating keeps a second counting coroutine from starting.
	/// </summary>
	int _lastLifeCount;
	int _aniTargetLife;
	bool _isLifeAnimating = false;
	private float LifeCountHUDAniDuration = 0.5f;
	private float LifeCountHUDStayDuration = 0.5f;
	
	/// <summary>
	/// The label is looked up here only when Create has not set it yet; the count then starts from
	/// zero toward the stored value.
	/// </summary>
	void Start()
	{
		if( _lifeOwnCountLabel == null ) {
			_lifeOwnCountLabel = transform.Find( "Label" ).GetComponent<UILabel>();
		}
		
		InitLifeOwnCount();
	}
	
	// 생성
	public void Create( int width, int height, int padding )
	{
		Transform _transMoreLifeBtn = transform;
		UIWidget _widMoreLifeBtn = _transMoreLifeBtn.GetComponent<UIWidget>();
		
		// 배경
		Transform _transBg = _transMoreLifeBtn.Find( "Background" );
		_bgObj = _transBg.gameObject;
		UISprite _bgSprite= _bgObj.GetComponent<UISprite>();
		UISpriteData _spriteData = _bgSprite.GetAtlasSprite();
		int _borderSize = _spriteData.borderLeft;
		
		// 배경위 글씨와 아이콘이 들어가는 영역
		int _interpolationWidth = (int)((height - _borderSize * 2) * 0.1f);
		
		// 배경위 글씨 높이
		int _labelHeight = (int)((height - _borderSize * 2 - _interpolationWidth) * 0.5f);
		
		// 아이콘 크기
		int _iconSize = (int)( _labelHeight * 0.85f );
		
		// HUD 크기
		int _hudSize = (int)( _iconSize * 0.85f );
		
		// 라이프 아이콘
		Transform _transLifeIcon = _transMoreLifeBtn.Find( "Icon" );
		UISprite _lifeIconSprite = _transLifeIcon.GetComponent<UISprite>();
		UISpriteData _lifeIconSpriteData = _lifeIconSprite.GetAtlasSprite();
		
		// 라이프 카운트
		Transform _transLifeOwnCount = _transMoreLifeBtn.Find( "Label" );
		Transform _transHUD = _transMoreLifeBtn.Find( "HUD" );
		_lifeCountHUD = _transHUD.GetComponent<HUDText>();
		
		// 아이콘에 비례한 넓이
		int _lifeIconWidth = (int)( _labelHeight * ( (float)_lifeIconSpriteData.width / _lifeIconSpriteData.height ) );
		
		// 사이즈 설정
		_widMoreLifeBtn.width = _bgSprite.width = width;
		_widMoreLifeBtn.height = _bgSprite.height = height;
		_lifeIconSprite.width = _lifeIconWidth;
		_lifeIconSprite.height = _labelHeight;
		
		// 아이콘 위치
		_transLifeIcon.localPosition = new Vector3( 0f, ( _interpolationWidth + _labelHeight ) * 0.5f, 0f );
		
		// 라이프 카운트 레이블
		_lifeOwnCountObj = _transLifeOwnCount.gameObject;
		_lifeOwnCountLabel = _transLifeOwnCount.GetComponent<UILabel>();
		_lifeOwnCountLabel.width = width - _borderSize * 2;
		_lifeOwnCountLabel.height = _lifeOwnCountLabel.fontSize = _labelHeight;
		_transLifeOwnCount.localPosition = new Vector3( 0f, -_transLifeIcon.localPosition.y, 0f );
		
		// HUD
		_transHUD.localPosition = new Vector3( -width * 0.25f, 0f, 0f );
		_lifeCountHUD.fontSize = _hudSize;
		// The HUD text fades from full alpha to zero over LifeCountHUDAniDuration.
		_lifeCountHUD.alphaCurve = new AnimationCurve( new Keyframe( 0, 1 ), new Keyframe( LifeCountHUDAniDuration, 0 ) );
		
		// 자식 버튼들 초기화
		_arrChildrenBtn = _transMoreLifeBtn.GetComponentsInChildren<UIAppearAniChildBtn>();
		
		int _childNormalIconHeight = _labelHeight;
		// Zero means not yet measured, so the aspect is read from the first child's icon only and
		// reused for the rest.
		int _childIconHeight = 0;
		
		int _childButtonWidth = width - _borderSize * 2;
		// Width 300, border 10 and label 36 give 234, which the 60% cap cuts to 180.
		int _childCountLabelWidth = width - _borderSize * 3 - _childNormalIconHeight;
		if( _childCountLabelWidth > width * 0.6f ) {
			_childCountLabelWidth = (int)(width * 0.6f);
		}
		
		// Children stack upward. With height 100 and padding 10, the first child sits at y 100
		// with its background at 110, and the second at 210 and 220.
		Vector3 _childPos = new Vector3( 0f, height, 0 );
		Vector3 _childBgPos = _childPos;
		_childBgPos.y += padding;
		// With the numbers above, the count label sits at x (300-180)/2-10 = 50 and y
		// (100-36)/2-10 = 22. The icon sits at x 50-108 = -58, and the price label at y -22.
		Vector3 _childCountLabelPos = new Vector3( ( width - _childCountLabelWidth ) * 0.5f - _borderSize, ( height - _labelHeight ) * 0.5f - _borderSize, 0 );
		Vector3 _childIconNormalPos = new Vector3( _childCountLabelPos.x - ( _childCountLabelWidth + _childNormalIconHeight ) * 0.5f, _childCountLabelPos.y, 0 );
		Vector3 _childPricePos = new Vector3( 0, -_childIconNormalPos.y, 0 );
		
		for( int i = 0 ; i < _arrChildrenBtn.Length ; i++ ) {
			UIAppearAniChildBtn _btn = _arrChildrenBtn[i];
			
			// 자식 버튼
			Transform _transChildBtn = _btn.transform;
			UISprite _sprChildBtn;
			_sprChildBtn = _transChildBtn.GetComponent<UISprite>();
			_sprChildBtn.width = width;
			_sprChildBtn.height = height;
			
			// 일반 자식 아이콘
			Transform _transNormalIcon = _transChildBtn.Find( "Icon" );
			_sprChildBtn = _transNormalIcon.GetComponent<UISprite>();
			_transNormalIcon.localPosition = _childIconNormalPos;
			if( _childIconHeight <= 0 ) {
				UISpriteData _spriteData2 = _sprChildBtn.GetAtlasSprite();
				_childIconHeight = (int)( _childNormalIconHeight * (float)_spriteData2.height / _spriteData2.width );
			}
			_sprChildBtn.width = _childNormalIconHeight;
			_sprChildBtn.height = _childIconHeight;
			
			// 카운트 레이블
			Transform _transCountLabel = _transChildBtn.Find( "Count Label" );
			UILabel _labelCount = _transCountLabel.GetComponent<UILabel>();
			_labelCount.width = _childCountLabelWidth;
			_labelCount.height = _labelCount.fontSize = _iconSize;
			_transCountLabel.localPosition = _childCountLabelPos;
			
			// 가격 레이블
			Transform _transPriceLabel = _transChildBtn.Find( "Price Label" );
			UILabel _labelPrice = _transPriceLabel.GetComponent<UILabel>();
			_labelPrice.width = _childButtonWidth;
			_labelPrice.height = _labelPrice.fontSize = _hudSize;
			_transPriceLabel.localPosition = _childPricePos;
			
			_btn.Create( this, _childBgPos, _childPos );
			_childPos.y += height + padding;
			_childBgPos.y = _childPos.y + padding;
		}

		// Init also ends any pulse that is running.
		Init();
	}
	
	public override void Init()
	{
		base.Init();

		// 애니메이션 초기화
		if( _tweenScaleBg != null ) {
			StopCoroutine( "EnumeratorNeedMoreLife" );
            _tweenScaleBg = null;
            TweenScale.Begin( _bgObj, 0.01f, Vector3.one );
            _tweenColorCountLabel = null;
            TweenColor.Begin( _lifeOwnCountObj, 0.01f, Color.white );
        }
	}
	
	private void InitLifeOwnCount()
	{
		int targetLife = DMDataManager.Instance.GetLifeOwnCount();
		_lastLifeCount = 0;
		
		// With nothing owned, the label keeps its current text and no count runs.
		if( targetLife == 0 ) {
			return;
		}
		
		_aniTargetLife = targetLife;
		
		if( !_isLifeAnimating ) {
			StartCoroutine( EnumNumberAnimation() );
		}
	}
	
	/// <summary>
	/// 라이프 숫자 증가
	/// </summary>
	public void AddLifeCount( int addLifeCount )
	{
		// Zero here is the last shown count, not the stored one.
		if( _lastLifeCount == 0 ) {
			// 0일때 늘리는 것은 무료충전소 사라져야함
			UIHomeContainer.Instance.topContainer.pointFreeLifeContainer.Hide();
		}
		
		_lifeCountHUD.Add( " + " + addLifeCount, Color.black, LifeCountHUDStayDuration );
		ResetLifeCount();
	}
	
	/// <summary>
	/// 라이프 숫자 감소
	/// </summary>
	public void SubtractLifeCount( int subLifeCount )
	{
		_lifeCountHUD.Add( " - " + subLifeCount, Color.black, LifeCountHUDStayDuration );
		ResetLifeCount();
	}
	
	private void ResetLifeCount()
	{
		int targetLife = DMDataManager.Instance.GetLifeOwnCount();
		_aniTargetLife = targetLife;
		
		// A running coroutine rereads _aniTargetLife on each pass, so updating the target is
		// enough.
		if( !_isLifeAnimating ) {
			StartCoroutine( EnumNumberAnimation() );
		}
		System.GC.Collect();
	}
    
	public void SetLocalizedPrice()
	{
		foreach( UIAppearAniChildBtn _btn in _arrChildrenBtn ) {
			// Only UIGeneralBuyLifeBtn children have a price to localize.
			if( _btn is UIGeneralBuyLifeBtn ) {
				( (UIGeneralBuyLifeBtn)_btn ).SetLocalizedPrice();
			}
		}
	}
	
	IEnumerator EnumNumberAnimation()
	{
		_isLifeAnimating = true;
		
		int addValue = 1;
		
		// Each pass shows the current value, then grows the step by one. Toward 10 the label shows
		// 0, 1, 3 and 6, then the final 10. A target at or below the current count skips the loop
		// and jumps straight to it.
		while( _lastLifeCount < _aniTargetLife ) {
			yield return new WaitForSeconds( DMGameManager.UINumberCountAniDelay );
			_lifeOwnCountLabel.text = _lastLifeCount.ToString();
			_lastLifeCount += addValue;
			addValue++;
		}
		
		_lastLifeCount = _aniTargetLife;
		_lifeOwnCountLabel.text = _aniTargetLife.ToString();
		
		_isLifeAnimating = false;
		System.GC.Collect();
	}

	IEnumerator EnumeratorNeedMoreLife()
	{
        // Pulses the background between scale 1 and 1.2, and the count label between white and
        // black, until the stop delay ends.
        _tweenScaleBg = TweenScale.Begin( _bgObj, DMGameManager.UIPinpongAniDurationNormal, new Vector3( 1.2f, 1.2f, 1f ) );
        _tweenScaleBg.style = UITweener.Style.PingPong;
		_tweenScaleBg.from = Vector3.one;

        _tweenColorCountLabel = TweenColor.Begin( _lifeOwnCountObj, DMGameManager.UIPinpongAniDurationNormal, Color.black );
        _tweenColorCountLabel.style = UITweener.Style.PingPong;
		_tweenColorCountLabel.from = Color.white;
		
		yield return new WaitForSeconds( DMGameManager.UIPinpongAniStopDelayNormal );

        // Clearing the fields lets AnimateNeedMoreLife start a new pulse.
        _tweenScaleBg = null;
        TweenScale.Begin( _bgObj, 0.01f, Vector3.one );
        _tweenColorCountLabel = null;
        TweenColor.Begin( _lifeOwnCountObj, 0.01f, Color.white );
	}
	
	/// <summary>
	/// '구매' 버튼에서 라이프가 부족하다고 세팅하면 라이프 충전 버튼이 눈에 잘 띄도록 커지는 애니메이션
	/// </summary>
	public void AnimateNeedMoreLife()
	{
		// Ignored while a pulse is already running.
		if( _tweenScaleBg != null ) {
			return;
		}

		// Opens the child buttons first if they are not spread out.
		if( !isChildrenBtnsSpread ) {
			isChildrenBtnsSpread = true;
			ShowNextChildButton();
		}

		// Started by name so Init and OnClick can stop it with StopCoroutine.
		StartCoroutine( "EnumeratorNeedMoreLife" );
	}
	
	private void OnClick()
	{
		// A click ends any pulse before it is passed to Clicked and the home manager.
		if( _tweenScaleBg != null ) {
			// 커지는 애니메이션을 멈추고 다시 원상복귀
			StopCoroutine( "EnumeratorNeedMoreLife" );
            _tweenScaleBg = null;
            TweenScale.Begin( _bgObj, 0.01f, Vector3.one );
            _tweenColorCountLabel = null;
            TweenColor.Begin( _lifeOwnCountObj, 0.01f, Color.white );
		}

        Clicked();
        DMHomeManager.Instance.RecalculateHideUI();
	}
}
