using UnityEngine;
using System.Collections;

/// <summary>
/// The guided first play. DMGameManager adds it while the tutorial is not finished and calls its
/// StartMode in place of DMPlayManager's. Two shapes are dropped, over the leftmost and then the
/// rightmost gate; each one stops above its gate until the player taps that gate. Then the tap
/// count and the pause button are pointed at, the tutorial is saved as finished, this component
/// removes itself and normal play starts.
/// </summary>
public class DMTutorialPlayManager : MonoBehaviour
{
	#region Common
	const string FailBtnName = "Tutorial Tap Fail Btn";	// child of the Behind3DTapDoorPanel object

	// Gate 0 is the leftmost screen column (the fail button leaves it free by default), gate 4 the
	// rightmost (free after ReadyTapRight).
	static readonly int[] TutorialGateIndexes = { 0, DMPlayManager.GateCount - 1 };

	const float StopHeightAboveGate = 3f;	// a shape stops this far above its gate until the tap
	const float LostDepthBelowGate = 3f;	// a shape this far under its gate was missed
	const float StepDelay = 1f;
	const float AttentionDuration = 2.5f;
	#endregion

	#region Variables
	Behind3DTutorialTapFailBtn _tapFailBtn;
	Collider[] _arrFailCheckerCollider;
	PlayFallingObject _fallingObj;
	bool _isStarted = false;
	#endregion

	#region SystemFunction
	public void StartMode()
	{
		if (_isStarted)
		{
			return;
		}
		_isStarted = true;

		StartCoroutine(EnumTutorial());
	}

	IEnumerator EnumTutorial()
	{
		while (!DM3DContainer.Instance.isPlayObjCreateFinished) yield return null;

		Ready();

		yield return new WaitForSeconds(StepDelay);

		for (int i = 0; i < TutorialGateIndexes.Length; i++)
		{
			yield return StartCoroutine(EnumBlockOneShape(TutorialGateIndexes[i], i == 0));
			yield return new WaitForSeconds(StepDelay);
		}

		// The pause button
		ShowHint("TutoPause", false);
		UIPlayContainer.Instance.topContainer.StartPauseAttentionAnimation();
		yield return new WaitForSeconds(AttentionDuration);
		UIPlayContainer.Instance.topContainer.StopPauseAttentionAnimation();

		ShowHint("TutoFinish", false);
		Finish();
	}

	void Ready()
	{
		Transform failBtnTrans = Behind3DTapDoorPanel.Instance.transform.Find(FailBtnName);
		if (failBtnTrans != null)
		{
			_tapFailBtn = failBtnTrans.GetComponent<Behind3DTutorialTapFailBtn>();
		}
		EnableTapFailBtn(false);

		// The gates only take taps when pointed at.
		Behind3DTapDoorPanel.Instance.DisableDefaultTapButtons();

		// The fail checkers sit beside the gates; while they are off a missed shape only falls
		// away and is dropped again, instead of ending the game.
		PlayBlockFailChecker[] arrFailChecker = DMPlayManager.Instance.arrBlockContainer[0].transform.parent.GetComponentsInChildren<PlayBlockFailChecker>();
		_arrFailCheckerCollider = new Collider[arrFailChecker.Length];
		for (int i = 0; i < arrFailChecker.Length; i++)
		{
			_arrFailCheckerCollider[i] = arrFailChecker[i].GetComponent<Collider>();
			_arrFailCheckerCollider[i].enabled = false;
		}

		UIPlayContainer.Instance.Show();
		UIPlayContainer.Instance.topContainer.SetScore(DMDataManager.Instance.GetCurrScoreNum());
		UIPlayContainer.Instance.topContainer.SetTapCount(DMPlayManager.Instance.tappableCount);
	}

	/// <summary>
	/// Drops one shape over the gate, stops it above the gate, points at the gate until it is tapped
	/// and waits for the block. A missed shape is dropped again.
	/// </summary>
	IEnumerator EnumBlockOneShape(int gateIndex, bool showTapCount)
	{
		if (gateIndex == DMPlayManager.GateCount - 1 && _tapFailBtn != null)
		{
			_tapFailBtn.ReadyTapRight();
		}

		Transform gateTrans = DMPlayManager.Instance.arrBlockContainer[gateIndex].transform;
		float gatePosY = gateTrans.position.y;

		while (true)
		{
			// Drop
			while (!Shoot(gateTrans.position.x)) yield return null;

			// Each shape gives one tap, as in normal play.
			if (DMPlayManager.Instance.tappableCount <= 0)
			{
				DMPlayManager.Instance.AddTapCount();
			}
			if (showTapCount)
			{
				ShowHint("TutoTapCount", false);
				UIPlayContainer.Instance.topContainer.StartTapCountAttentionAnimation();
			}

			while (!IsLost(gatePosY) && _fallingObj.transform.position.y > gatePosY + StopHeightAboveGate) yield return null;

			if (showTapCount)
			{
				UIPlayContainer.Instance.topContainer.StopTapCountAttentionAnimation();
			}

			// Stop and point at the gate
			if (!IsLost(gatePosY))
			{
				DMGameManager.Instance.Pause();

				UIPlayContainer.Instance.tapContainer.ShowTapSpriteForTutorial(gateIndex);
				EnableOnlyTapButton(gateIndex);
				EnableTapFailBtn(true);
				ShowHint("TutoTapGate", true);

				while (DMPlayManager.Instance.arrBlockContainer[gateIndex].turnOnDoorCount <= 0)
				{
					// A pause panel resumes time when it closes; the shape must stay until the tap.
					if (Time.timeScale > 0f)
					{
						DMGameManager.Instance.Pause();
					}
					// A tap spent on another gate is given back and that block taken down.
					if (DMPlayManager.Instance.tappableCount <= 0)
					{
						InitOtherGates(gateIndex);
						DMPlayManager.Instance.AddTapCount();
					}
					yield return null;
				}

				UIPlayContainer.Instance.tapContainer.HideTapSpriteForTutorial(gateIndex);
				Behind3DTapDoorPanel.Instance.DisableDefaultTapButtons();
				EnableTapFailBtn(false);

				// A panel that paused the game keeps it paused; its own resume restarts time.
				if (!IsPausedByPanel())
				{
					DMGameManager.Instance.Play();
				}
			}

			// Blocked, or missed
			while (!_fallingObj.isBlocked && !IsLost(gatePosY)) yield return null;

			if (_fallingObj.isBlocked)
			{
				yield break;
			}

			DM3DContainer.Instance.playFallingObjContainer.Init();
			DMPlayManager.Instance.arrBlockContainer[gateIndex].Init();
		}
	}

	/// <summary>
	/// Shoots one normal shape and moves it over the given x. False when the pool has none free.
	/// </summary>
	bool Shoot(float posX)
	{
		PlayFallingObjectContainer container = DM3DContainer.Instance.playFallingObjContainer;
		if (!container.Shoot(0, FallingObjAbilityType.Normal))
		{
			return false;
		}

		// The shape just shot is the only one falling.
		_fallingObj = null;
		PlayFallingObject[] arrFallingObj = container.GetComponentsInChildren<PlayFallingObject>();
		for (int i = 0; i < arrFallingObj.Length; i++)
		{
			if (arrFallingObj[i].abilityType == FallingObjAbilityType.Normal &&
			    !arrFallingObj[i].isBlocked &&
			    !arrFallingObj[i].GetComponent<Rigidbody>().isKinematic)
			{
				_fallingObj = arrFallingObj[i];
				break;
			}
		}
		if (_fallingObj == null)
		{
			return false;
		}

		_fallingObj.SetDrag(DMLevelManager.Instance.GetPlayNextFallingObjDrag(0));

		Transform fallingObjTrans = _fallingObj.transform;
		Vector3 vec3Pos = fallingObjTrans.position;
		vec3Pos.x = posX;
		fallingObjTrans.position = vec3Pos;
		return true;
	}

	bool IsLost(float gatePosY)
	{
		if (_fallingObj.isBlocked)
		{
			return false;
		}
		// Made kinematic by something else (a reset), or fallen past the gate.
		return _fallingObj.GetComponent<Rigidbody>().isKinematic ||
		       _fallingObj.transform.position.y < gatePosY - LostDepthBelowGate;
	}

	void InitOtherGates(int gateIndex)
	{
		for (int i = 0; i < DMPlayManager.Instance.arrBlockContainer.Length; i++)
		{
			if (i != gateIndex)
			{
				DMPlayManager.Instance.arrBlockContainer[i].Init();
			}
		}
	}

	bool IsPausedByPanel()
	{
		return (UIPausePanel.Instance != null && UIPausePanel.Instance.isShown) ||
		       (UITutoShortPanel.Instance != null && UITutoShortPanel.Instance.isShown);
	}

	void EnableOnlyTapButton(int gateIndex)
	{
		Behind3DTapDoorBtn[] arrTapBtn = Behind3DTapDoorPanel.Instance.GetComponentsInChildren<Behind3DTapDoorBtn>();
		for (int i = 0; i < arrTapBtn.Length; i++)
		{
			if (arrTapBtn[i].gateIndex == gateIndex)
			{
				arrTapBtn[i].Enable();
			}
			else
			{
				arrTapBtn[i].Disable();
			}
		}
	}

	/// <summary>
	/// The fail button covers the columns not pointed at and answers them with the fail sound.
	/// </summary>
	void EnableTapFailBtn(bool enable)
	{
		if (_tapFailBtn == null)
		{
			return;
		}

		if (enable)
		{
			_tapFailBtn.Enable();
		}
		else
		{
			_tapFailBtn.Disable();
		}
	}

	/// <summary>
	/// A hint toast; an urgent one takes the place of the one shown and of any waiting.
	/// </summary>
	void ShowHint(string key, bool isUrgent)
	{
		if (UINotificationContainer.Instance == null)
		{
			return;
		}

		if (isUrgent)
		{
			UINotificationContainer.Instance.ClearAll(0f);
		}
		UINotificationContainer.Instance.Show(Localization.Get(key), false, DMNotificationType.PlayResult);
	}

	/// <summary>
	/// Puts the play field back as normal play expects it, saves the tutorial as finished and hands
	/// over; once destroyed, DMGameManager starts DMPlayManager for every later play.
	/// </summary>
	void Finish()
	{
		EnableTapFailBtn(false);
		Behind3DTapDoorPanel.Instance.EnableDefaultTapButtons();
		for (int i = 0; i < _arrFailCheckerCollider.Length; i++)
		{
			_arrFailCheckerCollider[i].enabled = true;
		}

		DMDataManager.Instance.FinishTutorial();

		Destroy(this);

		DMPlayManager.Instance.StartMode();
	}
	#endregion
}
