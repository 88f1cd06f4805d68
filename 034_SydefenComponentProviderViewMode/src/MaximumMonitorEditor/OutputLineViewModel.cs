/*
 * Bindable row for one output line, exposing its name, its switched-off state and an Auto toggle
 * whose setter keeps two dependent properties in step. Switching Auto on disables the switched-off
 * control and labels the toggle "Auto"; switching it off enables that control and labels it
 * "Stop". Every property except SPID raises a change notification.
 */
using System;

using Sydefen.Definitions;
using Sydefen.Definitions.Conversion;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.ResourceDictionaryCollection.IconManager;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.Graphic.Editor;
using Sydefen.Definitions.Limits;
using Sydefen.Definitions.MaximumMonitor;
using Sydefen.Definitions.Param;
using Sydefen.Definitions.VoiceOverIP;
using Sydefen.Definitions.Multiconverter;
using Sydefen.Definitions.Shared;

using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Component.Editor;
using Sydefen.ComponentModel.Expression;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentModel.Multiconverter;

using Sydefen.Utils.Conversion;
using Sydefen.Utils.StringHandlerringHelper;
using Sydefen.Utils.WpfUtils;
using Sydefen.Utils.Text;

using Sydefen.Component.Definitions;
using Sydefen.Editor.Definitions;
using Sydefen.Layer.Communication.Definitions;

using Sydefen.DataPackets;
using Sydefen.DataPackets.GraphicTrends;

using Sydefen.ComponentProvider.ViewModelVisible.GraphicTrends;




using Sydefen.Definitions.Conversion.Converter;

using Sydefen.Editor.ProxyControls.Communication;



namespace Sydefen.ComponentProvider.ViewModelVisible.MaximumMonitorEditor
{
    public class OutputLineViewModel : NotificationObject
    {
        #region Constructor

        public OutputLineViewModel()
        {
        }
        #endregion


        #region Properties
        public String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        private String _Name = String.Empty;

        #region AutoTglButtonCOntent
        /// <summary>
        /// Label for the Auto toggle; the Auto setter writes it, but it can also be set directly.
        /// </summary>
        public String AutoTglButtonContent
        {
            get
            {
                return _AutoTglButtonContent;
            }
            set
            {
                _AutoTglButtonContent = value;
                RaisePropertyChanged(() => AutoTglButtonContent);
            }
        }

        private String _AutoTglButtonContent = String.Empty;
        #endregion AutoTglButtonCOntent

        #region SwitchedOff
        public bool SwitchedOff
        {
            get
            {
                return _SwitchedOff;
            }
            set
            {
                _SwitchedOff = value;
                RaisePropertyChanged("SwitchedOff");
            }
        }

        private bool _SwitchedOff = false;
        #endregion SwitchedOff


        #region SwitchedOffEnabled
        /// <summary>
        /// Written by the Auto setter as the negation of Auto; the field starts false, like Auto.
        /// </summary>
        public bool SwitchedOffEnabled
        {
            get
            {
                return _SwitchedOffEnabled;
            }
            set
            {
                _SwitchedOffEnabled = value;
                RaisePropertyChanged(() => SwitchedOffEnabled);
            }
        }

        private bool _SwitchedOffEnabled = false;
        #endregion SwitchedOffEnabled

            #region Auto
        /// <summary>
        /// The dependent properties are updated and notified before Auto itself, so listeners to
        /// Auto see matching state. Example: setting false gives SwitchedOffEnabled true and the
        /// label "Stop".
        /// </summary>
        public bool Auto
        {
            get
            {
                return _Auto;
            }
            set
            {
                _Auto = value;

                SwitchedOffEnabled = !_Auto;

                if (_Auto)
                {
                    AutoTglButtonContent = "Auto";
                }
                else
                {
                    AutoTglButtonContent = "Stop";
                }

                RaisePropertyChanged(() => Auto);
            }
        }

        private bool _Auto = false;
        #endregion Auto


        /// <summary>
        /// Identifier of the shared property behind this line; it raises no notification, so a
        /// later change is not reported to bindings.
        /// </summary>
        public SharedPropertyID SPID
        {
            get
            {
                return _SPID;
            }
            set
            {
                _SPID = value;
            }
        }
        private SharedPropertyID _SPID;
        #endregion

    }
}
