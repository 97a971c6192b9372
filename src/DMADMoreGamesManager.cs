/*
 * Picks which ad frame serves a "more games" request and keeps a loading alert on screen until the
 * chosen network reports a click or close. On Awake it keeps one instance, then Create builds the
 * frame list with a Chartboost frame, reusing an existing component or adding one. HasMoreGames
 * should run before ShowMoreGames, because it moves showIndex onto the first ready frame;
 * ShowMoreGames shows from that index and then advances it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class DMADMoreGamesManager : MonoBehaviour
{
	#region UnityEditor_Variable
	#endregion

	#region Private_Variable
	/// <summary>
	/// Holds one entry per ad network; a null list makes both query methods do nothing.
	/// </summary>
	private List<DMADFrame> lAdFrame;
	/// <summary>
	/// Index of the next frame to ask; it always stays in the range 0 to Count-1 because every
	/// increment wraps back to zero.
	/// </summary>
	private int showIndex;
	#endregion

	#region Public_Variable
	protected static DMADMoreGamesManager instance = null;
	
	public static DMADMoreGamesManager Instance
	{
		get
		{
			return instance;
		}
	}
	#endregion

	#region MonoBehaviour_Function
	private void Awake()
	{
		// A second manager destroys its own GameObject before Create runs, so only the first one
		// owns a frame list.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return; 
		}
		instance = this;
		
		Create();
	}

	private void OnApplicationQuit()
	{
		instance = null;
	}
	#endregion
	
	#region Private_Function
	private void Create()
	{
		lAdFrame = new List<DMADFrame>(1);
		
		DMADFrame frame = gameObject.GetComponent<DMADChartboost>();
		if (frame == null)
		{
			frame = gameObject.AddComponent<DMADChartboost>();
		}
		lAdFrame.Add(frame);

		// The integer overload excludes the upper bound, so with the single frame added above this
		// always yields 0.
		showIndex = Random.Range(0, lAdFrame.Count);
	}

	/// <summary>
	/// Checks at most Count frames, starting at showIndex. Example with two frames and showIndex 1:
	/// frame 1 not ready moves the index to 0, and frame 0 ready returns true with showIndex left
	/// at 0. If no frame is ready, showIndex ends where it started.
	/// </summary>
	public bool HasMoreGames() 
	{
		if (lAdFrame != null)
		{
			for (int i = 0; i < lAdFrame.Count; i++) 
			{
				if (lAdFrame[showIndex].HasMoreGames())
				{
					return true;
				}
				else
				{
					showIndex++;
					if (showIndex >= lAdFrame.Count)
					{
						showIndex = 0;
					}
				}
			}
		}
		
		return false;
	}
	
	public void ShowMoreGames() 
	{
		if (lAdFrame != null)
		{
			// This alert stays up until DidClose or DidAppClicked hides it.
			UIAlertPanel.Instance.Show("Loading ...", string.Empty, true, false);

			lAdFrame[showIndex].ShowMoreGames();
			showIndex++;
			if (showIndex >= lAdFrame.Count)
			{
				showIndex = 0;
			}
		}
	}
	#endregion

	#region Public_Function
	public void DidShow()
	{
	}

	/// <summary>
	/// Both the close and click callbacks hide the loading alert opened by ShowMoreGames; DidShow
	/// leaves it up.
	/// </summary>
	public void DidClose()
	{
		UIAlertPanel.Instance.Hide(false, false);
	}
	
	public void DidAppClicked()
	{
		UIAlertPanel.Instance.Hide(false, false);
	}
	#endregion
}
