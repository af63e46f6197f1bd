/*
 * Shows a purchase's price in this object's label, once on enable and again whenever the purchase
 * reports a new price.
 */
using UnityEngine;
using Billing;

public class PriceLabel : MonoBehaviour {

	public BillingPurchase billingPurchase;
	
	private UILabel label;
	
	void Awake() {
		label = GetComponent<UILabel>();
		
		billingPurchase.OnPriceChanged += billingPurchase_OnPriceChanged;
	}
	
	void billingPurchase_OnPriceChanged (string price)
	{
		label.text = price;
	}
	
	void OnEnable() {
		label.text = billingPurchase.price;
	}
}
