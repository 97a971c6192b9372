/*
 * Persistent singleton facade for in-app purchases: Awake keeps the first instance across scene
 * loads and attaches a DMIAPGooglePlayManager, to which Buy and GetLocalizedPrice forward. The
 * store component calls back here with results, which update the life count and hide the UI
 * blocker.
 */
using UnityEngine;

public class DMIAPManager : MonoBehaviour 
{
    DMIAPGooglePlayManager iAPGooglePlayManager;

	protected static DMIAPManager instance = null;
	public static DMIAPManager Instance {
		get { return instance; }
	}

	void Awake ()
	{
		// Duplicates are destroyed before Create, so a duplicate never adds a second store
		// component.
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
        instance = this;
        DontDestroyOnLoad (gameObject);

        Create();
	}

    void OnApplicationQuit()
    {
        instance = null;
    }

    private void Create()
    {
        iAPGooglePlayManager = gameObject.AddComponent<DMIAPGooglePlayManager>();
    }

    public void Buy(DMIAPProduct iapProduct)
    {
        iAPGooglePlayManager.Buy(iapProduct);
    }
    
    public string GetLocalizedPrice(DMIAPProduct iapProduct)
    {
        return iAPGooglePlayManager.GetLocalizedPrice(iapProduct);
    }

    public void OnInitializationFailed()
    {
        
    }

    public void OnTransactionCompleted(DMIAPProduct iapProduct)
    {
        // DMDataManager turns the product into a life count, which is added to the more-life
        // button.
        int purchasedLifeCount = DMDataManager.Instance.PurchasedLife(iapProduct);
        UIGeneralContainer.Instance.moreLifeBtn.AddLifeCount(purchasedLifeCount);
        UIGeneralContainer.Instance.HideBlockerOnly();
    }

    public void OnTransactionFailed(string desc)
    {
        UIAlertPanel.Instance.Show("Transaction Failed", desc, true, true);
        UIGeneralContainer.Instance.HideBlockerOnly();
    }
}
