/*
 * Connects the Chartboost SDK to the ad-frame interface, answering the more-games calls with
 * Chartboost's more-apps unit and the video calls with its interstitial, all at the default
 * location. Ads are cached once in Start. The more-apps display, click and close events are
 * forwarded to the more-games manager singleton, which reacts to them by hiding its loading alert.
 */
using UnityEngine;
using ChartboostSDK;

public class DMADChartboost : DMADFrame
{
	#region UnityEditor_Variable
	#endregion

	#region Private_Variable
	#endregion

	#region Public_Variable
	#endregion

	#region MonoBehaviour_Function
	/// <summary>
	/// Paired with OnDisable so the static Chartboost events hold this component's handlers only
	/// while it is enabled; without the removal, a disabled or destroyed component would still
	/// receive callbacks.
	/// </summary>
	private void OnEnable()
	{
		Chartboost.didDisplayMoreApps += didDisplayMoreApps;
		Chartboost.didClickMoreApps += didClickMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
	}
	
	private void OnDisable()
	{
		Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
		Chartboost.didClickMoreApps -= didClickMoreApps;
		Chartboost.didCloseMoreApps -= didCloseMoreApps;
	}

	/// <summary>
	/// Caching before the first Has query gives hasMoreApps and hasInterstitial something to
	/// report; auto-caching then refills each unit after it has been shown.
	/// </summary>
	void Start()
	{
		Chartboost.cacheInterstitial(CBLocation.Default);
		Chartboost.cacheMoreApps ( CBLocation.Default );
		Chartboost.setAutoCacheAds(true);
	}
	#endregion

	#region Private_Function
	private void didDisplayInterstitial(CBLocation location) { }
	private void didClickInterstitial( CBLocation location ) { }
	private void didCloseInterstitial( CBLocation location ) { }
	
	/// <summary>
	/// Each more-apps event is handed to the manager singleton, which must already exist when
	/// Chartboost raises the event.
	/// </summary>
	private void didDisplayMoreApps (CBLocation location) 
	{ 
		DMADMoreGamesManager.Instance.DidShow();
	}
	private void didClickMoreApps(CBLocation location) 
	{ 
		DMADMoreGamesManager.Instance.DidAppClicked();
	}
	private void didCloseMoreApps(CBLocation location) 
	{
		DMADMoreGamesManager.Instance.DidClose();
	}
	#endregion

	public override bool HasMoreGames ()
	{
		return Chartboost.hasMoreApps (CBLocation.Default);
	}
	
	public override void ShowMoreGames ()
	{
		Chartboost.showMoreApps (CBLocation.Default);
	}

	/// <summary>
	/// A video request is served by the interstitial unit, so HasVideo is true exactly when an
	/// interstitial is cached.
	/// </summary>
	public override bool HasVideo ()
	{
		return Chartboost.hasInterstitial (CBLocation.Default);
	}
	
	public override void ShowVideo ()
	{
		Chartboost.showInterstitial (CBLocation.Default);
	}

	#region Public_Function
	#endregion
}
