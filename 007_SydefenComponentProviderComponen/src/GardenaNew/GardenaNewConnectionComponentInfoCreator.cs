/*
 * Builds the table of data points that a GardenaNew component shows for its connection. Create
 * first declares six columns twice over: as ColumnInfo entries in ColumnList and as typed
 * DataColumns in the DPs table. It then walks every channel and each recognised service on it, and
 * for each service instance it asks AddExtraSPChannel to add one row per fixed name suffix, but
 * only when the component has a shared property with that internal name. Internal names come from
 * GetSpNameFromChannelName, using an instance number that GetServiceInstanceNumber starts at 0 or
 * leaves null, and TranslateDynSPName turns each name into the row's display text. After all
 * channel rows, each static shared property gets a row whose name is looked up through
 * GetDisplayName in the lazily built list.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Singletons;
using Sydefen.Resources;
using System.Data;

namespace Sydefen.ComponentProvider.Components.GardenaNew
{
  /// <summary>
  /// All members are static and no field is kept, so nothing carries over between calls and each
  /// Create call builds a fresh ConnectionComponentInfo.
  /// </summary>
  public class GardenaNewConnectionComponentInfoCreator
  {
    /// <summary>
    /// The lst argument is only read when a static shared property is met, so the Lazy factory runs
    /// at most once per call and not at all for a component without static points. Rows end up
    /// ordered by channel, then service, then instance, then suffix, with the static rows after all
    /// of them.
    /// </summary>
    public static ConnectionComponentInfo Create(GardenaNewComponent component, System.Lazy<SharedPropertyInfoList> lst)
    {
      ConnectionComponentInfo cci = new ConnectionComponentInfo();

      // Running column index: each ColumnInfo takes the current value and bumps it, so the six
      // columns get 0 to 5 in the order they are added, matching the DataColumn order in DPs and
      // the value order of every Rows.Add array below.
      int iColumns = 0;

      // Each column is declared twice with the same caption, once for ColumnList and once for DPs;
      // adding, removing or reordering a column means changing both places and every row array
      // further down.
      cci.ColumnList.Add(new ColumnInfo(iColumns++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
      DataColumn dcName = new DataColumn();
      dcName.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME;
      dcName.ColumnName = "Name";
      // ReadOnly only stops a cell from being changed after its row is in the table; Rows.Add with
      // a value array still fills it, which is how every row here is created.
      dcName.ReadOnly = true;
      dcName.DataType = typeof(string);
      cci.DPs.Columns.Add(dcName);

      // Filled with the channel's Name by AddExtraSPChannel and left as an empty string for static
      // points.
      cci.ColumnList.Add(new ColumnInfo(iColumns++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_DEVNAME, true, true, true, null));
      DataColumn dcConfigName = new DataColumn();
      dcConfigName.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_DEVNAME;
      dcConfigName.ColumnName = "DeviceName";
      dcConfigName.ReadOnly = true;
      dcConfigName.DataType = typeof(string);
      cci.DPs.Columns.Add(dcConfigName);


      // Takes the channel's LocationName for channel rows; static rows leave it empty.
      cci.ColumnList.Add(new ColumnInfo(iColumns++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_LOACTION, true, true, true, null));
      DataColumn dcLocation = new DataColumn();
      dcLocation.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_LOACTION;
      dcLocation.ColumnName = "Location";
      dcLocation.ReadOnly = true;
      dcLocation.DataType = typeof(string);
      cci.DPs.Columns.Add(dcLocation);

      // Holds the text of the service key, produced by service.ToString() at each call site.
      cci.ColumnList.Add(new ColumnInfo(iColumns++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_SERVICE_TYPE, true, true, true, null));
      DataColumn dcService = new DataColumn();
      dcService.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_SERVICE_TYPE;
      dcService.ColumnName = "Service";
      dcService.ReadOnly = true;
      dcService.DataType = typeof(string);
      cci.DPs.Columns.Add(dcService);

      // Receives the localized suffix text, the same text that TranslateDynSPName puts after the
      // last '#' of the row's Name.
      cci.ColumnList.Add(new ColumnInfo(iColumns++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_SP_TYPE, true, true, true, null));
      DataColumn dcDPType = new DataColumn();
      dcDPType.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_SP_TYPE;
      dcDPType.ColumnName = "DPType";
      dcDPType.ReadOnly = true;
      dcDPType.DataType = typeof(string);
      cci.DPs.Columns.Add(dcDPType);

      // The only column captioned by a literal instead of a resource string, and the only one
      // whose three flags are all false.
      cci.ColumnList.Add(new ColumnInfo(iColumns++, int.MaxValue, "SPID", false, false, false, null));
      DataColumn dcSPID = new DataColumn();
      dcSPID.Caption = "SPID";
      dcSPID.ColumnName = "SPID";
      dcSPID.ReadOnly = true;
      // Typed as SharedPropertyID, so the last value of every row array must be of that type or
      // one the DataTable can convert, or Rows.Add throws.
      dcSPID.DataType = typeof(Sydefen.Definitions.IDs.SharedPropertyID);
      cci.DPs.Columns.Add(dcSPID);

      // Channels are visited in the order _Property_Channels.Values yields them, and that order
      // sets the order of channel rows in the table.
      foreach (var chan in component._Property_Channels.Values)
      {
        // Each service key is checked against six known services in separate if blocks; a key that
        // matches none of them adds no rows for this channel.
        foreach (var service in chan.Services.Keys)
        {
          // Ten suffixes per instance: seven attributes and three timestamps. Because
          // AddExtraSPChannel adds only names the component actually has, one instance yields
          // anywhere from zero to ten rows.
          if (service == Definitions.GardenaNew.Services.COMMON)
          {
            // Computed once per service on this channel, before the instance loop, so numbering
            // starts again for every service and every channel.
            var numberOfServiceInstances = GetServiceInstanceNumber(chan, service);
            // The entries under the key are only counted, never read; their number sets how many
            // passes run. With a non-null channel count, three entries give passes numbered 0, 1
            // and 2.
            foreach (var group in chan.Services[service])
            {
              // Each suffix literal is used twice: as the name part given to
              // GetSpNameFromChannelName and, with the "GardenaNew." prefix, as the resource key
              // for the label, so the two must be renamed together.
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Name", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Name"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_BatteryLevel", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_BatteryLevel"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_BatteryState", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_BatteryState"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_RfLinkLevel", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_RfLinkLevel"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_RfLinkState", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_RfLinkState"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Serial", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Serial"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_ModelType", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_ModelType"), service.ToString());

              // Only battery level, battery state and RF link level get timestamp points here; the
              // other COMMON attributes have none.
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_BatteryLevel_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_BatteryLevel_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_BatteryState_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_BatteryState_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_RfLinkLevel_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_RfLinkLevel_Timestamp"), service.ToString());

              //last call to iterate service instance number
              if (numberOfServiceInstances.HasValue)
                numberOfServiceInstances = numberOfServiceInstances + 1;
            }

          }
          // Eight suffixes per instance: four measurements, each followed later by its own
          // timestamp point.
          if (service == Definitions.GardenaNew.Services.SENSOR)
          {
            var numberOfServiceInstances = GetServiceInstanceNumber(chan, service);
            foreach (var tmp in chan.Services[service])
            {
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_LightIntensity", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_LightIntensity"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_SoilHumidity", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_SoilHumidity"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_SoilTemperature", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_SoilTemperature"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_AmbientTemperature", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_AmbientTemperature"), service.ToString());

              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_LightIntensity_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_LightIntensity_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_SoilHumidity_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_SoilHumidity_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_SoilTemperature_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_SoilTemperature_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_AmbientTemperature_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_AmbientTemperature_Timestamp"), service.ToString());

              //last call to iterate service instance number
              if (numberOfServiceInstances.HasValue)
                numberOfServiceInstances = numberOfServiceInstances + 1;
            }
          }
          // Thirteen suffixes per instance: four attributes, their four timestamps and five
          // commands. Command points get rows just like attributes; only the Command part of the
          // suffix sets them apart.
          if (service == Definitions.GardenaNew.Services.MOWER)
          {
            var numberOfServiceInstances = GetServiceInstanceNumber(chan, service);
            foreach (var tmp in chan.Services[service])
            {
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Activity", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Activity"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_State", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_State"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_LastErrorCode", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_LastErrorCode"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Duration", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Duration"), service.ToString());

              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Activity_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Activity_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_State_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_State_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_LastErrorCode_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Duration_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Duration_Timestamp"), service.ToString());

              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_StartOverrideDuration", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_StartOverrideDuration"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_StartOverride", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_StartOverride"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_StopUntilNextTask", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_StopUntilNextTask"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_Pause", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_Pause"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_Unpause", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_Unpause"), service.ToString());

              //last call to iterate service instance number
              if (numberOfServiceInstances.HasValue)
                numberOfServiceInstances = numberOfServiceInstances + 1;
            }
          }
          // Twelve suffixes: the same four attributes and timestamps as MOWER, but four different
          // commands in place of MOWER's five.
          if (service == Definitions.GardenaNew.Services.SMART_MOWER)
          {
            var numberOfServiceInstances = GetServiceInstanceNumber(chan, service);
            foreach (var tmp in chan.Services[service])
            {
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Activity", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Activity"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_State", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_State"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_LastErrorCode", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_LastErrorCode"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Duration", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Duration"), service.ToString());

              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Activity_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Activity_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_State_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_State_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_LastErrorCode_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Duration_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Duration_Timestamp"), service.ToString());

              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_StartOverrideDuration", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_StartOverrideDuration"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_StopOverride", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_StopOverride"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_ParkUntilNextTask", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_ParkUntilNextTask"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_ParkUntilFurtherNotice", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_ParkUntilFurtherNotice"), service.ToString());

              //last call to iterate service instance number
              if (numberOfServiceInstances.HasValue)
                numberOfServiceInstances = numberOfServiceInstances + 1;
            }
          }
          // Thirteen suffixes: MOWER's attributes plus Name, the same four timestamps, and MOWER's
          // commands minus StartOverride.
          if (service == Definitions.GardenaNew.Services.POWER)
          {
            var numberOfServiceInstances = GetServiceInstanceNumber(chan, service);
            foreach (var tmp in chan.Services[service])
            {
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Name", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Name"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Activity", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Activity"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_State", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_State"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_LastErrorCode", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_LastErrorCode"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Duration", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Duration"), service.ToString());

              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Activity_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Activity_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_State_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_State_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_LastErrorCode_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_Duration_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_Duration_Timestamp"), service.ToString());

              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_StartOverrideDuration", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_StartOverrideDuration"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_StopUntilNextTask", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_StopUntilNextTask"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_Pause", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_Pause"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_Unpause", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_Unpause"), service.ToString());

              //last call to iterate service instance number
              if (numberOfServiceInstances.HasValue)
                numberOfServiceInstances = numberOfServiceInstances + 1;
            }
          }
          // Five suffixes per instance: State and LastErrorCode, their two timestamps, and one
          // StopUntilNextTask command.
          if (service == Definitions.GardenaNew.Services.LAWN_MOWER)
          {
            System.Int32? numberOfServiceInstances = GetServiceInstanceNumber(chan, service);
            // Unlike the other blocks, the loop variable is typed as string, so foreach casts each
            // entry to string and would throw InvalidCastException for an entry of another type.
            foreach (string tmp in chan.Services[service])
            {
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_State", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_State"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_LastErrorCode", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_LastErrorCode"), service.ToString());

              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_State_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_State_Timestamp"), service.ToString());
              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Attribute_LastErrorCode_Timestamp", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Attribute_LastErrorCode_Timestamp"), service.ToString());

              AddExtraSPChannel(Definitions.GardenaNew.HelperFunctions.GetSpNameFromChannelName(chan, service, "SpSuffix_Command_StopUntilNextTask", numberOfServiceInstances),
                component, cci, chan, PDRes.GetString("GardenaNew.SpSuffix_Command_StopUntilNextTask"), service.ToString());

              //last call to iterate service instance number
              if (numberOfServiceInstances.HasValue)
                numberOfServiceInstances = numberOfServiceInstances + 1;
            }
          }

        }
      }

      // The shared properties are read through a bare enumerator with MoveNext and Current, so
      // each pass casts Current itself.
      var enu = component.GetSharedProperties();
      while (enu.MoveNext())
      {
        // Any element that is not a SharedProperty makes this cast throw and ends Create without a
        // result.
        var item = (Sydefen.Component.Definitions.Communication.SharedProperty)enu.Current;
        // Rows are added only in AddExtraSPChannel and here, so a non-static property shows up
        // only if a channel suffix lookup above found it.
        if (item.IsStatic)
        {
          // The first call here forces the Lazy list to be built; a property with no matching
          // entry gets the "<Not found>" placeholder.
          string sDisplayName = GetDisplayName(item.SPID, lst);
          // Static points fill all six cells, in the order Name, DeviceName, Location, Service,
          // DPType, SPID. Only Name and SPID carry values; the text columns in between stay
          // empty, and the SPID value goes into the typed "SPID" column.
          cci.DPs.Rows.Add(new object[] {
            sDisplayName,
            "",
            "",
            "",
            "",
            item.SPID});
        }
      }

      // May hold zero rows, when no built name matches a property of the component and there are
      // no static points.
      return cci;
    }    
    
    /// <summary>
    /// Only whether the channel's count is null matters; the count itself is thrown away, so a
    /// count of 1 or 5, or even 0, all yield the same starting value.
    /// </summary>
    private static System.Int32? GetServiceInstanceNumber(Definitions.GardenaNew.GardenaNewChannel chan, Definitions.GardenaNew.Services service)
    {
      // Kept only for the null test; its type is whatever NumberOfServiceInstances returns.
      var numberOfServiceInstances = chan.NumberOfServiceInstances(service);
      if (numberOfServiceInstances != null)
      {
        //the suffixes on the service instances start with 0
        return 0;
      }
      else
      {
        // With null, the caller's HasValue check never increments, so every pass for that service
        // passes null and looks up the same names again.
        return null;
      }
    }

    /// <summary>
    /// Reading lst.Value builds the list on first use and reuses the same list for all later static
    /// points in this Create call.
    /// </summary>
    private static string GetDisplayName(Sydefen.Definitions.IDs.SharedPropertyID spid, System.Lazy<SharedPropertyInfoList> lst)
    {
      // Stays in place when no entry matches the SPID, so a missing entry still shows visible
      // text.
      string sRet = "<Not found>";
      SharedPropertyInfo spinfo = lst.Value.Find(x => x.SPID == spid);
      if (spinfo != null)
      {
        // Taken as stored; if the entry's DisplayName is null, the row's Name cell receives that
        // null.
        sRet = spinfo.DisplayName;
      }
      return sRet;
    }

    /// <summary>
    /// Adds at most one row. The built name is looked up on the component, and nothing happens when
    /// no property has that name, so suffixes a device lacks are skipped without any message.
    /// </summary>
    private static void AddExtraSPChannel(string sSPName, GardenaNewComponent cmsc, ConnectionComponentInfo cci, Definitions.GardenaNew.GardenaNewChannel chan, string sExtraName, string service)
    {
      // The found property supplies only its SPID; the row's text comes from sSPName, sExtraName,
      // the channel and service.
      Sydefen.Component.Definitions.Communication.SharedProperty spsetyTemperatureOffset = cmsc.GetSharedPropertyByInternalName(sSPName);
      if (spsetyTemperatureOffset != null)
      {
        // Values follow the column order set in Create: translated name, channel Name,
        // LocationName, service text, suffix label, and the SPID last so it lands in the typed
        // column.
        cci.DPs.Rows.Add(new object[] {
          TranslateDynSPName(sSPName, sExtraName),
          chan.Name,
          chan.LocationName,
          service,
          sExtraName,
          spsetyTemperatureOffset.SPID
        });
      }
    }

    /// <summary>
    /// Swaps everything after the last '#' of the internal name for the given text, or appends '#'
    /// and the text when there is no '#'. For example, "A#B#C" with "X" gives "A#B#X", and "ABC"
    /// with "X" gives "ABC#X". ResKey receives resource text already looked up, not a key.
    /// </summary>
    private static string TranslateDynSPName(string SPName, string ResKey)
    {
      string sRet = string.Empty;

      try
      {

        // Only the last '#' counts, so earlier '#'-separated parts of the name are kept as they
        // are.
        int lastHashIndex = SPName.LastIndexOf("#");
        if (lastHashIndex != -1)
        {
          // Cuts before the '#' itself, which is added back when the text is appended below.
          sRet = SPName.Substring(0, lastHashIndex);
        }
        else
        {
          // With no '#', the whole internal name is kept and the text is appended to it.
          sRet = SPName;
        }

        sRet += "#" + ResKey;

      }
      catch (System.Exception ex)
      {
        // Any exception is written to the trace and not rethrown, so the caller still adds its
        // row.
        SimpleTrace.Error(ex.ToString());
        // Falls back to the untranslated internal name as the row's display text.
        sRet = SPName;
      }

      return sRet;
    }


  }
}
