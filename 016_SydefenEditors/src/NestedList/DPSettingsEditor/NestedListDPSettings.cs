/*
 * Holds one DP identifier together with its VoIP configuration, the value edited by the popup
 * editor. Clone is a shallow MemberwiseClone, so a copy shares the same VoipConfigurationContainer
 * instance. ToString returns the container's text for display.
 */
using System;
using Sydefen.Definitions.VoIP;

namespace Sydefen.Editors.NestedList.DPSettingsEditor
{
    public class NestedListDPSettings
    {
        public Guid _DpGuid = Guid.Empty;
        #region Properties

        public Guid DpGuid
        {
            get { return _DpGuid; }
            set { _DpGuid = value; }
        }
        
        public VoipConfigurationContainer _DpSettings = 
            new VoipConfigurationContainer();
        public VoipConfigurationContainer DpSettings
        {
            get { return _DpSettings; }
            set { _DpSettings = value; }
        }
        #endregion

        #region Methods

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            // A null DpSettings makes this throw NullReferenceException.
            return DpSettings.ToString();
        }

        #endregion
    }
}
