/*
 * Keeps a pool of crack sprites plus three shard particle systems and places them where falling
 * objects hit. Start sizes both lists from the quality cap on falling objects. CreateObjects then
 * builds the cracks one per frame and reports back to DM3DContainer, which moves on to the next
 * creation step. ShowCrack moves a crack from the unused list to the in-use list and starts an
 * idle shard system. Init returns every crack to the pool and deactivates the shard systems, and
 * Ready activates them again. ShowCrack returns at once while the pool is empty, so it does
 * nothing until the cracks are built.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;
using System.Text;

public class CrackContainer : MonoBehaviour 
{
	private Transform _transform;

	private List<CrackTPObject> _lUnusedCrackTPObj;
	private List<CrackTPObject> _lUsingCrackTPObj;

	private float MinCrackSize;
	private float MaxCrackSize;
	private int CrackCount;

	private GameObject _bigPSObj;
	private Transform _bigPSTrans;
	private ParticleSystem _bigPS;
	private GameObject _midPSObj;
	private Transform _midPSTrans;
	private ParticleSystem _midPS;
	private GameObject _smallPSObj;
	private Transform _smallPSTrans;
	private ParticleSystem _smallPS;

	private StringBuilder _stringBuilder;

	void Awake()
	{
		_transform = transform;

		_bigPSTrans = _transform.Find("Brocken Glasses Big");
		_bigPSObj = _bigPSTrans.gameObject;
		_bigPS = _bigPSTrans.GetComponent<ParticleSystem>();

		_midPSTrans = _transform.Find("Brocken Glasses Mid");
		_midPSObj = _midPSTrans.gameObject;
		_midPS = _midPSTrans.GetComponent<ParticleSystem>();

		_smallPSTrans = _transform.Find("Brocken Glasses Small");
		_smallPSObj = _smallPSTrans.gameObject;
		_smallPS = _smallPSTrans.GetComponent<ParticleSystem>();

		MaxCrackSize = 2.0f;
		// The minimum is a quarter of the maximum, so crack sizes run from 0.5 to 2.0.
		MinCrackSize = MaxCrackSize * 0.25f;
	}

	void Start()
	{
		// Half the cap, truncated. A cap of 9 gives 4 cracks, and a cap of 0 or 1 gives none, so
		// ShowCrack always returns early.
		CrackCount = (int)(DMQualityManager.Instance.homeMaxFallingObjCountAtOnce * 0.5f);

		_lUnusedCrackTPObj = new List<CrackTPObject>(CrackCount);
		_lUsingCrackTPObj = new List<CrackTPObject>(CrackCount);
	}

	public void CreateObjects()
	{
		StartCoroutine(EnumCreateObjects());
	}
	IEnumerator EnumCreateObjects()
	{
		UnityEngine.Object crackPref = Resources.Load("Prefab/3D/CrackTPObject");
		
		_stringBuilder = new StringBuilder();
		// The material path is the atlas path with "Material" appended, so the builder is extended
		// rather than reset.
		_stringBuilder.AppendFormat("TexturePacker/Crack{0}", DMGameManager.textureDef.ToString());
		string crackTPAtlasPath = _stringBuilder.ToString();
		_stringBuilder.Append("Material");
		Material crackMat = Resources.Load(_stringBuilder.ToString()) as Material;

		for(int i=0; i < CrackCount; i++)
		{
			Transform crackObjTrans = ((GameObject)Instantiate(crackPref)).transform;
			crackObjTrans.parent = _transform;

			CrackTPObject crackObj = crackObjTrans.GetComponent<CrackTPObject>();
			crackObj.Create(crackMat, crackTPAtlasPath);
			
			_lUnusedCrackTPObj.Add(crackObj);

			// Instantiating one crack per frame spreads the cost over several frames.
			yield return null;
		}
		
		// This lets the container set its home-ready flag and start building obstacles.
		DM3DContainer.Instance.FinishCreateCrackObjects();
	}

	public void Ready()
	{
		_bigPSObj.SetActive(true);
		_midPSObj.SetActive(true);
		_smallPSObj.SetActive(true);
	}
	public void Init()
	{
		CrackTPObject crackObj;
		for(int i=0; i < _lUsingCrackTPObj.Count; i++)
		{
			crackObj = _lUsingCrackTPObj[i];
			crackObj.Hide();
			_lUnusedCrackTPObj.Add(crackObj);
		}
		_lUsingCrackTPObj.Clear();

		_bigPSObj.SetActive(false);
		_midPSObj.SetActive(false);
		_smallPSObj.SetActive(false);
	}

	public void ShowCrack(float posX, float posY, float magnitudePercent)
	{
		// With the pool exhausted the new crack is dropped; a visible crack is never recycled.
		if(_lUnusedCrackTPObj.Count == 0)
		{
			return;
		}

		CrackTPObject crackObj;
		// If the point is too close to any visible crack, the whole call returns, so no shard
		// particles play either.
		for(int i=0; i < _lUsingCrackTPObj.Count; i++)
		{
			crackObj = _lUsingCrackTPObj[i];
			if(crackObj.IsOverlapTooMuch(posX, posY))
			{
				return;
			}
		}

		crackObj = _lUnusedCrackTPObj[0];
		
		_stringBuilder.Length = 0;
		// The int overload of Range excludes its maximum, so names run from "crack_00" to
		// "crack_09".
		_stringBuilder.AppendFormat("crack_0{0}", UnityEngine.Random.Range(0, 10));

		// Linear blend. 0 gives 0.5, 1 gives 2.0 and 0.5 gives 1.25. Values outside 0 to 1 are not
		// clamped.
		float size = (MaxCrackSize - MinCrackSize) * magnitudePercent + MinCrackSize;

		crackObj.Show(_stringBuilder.ToString(), posX, posY, size);

		_lUsingCrackTPObj.Add(crackObj);
		_lUnusedCrackTPObj.Remove(crackObj);

		// Above 0.7 the big system is tried first, then mid, then small, and the first idle one
		// plays. If all three are busy, nothing plays. Weaker hits start at mid.
		if(magnitudePercent > 0.7f)
		{
			if(_bigPS.isPlaying)
			{
				if(_midPS.isPlaying)
				{
					if(_smallPS.isPlaying == false)
					{
						// Shards go at local z 1, while the crack sprite sits at z 0.
						_smallPSTrans.localPosition = new Vector3(posX, posY, 1);
						_smallPS.Clear();
						_smallPS.Play();
					}
				}
				else
				{
					_midPSTrans.localPosition = new Vector3(posX, posY, 1);
					_midPS.Clear();
					_midPS.Play();
				}
			}
			else
			{
				_bigPSTrans.localPosition = new Vector3(posX, posY, 1);
				_bigPS.Clear();
				_bigPS.Play();
			}
		}
		else
		{
			if(_midPS.isPlaying)
			{
				if(_smallPS.isPlaying == false)
				{
					_smallPSTrans.localPosition = new Vector3(posX, posY, 1);
					_smallPS.Clear();
					_smallPS.Play();
				}
			}
			else
			{
				_midPSTrans.localPosition = new Vector3(posX, posY, 1);
				_midPS.Clear();
				_midPS.Play();
			}
		}
	}
}
