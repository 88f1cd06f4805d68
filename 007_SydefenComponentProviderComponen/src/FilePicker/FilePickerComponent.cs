/*
 * Connects a file-selection view to two shared properties. When the view reports a chosen file,
 * the component remembers its name and publishes it on one property. If the view asks for it, the
 * component also reads the file as text and publishes the contents on the other. The remembered
 * name is what a later snapshot request returns to a client.
 */
using System;
using System.IO;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;


namespace Sydefen.ComponentProvider.Components.FilePicker
{
    public class FilePickerComponent : SydefenVisibleComponent
    {
        #region Shared Properties

        private SharedProperty _SPSendUrl;
        private SharedProperty _SPFileContent;

        #endregion

        private bool _ActualLockOperationValue;
        private string _ActualFileName = String.Empty;

        public FilePickerComponent()
        {
            IsLockable = true;
            HasTextColorSp = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Both properties are created here, so InitStaticProperties has to run before
            // DataReceivedFromViewModel uses them.
            _SPSendUrl = SharedProperties.AddSharedProperty(GetID, "SPSendUrl", typeof(string), null, true);
            _SPFileContent = SharedProperties.AddSharedProperty(GetID, "SPFileContent", typeof(System.Object), null, true);
        }

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            FilePickerTCDP fh = value as FilePickerTCDP;
            if (fh != null)
            {
               
                // The name is published even when reading fails. A missing or unreadable file only
                // means no content is sent, because the catch below discards the error.
                _ActualFileName = fh.FileName;
                _SPSendUrl.SendValue(_ActualFileName);

                if (fh.SendFileContent)
                {
                    try
                    {
                        string fileContent = File.ReadAllText(_ActualFileName);
                        _SPFileContent.SendValue(fileContent);
                    }
                    catch
                    {

                    }
                }

               
            }
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            FilePickerTCDP opTCDP = new FilePickerTCDP(GetID());
            try
            {
                // Until the view reports a file, the packet carries an empty name.
                opTCDP.FileName = _ActualFileName;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            SetVisibility(opTCDP);
            return opTCDP;
        }
    }
}
