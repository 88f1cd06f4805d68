/*
 * Extension methods that read the user name and password from a Uri's user-info part, and rebuild
 * the address without them.
 */
namespace Sydefen.Utils.NetworkAndWebClasses
{
    public static class UriExtensions
    {
        public static string GetUsername(this System.Uri uri)
        {
            if (uri == null || string.IsNullOrWhiteSpace(uri.UserInfo))
            {
                return string.Empty;
            }

            // Splits on every colon, so for user info "alice:se:cret" this returns alice and
            // GetPassword returns se.
            var userInfo = uri.UserInfo.Split(':');
            if (userInfo.Length == 0)
            {
                return string.Empty;
            }

            return userInfo[0];
        }

        public static string GetPassword(this System.Uri uri)
        {
            if (uri == null || string.IsNullOrWhiteSpace(uri.UserInfo))
            {
                return string.Empty;
            }

            var userInfo = uri.UserInfo.Split(':');
            // User info with no colon yields a single element, which means there is no password.
            if (userInfo.Length <= 1)
            {
                return string.Empty;
            }

            return userInfo[1];
        }

        public static string GetUriWithoutCredentials(this System.Uri uri)
        {
            string returnUri = string.Empty;
            if (uri.GetPassword().Equals(string.Empty) == false ||
                uri.GetUsername().Equals(string.Empty) == false)
            {
                returnUri = string.Format("{0}{1}{2}:{3}{4}", uri.Scheme, System.Uri.SchemeDelimiter, uri.Host, uri.Port, uri.PathAndQuery);
            }
            else
            {
                returnUri = uri.AbsoluteUri;
            }
            return returnUri;
        }
    }
}
