/*
 * Observable list of OutputLineViewModel rows built once from an OutputLineList. The constructor
 * keeps the model and creates one row per entry of its Values, copying identifier, name and
 * switched-off state and mapping BlockOutput, inverted, to Auto. A null model yields an empty
 * list, and an exception while building is traced, keeping the rows added so far.
 */
using System;
using System.Collections.ObjectModel;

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
    public class OutputLineViewModelList : ObservableCollection<OutputLineViewModel>
    {
        #region Constructor

        public OutputLineViewModelList(OutputLineList model)
        {
            Model = model;
            AddOutputLines(model);
        }
        #endregion


        #region Implementation

        private void AddOutputLines(OutputLineList model)
        {
            try
            {
                if (model != null)
                {
                    foreach (OutputLine outputline in model.Values)
                    {
                        // Auto is the inverse of BlockOutput, so an unblocked output is automatic;
                        // the Auto setter already sets the matching label and SwitchedOffEnabled.
                        // Example: BlockOutput true gives Auto false, label "Stop" and
                        // SwitchedOffEnabled true.
                        Add(new OutputLineViewModel()
                        {
                            SPID = outputline.SPID,
                            Name = outputline.Name,
                            Auto = !outputline.BlockOutput,
                            SwitchedOff = outputline.SwitchedOff,
                            AutoTglButtonContent = !outputline.BlockOutput ? "Auto" : "Stop"
                        });

                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Source model passed to the constructor; its setter is private, so only this class can
        /// replace it.
        /// </summary>
        public OutputLineList Model
        {
            get { return _Model; }
            private set { _Model = value; }
        }
            

        private OutputLineList _Model = null;

        #endregion
    }
}
