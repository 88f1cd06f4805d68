/*
 * Builds the table that a connection view shows for a push-notification sender component. It
 * defines a fixed set of columns, then adds one row for each channel-related shared property that
 * exists on the component, then one row for each static shared property. Create drives the whole
 * process. AddExtraSPChannel turns each channel suffix into a row, using TranslateDynSpName for
 * the label and GetPriorityString for the localized priority. GetDisplayName labels static
 * properties from the lazily supplied info list. Rows are plain object arrays, so their value
 * order must match the column order that Create sets up.
 */
using Sydefen.Definitions.Info;
using Sydefen.Definitions.PushNotificationSender;
using Sydefen.ComponentUtils.PushNotificationSender.redOne;
using Sydefen.Resources;
using System;
using System.Data;
using System.Collections;
using Sydefen.Definitions.IDs;
using System.Collections.Generic;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.PushNotificationSender
{
    public class PushNotificationSenderConnectionComponentInfoCreator
    {
        /// <summary>
        /// Returns a new ConnectionComponentInfo on every call. ColumnList and the DPs DataTable
        /// are filled in step, so each ColumnInfo has a matching DataColumn with the same caption.
        /// </summary>
        public static ConnectionComponentInfo Create(PushNotificationSenderComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // Post-incremented for each ColumnInfo, so the five columns get positions 0 to 4 in
            // the order they are added. Reordering these blocks would also require reordering the
            // object arrays in AddExtraSPChannel and in the static-property loop.
            int idx = 0;

            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));
            DataColumn dc = new DataColumn();
            dc.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dc.ColumnName = "Name";
            dc.ReadOnly = true;
            dc.DataType = typeof(string);
            cci.DPs.Columns.Add(dc);

            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, DPTViewRes.DPTVIEW_PUSH_NOTIFICATION_MESSAGE, true, true, true));
            DataColumn dc2 = new DataColumn();
            dc2.Caption = DPTViewRes.DPTVIEW_PUSH_NOTIFICATION_MESSAGE;
            dc2.ColumnName = "Message";
            dc2.ReadOnly = true;
            dc2.DataType = typeof(string);
            cci.DPs.Columns.Add(dc2);

            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, DPTViewRes.DPTVIEW_PUSH_NOTIFICATION_RECIPIENT, true, true, true));
            DataColumn dc3 = new DataColumn();
            dc3.Caption = DPTViewRes.DPTVIEW_PUSH_NOTIFICATION_RECIPIENT;
            dc3.ColumnName = "Recipient";
            dc3.ReadOnly = true;
            dc3.DataType = typeof(string);
            cci.DPs.Columns.Add(dc3);

            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, DPTViewRes.DPTVIEW_PUSH_NOTIFICATION_PRIORITY, true, true, true));
            DataColumn dc4 = new DataColumn();
            dc4.Caption = DPTViewRes.DPTVIEW_PUSH_NOTIFICATION_PRIORITY;
            dc4.ColumnName = "Priority";
            dc4.ReadOnly = true;
            dc4.DataType = typeof(string);
            cci.DPs.Columns.Add(dc4);

            // This column stores the SharedPropertyID object itself rather than a string. Each row
            // can therefore be mapped back to its property.
            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, "SPID", false, false, false));
            DataColumn dc8 = new DataColumn();
            dc8.Caption = "SPID";
            dc8.ColumnName = "SPID";
            dc8.ReadOnly = true;
            dc8.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(dc8);

            // Every channel gets the four base suffixes (message, trigger, debug, error). The
            // extra suffixes depend on the configured service. A service other than pushsafer,
            // prowl or redone gets only the base four.
            foreach (var nc in component._Property_Channels.Values)
            {
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixMessage"), "PushNotificationSender.SpSuffixMessage", component, cci, nc);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixMessageTrigger"), "PushNotificationSender.SpSuffixMessageTrigger", component, cci, nc);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixMessageDebug"), "PushNotificationSender.SpSuffixMessageDebug", component, cci, nc);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixError"), "PushNotificationSender.SpSuffixError", component, cci, nc);

                // For pushsafer, the acknowledge-pending row is added only when the channel's raw
                // Priority value equals 2. Prowl always gets three extra suffixes and redone
                // always gets seven.
                if (component._Property_Service.Service == ServiceType.pushsafer)
                {
                    if (nc.Priority == 2)
                    {
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixEmergencyAcknowledgePending"), "PushNotificationSender.SpSuffixEmergencyAcknowledgePending", component, cci, nc);
                    }
                }
                else if (component._Property_Service.Service == ServiceType.prowl)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixEmergencyAcknowledgePending"), "PushNotificationSender.SpSuffixEmergencyAcknowledgePending", component, cci, nc);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixCallConfirmed"), "PushNotificationSender.SpSuffixCallConfirmed", component, cci, nc);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixMessageAbort"), "PushNotificationSender.SpSuffixMessageAbort", component, cci, nc);
                }
                else if (component._Property_Service.Service == ServiceType.redone)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixMessageAbort"), "PushNotificationSender.SpSuffixMessageAbort", component, cci, nc);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixMessageSourceGone"), "PushNotificationSender.SpSuffixMessageSourceGone", component, cci, nc);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixCallStart"), "PushNotificationSender.SpSuffixCallStart", component, cci, nc);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixCallDone"), "PushNotificationSender.SpSuffixCallDone", component, cci, nc);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixCallConfirmed"), "PushNotificationSender.SpSuffixCallConfirmed", component, cci, nc);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixCallRejected"), "PushNotificationSender.SpSuffixCallRejected", component, cci, nc);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(nc.Name, "SpSuffixCallAborted"), "PushNotificationSender.SpSuffixCallAborted", component, cci, nc);
                } 
            }

            // Static shared properties are not tied to a channel. The enumerator is walked after
            // the channel rows, so these rows always come last in the table.
            IEnumerator ienum = component.GetSharedProperties();
            while (ienum.MoveNext())
            {
                var sp = (Component.Definitions.Communication.SharedProperty)ienum.Current;
                if (sp.IsStatic)
                {
                    // This is the first place lst.Value is read. The info list is therefore only
                    // materialized if at least one static property exists.
                    string sName = GetDisplayName(sp.SPID, lst);
                    // Placeholder text fills the message, recipient and priority columns, so the
                    // five-value row still lines up with the five columns.
                    cci.DPs.Rows.Add(new object[]
                      {
                            sName,
                            "n.a.",
                            "n.a.",
                            "n.a.",
                            sp.SPID
                      });
                }
            }
            return cci;
        }


        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // The fallback label is returned when no entry matches, so the row is still added with
            // a visible marker.
            string sSPName = "<Not found>";
            // Takes the entry whose SPID equals the requested one. The predicate compares with ==,
            // so the match follows SharedPropertyID's equality operator.
            var spInfo = lst.Value.Find(x => x.SPID == spid);
            if (spInfo != null)
                sSPName = spInfo.DisplayName;
            return sSPName;
        }

        private static void AddExtraSPChannel(string sSPName, string suffixResKey, PushNotificationSenderComponent component, ConnectionComponentInfo cci, PushNotificationSenderChannel chan)
        {
            // The lookup uses the internal name built from the channel name and suffix. If the
            // component has no property by that name, no row is added. This is how a suffix that
            // does not apply to the component is skipped without error.
            var spNewColor = component.GetSharedPropertyByInternalName(sSPName);
            if (spNewColor != null)
            {
                string recipientString = "";
                // Recipient names are joined with ";" and no trailing separator. For example, ids
                // 3 and 7 whose names are A and B give "A;B". A channel with no recipients gives
                // an empty string.
                foreach (int recipientId in chan.RecipientIds)
                {
                    if (recipientString != "")
                        recipientString += ";";
                    recipientString += component.GetRecipientName(recipientId);
                }
                    
                // Values follow the column order Name, Message, Recipient, Priority, SPID. The
                // Message column receives the channel's name.
                cci.DPs.Rows.Add(new object[]
                {
                        TranslateDynSpName(sSPName, suffixResKey),
                        chan.Name,
                        recipientString,
                        GetPriorityString(chan, component._Property_Service.Service),
                        spNewColor.SPID
                });
            }

        }

        private static void AddExtraSPChannelProwl(string sSPName, PushNotificationSenderComponent component, ConnectionComponentInfo cci, PushNotificationSenderChannel chan)
        {
            var spNewColor = component.GetSharedPropertyByInternalName(sSPName);
            if (spNewColor != null)
            {
                cci.DPs.Rows.Add(new object[]
                {
                        sSPName,
                        GetPriorityString(chan, component._Property_Service.Service),
                        spNewColor.SPID
                });
            }

        }

        private static string GetPriorityString(PushNotificationSenderChannel chan, ServiceType service)
        {
            // Returned unchanged when the non-redone branch meets a value that no case handles.
            string priorityString = "";
            // Redone uses its own priority enum. Every other service reads the same integer
            // through NotificationPriority.
            if (service != ServiceType.redone)
            {
                // The stored integer is cast directly, so the case that runs depends only on the
                // numeric value of chan.Priority.
                NotificationPriority prio = (NotificationPriority)chan.Priority;
                switch (prio)
                {
                    case NotificationPriority.lowest:
                        priorityString = InvisibleRes.ENUM_SYDEFENPRIORITY_LOWEST;
                        break;
                    case NotificationPriority.low:
                        priorityString = InvisibleRes.ENUM_SYDEFENPRIORITY_NORMAL;
                        break;
                    case NotificationPriority.normal:
                        priorityString = InvisibleRes.ENUM_SYDEFENPRIORITY_NORMAL;
                        break;
                    case NotificationPriority.high:
                        priorityString = InvisibleRes.ENUM_SYDEFENPRIORITY_HIGH;
                        break;
                    case NotificationPriority.emergency:
                        priorityString = InvisibleRes.ENUM_SYDEFENPRIORITY_EMERGENCY;
                        break;
                }
            }
            else
            {
                // The same stored integer is read through the redone enum here. It can therefore
                // map to a different label than the other branch would give it.
                redOneNotificationPriority prio = (redOneNotificationPriority)chan.Priority;
                switch (prio)
                {
                    case redOneNotificationPriority.standard:
                        priorityString = InvisibleRes.ENUM_REDONEPRIORITY_STANDARD;
                        break;
                    case redOneNotificationPriority.emergency:
                        priorityString = InvisibleRes.ENUM_REDONEPRIORITY_EMERGENCY;
                        break;
                    case redOneNotificationPriority.veryVeryHigh:
                        priorityString = InvisibleRes.ENUM_REDONEPRIORITY_VERYVERYHIGH;
                        break;
                    case redOneNotificationPriority.veryHigh:
                        priorityString = InvisibleRes.ENUM_REDONEPRIORITY_VERYHIGH;
                        break;
                    case redOneNotificationPriority.high:
                        priorityString = InvisibleRes.ENUM_REDONEPRIORITY_HIGH;
                        break;
                    case redOneNotificationPriority.normal:
                        priorityString = InvisibleRes.ENUM_REDONEPRIORITY_NORMAL;
                        break;
                    case redOneNotificationPriority.low:
                        priorityString = InvisibleRes.ENUM_REDONEPRIORITY_LOW;
                        break;
                    case redOneNotificationPriority.veryLow:
                        priorityString = InvisibleRes.ENUM_REDONEPRIORITY_VERYLOW;
                        break;
                    case redOneNotificationPriority.veryVeryLow:
                        priorityString = InvisibleRes.ENUM_REDONEPRIORITY_VERYVERYLOW;
                        break;                    
                    // Unlike the other branch, an unmatched redone value gets an explicit
                    // not-selected label instead of an empty string.
                    default:
                        priorityString = InvisibleRes.ENUM_REDONEPRIORITY_NOTSELECTED;
                        break;
                }
            }
            return priorityString;
        }

        private static string TranslateDynSpName(string spName, string resKey)
        {
            string result = "";
            try
            {
            // Only the text up to the last '#' is kept, and the localized suffix text replaces
            // whatever followed it. For example, "Chan1#Msg" becomes "Chan1#" plus
            // PDRes.GetString(resKey).
            int pos = spName.LastIndexOf("#", StringComparison.Ordinal);
            result = spName.Substring(0, pos) + "#";
            result += PDRes.GetString(resKey);

            }
            catch (Exception ex)
            {
                // A name without '#' makes LastIndexOf return -1, and Substring(0, -1) then
                // throws. The error is traced and the untranslated name is used as the label, so a
                // bad name never stops table construction.
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                result = spName;
            }
            return result;
        }
    }
}
