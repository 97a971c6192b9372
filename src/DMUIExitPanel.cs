using UnityEngine;

/// <summary>
/// The question before quitting, opened by the back key. It holds the quit button (DMUIExitBtn) and
/// the cancel button (DMUIExitCancelBtn); the game is paused while the question is up.
/// </summary>
public class DMUIExitPanel : MonoBehaviour
{
	#region Private_Variable
	private Collider[] arrCollider;
	#endregion

	#region Public_Variable
	protected static DMUIExitPanel instance = null;

	public static DMUIExitPanel Instance
	{
		get
		{
			return instance;
		}
	}

	public bool isShown
	{
		get;
		private set;
	}
	#endregion

	#region MonoBehaviour_Function
	private void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	private void OnApplicationQuit()
	{
		instance = null;
	}

	private void Start()
	{
		Transform trans = transform;
		// Hidden at start; Show fades it in.
		GetComponent<UIPanel>().alpha = 0f;

		Transform bgTrans = trans.Find("Background");
		Transform questionTrans = trans.Find("Question Label");
		Transform exitBtnTrans = trans.Find("Exit Btn");
		Transform cancelBtnTrans = trans.Find("Cancel Btn");

		int padding = DMGameManager.DefaultPadding;
		int questionHeight = DMGameManager.TopContainerHeightNormal;
		int btnHeight = DMGameManager.BtmBtnHeightNormal;
		// The two buttons share 80% of the screen width side by side.
		int btnWidth = (int)((Screen.width * 0.8f - padding) * 0.5f);
		float btnPosX = (btnWidth + padding) * 0.5f;
		float questionPosY = (questionHeight + padding) * 0.5f;
		float btnPosY = -(btnHeight + padding) * 0.5f;

		// Background: full screen, so its collider keeps taps off everything underneath.
		UISprite bgSprite = bgTrans.GetComponent<UISprite>();
		bgSprite.width = Screen.width;
		bgSprite.height = Screen.height;
		((BoxCollider)bgTrans.GetComponent<Collider>()).size = new Vector3(Screen.width, Screen.height, 1);

		// Question Label
		UILabel questionLabel = questionTrans.GetComponent<UILabel>();
		questionLabel.width = Screen.width;
		questionLabel.height = questionLabel.fontSize = questionHeight;
		questionLabel.text = Localization.Get("ExitQuestion");
		questionTrans.localPosition = new Vector3(0f, questionPosY, 0f);

		// Cancel on the left, quit on the right.
		CreateButton(cancelBtnTrans, btnWidth, btnHeight, new Vector3(-btnPosX, btnPosY, 0f), "ExitCancel");
		CreateButton(exitBtnTrans, btnWidth, btnHeight, new Vector3(btnPosX, btnPosY, 0f), "ExitQuit");

		// The colliders are active only while shown.
		arrCollider = new Collider[] { bgTrans.GetComponent<Collider>(), exitBtnTrans.GetComponent<Collider>(), cancelBtnTrans.GetComponent<Collider>() };
		SetEnableColliders(false);
	}
	#endregion

	#region Private_Function
	private void CreateButton(Transform btnTrans, int width, int height, Vector3 pos, string labelKey)
	{
		UISprite btnSprite = btnTrans.GetComponent<UISprite>();
		btnSprite.width = width;
		btnSprite.height = height;
		((BoxCollider)btnTrans.GetComponent<Collider>()).size = new Vector3(width, height, 1);
		btnTrans.localPosition = pos;

		UILabel label = btnTrans.Find("Label").GetComponent<UILabel>();
		label.width = width;
		label.height = label.fontSize = (int)(height * 0.5f);
		label.text = Localization.Get(labelKey);
	}

	private void SetEnableColliders(bool value)
	{
		if (arrCollider == null)
		{
			return;
		}
		for (int i = 0; i < arrCollider.Length; i++)
		{
			arrCollider[i].enabled = value;
		}
	}
	#endregion

	#region Public_Function
	/// <summary>
	/// Time is frozen by Pause, so the fade must ignore time scale to run.
	/// </summary>
	public void Show()
	{
		if (isShown)
		{
			return;
		}
		isShown = true;

		DMGameManager.Instance.Pause();

		SetEnableColliders(true);
		TweenAlpha ta = TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 1f);
		ta.ignoreTimeScale = true;
	}

	/// <summary>
	/// Cancelling goes straight back to the game, with no countdown.
	/// </summary>
	public void Hide()
	{
		if (!isShown)
		{
			return;
		}
		isShown = false;

		SetEnableColliders(false);
		TweenAlpha ta = TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 0f);
		ta.ignoreTimeScale = true;

		DMGameManager.Instance.Resume(false);
	}
	#endregion
}
