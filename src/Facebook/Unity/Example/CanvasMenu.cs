/*
 * Small menu pages for the Facebook SDK example, each a MenuBase subclass whose GetGui draws
 * buttons and, on a click, calls an SDK method. Most pages pass HandleResult as the callback, so
 * their results are handled the same way. App event logging instead reports to Status and the log
 * view itself.
 */
namespace Facebook.Unity.Example
{
    using System.Collections.Generic;
    using UnityEngine;

    internal class AccessTokenMenu : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Refresh Access Token"))
            {
                FB.Mobile.RefreshCurrentAccessToken(this.HandleResult);
            }
        }
    }

    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Log FB App Event"))
            {
                // Status is set before the call and does not depend on its outcome, since
                // LogAppEvent is given no callback.
                this.Status = "Logged FB.AppEvent";
                FB.LogAppEvent(
                    "fb_mobile_achievement_unlocked",
                    null,
                    new System.Collections.Generic.Dictionary<string, object>()
                    {
                        { "fb_description", "Clicked 'Log AppEvent' button" }
                    });
                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }

    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Get App Link"))
            {
                FB.GetAppLink(this.HandleResult);
            }

            // Only this button depends on the platform; Get App Link is drawn everywhere.
            if (Constants.IsMobile)
            {
                if (this.Button("Fetch Deferred App Link"))
                {
                    FB.Mobile.FetchDeferredAppLinkData(this.HandleResult);
                }
            }
        }
    }

    internal class Pay : MenuBase
    {
        /// <summary>
        /// Kept as a field and edited through ref by LabelAndTextField, so typed text persists
        /// across GUI frames.
        /// </summary>
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            // Every pay request uses the action purchaseitem with quantity 1; all other optional
            // fields are passed as null.
            FB.Canvas.Pay(
                product: this.payProduct,
                action: "purchaseitem",
                quantity: 1,
                quantityMin: null,
                quantityMax: null,
                requestId: null,
                pricepointId: null,
                testCurrency: null,
                callback: this.HandleResult);
        }
    }
}
