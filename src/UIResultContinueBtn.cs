/*
 * Continue button on the result screen, showing the life cost of continuing. On click, if there
 * are enough lives, it continues play and records the life use for grading. Otherwise it plays a
 * warning sound, animates the more-life button and flashes the cost label between white and black.
 * tweenColor also serves as the flag for a running flash; Init stops the flash and sets the label
 * back to white.
 */
using UnityEngine;
using System.Collections;

public class UIResultContinueBtn : MonoBehaviour {

	UILabel continueLifeCountLabel;
	GameObject continueLifeCountGameObject;
    TweenColor tweenColor;

	Collider collider;
	
	void Awake() {
		continueLifeCountGameObject = transform.Find("Life Count Label").gameObject;
		continueLifeCountLabel = continueLifeCountGameObject.GetComponent<UILabel>();
		collider = GetComponent<Collider>();
	}

	public void Show() {
		continueLifeCountLabel.text = DMDataManager.Instance.GetStrLifeContinueCount();
	}

    public void EnableCollider() {
        collider.enabled = true;
    }

    public void DisableCollider() {
        collider.enabled = false;
    }

	public void Init() {
        if(tweenColor != null) {
            StopCoroutine("EnumeratorNeedMoreLife");
            tweenColor = null;
            TweenColor.Begin(continueLifeCountGameObject, 0.01f, Color.white);
        }
	}
    
	IEnumerator EnumeratorNeedMoreLife() {

        tweenColor = TweenColor.Begin(continueLifeCountGameObject, DMGameManager.UIPinpongAniDurationNormal, Color.black);
        tweenColor.style = UITweener.Style.PingPong;
        tweenColor.from = Color.white;

        // The ping-pong runs for the stop delay, and then a 0.01 s tween ends it on white.
        yield return new WaitForSeconds(DMGameManager.UIPinpongAniStopDelayNormal);

        tweenColor = null;
        TweenColor.Begin(continueLifeCountGameObject, 0.01f, Color.white);
    }

	// on click
	void OnClick() {
		if(DMDataManager.Instance.HasEnoughLifeToContinue()) {
			// The cost is read before ContinuousByUsingLife runs, so grading gets the count as it
			// was at the click.
			int cost = DMDataManager.Instance.GetLifeContinueCount();
			NGUITools.PlaySound(DMSoundManager.Instance.uiClickNormalAudioClip);
			DMPlayManager.Instance.ContinuousByUsingLife();
			DMDataGradeManager.Instance.gradeGameManager.AddProgressCountContinueLifeUse(cost);
		}
		else {
			NGUITools.PlaySound(DMSoundManager.Instance.uiClickWarningAudioClip);
            UIGeneralContainer.Instance.moreLifeBtn.AnimateNeedMoreLife();

            // Clicks during a flash still give the warning but do not start a second coroutine.
            if(tweenColor != null) {
                return;
            }

			StartCoroutine("EnumeratorNeedMoreLife");
		}
	}
}
