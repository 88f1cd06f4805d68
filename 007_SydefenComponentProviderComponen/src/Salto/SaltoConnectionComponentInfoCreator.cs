using System;

using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Config;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Interfaces;
using Sydefen.Definitions.Salto;
using Sydefen.Resources;

using NLog;

namespace Sydefen.ComponentProvider.Components.Salto;

/// <summary>
/// Erstellt die <see cref="ConnectionComponentInfo"/> für die <see cref="SaltoComponent"/>.
/// </summary>
public class SaltoConnectionComponentInfoCreator
{
    /// <summary>
    /// Erstellt die <see cref="ConnectionComponentInfo"/> für die <see cref="SaltoComponent"/>.
    /// </summary>
    /// <param name="component">Die zugehörige <see cref="SaltoComponent"/>.</param>
    /// <param name="lst">Liste der möglichen SPs. Wird genutzt um die Namen der SPs nachzuschlagen.</param>
    /// <returns>Die erstellte <see cref="ConnectionComponentInfo"/>.</returns>
    public static ConnectionComponentInfo Create(SaltoComponent component, Lazy<SharedPropertyInfoList> lst)
    {
        var cci = new ConnectionComponentInfo();
        var index = 0;

        // Each ColumnInfo is paired with a DataColumn in the same order, so index matches the
        // column position in DPs. Adding, removing or reordering one side without the other shifts
        // every later column.
        cci.ColumnList.Add(new ColumnInfo(index++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));

        var columnData = new System.Data.DataColumn();
        columnData.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
        columnData.ColumnName = "Sp";
        columnData.ReadOnly = true;
        columnData.DataType = typeof(string);
        cci.DPs.Columns.Add(columnData);

        cci.ColumnList.Add(new ColumnInfo(index++, int.MaxValue, DPTViewRes.DPTVIEW_SALTO_ENTITY_NAME, true, true, true, null));

        columnData = new System.Data.DataColumn();
        columnData.Caption = DPTViewRes.DPTVIEW_SALTO_ENTITY_NAME;
        columnData.ColumnName = "Name";
        columnData.ReadOnly = true;
        columnData.DataType = typeof(string);
        cci.DPs.Columns.Add(columnData);

        cci.ColumnList.Add(new ColumnInfo(index++, int.MaxValue, DPTViewRes.DPTVIEW_SALTO_ENTITY_ID, true, true, true, null));

        columnData = new System.Data.DataColumn();
        columnData.Caption = DPTViewRes.DPTVIEW_SALTO_ENTITY_ID;
        columnData.ColumnName = "Id";
        columnData.ReadOnly = true;
        columnData.DataType = typeof(string);
        cci.DPs.Columns.Add(columnData);

        cci.ColumnList.Add(new ColumnInfo(index++, int.MaxValue, DPTViewRes.DPTVIEW_SALTO_ENTITY_TYPE, true, true, true, null));

        columnData = new System.Data.DataColumn();
        columnData.Caption = DPTViewRes.DPTVIEW_SALTO_ENTITY_TYPE;
        columnData.ColumnName = "Type";
        columnData.ReadOnly = true;
        columnData.DataType = typeof(string);
        cci.DPs.Columns.Add(columnData);

        cci.ColumnList.Add(new ColumnInfo(index++, int.MaxValue, DPTViewRes.DPTVIEW_SALTO_SP_TYPE, true, true, true, null));

        columnData = new System.Data.DataColumn();
        columnData.Caption = DPTViewRes.DPTVIEW_SALTO_SP_TYPE;
        columnData.ColumnName = "SP Type";
        columnData.ReadOnly = true;
        columnData.DataType = typeof(string);
        cci.DPs.Columns.Add(columnData);

        // The SPID column is added last and created with false for the three flags the visible
        // columns set to true. Every Rows.Add call passes the SPID as its sixth value.
        cci.ColumnList.Add(new ColumnInfo(index++, int.MaxValue, "SPID", false, false, false, null));

        columnData = new System.Data.DataColumn();
        columnData.Caption = "SPID";
        columnData.ColumnName = "SPID";
        columnData.ReadOnly = true;
        // This column holds the SharedPropertyID object itself, not its text, so rows must pass
        // the ID value.
        columnData.DataType = typeof(SharedPropertyID);
        cci.DPs.Columns.Add(columnData);

        // Entities bearbeiten
        foreach (var entity in component._Property_Entities.Values)
        {
            // Hier nur alle "Türen" anzeigen. Sonst wird die Liste zu groß.
            if (!entity.IsEnterableObjectType()) continue;

            var sSPName = "";

            // The channel name passed here and the resource key passed to AddExtraSPChannel differ
            // for the timestamp channel. The two strings are kept separately and need not match.
            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEventDebug");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventDebug", component, cci, entity);

            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEventId");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventId", component, cci, entity);

            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixTimestamp");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventTimestamp", component, cci, entity);

            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEventOperationCode");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventOperationCode", component, cci, entity);

            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEventOperationDescription");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventOperationDescription", component, cci, entity);

            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEventIsExit");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventIsExit", component, cci, entity);

            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEventSubjectType");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventSubjectType", component, cci, entity);

            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEventSubjectId");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventSubjectId", component, cci, entity);

            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEventUser");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventUser", component, cci, entity);

            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEventUsedKey");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventUsedKey", component, cci, entity);

            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEventAccepted");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventAccepted", component, cci, entity);

            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEventRejected");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEventRejected", component, cci, entity);

            // Channel zum anfordern der Zugriffsrechte an der Tür
            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEntityExportAllAccessData");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEntityExportAllAccessData", component, cci, entity);

            // Channel zum anfordern der Zugriffsrechte an der Tür
            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEntityExportAccessDataForKey");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEntityExportAccessDataForKey", component, cci, entity);

            // Channel zum anfordern der Zugriffsrechte an der Tür
            sSPName = entity.GetEntitySpNameFromChannelName("SpSuffixEntityExportAccessDataForUser");
            AddExtraSPChannel(sSPName, "Salto.SpSuffixEntityExportAccessDataForUser", component, cci, entity);
        }

        // Eventuell noch hinzugefügte SPs aus den Module-Configs einfügen
        var iter = component.GetSharedProperties();
        // Static properties are added after all door rows, so they always appear at the end of the
        // table.
        while (iter.MoveNext())
        {
            var sp = (SharedProperty)iter.Current;

            // Non-static properties are skipped here; door channels were added above through their
            // entities.
            if (!sp.IsStatic) continue;

            var displayName = GetDisplayName(sp.SPID, lst);

            // Static properties belong to no entity, so the entity name, ID, type and channel kind
            // columns get empty strings.
            cci.DPs.Rows.Add(displayName, "", "", "", "", sp.SPID);
        }

        return cci;
    }

    /// <summary>
    /// Versucht den Name des SPs bastierend auf die SPID aus dem <see cref="SharedPropertyInfoList"/> zu suchen.
    /// </summary>
    /// <param name="spid">Zu suchende SPID.</param>
    /// <param name="lst">Generierte Liste der möglichen SPs im Programm.</param>
    /// <returns>Sofern gefunden, der Anzeigename des SPs, ansonsten "&lt;Not found&gt;".</returns>
    private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
    {
        // Returned when the catalogue has no entry with this SPID, so a missing entry still yields
        // a row.
        var displayName = "<Not found>";

        // lst is Lazy, so the catalogue is only built when the first static property needs a name.
        // Find returns the first match, which matters if the catalogue has duplicate SPIDs.
        var combinationEntry = lst.Value.Find(x => x.SPID == spid);
        if (combinationEntry != null)
            displayName = combinationEntry.DisplayName;

        return displayName;
    }

    /// <summary>
    /// Fügt einen extra SP zu une einer <see cref="SaltoEntity"/> der Liste der verfügbaren SPs hinzu.
    /// </summary>
    /// <param name="sSPName">Name des SPs.</param>
    /// <param name="suffixResKey">Resour,cen-Key desType suffix.</param>
    /// <param name="component">Verweis auf die <see cref="SaltoComponent"/>.</param>
    /// <param name="cci">Zu erweiternde <see cref="ConnectionComponentInfo"/>.</param>
    /// <param name="chan">Verweise auf die <see cref="SaltoEntity"/>.</param>
    private static void AddExtraSPChannel(string sSPName, string suffixResKey, SaltoComponent component,
            ConnectionComponentInfo cci, SaltoEntity chan)
    {
        // A channel name with no matching shared property adds no row. Doors lacking a channel
        // therefore show fewer rows, and the method does not fail.
        var sp = component.GetSharedPropertyByInternalName(sSPName);
        if (sp != null)
        {
            // The six values follow the column order set up in Create: name, entity, ID, type,
            // channel kind and SPID.
            cci.DPs.Rows.Add(
                TranslateDynSpName(sSPName, suffixResKey),
                chan.Name,
                chan.EntityId,
                chan.Type,
                PDRes.GetString(suffixResKey),
                sp.SPID);
        }
    }

    /// <summary>
    /// Übersetzt einen SP-Name (Salto#extra + Kanalnamen).
    /// </summary>
    /// <param name="spName">Name des SPs.</param>
    /// <param name="resKey">Zugehöriger Translation-Key.</param>
    private static string TranslateDynSpName(string spName, string resKey)
    {
        string name;
        try
        {
            // Everything up to and including the last '#' is kept, and the translated suffix
            // replaces what follows. For example, "Door#Timestamp" becomes "Door#" plus the
            // translated text.
            var stelle = spName.LastIndexOf('#');
            // With no '#', LastIndexOf returns -1 and Substring throws. The catch then logs the
            // error and falls back to the untranslated name, so one bad name does not abort
            // building the table.
            name = spName.Substring(0, stelle) + "#";
            name += PDRes.GetString(resKey);
        }
        catch (Exception e)
        {
            SimpleTrace.Error(e.ToString());
            name = spName;
        }
        return name;
    }
}
