using UnityEngine;

/// <summary>
/// A buy-life button fanned out by the more-life button. It shows how many lives its product gives
/// and the store's price, and buys the product on a tap.
/// </summary>
public class UIGeneralBuyLifeBtn : UIAppearAniChildBtn
{
	public DMIAPProduct iapProduct = DMIAPProduct.Life_1;

	UILabel _countLabel;
	UILabel _priceLabel;

	public override void Create( UIAppearAniParentBtn appearAniParentBtn, Vector3 vec3ShowPos, Vector3 vec3HidePos )
	{
		base.Create( appearAniParentBtn, vec3ShowPos, vec3HidePos );

		_countLabel = _transform.Find( "Count Label" ).GetComponent<UILabel>();
		_priceLabel = _transform.Find( "Price Label" ).GetComponent<UILabel>();

		_countLabel.text = "x " + DMDataManager.GetLifeCountOfProduct( iapProduct ).ToString();

		SetLocalizedPrice();
	}

	/// <summary>
	/// The store's price; until the store answers, the one kept from the last time it did.
	/// </summary>
	public void SetLocalizedPrice()
	{
		string localizedPrice = null;
		if( DMIAPManager.Instance != null ) {
			localizedPrice = DMIAPManager.Instance.GetLocalizedPrice( iapProduct );
		}
		if( localizedPrice == null && DMDataManager.Instance != null ) {
			localizedPrice = DMDataManager.Instance.GetLocalizedPrice( iapProduct );
		}

		if( localizedPrice != null ) {
			_priceLabel.text = localizedPrice;
		}
	}

	void OnClick()
	{
		// A folded (fully transparent) button takes no purchase.
		if( _wiget.alpha <= 0f ) {
			return;
		}

		// First, as showing the home UI again also clears the blocker.
		DMHomeManager.Instance.RecalculateHideUI();

		// The blocker stays until DMIAPManager hears the purchase completed or failed; a store that
		// is not ready takes it down with its error alert (UIAlertPanel.ShowIAPErrorInit).
		UIGeneralContainer.Instance.ShowBlockerOnly();
		DMIAPManager.Instance.Buy( iapProduct );
	}
}
