/*
 * Drives a small home-screen indicator that pulses only while the top container reports a pending
 * grade reward. Start hides it, sizes it to half the big top height while keeping the sprite's
 * aspect ratio, and places it under the top-left corner. Show makes it visible with a ping-pong
 * scale tween between 1 and 1.2. Hide makes it transparent again.
 */
using UnityEngine;

public class UIHomePointFreeLiveContainer : MonoBehaviour
{
	private UISprite sprite;

	private TweenScale tweenScale;
	
	void Start()
	{
		sprite = GetComponent<UISprite>();
		sprite.alpha = 0F;

		int padding = DMGameManager.DefaultPadding;
		int topContainerHeightBig = DMGameManager.TopContainerHeightBig;

		UISpriteData spriteData = sprite.GetAtlasSprite();
		int iconSize = (int)(topContainerHeightBig * 0.5F);
		sprite.width = iconSize;
		// Keeps the atlas sprite's aspect ratio: width 50 on a 40 by 60 sprite gives height 75.
		sprite.height = (int)((((float) sprite.width) * spriteData.height) / spriteData.width);

		this.transform.localPosition = new Vector3(-(Screen.width - topContainerHeightBig) * 0.5F + padding, -(DMGameManager.TopContainerHeightBig * 0.5F + padding), 0);
	}
	
	public void Show()
	{
		if (UIHomeContainer.Instance.topContainer.hasGradeReward)
		{
			sprite.alpha = 1F;
			
			tweenScale = TweenScale.Begin(gameObject, DMGameManager.UIPinpongAniDurationNormal, new Vector3(1.2F, 1.2F, 1.0F));
			tweenScale.style = UITweener.Style.PingPong;
			tweenScale.from = Vector3.one;
		}
	}

	public void Hide()
	{
		sprite.alpha = 0F;
		tweenScale = null;
		// A 0.01 second tween to scale one settles the object back at its normal size.
		TweenScale.Begin(gameObject, 0.01F, Vector3.one);
	}
}
