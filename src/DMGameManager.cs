/*
 * Runs the game's lifetime as a single persistent instance: Awake keeps one copy across scene
 * loads, and Create sets timing and screen options, derives UI sizes from the screen width,
 * creates the quality, data, home and play managers in that order, and then builds the camera, UI
 * and light pool. The gameSceneState property is the shared state. It is written only by the
 * gyroscope and scene-transition methods, and it is read by the back-key handler, the resume and
 * pause logic and the level-load handler. A switch between home and play turns the camera
 * container in two 90-degree halves. Each half is chained through an iTween callback, and the
 * state becomes Play or Home only when the second half ends. Pausing works through Time.timeScale
 * together with an isPaused flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class DMGameManager : MonoBehaviour
{
	#region Private_Variable
	// MonBehaviour cache
	private GameObject _gameObject;
	/// <summary>
	/// Enabled only when the quality level is at least MinSupportGyroscopeGameQuality. It is
	/// switched off for play mode and back on after returning home.
	/// </summary>
	private Gyroscope _gyroscope;

	/// <summary>
	/// Set by Pause and cleared by Play. OnApplicationPause checks it so that coming back from the
	/// background leaves an in-game pause in place.
	/// </summary>
	private bool isPaused;

	private DMTutorialPlayManager _tutoPlayManager;
	
	// Camera
	private GameObject main3DCamContainerObj; 
	/// <summary>
	/// Its clip length sets SceneAniHalfDuration, and it is played at the start of each scene
	/// transition.
	/// </summary>
	private AudioSource _main3DCamContainerAudioSource;
	private Transform _main3DCamContainerTrans;
	
	/// <summary>
	/// Both rotations are captured together by ResetGyroAttitude and give the neutral pose that
	/// gyroscope motion is measured from.
	/// </summary>
	private Quaternion _quatMain3DCamContainerInitRotation;
	private Quaternion _quatGyroInitAttitude; // gyroValue current attitude
	
	/// <summary>
	/// Scratch value reused every frame by EnumPlayGyroMode to clamp the angles before they are
	/// applied.
	/// </summary>
	private Vector3 _vec3Main3DCamContainerCurrAngle;
	#endregion

	#region Public_Variable
	#region G
	public const string AppName = "BlocKing";
	public const string AppHashTag = "#blockingbydmongs";
	public const int ThisAppStoreID = 871156924;
	public const string ThisAppBundleID = "com.zalnovex.games.blocking";

	public const int MaxTargetFrameRate = 60;

	// for NGUI UI resize
	private const float MaxSDWidth = 400;
	/// <summary>
	/// Screen widths up to 400 pick SD textures, up to 800 HD, and anything wider UHD; for example,
	/// width 720 picks HD.
	/// </summary>
	private const float MaxHDWidth = 800;

	/// <summary>
	/// These static sizes are computed once from the screen size in InitUIValues.
	/// </summary>
	public static TextureDefinition textureDef;
	public static int TopContainerHeightBig;
	public static int TopContainerHeightNormal;
	public static int DefaultPadding;
	public static int BtmBtnHeightBig;
	public static int BtmBtnHeightNormal;
	public static int MoreLifeBtnWidth;
	public static float BtmBtnPosY;

	// for UI Animation Parameter
	public const float UIFadeAniDurationNormal = 0.3f;
	public const float UIPinpongAniDurationNormal = 0.5f;
	public const float UIPinpongAniStopDelayNormal = 2f;
	public const float UINumberCountAniDelay = 0.05f;

	// for text
	public const int MaxFontSize = 128;

	// for 3D objects
	public static float screenHeightIn3D;
	/// <summary>
	/// Written by CreateCamera after the camera distance has been adjusted.
	/// </summary>
	public static float screenHalfHeightIn3D;
	public static float fallingObjStartPosY;
	public const float ScreenWidthIn3D = 10f;
	public const float ScreenHalfWidthIn3D = 5f;

	public const string TagObstacle = "Obstacle";

	// for ColorTransformIn3D
	public const float ColorAniDuration = 1f;
	public const float WallThickness = 1f;

	// SubPointLight
	public const int MaxSubPointLightCount = 4;
	#endregion
	#endregion

	#region MonoBehaviour_Function
	/// <summary>
	/// DontDestroyOnLoad keeps this object across scene loads, which is why OnLevelWasLoaded has to
	/// rebuild the camera, UI and lights for the new scene.
	/// </summary>
	private void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return; 
		}
		instance = this;
		
		DontDestroyOnLoad(gameObject);
		
		Create();
	}

	/// <summary>
	/// Clears the static reference so nothing reaches this instance after quitting; saving happens
	/// only through ApplicationQuit.
	/// </summary>
	private void OnApplicationQuit()
	{
		instance = null;
	}

	public void ApplicationQuit()
	{
		DMDataManager.Instance.Save();
	}
	
	/// <summary>
	/// Acts only on returning from the background (pauseStatus false) with no in-game pause. During
	/// Play it opens the pause panel if that panel is not already showing; in every other case it
	/// restores normal time.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if ( !pauseStatus && !isPaused )
		{
			if (gameSceneState == DMGameSceneState.Play &&
			    UIPausePanel.Instance != null && !UIPausePanel.Instance.isShown)
			{
				UIPausePanel.Instance.Show();
			}
			else
			{
				Time.timeScale = 1f;
			}
		}
	}
	
	/// <summary>
	/// A timeScale of 0 stops scaled time, and the obstacle container gets its own flag as well.
	/// </summary>
	public void Pause()
	{
		if (UIResumePanel.Instance != null)
		{
			UIResumePanel.Instance.Hide();
		}
		
		if (DM3DContainer.Instance != null && DM3DContainer.Instance.playObstacleContainer != null)
		{
			DM3DContainer.Instance.playObstacleContainer.isPaused = true;
		}

		Time.timeScale = 0f;
		
		isPaused = true;
	}
	
	/// <summary>
	/// In Play with showResumePanel true, it shows the resume panel and returns, so time stays
	/// stopped; otherwise it resumes at once.
	/// </summary>
	public void Resume(bool showResumePanel)
	{
		if ( showResumePanel && UIResumePanel.Instance != null && gameSceneState == DMGameSceneState.Play )
		{
			UIResumePanel.Instance.Show();
			return;
		}
		
		Play();
	}
	
	public void Play()
	{
		if (DM3DContainer.Instance != null && DM3DContainer.Instance.playObstacleContainer != null)
		{
			DM3DContainer.Instance.playObstacleContainer.isPaused = false;
		}
		
		Time.timeScale = 1f;
		
		isPaused = false;
	}

	/// <summary>
	/// The static flag limits this to one rebuild per StopMainScene call. The camera, UI and lights
	/// are found by name in the newly loaded scene, so the rebuild has to wait until the load is
	/// done.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		if (level == 0 && !isMainSceneCreated)
		{
			isMainSceneCreated = true;
			switch (gameSceneState)
			{
			case DMGameSceneState.Home:
			case DMGameSceneState.HomeNoneUI:
				DMHomeManager.Instance.StartMode();
				break;
			}
			AudioListener.pause = false;
			DMSoundManager.Instance.PlayRandomBGM(0f);

			CreateCamera();
			CreateUI();
			CreateLight(DMQualityManager.Instance.maxUsingPointLightCount);
		}
	}

	/// <summary>
	/// Clearing the flag lets the next load of level 0 rebuild the scene. The audio listener stays
	/// paused until that rebuild unpauses it.
	/// </summary>
	public void StopMainScene()
	{
		isMainSceneCreated = false;
		switch (gameSceneState)
		{
		case DMGameSceneState.Home:
		case DMGameSceneState.HomeNoneUI:
			DMHomeManager.Instance.StopMode();
			break;
		}
		DMSoundManager.Instance.StopBGM();
		AudioListener.pause = true;

		UIAlertPanel.Instance.Show("Loading ...", string.Empty, false, true);
	}
	#endregion

	#region Private_Function
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Back closes the topmost open panel first; only with nothing open does it fall
			// through to the scene state. An alert that refuses to hide swallows the back key and
			// gives the warning click instead of closing anything else.
			if (UIAlertPanel.Instance.isShown)
			{
				if (!UIAlertPanel.Instance.Hide(true, true))
				{
					NGUITools.PlaySound(DMSoundManager.Instance.uiClickWarningAudioClip);
					return;
				}
			}
			else if (DMUIExitPanel.Instance.isShown)
			{
				DMUIExitPanel.Instance.Hide(); 
			}
			else if (UIPausePanel.Instance.isShown)
			{
				UIPausePanel.Instance.Hide(); 
			}
			else
			{
				// Reached only when no alert, exit or pause panel is open.
				switch(gameSceneState)
				{
				case DMGameSceneState.Home:
				case DMGameSceneState.HomeNoneUI:
					if (UICreditPanel.Instance.isShown)
					{
						UICreditPanel.Instance.Hide();
					}
					else if (UIGradePanel.Instance.isShown)
					{
						UIGradePanel.Instance.Hide();
					}
					else
					{
						DMUIExitPanel.Instance.Show(); 
					}
					break;
				case DMGameSceneState.HomeToPlay:
				case DMGameSceneState.PlayToHome:
					DMUIExitPanel.Instance.Show();
					break;
				// Covers Play and any other state not listed, closing open panels before opening
				// the pause panel.
				default:
					if (UIResultContainer.Instance.isShown)
					{
						DMUIExitPanel.Instance.Show();
					}
					else if (UITutoShortPanel.Instance.isShown)
					{
						UITutoShortPanel.Instance.Hide();
					}
					else if (UIPausePanel.Instance.isShown)
					{
						UIPausePanel.Instance.Hide();
					}
					else
					{
						UIPausePanel.Instance.Show();
					}
					break;
				}
			}
			// Plays for every handled press except an alert that refused to hide, which returned
			// earlier.
			NGUITools.PlaySound(DMSoundManager.Instance.uiClickNormalAudioClip);
		}
	}
	
	/// <summary>
	/// The order matters: the quality manager must be created before its gameQuality and light
	/// count are read below. The tutorial manager is added only while the tutorial is unfinished,
	/// and FinishSceneAnimationToPlay starts it instead of the play manager.
	/// </summary>
	private void Create()
	{
		// Cache
		_gameObject = gameObject;
		_gyroscope = Input.gyro;
		
		// Initial Configuration //
		Time.timeScale = 1f;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Application.targetFrameRate = MaxTargetFrameRate;
		
		gameSceneState = DMGameSceneState.Home;
		
		InitUIValues();

		UniRate.Instance.appStoreID = ThisAppStoreID;
		UniRate.Instance.applicationBundleID = ThisAppBundleID;

		// Manager Create //
		DMQualityManager _qualityManager = GetComponent<DMQualityManager>();
		_qualityManager.Create();
		
		// The data manager is found on the child object named "Data" rather than on this object.
		DMDataManager _dataManager  = transform.Find("Data").GetComponent<DMDataManager>(); 
		_dataManager.Create();
		
		DMHomeManager _homeManager = GetComponent<DMHomeManager>();
		_homeManager.Create();
		
		DMPlayManager _playManager = GetComponent<DMPlayManager>();
		_playManager.Create();
		
		if (_qualityManager.gameQuality < MinSupportGyroscopeGameQuality)
		{
			_gyroscope.enabled = false;
		}
		else
		{
			_gyroscope.enabled = true;
		}

		CreateCamera();
		CreateUI();
		CreateLight(_qualityManager.maxUsingPointLightCount);
		
		if (!_dataManager.IsTutorialFinished())
		{
			_tutoPlayManager = _gameObject.AddComponent<DMTutorialPlayManager>();
		}

		// Runs a collection once after all the setup allocations.
		System.GC.Collect();
	}
	
	/// <summary>
	/// Worked example for a 720 x 1280 screen: padding 18, top heights 90 and 67, bottom button
	/// heights 108 and 91, more-life width 180, and BtmBtnPosY = -((1280 - 108) * 0.5 - 18) = -568.
	/// </summary>
	private void InitUIValues()
	{
		if (Screen.width <= MaxSDWidth)
		{
			textureDef = TextureDefinition.SD;
		}
		else if (Screen.width <= MaxHDWidth)
		{
			textureDef = TextureDefinition.HD;
		}
		else
		{
			textureDef = TextureDefinition.UHD;
		}
		
		StringBuilder sb = new StringBuilder("Texture/UI/atlas_ui");
		UIAtlas origin = Resources.Load(sb.ToString(), typeof(UIAtlas)) as UIAtlas;
		
		// With HD chosen, the base atlas's replacement becomes "Texture/UI/atlas_ui_HD", so UI
		// that uses the base atlas draws from the sized variant.
		sb.AppendFormat("_{0}", textureDef.ToString());
		origin.replacement = Resources.Load(sb.ToString(), typeof(UIAtlas)) as UIAtlas;
		
		DefaultPadding = (int)(Screen.width * 0.025f);
		
		TopContainerHeightBig = (int)(Screen.width * 0.125f);
		TopContainerHeightNormal = (int)(TopContainerHeightBig * 0.75f);
		
		BtmBtnHeightBig = (int)(Screen.width * 0.15f);
		BtmBtnHeightNormal = (int)(BtmBtnHeightBig * 0.85f);
		
		MoreLifeBtnWidth = (int)(Screen.width * 0.25f);
		
		BtmBtnPosY = -( ((Screen.height - BtmBtnHeightBig) * 0.5f) - DefaultPadding );
	}
	
	private void CreateCamera()
	{
		main3DCamContainerObj = GameObject.Find("Camera Container");
		_main3DCamContainerTrans = main3DCamContainerObj.transform;
		
		Transform _main3DCamTrans = _main3DCamContainerTrans.Find("Main Camera");
		Camera _main3DCamera = _main3DCamTrans.GetComponent<Camera>();
		
		// The bottom-left viewport corner at the camera's distance gives |x| as half the visible
		// width.
		Vector3 _screenHalfWidthPoint = _main3DCamera.ViewportToWorldPoint(new Vector3(0, 0, Mathf.Abs(_main3DCamTrans.position.z)));
		
		// Visible width grows linearly with distance, so scaling z by 11 / width makes the view 11
		// units wide. For example, z = -10 with width 10 becomes z = -11.
		Vector3 _main3DCamAdjustPos = new Vector3(0, 0, (_main3DCamTrans.position.z * 11f) / (Mathf.Abs(_screenHalfWidthPoint.x) * 2f));
		
		_main3DCamTrans.position = _main3DCamAdjustPos;
		
		_screenHalfWidthPoint = _main3DCamera.ViewportToWorldPoint(new Vector3(0, 0, Mathf.Abs(_main3DCamAdjustPos.z)));
		
		screenHalfHeightIn3D = Mathf.Abs(_screenHalfWidthPoint.y);
		screenHeightIn3D = 2f * screenHalfHeightIn3D;

		// With the camera centred on the container, its y plus screenHalfHeightIn3D is the top
		// edge of the view, so falling objects start 2 units above it.
		_main3DCamContainerTrans.localPosition = new Vector3(0, screenHalfHeightIn3D - 8f, 0);
		
		fallingObjStartPosY = _main3DCamContainerTrans.localPosition.y + screenHalfHeightIn3D + 2f;

		_main3DCamContainerAudioSource = main3DCamContainerObj.GetComponent<AudioSource>();

		// Each transition has two halves, so halving the clip length makes the whole turn last as
		// long as the sound.
		SceneAniHalfDuration = _main3DCamContainerAudioSource.clip.length * 0.5f;
	}
	
	private void CreateUI()
	{
		uiCameraMainTrans = GameObject.Find("UI Root").transform.Find("Camera");
		
		uiGeneralPanel = uiCameraMainTrans.Find("General Container").GetComponent<UIGeneralContainer>();
		uiGeneralPanel.Create();

		uiHomePanel = uiCameraMainTrans.Find("Home Container").GetComponent<UIHomeContainer>();
		uiHomePanel.Create();
		
		uiPlayPanel = uiCameraMainTrans.Find("Play Container").GetComponent<UIPlayContainer>();
		uiPlayPanel.Create();
		
		uiResultPanel = uiCameraMainTrans.Find("Result Container").GetComponent<UIResultContainer>();
		uiResultPanel.Create();
	}
	
	/// <summary>
	/// Fills a pool with lightCount instantiated point lights. GetSpecialFallingObjectLight takes
	/// from the front and returns null when the pool is empty, and ReturnSpecialFallingObjectLight
	/// appends the light and resets it.
	/// </summary>
	private void CreateLight(int lightCount)
	{
		_lSpecialFallingObjectLight = new List<SpecialFallingObjectLight>(lightCount);
		
		Object _objFallingObjLight = Resources.Load("Prefab/3D/FallingObjPointLight");
		GameObject _fallingObjLightGo;
		SpecialFallingObjectLight _fallingObjLight;
		for (int i = 0; i < lightCount; i++)
		{
			_fallingObjLightGo = Instantiate(_objFallingObjLight) as GameObject;
			
			_fallingObjLight = _fallingObjLightGo.GetComponent<SpecialFallingObjectLight>();
			
			_lSpecialFallingObjectLight.Add(_fallingObjLight);
		}
		
	}
	
	private void Start()
	{
		StartCoroutine( EnumGCCollect() );
	}

	/// <summary>
	/// The loop never ends. WaitForSeconds uses scaled time, so with timeScale 0 it stalls, and
	/// grade reward time does not grow while the game is paused.
	/// </summary>
	IEnumerator EnumGCCollect()
	{
		while(true)
		{
			System.GC.Collect();

			yield return new WaitForSeconds(1f);

			DMDataManager.Instance.AddOneSecToGradeRewardTime();
		}
	}
	#endregion

	#region Public_Function
    public DMGameSceneState gameSceneState
	{
		get;
		private set;
	}
	
	public Transform uiCameraMainTrans
	{
		get;
		private set;
	}
	
	public UIGeneralContainer uiGeneralPanel
	{
		get;
		private set;
	}
	
	public UIHomeContainer uiHomePanel
	{
		get;
		private set;
	}
	
	public UIPlayContainer uiPlayPanel
	{
		get;
		private set;
	}
	
	public UIResultContainer uiResultPanel
	{
		get;
		private set;
	}

	#region For control camera using Gyroscope
	private DMGameQuality MinSupportGyroscopeGameQuality = DMGameQuality.Med;
	private int MaxGyroAngleX = 40; // 30~60
	private int MinGyroAngleX = 15; // 20~45
	private int MaxGyroAngleY = 45; // 45~90
	/// <summary>
	/// Stays at 1 until CreateCamera sets it from the audio clip.
	/// </summary>
	private float SceneAniHalfDuration = 1f;

	/// <summary>
	/// The state changes even on devices without gyroscope support. The coroutines are started by
	/// name so the Stop methods can cancel them by name, and stopping the return coroutine keeps
	/// the two from fighting over the rotation.
	/// </summary>
	public void StartGyroMode()
	{
		gameSceneState = DMGameSceneState.HomeNoneUI;
		if (DMQualityManager.Instance.gameQuality >= MinSupportGyroscopeGameQuality &&
		    SystemInfo.supportsGyroscope)
		{
			ResetGyroAttitude();
			
			StopCoroutine("EnumStopGyroMode");
			StartCoroutine("EnumPlayGyroMode"); 
		}
	}
	
	public void StopGyroMode()
	{
		gameSceneState = DMGameSceneState.Home;
		if (DMQualityManager.Instance.gameQuality >= MinSupportGyroscopeGameQuality &&
		    SystemInfo.supportsGyroscope)
		{
			StopCoroutine("EnumPlayGyroMode");
			StartCoroutine("EnumStopGyroMode"); 
		}
	}

	// while the UIHomePanel not showned(like during the PlayMode)
	IEnumerator EnumStopGyroMode()
	{
		// Slerping by deltaTime each frame closes part of the remaining gap, so the rotation
		// settles gradually; Unity's quaternion equality is approximate, so the loop can end.
		while (_main3DCamContainerTrans.rotation != Quaternion.identity)
		{
			yield return null;

			_main3DCamContainerTrans.rotation = Quaternion.Slerp(
				_main3DCamContainerTrans.rotation, Quaternion.identity, Time.deltaTime * 1f); 
		}
	}
	
	IEnumerator EnumPlayGyroMode()
	{
		while (true)
		{
			yield return null;
			
			// The inverse of the reset attitude times the current attitude is the device rotation
			// since the reset. Applying it to the container's reset rotation, with a slerp factor
			// of deltaTime*3, smooths the motion.
			Quaternion offsetRotation = (_quatGyroInitAttitude * _gyroscope.attitude);
			_vec3Main3DCamContainerCurrAngle = Quaternion.Slerp(_main3DCamContainerTrans.rotation, 
			                                                    (_quatMain3DCamContainerInitRotation * offsetRotation),
			                                                    Time.deltaTime * 3f).eulerAngles;
			
			// Horizon
			if (_vec3Main3DCamContainerCurrAngle.x < 180f)
			{
				if (_vec3Main3DCamContainerCurrAngle.x > MaxGyroAngleX)
				{
					_vec3Main3DCamContainerCurrAngle.x = MaxGyroAngleX;
				}
			}
			else if (_vec3Main3DCamContainerCurrAngle.x < 360 - MinGyroAngleX)
			{
				_vec3Main3DCamContainerCurrAngle.x = 360 - MinGyroAngleX;
			}
			
			// Vertical
			if (_vec3Main3DCamContainerCurrAngle.y < 180f)
			{
				if (_vec3Main3DCamContainerCurrAngle.y > MaxGyroAngleY)
				{
					_vec3Main3DCamContainerCurrAngle.y = MaxGyroAngleY;
				}
			}
			else if (_vec3Main3DCamContainerCurrAngle.y < 360 - MaxGyroAngleY)
			{
				_vec3Main3DCamContainerCurrAngle.y = 360 - MaxGyroAngleY;
			}
			
			// Zeroing z removes any roll from the device.
			_vec3Main3DCamContainerCurrAngle.z = 0;
			
			_main3DCamContainerTrans.eulerAngles = _vec3Main3DCamContainerCurrAngle;
		}
	}
	
	/// <summary>
	/// Makes the device's current orientation the neutral pose for EnumPlayGyroMode.
	/// </summary>
	public void ResetGyroAttitude()
	{
		_quatGyroInitAttitude = Quaternion.Inverse(_gyroscope.attitude);
		_quatMain3DCamContainerInitRotation = _main3DCamContainerTrans.localRotation;
	}
	#endregion
	
	#region UsingSpecialFallingObjLightCount
	private List<SpecialFallingObjectLight> _lSpecialFallingObjectLight;
	
	/// <summary>
	/// Returns how many lights are currently lent out. For example, a maximum of 4 with 1 light
	/// left in the pool gives 3.
	/// </summary>
	public int UsingSpecialFallingObjLightCount()
	{
		return DMQualityManager.Instance.maxUsingPointLightCount - _lSpecialFallingObjectLight.Count;
	}
	
	public SpecialFallingObjectLight GetSpecialFallingObjectLight()
	{
		if (_lSpecialFallingObjectLight.Count <= 0)
		{
			return null;
		}
		
		SpecialFallingObjectLight _fallingObjLight = _lSpecialFallingObjectLight[0];
		_lSpecialFallingObjectLight.RemoveAt(0);
		
		return _fallingObjLight;
	}
	
	public void ReturnSpecialFallingObjectLight(SpecialFallingObjectLight fallingObjLight)
	{
		_lSpecialFallingObjectLight.Add(fallingObjLight); 
		
		fallingObjLight.Init();
	}
	#endregion

	#region For Scene Change Animation
	/// <summary>
	/// The first half turns the container to y = 90 with x = 0, which also levels any gyroscope
	/// tilt. The gyroscope coroutines are stopped first so they do not override the iTween
	/// rotation.
	/// </summary>
	public void StartPlayMode()
	{
		gameSceneState = DMGameSceneState.HomeToPlay;
		
		DM3DContainer.Instance.StopHomeMode();
		
		DMHomeManager.Instance.StopMode();
		
		UINotificationContainer.Instance.ClearAll(1f);
		
		if (DMQualityManager.Instance.gameQuality >= MinSupportGyroscopeGameQuality && SystemInfo.supportsGyroscope)
		{
			StopCoroutine("EnumPlayGyroMode");
			StopCoroutine("EnumStopGyroMode");
			
			_gyroscope.enabled = false;
		}
		
		Hashtable _hashtable = new Hashtable(6);
		_hashtable.Add("x" , 0);
		_hashtable.Add("y" , 90);
		_hashtable.Add("time" , SceneAniHalfDuration);
		_hashtable.Add("oncompletetarget", _gameObject);
		_hashtable.Add("oncomplete" , "HalfFinishSceneAnimationToPlay");
		_hashtable.Add("easetype" , iTween.EaseType.easeInQuad);
		
		iTween.RotateTo(main3DCamContainerObj , _hashtable);
		
		_main3DCamContainerAudioSource.Play();
	}
	
	/// <summary>
	/// At the 90-degree point the home content is reset, and then the turn continues to 180.
	/// </summary>
	private void HalfFinishSceneAnimationToPlay()
	{
		DM3DContainer.Instance.InitHomeMode();
		
		DMHomeManager.Instance.FinishMode();
		
		Hashtable _hashtable = new Hashtable(5);
		_hashtable.Add("y" , 180);
		_hashtable.Add("time" , SceneAniHalfDuration);
		_hashtable.Add("oncompletetarget", _gameObject);
		_hashtable.Add("oncomplete" , "FinishSceneAnimationToPlay");
		_hashtable.Add("easetype" , iTween.EaseType.easeOutQuad);
		
		iTween.RotateTo(main3DCamContainerObj , _hashtable);
	}
	
	/// <summary>
	/// The state becomes Play only here, so the back key and pause logic treat the whole animation
	/// as HomeToPlay.
	/// </summary>
	private void FinishSceneAnimationToPlay()
	{
		gameSceneState = DMGameSceneState.Play;
		
		if (_tutoPlayManager == null)
		{
			DMPlayManager.Instance.StartMode();
		}
		else
		{
			_tutoPlayManager.StartMode();
		}
	}

	/// <summary>
	/// Mirrors StartPlayMode: it turns to -90 and then back to 0, and the state stays PlayToHome
	/// until the second half finishes.
	/// </summary>
	public void FinishPlayMode()
	{	
		gameSceneState = DMGameSceneState.PlayToHome;
		
		DMLevelManager.Instance.FinishPlayMode();

		uiResultPanel.Hide();
		uiGeneralPanel.Hide();
		
		Hashtable _hashtable = new Hashtable(5);
		_hashtable.Add("y" , -90);
		_hashtable.Add("time" , SceneAniHalfDuration);
		_hashtable.Add("oncompletetarget", _gameObject);
		_hashtable.Add("oncomplete" , "HalfFinishSceneAnimationToHome");
		_hashtable.Add("easetype" , iTween.EaseType.easeInQuad);
		
		iTween.RotateTo(main3DCamContainerObj , _hashtable);
		
		_main3DCamContainerAudioSource.Play();
	}
	
	private void HalfFinishSceneAnimationToHome()
	{
		Hashtable _hashtable = new Hashtable(5);
		_hashtable.Add("y" , 0);
		_hashtable.Add("time" , SceneAniHalfDuration);
		_hashtable.Add("oncompletetarget", _gameObject);
		_hashtable.Add("oncomplete" , "FinishSceneAnimationToHome");
		_hashtable.Add("easetype" , iTween.EaseType.easeOutQuad);
		
		iTween.RotateTo(main3DCamContainerObj , _hashtable);
	}
	
	/// <summary>
	/// The gyroscope is re-enabled only here, after the home view has been fully restored.
	/// </summary>
	private void FinishSceneAnimationToHome()
	{
		gameSceneState = DMGameSceneState.Home;
		
		DMPlayManager.Instance.FinishMode();
		
		DMHomeManager.Instance.StartMode();
		
		if (DMQualityManager.Instance.gameQuality >= MinSupportGyroscopeGameQuality && SystemInfo.supportsGyroscope)
		{
			_gyroscope.enabled = true;
		}
	}
	#endregion
	
	/// <summary>
	/// Static, so it is shared and outlives scene loads; OnLevelWasLoaded sets it and StopMainScene
	/// clears it.
	/// </summary>
	private static bool isMainSceneCreated;
	#endregion

	#region Property & Singleton
	protected static DMGameManager instance = null;
	
	public static DMGameManager Instance
	{
		get
		{
			return instance;
		}
	}
	#endregion
}
