/*
 * Menu page with a button that logs an achievement-unlocked app event with a description
 * parameter, updates the status text and logs where results may appear.
 */
namespace Facebook.Unity.Example
{
    using System.Collections.Generic;

    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Log FB App Event"))
            {
                this.Status = "Logged FB.AppEvent";
                string eventName = AppEventName.AchievementUnlocked;
                // Null means no numeric value is attached for summing; only the name and
                // parameters are logged.
                float? valueToSum = null;
                var eventParams = new Dictionary<string, object>();
                eventParams.Add(AppEventParameterName.Description, "Clicked 'Log AppEvent' button");

                FB.LogAppEvent(
                    eventName,
                    valueToSum,
                    eventParams
                );

                LogView.AddLog(
                    "You may see results showing up"
                    + " at https://www.facebook.com/analytics/"
                    + FB.AppId
                );
            }
        }
    }
}
