/*
 * Draws one button that logs an achievement-unlocked app event through FB, with no value to sum
 * and a single description parameter. It then sets Status and adds a log line that points to the
 * analytics page for the current FB.AppId.
 */
namespace Facebook.Unity.Example
{
    using System.Collections.Generic;
    using Facebook.Unity;
    using UnityEngine;

    internal class AppEvents : MenuBase
    {

        protected override void GetGui()
        {
            if (this.Button("Log FB App Event"))
            {
                this.Status = "Logged FB.AppEvent";
                string eventName = "fb_mobile_achievement_unlocked";
                float? valueToSum = null;
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("fb_description", "Clicked 'Log AppEvent' button");
                FB.LogAppEvent(eventName, valueToSum, parameters);
                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }
}
