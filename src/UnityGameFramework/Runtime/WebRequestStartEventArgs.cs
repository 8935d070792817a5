/*
 * Carries the start of a web request to Unity-side subscribers: Fill copies the serial id and URI
 * and unwraps the user data, and Clear resets all three for reuse.
 */
namespace UnityGameFramework.Runtime
{
    public sealed class WebRequestStartEventArgs : GameFramework.Event.GameEventArgs
    {
        public WebRequestStartEventArgs()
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

        public object UserData
        {
            get;
            private set;
        }

        public override void Clear()
        {
            SerialId = 0;
            WebRequestUri = null;
            UserData = null;
        }

        /// <summary>
        /// Requires e.UserData to be a WWWFormInfo, otherwise the cast throws; only its inner
        /// UserData is kept.
        /// </summary>
        public WebRequestStartEventArgs Fill(GameFramework.WebRequest.WebRequestStartEventArgs e)
        {
            WWWFormInfo webRequestInfo = (WWWFormInfo)e.UserData;
            SerialId = e.SerialId;
            WebRequestUri = e.WebRequestUri;
            UserData = webRequestInfo.UserData;
            return this;
        }

        /// <summary>
        /// Type hash shared by every instance; Id returns it.
        /// </summary>
        public static readonly int EventId = typeof(WebRequestStartEventArgs).GetHashCode();
    }
}
