/*
 * Starts the purchase held in billingPurchase each time the button is clicked.
 */
using UnityEngine;
using Billing;

namespace RENLEZA.UI
{
    public class BillingPurchaseButton : Button
    {
        public BillingPurchase billingPurchase;

        public override void Action()
        {
            base.Action();
            billingPurchase.Purchase();
        }
    }
}
