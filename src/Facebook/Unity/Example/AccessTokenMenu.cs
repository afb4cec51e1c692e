/*
 * Draws one menu button that asks FB to refresh the current mobile access token and passes the
 * outcome to HandleResult.
 */
namespace Facebook.Unity.Example
{
    using Facebook.Unity;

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
}
