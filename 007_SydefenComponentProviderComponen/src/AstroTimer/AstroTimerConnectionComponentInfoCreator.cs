/*
 * Builds a two-column table of an astro timer component's static shared properties, pairing each
 * property's display name with its ID. Each ColumnInfo is added in step with its DataColumn, so
 * column indexes match the order of values in each row.
 */
using System;
using Sydefen.Definitions.Info;


using Sydefen.Resources;
using Component = Sydefen.Component;

namespace Sydefen.ComponentProvider.Components.AstroTimer;

public class AstroTimerConnectionComponentInfoCreator
{
    public static ConnectionComponentInfo Create(AstroTimerComponent component, Lazy<SharedPropertyInfoList> lst)
    {
        ConnectionComponentInfo info = new ConnectionComponentInfo();
        int nr = 0;
        // nr++ numbers the columns 0 and then 1, matching the value order later passed to
        // Rows.Add.
        info.ColumnList.Add(new ColumnInfo(nr++, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));
        var column = new System.Data.DataColumn();
        column.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
        column.ColumnName = "Name";
        column.ReadOnly = true;
        column.DataType = typeof (string);
        info.DPs.Columns.Add(column);

        info.ColumnList.Add(new ColumnInfo(nr++, Int32.MaxValue, "SPID", false));
        var column2 = new System.Data.DataColumn();
        column2.Caption = "SPID";
        column2.ColumnName = "SPID";
        column2.ReadOnly = true;
        column2.DataType = typeof (Sydefen.Definitions.IDs.SharedPropertyID);
        info.DPs.Columns.Add(column2);

        var enu = component.GetSharedProperties();
        while (enu.MoveNext())
        {
            // The cast assumes every enumerated item is a SharedProperty. Properties that are not
            // static get no row.
            Component.Definitions.Communication.SharedProperty sp = (Component.Definitions.Communication.SharedProperty)enu.Current;
            if (sp.IsStatic)
            {
                string displayText = GetDisplayName(sp.SPID, lst);
                info.DPs.Rows.Add(displayText,  sp.SPID);
            }
        }
        return info;
    }
	
	    private static string GetDisplayName(Sydefen.Definitions.IDs.SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
    {
        string displayName = "<Not found>";
        // The lazy list is loaded on its first lookup, so it is never built when there is no
        // static property. Find returns the first match.
        SharedPropertyInfo info = lst.Value.Find(x => x.SPID == spid);
        if (info != null)
        {
            displayName = info.DisplayName;
        }
        
        return displayName;
    }
    private static string TranslateDynSPName(string SPName, string ResKey)
    {
		string sName = string.Empty;
		try
		{
            // Drops everything from the last '#' on, then appends ResKey. For example, "Sun#3"
            // with "_Rise" gives "Sun_Rise". A name without '#' gets ResKey appended whole.
            int nPos = SPName.LastIndexOf("#");
			if(nPos != -1)
			{
				sName = SPName.Substring(0, nPos);
			}
			else
			{
                 sName = SPName;
			}
			sName += ResKey;
		}
        catch (Exception err)
        {
			// If an exception is thrown, it is logged and the input name is returned unchanged.
			Sydefen.Definitions.SimpleTrace.Error(err.ToString());
			sName = SPName;
        }
		
		return sName;
    }
}
