/*
 * Sizes this widget into a tap area four fifths of the screen wide and full screen high, plays a
 * sound on press-down, and lets callers shift it sideways or toggle its collider.
 */
using UnityEngine;

public class Behind3DTutorialTapFailBtn : MonoBehaviour {
	public AudioClip tapFailAudioClip;

	private float _tapBtnWidth;

	// Use this for initialization
	void Start () {
		// Integer division runs first, so a 1080-pixel-wide screen gives 1080 / 5 * 4 = 864.
		_tapBtnWidth = Screen.width / 5 * 4;
		UIWidget _widget = GetComponent<UIWidget>();
		_widget.width = (int)_tapBtnWidth;
		_widget.height = Screen.height;

		ReadyTapLeft();
	}

	void OnPress (bool isDown) {
		if (!isDown)
			return;

		NGUITools.PlaySound(tapFailAudioClip);
		System.GC.Collect ();
	}

	private void ReadyTapLeft(){
		// With 864 of 1080 pixels, x is (1080 - 864) * 0.5 = 108, and ReadyTapRight mirrors this
		// to -108.
		transform.localPosition = new Vector3((Screen.width - _tapBtnWidth) * 0.5f, 0, 0);
	}

	public void ReadyTapRight(){
		transform.localPosition = new Vector3(-(Screen.width - _tapBtnWidth) * 0.5f, 0, 0);
	}

	public void Enable(){
		GetComponent<Collider>().enabled = true;
	}

	public void Disable(){
		GetComponent<Collider>().enabled = false;
	}
}
