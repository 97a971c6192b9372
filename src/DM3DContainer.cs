/*
 * Scene-wide singleton for the 3D layer. Create finds the sub-containers and loads the shared
 * materials and atlas paths, choosing by quality. Start runs EnumCreatePS, which builds collision
 * and dust particle systems and then starts a chain: each container's completion callback starts
 * the next, in the order home falling objects, cracks, obstacles, play falling objects. Two flags
 * record when the home objects and the play objects are ready. The mode methods switch between
 * home and play, each starting the other mode's dust system reset to gray. Collision effects are
 * handed out round-robin.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;
using System.Text;

public class DM3DContainer : MonoBehaviour
{
	public const float MinMagnitudePlayCollisionPS = 0.5f;

	private Transform _transform;

	protected static DM3DContainer instance = null;
	public static DM3DContainer Instance { get { return instance; } }

	void Awake()
	{
		// A later duplicate destroys itself, and the first instance stays.
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		Create();
	}
	void OnApplicationQuit()
	{
		instance = null;
	}

	private ParticleSystem _homeDustPS;
	private ParticleSystem _playDustPS;

	public HomeFallingObjectContainer homeFallingObjContainer { get; private set; }
	public bool isHomeFallingObjCreateFinished { get; private set; }
	public CrackContainer crackObjContainer { get; private set; }
	public Material fallingHomeNormalMat { get; private set; }
	public Material fallingHomeSpecialMat { get; private set; }
	public string fallingObjHomeTPAtlasPath { get; private set; }
	public Material obstacleMat { get; private set; }
	public string obstacleTPAtlasPath { get; private set; }

	public PlayObstacleContainer playObstacleContainer { get; private set; }
	public PlayFallingObjectContainer playFallingObjContainer { get; private set; }
	public bool isPlayObjCreateFinished { get; private set; }
	public Material fallingPlayNormalMat { get; private set; }
	public Material fallingPlaySpecialMat { get; private set; }
	public string fallingObjPlayTPAtlasPath { get; private set; }

	private ParticleSystem[] _arrCollisionPS;
	private int _nextCollisionPSIndex;
	/// <summary>
	/// This must match the array length. The ten slots alternate between prefab A and prefab B.
	/// </summary>
	private int CollisionPSCount = 10;

	/// <summary>
	/// Bounds for the random walk of the play dust colour channels.
	/// </summary>
	private float MaxPlayDustPSStartColorValue = 0.9f;
	private float MinPlayDustPSStartColorValue = 0.1f;
	private float MaxPlayDustPSStartColorAddRange = 0.1f;
	void Create()
	{
		_transform = transform;

		homeFallingObjContainer = _transform.Find("Home Falling Object Container").GetComponent<HomeFallingObjectContainer>();
		crackObjContainer = _transform.Find("Crack Container").GetComponent<CrackContainer>();		
		playObstacleContainer = _transform.Find("Obstacle Container").GetComponent<PlayObstacleContainer>();
		playFallingObjContainer = _transform.Find("Play Falling Object Container").GetComponent<PlayFallingObjectContainer>();

		// Both flags stay false until the completion callbacks set them.
		isHomeFallingObjCreateFinished = isPlayObjCreateFinished = false;

		StringBuilder strBuilder = new StringBuilder();
		strBuilder.AppendFormat("TexturePacker/FallingObjHome{0}", DMGameManager.textureDef.ToString());
		fallingObjHomeTPAtlasPath = strBuilder.ToString();

		// At Med or lower the paths are "<atlas>Material_low" and "<atlas>Material_special". Above
		// Med the builder still holds the atlas path, so appending gives "<atlas>Material" and
		// then "<atlas>Material_special". The special path is the same either way.
		if(DMQualityManager.Instance.gameQuality <= DMGameQuality.Med)
		{
			strBuilder.Length = 0;
			strBuilder.AppendFormat("{0}Material_low", fallingObjHomeTPAtlasPath);
			fallingHomeNormalMat = Resources.Load(strBuilder.ToString()) as Material;

			strBuilder.Length = 0;
			strBuilder.AppendFormat("{0}Material_special", fallingObjHomeTPAtlasPath);
			fallingHomeSpecialMat = Resources.Load(strBuilder.ToString()) as Material;
		}
		else
		{
			strBuilder.Append("Material");
			fallingHomeNormalMat = Resources.Load(strBuilder.ToString()) as Material;

			strBuilder.Append("_special");
			fallingHomeSpecialMat = Resources.Load(strBuilder.ToString()) as Material;
		}
		
		// The builder is reset because the branches above leave it holding different text.
		strBuilder.Length = 0;
		strBuilder.AppendFormat("TexturePacker/FallingObjPlay{0}", DMGameManager.textureDef.ToString());
		fallingObjPlayTPAtlasPath = strBuilder.ToString();

		if(DMQualityManager.Instance.gameQuality <= DMGameQuality.Med)
		{
			strBuilder.Length = 0;
			strBuilder.AppendFormat("{0}Material_low", fallingObjPlayTPAtlasPath);
			fallingPlayNormalMat = Resources.Load(strBuilder.ToString()) as Material;

			strBuilder.Length = 0;
			strBuilder.AppendFormat("{0}Material_special", fallingObjPlayTPAtlasPath);
			fallingPlaySpecialMat = Resources.Load(strBuilder.ToString()) as Material;
		}
		else
		{
			strBuilder.Append("Material");
			fallingPlayNormalMat = Resources.Load(strBuilder.ToString()) as Material;

			strBuilder.Append("_special");
			fallingPlaySpecialMat = Resources.Load(strBuilder.ToString()) as Material;
		}

		strBuilder.Length = 0;
		strBuilder.AppendFormat("TexturePacker/Obstacle{0}", DMGameManager.textureDef.ToString());
		obstacleTPAtlasPath = strBuilder.ToString();

		strBuilder.Append("Material");
		obstacleMat = Resources.Load(strBuilder.ToString()) as Material;
	}

	void Start()
	{
		StartCoroutine(EnumCreatePS());
	}

	public void SetNewHomeDustPSStartColor(Color newColor)
	{
		// The dust systems exist only above Med quality, so both may be null.
		if(_homeDustPS)
		{
			_homeDustPS.startColor = newColor;
		}
	}
	public void ReadyNextWave()
	{
		playFallingObjContainer.ReadyNextWave();
		playObstacleContainer.ChangeArrange(false, false);

		// Each wave nudges the play dust colour a little further.
		SetNewPlayDustPSStartColor();
	}
	private void SetNewPlayDustPSStartColor()
	{
		if(_playDustPS)
		{
			Color newColor = _playDustPS.startColor;
			// Each channel moves by up to ±0.1 and is clamped to 0.1 through 0.9. For example, r
			// of 0.85 plus 0.08 gives 0.93, which becomes 0.9. Alpha is untouched.
			newColor.r += UnityEngine.Random.Range(-MaxPlayDustPSStartColorAddRange, MaxPlayDustPSStartColorAddRange);
			if(newColor.r > MaxPlayDustPSStartColorValue)
			{
				newColor.r = MaxPlayDustPSStartColorValue;
			}
			else if(newColor.r < MinPlayDustPSStartColorValue)
			{
				newColor.r = MinPlayDustPSStartColorValue;
			}
			
			newColor.g += UnityEngine.Random.Range(-MaxPlayDustPSStartColorAddRange, MaxPlayDustPSStartColorAddRange);
			if(newColor.g > MaxPlayDustPSStartColorValue)
			{
				newColor.g = MaxPlayDustPSStartColorValue;
			}
			else if(newColor.g < MinPlayDustPSStartColorValue)
			{
				newColor.g = MinPlayDustPSStartColorValue;
			}
			
			newColor.b += UnityEngine.Random.Range(-MaxPlayDustPSStartColorAddRange, MaxPlayDustPSStartColorAddRange);
			if(newColor.b > MaxPlayDustPSStartColorValue)
			{
				newColor.b = MaxPlayDustPSStartColorValue;
			}
			else if(newColor.b < MinPlayDustPSStartColorValue)
			{
				newColor.b = MinPlayDustPSStartColorValue;
			}

			_playDustPS.startColor = newColor;
		}
	}

	public void StopHomeMode()
	{
		homeFallingObjContainer.Stop();
	}
	public void InitHomeMode()
	{
		homeFallingObjContainer.Init();
		// This hides every crack and deactivates the shard systems.
		crackObjContainer.Init();

		if(_arrCollisionPS != null)
		{
			for(int i=0; i < _arrCollisionPS.Length; i++)
			{
				// These are deactivated here and reactivated one at a time when a collision plays.
				_arrCollisionPS[i].gameObject.SetActive(false);
			}
		}

		if(_homeDustPS)
		{
			_homeDustPS.Stop();
			_homeDustPS.Clear();
		}

		if(_playDustPS)
		{
			// Home mode runs the play dust system, reset to gray. InitPlayMode does the reverse
			// with the home dust system.
			_playDustPS.startColor = Color.gray;
			_playDustPS.Play();
		}
	}
	public void StopPlayMode()
	{
		playObstacleContainer.Stop();
		playFallingObjContainer.Stop();
	}
	public void InitPlayMode()
	{
		playObstacleContainer.Init();
		playFallingObjContainer.Init();
		// This reactivates the shard systems that Init turned off.
		crackObjContainer.Ready();

		if(_playDustPS)
		{
			_playDustPS.Stop();
			_playDustPS.Clear();
		}
		
		if(_homeDustPS)
		{
			_homeDustPS.startColor = Color.gray;
			_homeDustPS.Play();
		}
	}
	public void ReadyPredictMode()
	{
		playObstacleContainer.ChangeArrange(true, false);
		playFallingObjContainer.Stop();
		playFallingObjContainer.HideUsingObjects();
	}

	IEnumerator EnumCreatePS()
	{
		// At Low quality no collision systems are built, so the array stays null and
		// PlayFallingObjCollisionPSRandomColor returns early.
		if(DMQualityManager.Instance.gameQuality > DMGameQuality.Low)
		{
			_arrCollisionPS = new ParticleSystem[CollisionPSCount];
			UnityEngine.Object fallingObjCollisionPS_APref = Resources.Load("Prefab/PS/FallingObjCollisionA");
			UnityEngine.Object fallingObjCollisionPS_BPref = Resources.Load("Prefab/PS/FallingObjCollisionB");
			int i = 0;
			// Builds two systems per frame, A then B. The break inside covers an odd count.
			while (i < CollisionPSCount)
			{
				_arrCollisionPS[i] = ((GameObject)Instantiate(fallingObjCollisionPS_APref)).GetComponent<ParticleSystem>();
				++i;
				if (i >= CollisionPSCount)
					break;
				
				_arrCollisionPS[i] = ((GameObject)Instantiate(fallingObjCollisionPS_BPref)).GetComponent<ParticleSystem>();
				++i;
				
				yield return null;
			}
			
			// Dust systems are built only above Med; otherwise both fields stay null.
			if(DMQualityManager.Instance.gameQuality > DMGameQuality.Med)
			{
				Transform homeDustPSTrans = ((GameObject)Instantiate(Resources.Load("Prefab/PS/HomeDustPS"))).transform;
				homeDustPSTrans.parent = _transform;
				Vector3 vec3HomeDustPos = homeDustPSTrans.localPosition;
				// The home dust sits at the height where falling objects start.
				vec3HomeDustPos.y = DMGameManager.fallingObjStartPosY;
				homeDustPSTrans.localPosition = vec3HomeDustPos;
				_homeDustPS = homeDustPSTrans.GetComponent<ParticleSystem>();
				_homeDustPS.startColor = Color.gray;
				_homeDustPS.Play();

				Transform playDustPSTrans = ((GameObject)Instantiate(Resources.Load("Prefab/PS/PlayDustPS"))).transform;
				playDustPSTrans.parent = _transform;
				_playDustPS = playDustPSTrans.GetComponent<ParticleSystem>();
			}
		}

		// Runs at every quality level and starts the creation chain.
		homeFallingObjContainer.CreateObjects();
	}

	public void FinishCreateHomeFallingObjects()
	{
		// Completion callback from the home falling objects; it starts the cracks.
		crackObjContainer.CreateObjects();
	}
	public void FinishCreateCrackObjects()
	{
		isHomeFallingObjCreateFinished = true;
		// Home content is ready once the cracks are built, and obstacles come next.
		playObstacleContainer.CreateObjects();
	}
	public void FinishCreatePlayObstacleObjects()
	{
		playFallingObjContainer.CreateObjects();
	}
	public void FinishCreatePlayFallingObjects()
	{
		isPlayObjCreateFinished = true;
	}

	public void PlayFallingObjCollisionPSRandomColor(Vector3 vec3Pos, Color startColor)
	{
		if(_arrCollisionPS == null) 
		{
			return;
		}

		// The index advances even when the slot is busy. A busy slot means this collision gets no
		// effect; no other slot is searched.
		ParticleSystem ps = _arrCollisionPS[_nextCollisionPSIndex];
		++_nextCollisionPSIndex;
		if(_nextCollisionPSIndex >= CollisionPSCount)
		{
			_nextCollisionPSIndex = 0;
		}

		if(ps.isPlaying) 
		{
			return;
		}

		ps.gameObject.SetActive(true);
		// Sets the world position, since these systems are not parented.
		ps.transform.position = vec3Pos;

		ps.startColor = startColor;
		ps.Play();
	}
}
