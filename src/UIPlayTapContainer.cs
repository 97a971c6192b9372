/*
 * Splits the screen into one vertical tap strip per gate, created from a prefab at Awake, and
 * flashes or pulses each strip by index. ShowTapSprite sets a strip to full alpha and fades it
 * out. The tutorial methods start a ping-pong pulse that ignores time scale and stop it with a
 * near-instant fade.
 */
using UnityEngine;

public class UIPlayTapContainer : MonoBehaviour {

    UISprite[] _arrTapSprite;
	
	void Awake() {
        GameObject gameObject = base.gameObject;

		// create 5 tap sprites
		_arrTapSprite = new UISprite[DMPlayManager.GateCount];
		Transform transform;
		UISprite sprTap;
		// For example, a 1080-pixel screen with 5 gates gives 216-pixel strips whose centres run
		// -432, -216, 0, 216, 432.
		float width = Screen.width / DMPlayManager.GateCount;
		float posX = -(Screen.width - width) * 0.5f;

		GameObject refTapSprite = Resources.Load("Prefab/UI/PlayTapSprite") as GameObject;
		for(int i = 0; i < DMPlayManager.GateCount; i++) {
			transform = NGUITools.AddChild(gameObject, refTapSprite).transform;
			sprTap = transform.GetComponent<UISprite>();
			_arrTapSprite[i] = sprTap;
			sprTap.alpha = 0;
			sprTap.width = (int)width;
			sprTap.height = Screen.height;
			transform.localPosition = new Vector3(posX, 0f, 0f);
			posX += width;
		}
	}

    public void ShowTapSprite(int index) {
        _arrTapSprite[index].alpha = 1;
        TweenAlpha.Begin(_arrTapSprite[index].gameObject, DMGameManager.UIFadeAniDurationNormal, 0f);
    }
	
	public void ShowTapSpriteForTutorial(int index) {
		TweenAlpha tweenAlpha = TweenAlpha.Begin(_arrTapSprite[index].gameObject, DMGameManager.UIFadeAniDurationNormal, 0.25f);
		tweenAlpha.ignoreTimeScale = true;
		tweenAlpha.style = UITweener.Style.PingPong;
        tweenAlpha.method = UITweener.Method.EaseOut;
	}
	
	public void HideTapSpriteForTutorial(int index) {
		// Already hidden strips with no pulse running are skipped, so no tween is started for them.
		TweenAlpha pulse = _arrTapSprite[index].GetComponent<TweenAlpha>();
		if(_arrTapSprite[index].alpha == 0f && (pulse == null || !pulse.enabled)) {
			return;
		}
		// A 0.01 s linear one-shot tween on the same tween component replaces the ping-pong
		// settings and ends at alpha 0 under normal time scale.
		TweenAlpha tweenAlpha = TweenAlpha.Begin(_arrTapSprite[index].gameObject, 0.01f, 0f);
		tweenAlpha.ignoreTimeScale = false;
		tweenAlpha.style = UITweener.Style.Once;
        tweenAlpha.method = UITweener.Method.Linear;
	}
}
