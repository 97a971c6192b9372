/*
 * Lays out and drives the play-screen top bar: the tap-count icon and label with a floating +1/-1
 * HUD, the pause and short-tutorial buttons, and the score label. Create computes the resting
 * position, and Start derives the lowered position from it, so Create has to run first.
 * DescendBecauseNotification and AscendBecauseNotification tween between those two positions.
 * SetTapCount and SetScore update the text and start coroutines that pulse the tap count or count
 * the score up frame by frame. Each coroutine is guarded by a flag so only one runs at a time, and
 * later calls retarget it.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class UIPlayTopContainer : MonoBehaviour {

	float maxTapCountScale = 1f;

	GameObject gameObject;
	UILabel tapCountLabel;
	Transform tapCountTrans;
	HUDText tapCountHUD;
	GameObject pauseObj;
	
	StringBuilder sb;
	
	public void Create() {
		gameObject = base.gameObject;
		sb = new StringBuilder();
		
		Transform t = transform;
		
		// tap count
		Transform tTapCountIcon = t.Find("Tap Count Icon");
		UISprite sprTapCountIcon = tTapCountIcon.GetComponent<UISprite>();
		UISpriteData tapCountIconData = sprTapCountIcon.GetAtlasSprite();
		
		tapCountTrans = t.Find("Tap Count Label");
		tapCountLabel = tapCountTrans.GetComponent<UILabel>();
		
        Transform tTapCountHUD = tapCountTrans.Find("HUD");
        tapCountHUD = tTapCountHUD.GetComponent<HUDText>();
		
        // pause button
        Transform tPauseBtn = t.Find("Pause Btn");
        pauseObj = tPauseBtn.gameObject;

        Transform tTutoShortBtn = t.Find("Tutorial Short Btn");

		// score
		Transform tScoreLabel = t.Find("Score Label");
        scoreLabel = tScoreLabel.GetComponent<UILabel>();
		
		// adjust size and position
		int topRightPadding = DMGameManager.DefaultPadding;
		int pauseBtnSize = DMGameManager.TopContainerHeightNormal;
		int labelFontSize = (int)(DMGameManager.TopContainerHeightNormal * 0.8f);
        // Icon width keeps the atlas sprite's aspect ratio at the label font height; a 64x32
        // sprite at font size 40 gives width 80.
        int tapCountIconWidth = (int)(labelFontSize * (float)tapCountIconData.width / tapCountIconData.height);
		// With width 1000, button 100, icon 80 and padding 20, this is 450 - 200 - 80 - 40 = 130.
		int tapCountLabelWidth = (int)(Screen.width * 0.45f - pauseBtnSize * 2 - tapCountIconWidth - topRightPadding * 2);
        int tapCountHUDFontSize = (int)(labelFontSize * 0.8f);
        int scoreLabelWidth = (int)(Screen.width * 0.65f - pauseBtnSize * 2 - topRightPadding);
		// With the same numbers, the icon x is -((1000 - 80) * 0.5 - 200 - 20) = -240, inset from
		// the left edge.
		int tapIconTapCountLabelPosX = -(int)((Screen.width - tapCountIconWidth) * 0.5f - pauseBtnSize * 2 - topRightPadding);
		// The score label's centre is half the width minus two button sizes and the padding, which
		// is 500 - 200 - 20 = 280 with the numbers above.
		int scoreLabelPosX = (int)(Screen.width * 0.5f - pauseBtnSize * 2 - topRightPadding);
        // The labels use the smaller HUD font size, so they move down by half the size difference
        // to line up with the icon; sizes 40 and 32 give -4.
        float tapCountLabelPosY = -(labelFontSize - tapCountHUDFontSize) * 0.5f;
        // Resting position is the top of the screen minus half a button and the padding.
        vec3InitPos = new Vector3(0f, (Screen.height - pauseBtnSize) * 0.5f - topRightPadding, 0f);
		
		t.localPosition = vec3InitPos;

        // tap count icon sprite
        tTapCountIcon.localPosition = new Vector3(tapIconTapCountLabelPosX, 0f, 0f);
        sprTapCountIcon.width = tapCountIconWidth;
        sprTapCountIcon.height = labelFontSize;
		
		// tap count label
        tapCountTrans.localPosition = new Vector3(tapIconTapCountLabelPosX + tapCountIconWidth * 0.5f + topRightPadding,
                                                  tapCountLabelPosY, 0f);
        tapCountLabel.height = tapCountLabel.fontSize = tapCountHUDFontSize;
		tapCountLabel.width = tapCountLabelWidth;

        // tap count HUD text
        tTapCountHUD.localPosition = new Vector3(tapCountHUDFontSize * 1.75f, 0f, 0f);
        tapCountHUD.fontSize = (int)(0.75f * tapCountHUDFontSize);
        // Each HUD entry drifts up by one font size over its curve while its alpha falls from 1 to
        // 0.
        tapCountHUD.offsetCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, tapCountHUDFontSize));
        tapCountHUD.alphaCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
		
        // pause button
		tPauseBtn.localPosition = new Vector3(-((Screen.width - pauseBtnSize) * 0.5f - topRightPadding), 0f, 0f);
        (tPauseBtn.GetComponent<Collider>() as BoxCollider).size = new Vector3(pauseBtnSize * 1.5f, pauseBtnSize * 1.5f, 1f);
        UISprite sprPause = tPauseBtn.GetComponent<UISprite>();
        sprPause.height = sprPause.width = pauseBtnSize;
		
		// tutorial short btn
		tTutoShortBtn.localPosition = new Vector3((Screen.width - pauseBtnSize) * 0.5f - topRightPadding, 0f, 0f);
        (tTutoShortBtn.GetComponent<Collider>() as BoxCollider).size = new Vector3(pauseBtnSize * 1.5f, pauseBtnSize * 1.5f, 1f);
        UISprite sprTutoShort = tTutoShortBtn.GetComponent<UISprite>();
        sprTutoShort.height = sprTutoShort.width = pauseBtnSize;
		
		// score label
		scoreLabel.height = scoreLabel.fontSize = tapCountHUDFontSize;
        scoreLabel.width = scoreLabelWidth;
        tScoreLabel.localPosition = new Vector3(scoreLabelPosX, tapCountLabelPosY, 0f);
	}

    Vector3 vec3InitPos;
    Vector3 vec3DescendPos;

    readonly Color TapCountAddColor = new Color(1f, 1f, 0.5019608f);
    readonly Color TapCountSubtractColor = new Color(1f, 0.39215687f, 0.39215687f);
    readonly float TapCountHUDStayDuration = 0.5f;

    void Start() {
        vec3DescendPos = vec3InitPos;
        // Lowered by 12% of the screen width, which is 129.6 units on a 1080-wide screen.
        vec3DescendPos.y -= Screen.width * 0.12f;
    }

    bool changeTapCountScale;
    bool isPlayingTapCountScaleAni;

    public void SetTapCount(int amount) {
        tapCountLabel.text = amount.ToString();
        changeTapCountScale = true;
		// The peak scale grows as taps run low: 1.5 at zero, 1.2 for anything below 3, and 1.1
		// otherwise.
		if(amount == 0) {
			maxTapCountScale = 1.5f;
		}
		else if(amount < 3) {
			maxTapCountScale = 1.2f;
		}
		else {
			maxTapCountScale = 1.1f;
		}
        // A running pulse is not restarted. The flag set above tells it to pulse again with the
        // new peak once it has shrunk back to 1.
        if(!isPlayingTapCountScaleAni) {
            StartCoroutine("EnuTapCountScaleAni");
        }
    }

    public void AddTapCount() {
        tapCountHUD.Add(" + 1", TapCountAddColor, TapCountHUDStayDuration);
    }

    public void SubtractTapCount() {
        tapCountHUD.Add(" - 1", TapCountSubtractColor, TapCountHUDStayDuration);
    }

    IEnumerator EnuTapCountScaleAni() {
        isPlayingTapCountScaleAni = true;

        Vector3 vec3Scale = Vector3.one;
        float scale = 1f;
        // The peak is captured per pulse. A call that arrives before the peak is absorbed by the
        // current pulse, because the flag is cleared at the peak; only a call on the way down
        // starts another pulse.
        float maxScale = maxTapCountScale;
        float aniDuration = 0.5f;
        // Speed is the peak divided by 0.5 s. For a peak of 1.5 that is 3 per second, so the rise
        // from 1 takes about 0.17 s.
        float scaleSpeed = maxScale / aniDuration;

        bool isScaleUp = true;
        while(true) {
            if(isScaleUp) {
                scale += Time.deltaTime * scaleSpeed;
                if(scale >= maxScale) {
                    scale = maxScale;
                    isScaleUp = false;
                    changeTapCountScale = false;
                }
            } else {
                scale -= Time.deltaTime * scaleSpeed;
                if(scale <= 1f) {
                    scale = 1f;
                    if(changeTapCountScale) {
                        isScaleUp = true;
                        maxScale = maxTapCountScale;
                        scaleSpeed = maxScale / aniDuration;
                    } else {
                        break;
                    }
                }
            }
            
            // Only x and y are scaled; z stays at 1.
            vec3Scale.x = vec3Scale.y = scale;
            tapCountTrans.localScale = vec3Scale;

            yield return null;
        }

        isPlayingTapCountScaleAni = false;
    }

    UILabel scoreLabel;
	long lastScore = 0;
    long aniTargetScore = 0;
    bool isScoreAnimating = false;

    /// <summary>
    /// Drops or equal values appear at once and also end a running animation there; a rise of
    /// exactly 1 also skips the animation.
    /// </summary>
    public void SetScore(long score) {
		
		// lastScore is the value on screen, and during an animation it lags behind aniTargetScore.
		long diff = score - lastScore;
        
		// A running animation gets this value as its target too, so it stops here.
		if(diff <= 0) {
			sb.Length = 0;
			sb.AppendFormat("Score : {0}", score.ToString(DMDataManager.Instance.numFormatInfo));
			scoreLabel.text = sb.ToString();
			lastScore = aniTargetScore = score;
			return;
		}
		
		if(!isScoreAnimating) {
			if(diff == 1L) {
				sb.Length = 0;
				sb.AppendFormat("Score : {0}", score.ToString(DMDataManager.Instance.numFormatInfo));
				scoreLabel.text = sb.ToString();
				lastScore = score;
			}
			else {
				// For a rise of more than 1, such as 100 to 150, the coroutine shows 100 through
				// 149, one per frame, and then 150.
				isScoreAnimating = true;
				aniTargetScore = score;
				StartCoroutine("EnuScoreAni");
			}
		}
		else {
			// While an animation runs only the target moves, so a rise of exactly 1 also goes
			// through the animation here.
			aniTargetScore = score;
		}
    }

    IEnumerator EnuScoreAni() {
        // Each frame shows lastScore and then adds one. The assignment after the loop sets the
        // label to the target, even when SetScore lowered the target below lastScore.
        while(lastScore < aniTargetScore) {
            yield return null;

            sb.Length = 0;
			sb.AppendFormat("Score : {0}", lastScore.ToString(DMDataManager.Instance.numFormatInfo));
            scoreLabel.text = sb.ToString();
            lastScore += 1;
        }

        lastScore = aniTargetScore;
        sb.Length = 0;
		sb.AppendFormat("Score : {0}", lastScore.ToString(DMDataManager.Instance.numFormatInfo));
        scoreLabel.text = sb.ToString();
        isScoreAnimating = false;
        System.GC.Collect();
    }
	
    public void DescendBecauseNotification() {
        // Tweens over 0.3 s to the lowered position computed in Start.
        TweenPosition.Begin(gameObject, 0.3f, vec3DescendPos);
    }
	
    public void AscendBecauseNotification() {
        TweenPosition.Begin(gameObject, 0.3f, vec3InitPos);
    }

    public void StartPauseAttentionAnimation() {
        // Ping-pongs between the current scale and 1.2 until the stop method starts a one-shot
        // tween back to 1 on the same tween component.
        TweenScale tweenScale = TweenScale.Begin(pauseObj, 0.3f, new Vector3(1.2f, 1.2f, 1.2f));
        tweenScale.style = UITweener.Style.PingPong;
        tweenScale.method = UITweener.Method.EaseOut;
    }

    public void StopPauseAttentionAnimation() {
        TweenScale tweenScale = TweenScale.Begin(pauseObj, 0.3f, Vector3.one);
        tweenScale.style = UITweener.Style.Once;
        tweenScale.method = UITweener.Method.Linear;
    }

    public void StartTapCountAttentionAnimation() {
        // Same pattern as the pause button, peaking at 1.25.
        TweenScale tweenScale = TweenScale.Begin(tapCountLabel.gameObject, 0.3f, new Vector3(1.25f, 1.25f, 1.25f));
        tweenScale.style = UITweener.Style.PingPong;
        tweenScale.method = UITweener.Method.EaseOut;
    }

    public void StopTapCountAttentionAnimation() {
        TweenScale tweenScale = TweenScale.Begin(tapCountLabel.gameObject, 0.3f, Vector3.one);
        tweenScale.style = UITweener.Style.Once;
        tweenScale.method = UITweener.Method.Linear;
    }
}
