/*
 * Shows a button that fetches the app link, and on mobile only a second button that fetches
 * deferred app link data. Both results go to HandleResult.
 */
namespace Facebook.Unity.Example
{
    using Facebook.Unity;

    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Get App Link"))
            {
                FB.GetAppLink(this.HandleResult);
            }

            if (Constants.IsMobile && this.Button("Fetch Deferred App Link"))
            {
                FB.Mobile.FetchDeferredAppLinkData(this.HandleResult);
            }
        }
    }
}
