/*
 * Base ad frame whose every Has query returns false and whose every Show call does nothing, so a
 * subclass only overrides the ad kinds it can serve.
 */
using UnityEngine;

public class DMADFrame : MonoBehaviour
{
	public virtual bool HasInterstitial() { return false; }
	public virtual void ShowInterstitial() { }
	public virtual bool HasMoreGames() { return false; }
	public virtual void ShowMoreGames() { }
	public virtual bool HasRewardList() { return false; }
	public virtual void ShowRewardList() { }
	public virtual bool HasVideo() { return false; }
	public virtual void ShowVideo() { }
	public virtual bool HasSurvey() { return false; }
	public virtual void ShowSurvey() { }
}
