// Stand-in for the billing plugin's BillingPurchase (the store can't be had here): the store lists the price and answers a purchase unpaid, unless a test says paid.
using UnityEngine;

namespace Billing {
	public delegate void PriceChanged(string price);

	public class BillingPurchase : MonoBehaviour {
		/// <summary>
		/// Set only by a test: the store answers purchases paid.
		/// </summary>
		public static bool paid;

		public string productId;
		public string price;

		public event PriceChanged OnPriceChanged;

		/// <summary>
		/// The store answers with the listed price.
		/// </summary>
		void Start() {
			if (OnPriceChanged != null)
				OnPriceChanged(price);
		}

		/// <summary>
		/// A paid product is saved as bought under its id.
		/// </summary>
		public void Purchase() {
			if (!paid) {
				Host.Print("[billing] " + productId + " not paid");
				return;
			}
			PlayerPrefs.SetInt(productId, 1);
			Host.Print("[billing] " + productId + " paid");
		}
	}
}
