/*
 * Passes info and error text on to the subscribers of two events. A source description and the
 * current date and time can be put in front of each message. A channel is active only when its
 * enable flag is set and at least one handler is attached. Callers can check IsInfoLogEnabled or
 * IsErrorLogEnabled first to avoid building a message that would be dropped.
 */
using System;

using Sydefen.Definitions;

namespace Sydefen.CYTEZA.Eibnet
{
	public class CytezaLogHelper
	{
		#region Nested Types
		public delegate void InfoLogHandler(string sInfoLog);
		public delegate void ErrorLogHandler(string sErrorLog);
		public event InfoLogHandler OnInfoLog;
		public event ErrorLogHandler OnErrorLog;
		#endregion

		#region Attributes
		/// <summary>
		/// Both channels start enabled, while the date/time prefixes start switched off and the
		/// source description starts empty.
		/// </summary>
		private bool m_bEnableErrorLog = true;
		private bool m_bEnableInfoLog = true;
		#endregion

		#region Properties
		public bool bEnableErrorLog
		{
			get
			{
				return m_bEnableErrorLog;
			}
			set
			{
				m_bEnableErrorLog = value;
			}
		}

		public bool bEnableInfoLog
		{
			get
			{
				return m_bEnableInfoLog;
			}
			set
			{
				m_bEnableInfoLog = value;
			}
		}

        public bool bAddDateTimeInErrorLog
        {
            get
            {
                return m_bAddDateTimeInErrorLog;
            }
            set
            {
                m_bAddDateTimeInErrorLog = value;
            }
        }

        public bool bAddDateTimeInInfoLog
        {
            get
            {
                return m_bAddDateTimeInInfoLog;
            }
            set
            {
                m_bAddDateTimeInInfoLog = value;
            }
        }

        public string sSourceDescription
        {
            get
            {
                return m_sSourceDescription;
            }
            set
            {
                m_sSourceDescription = value;
            }
        }

        private bool m_bAddDateTimeInErrorLog = false;
        private bool m_bAddDateTimeInInfoLog = false;
        /// <summary>
        /// This must not be null, because InfoLog and ErrorLog read its Length.
        /// </summary>
        private string m_sSourceDescription = "";
        #endregion

        #region Public interface
        public bool IsInfoLogEnabled()
        {
            // The subscriber check also ensures the event is never invoked with no handler
            // attached.
            return ( (OnInfoLog != null) && (m_bEnableInfoLog) );
        }
        public bool IsErrorLogEnabled()
        {
            return ( (OnErrorLog != null) && (m_bEnableErrorLog) );
        }
        public void InfoLog(string sInfoLog)
        {
            if( IsInfoLogEnabled() )
            {
                string sLog = sInfoLog;

                //Create the log message
                if(m_sSourceDescription.Length > 0 )
                {
                    // The description is added before the timestamp, so with both enabled the
                    // final text reads date/time, then description, then message, each separated
                    // by a space.
                    sLog = m_sSourceDescription + " " + sLog;
                }
                if(m_bAddDateTimeInInfoLog)
                {
                    // DateTime.Now.ToString() formats the time in the current culture.
                    sLog = DateTime.Now.ToString() + " " + sLog;
                }

                OnInfoLog(sLog);
            }

        }
        public void ErrorLog(string sErrorLog)
        {
            if( IsErrorLogEnabled() )
            {
                string sLog = sErrorLog;

                //Create the log message
                if(m_sSourceDescription.Length > 0 )
                {
                    sLog = m_sSourceDescription + " " + sLog;
                }
                // Error messages use their own timestamp flag, so info and error output can be
                // formatted differently.
                if(m_bAddDateTimeInErrorLog)
                {
                    sLog = DateTime.Now.ToString() + " " + sLog;
                }

                OnErrorLog(sLog);
            }
        }
        #endregion
    }
}
