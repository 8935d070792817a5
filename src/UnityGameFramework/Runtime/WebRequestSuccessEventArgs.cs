/*
 * Carries a finished web request to Unity-side subscribers: Fill copies the serial id, URI and
 * response bytes and unwraps the user data, and Clear drops them so a reused instance holds
 * nothing stale.
 */
namespace UnityGameFramework.Runtime
{
    public sealed class WebRequestSuccessEventArgs : GameFramework.Event.GameEventArgs
    {
        /// <summary>
        /// Set only by Fill and read through GetWebResponseBytes; it is null after Clear.
        /// </summary>
        private byte[] m_WebResponseBytes;

        public WebRequestSuccessEventArgs()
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

        public byte[] GetWebResponseBytes()
        {
            return m_WebResponseBytes;
        }

        public override void Clear()
        {
            SerialId = 0;
            WebRequestUri = null;
            m_WebResponseBytes = null;
            UserData = null;
        }

        /// <summary>
        /// e.UserData must be a WWWFormInfo or the cast throws; the stored UserData is its inner
        /// value, as in the start and failure events.
        /// </summary>
        public WebRequestSuccessEventArgs Fill(GameFramework.WebRequest.WebRequestSuccessEventArgs e)
        {
            WWWFormInfo webRequestInfo = (WWWFormInfo)e.UserData;
            SerialId = e.SerialId;
            WebRequestUri = e.WebRequestUri;
            m_WebResponseBytes = e.GetWebResponseBytes();
            UserData = webRequestInfo.UserData;
            return this;
        }

        public static readonly int EventId = typeof(WebRequestSuccessEventArgs).GetHashCode();
    }
}
