/*
 * Fans a parent button's child buttons out one at a time and folds them back in reverse order.
 * Each child tweens its alpha and local position between a show point and a hide point. When a
 * child's alpha tween finishes, it calls back into the parent, which starts the next child when
 * showing or the previous one when hiding. The parent's index counts how many children have been
 * started, so a show chain climbs from it and a hide chain descends from the same value. Each
 * child needs Create, and the parent's array must be assigned, before Init, Show or Hide.
 */
using UnityEngine;

// 상속으로 구현
public class UIAppearAniChildBtn : MonoBehaviour {

	private const float AniDuration = 0.2f;

	protected GameObject _gameObject;
	protected Transform _transform;
	protected UIWidget _wiget;
	
	protected UIAppearAniParentBtn _appearAniParentBtn;
	protected Vector3 _vec3ShowPos;
	protected Vector3 _vec3HidePos;

	/// <summary>
	/// The child starts at its hide point, fully transparent; the parent reference is what its
	/// finish callbacks chain through.
	/// </summary>
	public virtual void Create( UIAppearAniParentBtn appearAniParentBtn, Vector3 vec3ShowPos, Vector3 vec3HidePos ) {
		_appearAniParentBtn = appearAniParentBtn;
		_vec3ShowPos = vec3ShowPos;
		_vec3HidePos = vec3HidePos;

		_gameObject = gameObject;
		_transform = transform;
		_transform.localPosition = vec3HidePos;
		
		_wiget = GetComponent<UIWidget>();
		_wiget.alpha = 0f;
	}
	
	public void Init() {
		// Near-instant tweens snap a moved child back; the registered callback reaches the
		// parent's HidePrevChildButton, which returns early once the parent has reset its index.
		if ( _transform.localPosition != _vec3HidePos ) {	
			TweenAlpha tweenAlpha = TweenAlpha.Begin( _gameObject, 0.01f, 0 );
			EventDelegate.Add( tweenAlpha.onFinished, FinishAlphaHideAnimation, true );
			TweenPosition.Begin( _gameObject,0.01f, _vec3HidePos );
		}
	}
	
	public virtual void Show() {
		Show(1.0f);
	}

	protected void Show(float alpha) {
		// If the child already sits at its show point, no tween starts and no finish call arrives,
		// so the sequential chain stops at this child.
		if ( _transform.localPosition != _vec3ShowPos ) {
			TweenAlpha tweenAlpha = TweenAlpha.Begin( _gameObject, AniDuration, alpha );
			// The true argument makes the callback one-shot, so repeated shows do not stack extra
			// chain steps.
			EventDelegate.Add( tweenAlpha.onFinished, FinishAlphaShowAnimation, true );
			TweenPosition.Begin( _gameObject, AniDuration, _vec3ShowPos );
		}
	}

	public void FinishAlphaShowAnimation() {
		if ( _appearAniParentBtn ) {
			_appearAniParentBtn.ShowNextChildButton();
		}
	}
	
	public void Hide() {
		if ( _transform.localPosition != _vec3HidePos ) {	
			TweenAlpha tweenAlpha = TweenAlpha.Begin( _gameObject, AniDuration, 0 );
			EventDelegate.Add( tweenAlpha.onFinished, FinishAlphaHideAnimation, true );
			TweenPosition.Begin( _gameObject, AniDuration, _vec3HidePos );
		}
	}
	
	public void FinishAlphaHideAnimation() {
		if ( _appearAniParentBtn ) {
			_appearAniParentBtn.HidePrevChildButton();
		}
	}
}

// 상속으로 구현
public class UIAppearAniParentBtn : MonoBehaviour {

	protected UIAppearAniChildBtn[] _arrChildrenBtn;
	protected bool isChildrenBtnsSpread = false;
	
	// Sequential animation variables
	int _aniChildBtnIndex = 0;
	
	public virtual void Init() {
		isChildrenBtnsSpread = false;
		// For Sequential animation
		_aniChildBtnIndex = 0;
		for ( int i=0; i<_arrChildrenBtn.Length; ++i ) {
			_arrChildrenBtn[i].Init();
		}
	}
	
	public void ShowChildrenButtons() {
		if ( ! isChildrenBtnsSpread ) {
			isChildrenBtnsSpread = true;
			ShowNextChildButton();
		}
	}
	
	public void HideChildrenButtons() {
		if ( isChildrenBtnsSpread ) {
			isChildrenBtnsSpread = false;
			HidePrevChildButton();
		}
	}	
	
	public void ShowNextChildButton() {
		if ( _aniChildBtnIndex >= _arrChildrenBtn.Length ){
			return;
		}
		
		// The index never drops below 0; a full hide leaves it there, at the first child.
		if ( _aniChildBtnIndex <= 0 ) {
			_aniChildBtnIndex = 0;
		}
		_arrChildrenBtn[_aniChildBtnIndex].Show();
		++_aniChildBtnIndex;
	}
	
	public void HidePrevChildButton() {
		if ( _aniChildBtnIndex <= 0 ){
			return;
		}
		
		// The index is one past the last child shown (Length after a full show, less while the
		// show chain is still running), so that child is the one hidden.
		--_aniChildBtnIndex;
		_arrChildrenBtn[_aniChildBtnIndex].Hide();
	}
	
	/// <summary>
	/// Toggles between the two chains: the first click shows from the current index and the next
	/// click hides back down from it.
	/// </summary>
	protected void Clicked() {
		if ( ! isChildrenBtnsSpread ) {
			isChildrenBtnsSpread = true;
			ShowNextChildButton();
		} else {
			isChildrenBtnsSpread = false;
			HidePrevChildButton();
		}
	}
}
