/*
 * Builds the table that a connection view shows for a calendar component, with a visible Name
 * column, a hidden SPID column and one row per shared property. Rows for the per-output points
 * come first. Each is labelled with the output name plus a localized suffix and is added only when
 * the component has a point with that internal name. Rows for static points follow, labelled with
 * the display name found in the supplied info list. The info list is lazy and is loaded only when
 * the first static point is looked up.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using System;
using System.Collections.Generic;
using Sydefen.Resources;
using System.Text;
using System.Data;
using System.Collections;
using Sydefen.Definitions.Calendar;

namespace Sydefen.ComponentProvider.Components.Calendar
{
    /// <summary>
    /// Creates the connection component info for the Calendar component
    /// </summary>
    public class CalendarConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(CalendarComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // The column indices come from i++, giving 0 and 1 in the same order as the
            // DataColumns added to DPs. That order is also the order of values in each row array.
            int i = 0;
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));

            DataColumn dc = new DataColumn();
            dc.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            dc.ColumnName = "Name";
            dc.ReadOnly = true;
            dc.DataType = typeof(System.String);
            cci.DPs.Columns.Add(dc);

            // SPID-Column (hidden) is needed for some services (e.g. satisticsview) to recognise the SPs
            cci.ColumnList.Add(new ColumnInfo(i++, int.MaxValue, "SPID", false, false, false, null));
            DataColumn acciSpid = new DataColumn();
            acciSpid.Caption = "SPID";
            acciSpid.ColumnName = "SPID";
            acciSpid.ReadOnly = true;
            acciSpid.DataType = typeof(Definitions.IDs.SharedPropertyID);
            cci.DPs.Columns.Add(acciSpid);

            // Internal names are the output name plus a fixed suffix, while the shown name uses a
            // localized suffix. A point that does not exist for an output gets no row.
            foreach (CalendarOutput co in component._Property_Outputs.Values)
            {
                AddExtraSPChannel(co.GetName(), component, cci, co.GetName());
                AddExtraSPChannel(co.GetName() + "_disable", component, cci, co.GetName() + PDRes.GetString("Calendar.SPSuffix_Lock"));
                AddExtraSPChannel(co.GetName() + "_DisableState", component, cci, co.GetName() + PDRes.GetString("Calendar.SPSuffix_LockState"));
                AddExtraSPChannel(co.GetName() + "_disableWithTrigger", component, cci, co.GetName() + PDRes.GetString("Calendar.SPSuffix_Disable"));
                AddExtraSPChannel(co.GetName() + "_disableWithTriggerState", component, cci, co.GetName() + PDRes.GetString("Calendar.SPSuffix_DisableState"));
                AddExtraSPChannel(co.GetName() + "_offset", component, cci, co.GetName() + PDRes.GetString("Calendar.SPSuffix_OffsetOutput"));
                AddExtraSPChannel(co.GetName() + "_subject", component, cci, co.GetName() + PDRes.GetString("Calendar.SPSuffix_Subject"));
                AddExtraSPChannel(co.GetName() + "_startOffset", component, cci, co.GetName() + PDRes.GetString("Calendar.SPSuffix_StartOffset"));
                AddExtraSPChannel(co.GetName() + "_endOffset", component, cci, co.GetName() + PDRes.GetString("Calendar.SPSuffix_EndOffset"));
                AddExtraSPChannel(co.GetName() + "_outputName", component, cci, co.GetName() + PDRes.GetString("Calendar.SPSuffix_OutputName"));
            }

            IEnumerator spit = component.GetSharedProperties();
            while (spit.MoveNext())
            {
                Component.Definitions.Communication.SharedProperty sp = (Component.Definitions.Communication.SharedProperty)spit.Current;
                // Only static points get a row in this pass. Any other point appears only if it
                // matched one of the per-output names above.
                if (sp.IsStatic)
                {
                    string name = GetDisplayName(sp.SPID, lst);
                    cci.DPs.Rows.Add(new object[] { name, sp.SPID });
                }
            }

            return cci;
        }

        private static string GetDisplayName(Definitions.IDs.SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // This text is returned when no entry in the list has this SPID.
            string strName = "<Not found>";

            // Reading lst.Value loads the list on first use.
            SharedPropertyInfo spInfo = lst.Value.Find(delegate(SharedPropertyInfo x) { return x.SPID == spid; });
            if (spInfo != null)
            {
                strName = spInfo.DisplayName;
            }

            return strName;
        }

        private static void AddExtraSPChannel(string sSPName, CalendarComponent component, ConnectionComponentInfo cci, string translatedName)
        {
            Component.Definitions.Communication.SharedProperty spDisable = component.GetSharedPropertyByInternalName(sSPName);
            if (spDisable != null)
            {
                // The row values follow the column order: shown name, then SPID.
                cci.DPs.Rows.Add(new object[] { translatedName, spDisable.SPID });
            }
        }
    }
}
