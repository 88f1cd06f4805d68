/*
 * View model for a lookup editor whose text is built up by commands from the component model
 * rather than by direct typing: insert-char, backspace and clear edit Text, and send packs the
 * current Text into a RecieveValue command back to the model. A persisted ReadOnly property,
 * registered in InitStaticProperties, is turned into the bindable IsReadOnly flag by
 * SetReadOnlyState. This happens after loading, when user rights are applied, and when ReadOnly is
 * triggered at runtime. Commands are dropped when the rights check fails, and exceptions in packet
 * handling are traced rather than propagated.
 */
using System;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.Formatting;
using Sydefen.Definitions.Param;
using Sydefen.Definitions.Conversion.Converter;

using Sydefen.ComponentModel;

using Sydefen.Utils.WpfUtils;
using Sydefen.Utils.Conversion;

using Sydefen.Component.Definitions;

using Sydefen.DataPackets;
using Sydefen.DataPackets.Graphic.Display;
using Sydefen.DataPackets.LookupEditor;

using Sydefen.Editor.Definitions.Graphic.Display.Editable.ValueRange;


namespace Sydefen.ComponentProvider.ViewModelVisible.LookupEditor
{
    public class LookupEditorViewModel : SydefenVisibleComponentViewModel
    {
        #region Properties

        /// <summary>
        /// Bindable text buffer, changed only by the editing commands; its setter raises
        /// PropertyChanged so the view refreshes.
        /// </summary>
        public String Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// View-side read-only flag derived from ReadOnly and, on a client, from the user's rights;
        /// it is not stored in the property store.
        /// </summary>
        public Boolean IsReadOnly
        {
            get { return _IsReadOnly; }
            set
            {
                _IsReadOnly = value;
                OnPropertyChanged("IsReadOnly");
            }
        }

        #endregion Properties

        #region Interface Implementation

        /// <summary>
        /// Configured read-only setting kept in the base property store; unlike IsReadOnly it
        /// raises no PropertyChanged here and reaches the UI only through SetReadOnlyState.
        /// </summary>
        public Boolean ReadOnly
        {
            get { return (Boolean)GetValue("ReadOnly"); }
            set
            {
                SetValue("ReadOnly", value);
            }
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Default is true, so a newly created editor starts read-only until configured
            // otherwise.
            AddProperty("ReadOnly", typeof(Boolean), (UInt16)(PropertyFlag.Normal), true);

            // Rights are limited to client and advanced-client activation; AfterLoad repeats this
            // so loaded components get the same flags.
            SetRightsActivationFlags();
        }


        public override void AfterLoad()
        {
            base.AfterLoad();

            SetRightsActivationFlags();

            // The loaded ReadOnly value is applied after the rights flags are set, because
            // SetReadOnlyState may consult Rights.
            SetReadOnlyState(ReadOnly);
        }

        /// <summary>
        /// A configured true always wins; a configured false is overridden to read-only on a client
        /// when UsableAuthorization(Rights) fails. Example: ReadOnly false, client, no
        /// authorization gives IsReadOnly true.
        /// </summary>
        private void SetReadOnlyState(bool bReadOnly)
        {
            IsReadOnly = bReadOnly;

            if (AppFunctions.IsClient() && !bReadOnly)
            {
                IsReadOnly = !UsableAuthorization(Rights);
            }
        }

        /// <summary>
        /// Applies the configured ReadOnly and, on a client, the user's rights, as after loading.
        /// </summary>
        public override void ApplyUserRights()
        {
            base.ApplyUserRights();
            SetReadOnlyState(ReadOnly);
        }

        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            try
            {
                SetVisibility(value.Visible);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            try
            {
                // Every command, including Send, is ignored without usable authorization.
                if (!UsableAuthorization(Rights))
                    return;

                LookupEditorCommandPacket specValue = value as LookupEditorCommandPacket;
                if (specValue != null)
                {
                    if (specValue.Action == LookUpEditorAction.Send)
                    {
                        TriggerSendValue(Text);
                    }
                    else if (specValue.Action == LookUpEditorAction.InsertChar)
                    {
                        // The parameter is appended as text, and a null parameter appends nothing.
                        // Example: Text "12" with parameter '3' becomes "123".
                        Text = Text + specValue.Parameter?.ToString();
                    }
                    else if (specValue.Action == LookUpEditorAction.Clear)
                    {
                        Text = string.Empty;
                    }
                    else if (specValue.Action == LookUpEditorAction.Backspace)
                    {
                        // Backspace on empty text does nothing instead of calling Substring with a
                        // negative length.
                        if (Text.Length > 0)
                        {
                            Text = Text.Substring(0, Text.Length - 1);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool bRetVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            // For ReadOnly the specific handler's result replaces the base result; for other names
            // the base result is returned unchanged.
            if (sInternalPropertyName.Equals("ReadOnly"))
            {
                bRetVal = TriggerReadOnlyValue(Value, ref ErrorMessage);
            }

            return bRetVal;
        }

        private bool TriggerReadOnlyValue(object value, ref String errMsg)
        {
            bool bRetVal = true;

            try
            {
                // A value that is not a boxed Boolean throws on the cast and is reported through
                // errMsg with a false result.
                ReadOnly = (Boolean)value;
                SetReadOnlyState(ReadOnly);
            }
            catch (Exception e)
            {
                bRetVal = false;
                errMsg = e.Message;
            }

            return bRetVal;
        }

        private void TriggerSendValue(Object Parameter)
        {
            // Reply packet addressed with this component's ID; it carries the value in Parameter
            // under the RecieveValue action.
            LookupEditorCommandPacket dataPacket = new LookupEditorCommandPacket(ID);
            dataPacket.Action = LookUpEditorAction.RecieveValue;
            dataPacket.Parameter = Parameter;
            SendCommandToModel(dataPacket);
        }

        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = (byte)(UserConfigAppSelectionFunction.Client | UserConfigAppSelectionFunction.ClientAdvanced);
        }



        #endregion Interface Implementation



        #region Fields

        private String _Text = String.Empty;
        private Boolean _IsEnabled = true;
        private Boolean _IsReadOnly = false;

        #endregion Fields
    }
}
