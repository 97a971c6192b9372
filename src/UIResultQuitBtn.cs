/*
 * Give-up button that counts the score up to the current score each time the result screen shows.
 * On click it ends play mode and resets the count, so the next showing starts from zero.
 */
using UnityEngine;
using System.Collections;

public class UIResultQuitBtn : MonoBehaviour {

	Collider collider;
	UILabel currScoreLabel;

	long lastScore = 0;
	long aniTargetScore = 0;
	bool isLifeAnimating = false;
	
	void Awake() {
		collider = GetComponent<Collider>();
		currScoreLabel = transform.Find("Score Number Label").GetComponent<UILabel>();
	}
	
	public void Show() {
		aniTargetScore = DMDataManager.Instance.GetCurrScoreNum();
		// A target lower than the last shown value restarts the count from 0; a higher one counts
		// on from the previous value.
		if(aniTargetScore < lastScore) {
			lastScore = 0;
		}
		currScoreLabel.text = lastScore.ToString();
		// Only one counter runs; a running one picks up the new target because it reads the field
		// each step.
		if(!isLifeAnimating) {
			StartCoroutine(EnumNumberAnimation());
		}
		System.GC.Collect();
	}
	
	IEnumerator EnumNumberAnimation() {
		isLifeAnimating = true;
		
		yield return new WaitForSeconds(0.3f);
		
        // The step grows by one each tick, so the label shows 0, 1, 3, 6, 10 and so on. The last
        // step can overshoot, and the value is then set to the target.
        long addValue = 1;
		while(lastScore < aniTargetScore) {
			yield return new WaitForSeconds(DMGameManager.UINumberCountAniDelay);
			currScoreLabel.text = lastScore.ToString();
			lastScore += addValue;
            addValue++;
		}
        
		lastScore = aniTargetScore;
		currScoreLabel.text = lastScore.ToString();
		isLifeAnimating = false;
		
		System.GC.Collect();
	}
	
    public void EnableCollider() {
        collider.enabled = true;
    }

    public void DisableCollider() {
        collider.enabled = false;
    }
	
	void OnClick() {
		lastScore = 0;
		DMGameManager.Instance.FinishPlayMode();
	}
}
