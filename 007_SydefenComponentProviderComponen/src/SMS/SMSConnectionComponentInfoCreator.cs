using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.SMS;
using Sydefen.Resources;
using SharedProperty = Sydefen.Component.Definitions.Communication.SharedProperty;

namespace Sydefen.ComponentProvider.Components.SMS
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// Class SMSConnectionComponentInfoCreator.
    /// </summary>
    public class SMSConnectionComponentInfoCreator
    {
        /// <summary>
        /// Creates the specified component.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="lst">The LST.</param>
        /// <returns>ConnectionComponentInfo.</returns>
        public static ConnectionComponentInfo Create(SMSComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            // Builds the data-point table for one SMS connection. ColumnList and the DPs columns
            // are added in the same order, so each ColumnInfo index (0 to 3) matches the position
            // of its DataColumn.
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // add columns for display names of SharedProperties
            int iCounter = 0;
            // The Name column keeps ColumnInfo index 0; rows below are object arrays that rely on
            // this order: name, message, recipient, SPID.
            cci.ColumnList.Add(new ColumnInfo(iCounter++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));

            // ... and Data
            DataColumn dcName = new DataColumn();
            dcName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dcName.ColumnName = "Name";
            dcName.ReadOnly = true;
            dcName.DataType = typeof(string);
            cci.DPs.Columns.Add(dcName);

            // ... and the message column
            cci.ColumnList.Add(new ColumnInfo(iCounter++, int.MaxValue, DPTViewRes.DPTVIEW_PUSH_NOTIFICATION_MESSAGE, true, true, true, null));
            DataColumn dcMessage = new DataColumn();
            dcMessage.Caption = DPTViewRes.DPTVIEW_PUSH_NOTIFICATION_MESSAGE;
            dcMessage.ColumnName = "Message";
            dcMessage.ReadOnly = true;
            dcMessage.DataType = typeof(string);
            cci.DPs.Columns.Add(dcMessage);

            cci.ColumnList.Add(new ColumnInfo(iCounter++, int.MaxValue, DPTViewRes.DPTVIEW_PUSH_NOTIFICATION_RECIPIENT, true, true, true, null));
            DataColumn dcRecipient = new DataColumn();
            dcRecipient.Caption = DPTViewRes.DPTVIEW_PUSH_NOTIFICATION_RECIPIENT;
            dcRecipient.ColumnName = "Recipient";
            dcRecipient.ReadOnly = true;
            dcRecipient.DataType = typeof(string);
            cci.DPs.Columns.Add(dcRecipient);

            // ... and the ID column
            cci.ColumnList.Add(new ColumnInfo(iCounter++, int.MaxValue, "SPID", false, false, false, null)); // a column with the id of the shared property
            DataColumn dcID = new DataColumn();
            dcID.Caption = "SPID";
            dcID.ColumnName = "SPID";
            dcID.ReadOnly = true;
            dcID.DataType = typeof(Definitions.IDs.SharedPropertyID);
            cci.DPs.Columns.Add(dcID);

            // Each channel can add four kinds of row (message, trigger, debug, error), and each
            // kind repeats once per recipient of that channel.
            foreach (SMSChannel chan in component._Property_Channels.Values)
            {
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessage"), "SMS.SpSuffixMessage", component, cci, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageTrigger"), "SMS.SpSuffixMessageTrigger", component, cci, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageDebug"), "SMS.SpSuffixMessageDebug", component, cci, chan);
                // The error row uses the resource key "SMS.SpSuffixError" for its display text,
                // while its SP name is built with "SpSuffixMessageError".
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageError"), "SMS.SpSuffixError", component, cci, chan);
            }

            // Recipient rows put the recipient name in the Message column as well as in the
            // Recipient column.
            foreach (Recipient rec in component._Property_Recipients.Values)
            {
                AddExtraSPRecipient(HelperFunctions.GetSpNameFromRecipientName(rec.Name, rec.ID, "SpSuffixMessage"), "SMS.SpSuffixMessage", component, cci, rec);
            }

            // find all static shareded properties and make an entry in the info
            IEnumerator iEnum = component.GetSharedProperties();
            // Only static shared properties are listed here, because the dynamic ones were already
            // added per channel and per recipient above.
            while (iEnum.MoveNext())
            {
                SharedProperty sp = (SharedProperty)iEnum.Current;
                if (sp.IsStatic)
                {
                    string sDispName = GetDisplayName(sp.SPID, lst);
                    // Static properties have no message or recipient, so both columns are filled
                    // with "n.a.".
                    cci.DPs.Rows.Add(new object[] { sDispName, "n.a.", "n.a.", sp.SPID });
                }
            }

            return cci;
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <param name="spid">The spid.</param>
        /// <param name="lst">The LST.</param>
        /// <returns>System.String.</returns>
        private static string GetDisplayName(Definitions.IDs.SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // This is the fallback text when the SPID is not in the list.
            string sDispName = "<Not found>";

            // find info
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);

            if (spi != null)
            {
                sDispName = spi.DisplayName;
            }

            return sDispName;
        }

        /// <summary>
        /// Adds the extra sp channel.
        /// </summary>
        /// <param name="sSPName">Name of the s sp.</param>
        /// <param name="suffixResKey">Resource key of the SP name suffix.</param>
        /// <param name="component">The component.</param>
        /// <param name="cci">The cci.</param>
        /// <param name="chan">The channel.</param>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, SMSComponent component, ConnectionComponentInfo cci, SMSChannel chan)
        {
            // One row is added per recipient ID, all with the same SP. So a channel with 3
            // recipients gives 3 rows per suffix, and a channel with none gives no rows.
            foreach (int recipientID in chan.RecipientIds)
            {
                // The lookup does not depend on recipientID. When the SP is not found, nothing is
                // added for any recipient.
                SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
                if (sp != null)
                {
                    cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), chan.Name, component.GetRecipientName(recipientID), sp.SPID });
                }
            }
        }

        /// <summary>
        /// Adds the extra sp recipient.
        /// </summary>
        /// <param name="sSPName">Name of the s sp.</param>
        /// <param name="suffixResKey">Resource key of the SP name suffix.</param>
        /// <param name="component">The component.</param>
        /// <param name="cci">The cci.</param>
        /// <param name="rec">The recipient.</param>
        private static void AddExtraSPRecipient(string sSPName, string suffixResKey, SMSComponent component, ConnectionComponentInfo cci, Recipient rec)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), rec.Name, component.GetRecipientName(rec.ID), sp.SPID });
            }
        }

        /// <summary>
        /// Translates the dynamic SP name.
        /// </summary>
        /// <param name="spName">Name of the sp.</param>
        /// <param name="resKey">Resource-Key of the SP-Name</param>
        /// <returns>System.String.</returns>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            // Replaces everything after the last '#' with the translated suffix and keeps the part
            // before it. For example, "A#B#x" becomes "A#B#" followed by the translated text.
            string str;
            try
            {
                // When there is no '#', sharpIndex is -1 and Substring throws. The catch block
                // then returns the name unchanged.
                int sharpIndex = spName.LastIndexOf("#", StringComparison.Ordinal);
                str = spName.Substring(0, sharpIndex) + "#"; // take name with systemID
                str += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                str = spName;
            }

            return str;
        }
    }
}
