/*
 * Wraps a Game Framework web request failure as a Unity-side event: Fill copies the serial id, URI
 * and error message and unwraps the caller's user data, and Clear empties them so a reused
 * instance holds nothing from its last fill.
 */
namespace UnityGameFramework.Runtime
{
    public sealed class WebRequestFailureEventArgs : GameFramework.Event.GameEventArgs
    {
        public WebRequestFailureEventArgs()
        {
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public int SerialId
        {
            get;
            private set;
        }

        public string WebRequestUri
        {
            get;
            private set;
        }

        public string ErrorMessage
        {
            get;
            private set;
        }

        public object UserData
        {
            get;
            private set;
        }

        public override void Clear()
        {
            SerialId = 0;
            WebRequestUri = null;
            ErrorMessage = null;
            UserData = null;
        }

        /// <summary>
        /// e.UserData must be a WWWFormInfo, or the cast throws; UserData gets the object stored
        /// inside that wrapper, not the wrapper itself.
        /// </summary>
        public WebRequestFailureEventArgs Fill(GameFramework.WebRequest.WebRequestFailureEventArgs e)
        {
            WWWFormInfo webRequestInfo = (WWWFormInfo)e.UserData;
            SerialId = e.SerialId;
            WebRequestUri = e.WebRequestUri;
            ErrorMessage = e.ErrorMessage;
            UserData = webRequestInfo.UserData;
            return this;
        }

        /// <summary>
        /// One value per type, returned by Id, so handlers subscribe to this event by this id.
        /// </summary>
        public static readonly int EventId = typeof(WebRequestFailureEventArgs).GetHashCode();
    }
}
