using System.Collections;


namespace SELDATRO.Editor.UserInformation
{
    /// <summary>
    /// Objects of this class are used to faciliate delivery of information back to the user. The to be informed Components must
    /// implement the interface IListener.
    /// </summary>
    public class UserRelevantInformation
    {
        /// <summary>
        /// Objects of this class are used to faciliate delivery of information back to the user. 
        /// To implement an object this class is not necessary. A singleton instance
        /// is ready to use.
        /// </summary>
        protected UserRelevantInformation()
            : base()
        {
        }


        /// <summary>
        /// Lazy creation without locking; first access from two threads at the same time can create
        /// two instances.
        /// </summary>
        private static UserRelevantInformation _instance;

        /// <summary>
        /// Returns the <see cref="UserRelevantInformation"/> object .
        /// </summary>
        public static UserRelevantInformation Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new UserRelevantInformation();

                return _instance;
            }

        }
        /// <summary>
        /// Keyed by GetHashCode. A listener whose hash equals that of one already registered is
        /// silently ignored, and unregistering it removes the other one.
        /// </summary>
        private Hashtable _listeners = new Hashtable();

        /// <summary>
        /// Register a new listener.
        /// </summary>
        /// <param name="registerMe">The new listener to be registered</param>
        public void Register(IListener registerMe)
        {
            if (!_listeners.ContainsKey(registerMe.GetHashCode()))
                _listeners.Add(registerMe.GetHashCode(), registerMe);
        }

        /// <summary>
        /// Unregisters a listener.
        /// </summary>
        /// <param name="unregisterMe">The listener to be removed from the next distribution circle.</param>
        public void Unregister(IListener unregisterMe)
        {
            if (_listeners.ContainsKey(unregisterMe.GetHashCode()))
                _listeners.Remove(unregisterMe.GetHashCode());
        }

        /// <summary>
        /// <para> This function delivers a new string to all registered listeners.</para> 
        /// <para>Do not call the listener function by yourself. </para>
        /// <para>Be sure to unregister again befor you destroy the listener object!</para>
        /// </summary>
        /// <param name="newUserInfo">The information to be delivered.</param>
        public void MakeKnown(string newUserInfo)
        {
            // Delivered synchronously on the calling thread, in hashtable order, which is not
            // registration order. A listener that registers or unregisters during delivery makes
            // the enumeration throw.
            foreach (IListener listener in _listeners.Values)
                listener.OnNewInformation(newUserInfo);
        }

    }
}
