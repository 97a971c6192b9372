/*
 * Pooled floating label that tracks a given transform on screen. Show points the follow target at
 * that transform, sets the text at full alpha and starts a delayed fade to zero. When the fade
 * ends, the target goes back to the falling-object container, and the label stays parked there
 * until it is reused.
 */
using UnityEngine;

public class UIPlayFollowLabel : MonoBehaviour {

    float tweenAlphaDuration = 0.5f;
    float tweenAlphaDelay = 0.5f;
    
    Transform transform;
    GameObject gameObject;
    UILabel label;
    UIFollowTarget followTarget;

    void Awake() {
        transform = base.transform;
        gameObject = base.gameObject;
        label = GetComponent<UILabel>();
        label.alpha = 0f;
        followTarget = GetComponent<UIFollowTarget>();
        followTarget.target = DM3DContainer.Instance.playFallingObjContainer.transform;
        transform.localScale = Vector3.one;
    }

    public void Show(Transform targetTrans, string text) {
        followTarget.target = targetTrans;
        label.alpha = 1f;
        label.text = text;
        // With the default values the text stays opaque for 0.5 s and then fades over 0.5 s. The
        // finish handler is added as one-shot, so it runs once per Show.
        TweenAlpha tweenAlpha = TweenAlpha.Begin(gameObject, tweenAlphaDuration, 0f);
        tweenAlpha.delay = tweenAlphaDelay;
        EventDelegate.Add(tweenAlpha.onFinished, FinishAlphaShowAnimation, true);
    }

    public void FinishAlphaShowAnimation() {
        followTarget.target = DM3DContainer.Instance.playFallingObjContainer.transform;
    }
}
