using System;
using System.IO;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Base of the components that have a control on the pages. On top of SydefenComponent it
    /// keeps the state its views share (visibility and opacity set over shared properties, the
    /// lock set over the LockedBySp shared property, the text colour), stamps that state into the
    /// packets it sends (SetVisibility), sends packets to its views and takes the data and
    /// commands the views send back.
    /// </summary>
    public abstract class SydefenVisibleComponent : SydefenComponent
    {
        #region Constants
        /// <summary>
        /// Names of the shared properties every visible component has.
        /// </summary>
        private const string SP_VISIBLE = "Sichtbar";
        private const string SP_OPACITY = "Opacity [0-255]";
        private const string SP_LOCKED = "LockedBySp";
        private const string SP_TEXTCOLOR = "TextColor";
        private const string SP_MOUSEOVER = "SpOutMouseOver";
        #endregion Constants

        #region Attributes
        private bool _Visible = true;
        private byte? _Opacity;
        private string _TextColor = string.Empty;

        /// <summary>
        /// Sends whether the mouse is over the component's view (the view reports it with a
        /// MouseOverTCDP); a component without use for it removes it.
        /// </summary>
        protected SharedProperty _SpOutMouseOver;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// The way to the component's views; handed over by the runtime. Without it, packets are
        /// dropped.
        /// </summary>
        public IComponentViewCommunication ViewCommunication { get; set; }

        /// <summary>
        /// true for components whose input can be locked over the LockedBySp shared property;
        /// set in the constructor.
        /// </summary>
        public bool IsLockable { get; set; }

        /// <summary>
        /// true for components whose text colour is set over the TextColor shared property; set in
        /// the constructor.
        /// </summary>
        public bool HasTextColorSp { get; set; }

        /// <summary>
        /// The lock state last received on LockedBySp.
        /// </summary>
        public bool LockedBySp { get; set; }

        /// <summary>
        /// AutoIncrementID of the macro panel that holds the component; 0 outside a macro panel.
        /// </summary>
        public uint MakroContainerAutoID { get; set; }
        #endregion Properties

        #region Life cycle
        /// <summary>
        /// Adds the shared properties every visible component has; subclasses call the base first.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            SharedProperties.AddSharedProperty(GetID, SP_VISIBLE, new Type[] { typeof(bool) }, VisibleReceived, null, true, false);
            SharedProperties.AddSharedProperty(GetID, SP_OPACITY, new Type[] { typeof(byte), typeof(int), typeof(double) }, OpacityReceived, null, true, false);
            _SpOutMouseOver = SharedProperties.AddSharedProperty(GetID, SP_MOUSEOVER, typeof(bool), null, true);
            if (IsLockable)
            {
                SharedProperties.AddSharedProperty(GetID, SP_LOCKED, new Type[] { typeof(bool) }, LockedBySpRecieved, null, true, false);
            }
            if (HasTextColorSp)
            {
                SharedProperties.AddSharedProperty(GetID, SP_TEXTCOLOR, new Type[] { typeof(string) }, TextColorReceived, null, true, false);
            }
        }
        #endregion Life cycle

        #region View state
        /// <summary>
        /// Stamps the view state (visibility, opacity, text colour) into a packet before it is sent.
        /// </summary>
        public void SetVisibility(SydefenDataPacket packet)
        {
            if (packet == null)
            {
                return;
            }
            packet.Visible = (byte)(_Visible ? 1 : 0);
            packet.Opacity = _Opacity;
            if (HasTextColorSp)
            {
                packet.FontColorCode = _TextColor;
            }
        }

        private void VisibleReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                _Visible = Convert.ToBoolean(value);
                SydefenDataPacket packet = new SydefenDataPacket(ID);
                SetVisibility(packet);
                SendDataToView(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void OpacityReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                _Opacity = Convert.ToByte(value);
                SendDataToView(new SydefenDataPacket.OpacityDataPacket { ID = ID, OpacityValue = _Opacity.Value });
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void TextColorReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            _TextColor = value == null ? string.Empty : value.ToString();
            SydefenDataPacket packet = new SydefenDataPacket(ID);
            SetVisibility(packet);
            SendDataToView(packet);
        }

        /// <summary>
        /// A value arrived on LockedBySp: keeps the lock state. Subclasses apply it to their input.
        /// </summary>
        public virtual void LockedBySpRecieved(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                LockedBySp = Convert.ToBoolean(value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        #endregion View state

        #region To the views
        public void SendDataToView(SydefenDataPacket packet)
        {
            IComponentViewCommunication views = ViewCommunication;
            if (views != null && packet != null)
            {
                views.SendDataToView(packet);
            }
        }

        public void SendDataToSingleView(SydefenDataPacket packet)
        {
            IComponentViewCommunication views = ViewCommunication;
            if (views != null && packet != null)
            {
                views.SendDataToSingleView(packet);
            }
        }

        public void SendCommandToView(SydefenCommandPacket packet)
        {
            IComponentViewCommunication views = ViewCommunication;
            if (views != null && packet != null)
            {
                views.SendCommandToView(packet);
            }
        }

        public void SendCommandToSingleView(SydefenCommandPacket packet)
        {
            IComponentViewCommunication views = ViewCommunication;
            if (views != null && packet != null)
            {
                views.SendCommandToSingleView(packet);
            }
        }
        #endregion To the views

        #region From the views
        /// <summary>
        /// The current state for a client that opens a view of the component; null if there is
        /// nothing to show.
        /// </summary>
        public virtual SydefenDataPacket GetActualValue(int ClientId)
        {
            return null;
        }

        /// <summary>
        /// Data sent by a view.
        /// </summary>
        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            MouseOverTCDP mouseOver = value as MouseOverTCDP;
            if (mouseOver != null && _SpOutMouseOver != null && SharedProperties.GetSharedProperty(_SpOutMouseOver.SPID) != null)
            {
                _SpOutMouseOver.SendValue(mouseOver.MouseOver);
            }
        }

        /// <summary>
        /// Data sent by a view that waits for an answer.
        /// </summary>
        public virtual SydefenDataPacket DataReceivedFromViewModelWithReturn(SydefenDataPacket value)
        {
            return null;
        }

        /// <summary>
        /// A command sent by a view.
        /// </summary>
        public virtual void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
        }

        /// <summary>
        /// A command sent by a view that waits for an answer.
        /// </summary>
        public virtual SydefenDataPacket CommandReceivedFromViewModelWithReturn(SydefenCommandPacket value)
        {
            return null;
        }

        /// <summary>
        /// A client uploaded a file for the component.
        /// </summary>
        public virtual void FileUploaded(string FileName, object param, int ClientID)
        {
        }

        /// <summary>
        /// A file the component offers for download; null if it has none.
        /// </summary>
        public virtual Stream GetDataExportFile(object parameter)
        {
            return null;
        }
        #endregion From the views
    }
}
