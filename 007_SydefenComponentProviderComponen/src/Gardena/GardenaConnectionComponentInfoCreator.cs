/*
 * Builds a ConnectionComponentInfo that lists a Gardena component's shared properties as a table,
 * pairing each ColumnList entry with a matching DataColumn in DPs. Create defines five columns,
 * then walks every channel and, for each ability the channel reports, asks HelperFunctions for
 * internal shared-property names, including timestamp variants for most of them. AddExtraSPChannel
 * adds a row only when the component owns a property with that exact internal name, and labels it
 * through TranslateDynSPName. A second pass adds a row for each static shared property, labelled
 * through GetDisplayName from the lazily built info list. Every row array must follow the column
 * order set up at the start of Create.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Sydefen.Definitions;
using Sydefen.Definitions.Gardena;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.Gardena
{
  /// <summary>
  /// Stateless helper: all members are static and build a fresh ConnectionComponentInfo on each
  /// call, so nothing is shared between calls.
  /// </summary>
  public class GardenaConnectionComponentInfoCreator
  {
    /// <summary>
    /// Returns the populated table for one component; rows from channel abilities come first, then
    /// rows for static shared properties. lst.Value is read only inside GetDisplayName, so the lazy
    /// list is built only if the component has at least one static shared property.
    /// </summary>
    public static ConnectionComponentInfo Create( GardenaComponent component, Lazy<SharedPropertyInfoList> lst )
    {
      ConnectionComponentInfo cci = new Sydefen.Definitions.Info.ConnectionComponentInfo();
      // Post-increment gives the five columns the indices 0 to 4 in the order they are added
      // below.
      int nCol = 0;

      // Name column. Its ColumnInfo passes false as the first flag, where the three device columns
      // that follow pass true.
      cci.ColumnList.Add( new Sydefen.Definitions.Info.ColumnInfo( nCol++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true ) );
      DataColumn col1 = new DataColumn();
      col1.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME;
      col1.ColumnName = "Name";
      col1.ReadOnly = true;
      col1.DataType = typeof( string );
      // The order of Columns.Add fixes each column's position, so every object[] row added later
      // must list Name, DeviceName, Location, DeviceType and SPID in that order.
      cci.DPs.Columns.Add( col1 );

      cci.ColumnList.Add( new Sydefen.Definitions.Info.ColumnInfo( nCol++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_DEVNAME, true, true, true ) );
      DataColumn col2 = new DataColumn();
      col2.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_DEVNAME;
      col2.ColumnName = "DeviceName";
      col2.ReadOnly = true;
      col2.DataType = typeof( string );
      cci.DPs.Columns.Add( col2 );

      cci.ColumnList.Add( new Sydefen.Definitions.Info.ColumnInfo( nCol++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_LOACTION, true, true, true ) );
      DataColumn col3 = new DataColumn();
      col3.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_LOACTION;
      col3.ColumnName = "Location";
      col3.ReadOnly = true;
      col3.DataType = typeof( string );
      cci.DPs.Columns.Add( col3 );

      cci.ColumnList.Add( new Sydefen.Definitions.Info.ColumnInfo( nCol++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_DEVTYPE, true, true, true ) );
      DataColumn col4 = new DataColumn();
      col4.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_GARDENA_DEVTYPE;
      col4.ColumnName = "DeviceType";
      col4.ReadOnly = true;
      col4.DataType = typeof( string );
      cci.DPs.Columns.Add( col4 );

      // SPID column. It uses a literal caption instead of a resource string and passes false for
      // all three ColumnInfo flags.
      cci.ColumnList.Add( new Sydefen.Definitions.Info.ColumnInfo( nCol++, int.MaxValue, "SPID", false, false, false ) );
      DataColumn col5 = new DataColumn();
      col5.Caption = "SPID";
      col5.ColumnName = "SPID";
      col5.ReadOnly = true;
      // Typed as SharedPropertyID, so a row fails to add if its fifth element cannot be stored as
      // that type.
      col5.DataType = typeof( SharedPropertyID );
      cci.DPs.Columns.Add( col5 );

      // Each channel can report several abilities, and every matching block below runs, so rows
      // are appended in the order of these checks. A channel with none of these abilities adds no
      // rows.
      foreach ( Sydefen.Definitions.Gardena.GardenaChannel chan in component._Property_Channels.Values )
      {
        string sSPName;
        // Each key passed to HelperFunctions must match the internal name the component gave the
        // property. AddExtraSPChannel looks the property up by that name and skips the row without
        // any error when nothing matches.
        if ( chan.Abilities.Contains( Abilities.DeviceInfo ) )
        {
          // The device-info group adds value properties only and has no timestamp variants.
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "DevInfo_Category", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_DevInfo_Category") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "DevInfo_LastTimeOnline", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_DevInfo_LastTimeOnline") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "DevInfo_Manucaturer", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_DevInfo_Manufacturer") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "DevInfo_Product", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_DevInfo_Product") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "DevInfo_Serial", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_DevInfo_Serial") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "DevInfo_Sgtin", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_DevInfo_Sgtin") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "DevInfo_Version", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_DevInfo_Version") );
        }
        // Gateway properties are also value-only, with no timestamp rows.
        if ( chan.Abilities.Contains( Abilities.Gateway ) )
        {
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Gateway_Ip", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Gateway_Ip") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Gateway_TimeZone", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Gateway_TimeZone") );
        }
        // Most sensor groups first add the value properties and then their timestamp counterparts.
        // Each timestamp label is the value's localized suffix, a space and the localized
        // Timestamp suffix.
        if ( chan.Abilities.Contains( Abilities.AmbientTemperatureSensor ) )
        {
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "AmbientTempSens_FrostWarning", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_AmbientTempSens_FrostWarning") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "AmbientTempSens_Temperature", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_AmbientTempSens_Temperature") );

          // The measure command is added right after the sensor values, before any timestamp rows.
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Command_MeassureAmbientTemperature", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Command_MeassureAmbientTemperature") );

          // GetSpTimestampNameFromChannelName derives a separate internal name from the same key,
          // so a value and its timestamp appear as two rows that share channel, location and
          // device type.
          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "AmbientTempSens_FrostWarning", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_AmbientTempSens_FrostWarning") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "AmbientTempSens_Temperature", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_AmbientTempSens_Temperature") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          // The timestamp of the measure command is requested here as well, even though it is a
          // command and not a reading.
          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "Command_MeassureAmbientTemperature", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Command_MeassureAmbientTemperature") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

        }
        // Battery adds two values, followed by their two timestamps.
        if ( chan.Abilities.Contains( Abilities.Battery ) )
        {
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Battery_Level", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Battery_Level") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Battery_Status", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Battery_Status") );


          // Timestamp rows follow both value rows, so in the table a value and its timestamp are
          // not next to each other.
          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "Battery_Level", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Battery_Level") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "Battery_Status", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Battery_Status") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );


        }
        // Firmware adds five value properties, followed by five timestamps in the same order.
        if ( chan.Abilities.Contains( Abilities.Firmware ) )
        {
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Firmware_AvailableVersion", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Firmware_AvailableVersion") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Firmware_InclusionStatus", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Firmware_InclusionStatus") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Firmware_Status", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Firmware_Status") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Firmware_UpdateStart", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Firmware_UpdateStart") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Firmware_UploadProgress", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Firmware_UploadProgress") );


          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "Firmware_AvailableVersion", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Firmware_AvailableVersion") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "Firmware_InclusionStatus", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Firmware_InclusionStatus") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "Firmware_Status", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Firmware_Status") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "Firmware_UpdateStart", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Firmware_UpdateStart") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "Firmware_UploadProgress", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Firmware_UploadProgress") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );
        }
        // The internal temperature group adds one value and its timestamp, and no measure command.
        if ( chan.Abilities.Contains( Abilities.InternalTemperatureSensor ) )
        {
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "InternalTemperature_Temperature", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString( "Gardena.SpSuffix_InternalTemperature_Temperature" ) );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "InternalTemperature_Temperature", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString( "Gardena.SpSuffix_InternalTemperature_Temperature" ) + " " + PDRes.GetString( "Gardena.SpSuffix_Timestamp" ) );
        }
        // This group interleaves differently: value, then its timestamp, then the measure command,
        // and the rows come out in that same order.
        if ( chan.Abilities.Contains( Abilities.LightSensor ) )
        {
          sSPName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "LightSens_Light", chan.DeviceType );
          AddExtraSPChannel(sSPName, component, cci, chan, PDRes.GetString( "Gardena.SpSuffix_LightSens_Light" ) );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName(chan.Name, "LightSens_Light", chan.DeviceType );
          AddExtraSPChannel(  sSPName, component, cci, chan, PDRes.GetString( "Gardena.SpSuffix_LightSens_Light" ) + " " + PDRes.GetString( "Gardena.SpSuffix_Timestamp" ) );

          sSPName = HelperFunctions.GetSpNameFromChannelName(chan.Name, "Command_MeassureLight", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString( "Gardena.SpSuffix_Command_MeassureLight" ) );
        }
        // Radio adds three values, followed by three timestamps.
        if ( chan.Abilities.Contains( Abilities.Radio ) )
        {
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Radio_ConnectionState", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Radio_ConnectionState") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Radio_Quality", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Radio_Quality") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Radio_State", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Radio_State") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "Radio_ConnectionState", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Radio_ConnectionState") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "Radio_Quality", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Radio_Quality") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "Radio_State", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Radio_State") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );
        }
        // The robotic mower adds five status values, then their five timestamps, then four
        // commands.
        if ( chan.Abilities.Contains( Abilities.RoboticMower ) )
        {
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "RoboticMower_ManualOperation", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_ManualOperation") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "RoboticMower_OverrideEndTime", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_OverrideEndTime") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "RoboticMower_SourceForNextStart", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_SourceForNextStart") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "RoboticMower_Status", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_Status") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "RoboticMower_TimestampNextStart", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_TimestampNextStart") );


          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "RoboticMower_ManualOperation", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_ManualOperation") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "RoboticMower_OverrideEndTime", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_OverrideEndTime") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "RoboticMower_SourceForNextStart", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_SourceForNextStart") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "RoboticMower_Status", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_Status") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "RoboticMower_TimestampNextStart", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_TimestampNextStart") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );


          // Command properties in this group have no timestamp variants.
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "RoboticMower_Command_ParkUntilNextNotice", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_Command_ParkUntilNextNotice") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "RoboticMower_Command_ParkUntilNextTimer", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_Command_ParkUntilNextTimer") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "RoboticMower_Command_ResumeSchedule", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_Command_ResumeSchedule") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "RoboticMower_Command_StartOverrideTimer", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_RoboticMower_Command_StartOverrideTimer") );
        }
        // Soil humidity adds value, timestamp, then the measure command, in the same order as the
        // light sensor group.
        if ( chan.Abilities.Contains( Abilities.SoilHumiditySensor ) )
        {
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "SoilHumSens_Humidity", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_SoilHumSens_Humidity") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "SoilHumSens_Humidity", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_SoilHumSens_Humidity") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Command_MeassureSoilHumidity", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Command_MeassureSoilHumidity") );
        }
        // Soil temperature follows the same value, timestamp, command pattern.
        if ( chan.Abilities.Contains( Abilities.SoilTemperatureSensor ) )
        {
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "SoilTempSens_Temperature", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_SoilTempSens_Temperature") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "SoilTempSens_Temperature", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_SoilTempSens_Temperature") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "Command_MeassureSoilTemperature", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_Command_MeassureSoilTemperature") );

        }
        // The water outlet adds four values, then their four timestamps, then two commands that
        // have no timestamps.
        if ( chan.Abilities.Contains( Abilities.WaterOutlet ) )
        {
          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "WaterOutlet_ButtonManualOverrideTime", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ButtonManualOverrideTime") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "WaterOutlet_LastManualOverrideTime", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_WaterOutlet_LastManualOverrideTime") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "WaterOutlet_ManualOverride", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ManualOverride") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "WaterOutlet_ValveOpen", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ValveOpen") );


          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "WaterOutlet_ButtonManualOverrideTime", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ButtonManualOverrideTime") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "WaterOutlet_LastManualOverrideTime", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_WaterOutlet_LastManualOverrideTime") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "WaterOutlet_ManualOverride", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ManualOverride") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );

          sSPName = HelperFunctions.GetSpTimestampNameFromChannelName( chan.Name, "WaterOutlet_ValveOpen", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_WaterOutlet_ValveOpen") + " " + PDRes.GetString("Gardena.SpSuffix_Timestamp") );


          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "WaterOutlet_Command_CancelOverride", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_WaterOutlet_Command_CancelOverride") );

          sSPName = HelperFunctions.GetSpNameFromChannelName( chan.Name, "WaterOutlet_Command_Override", chan.DeviceType );
          AddExtraSPChannel( sSPName, component, cci, chan, PDRes.GetString("Gardena.SpSuffix_WaterOutlet_Command_Override") );
        }
      }

      // Second pass over all of the component's shared properties. Non-static ones are skipped
      // here, so they appear in the table only if the channel loop above matched them by name.
      var theEnum = component.GetSharedProperties();
      while ( theEnum.MoveNext() )
      {
        // A direct cast: if the enumerator yields any other type, an InvalidCastException ends
        // Create.
        Sydefen.Component.Definitions.Communication.SharedProperty csp = ( Sydefen.Component.Definitions.Communication.SharedProperty )theEnum.Current;
        if ( csp.IsStatic == false )
          continue;

        // When lst holds no entry for this SPID, the row is labelled with the placeholder from
        // GetDisplayName, so a static property is never left out.
        string sAlias = GetDisplayName( csp.SPID, lst );
        // Static rows carry empty strings, not DBNull, in the three device columns because they
        // belong to no channel.
        cci.DPs.Rows.Add( new object[] { sAlias, "", "", "", csp.SPID } );
      }
      return cci;
    }

    /// <summary>
    /// Resolves a display name by searching lst for the first entry whose SPID equals spid. The
    /// first call forces the Lazy, so its factory runs at that point, and any exception from it
    /// propagates out of Create.
    /// </summary>
    private static string GetDisplayName( SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst )
    {
      // Placeholder returned when no entry matches, so callers always receive a non-null label
      // unless the matched entry's DisplayName is itself null.
      string sRet = "<Not found>";
      // Find yields the first match in list order, so if SPIDs are duplicated, the earlier entry's
      // name wins.
      SharedPropertyInfo spi = lst.Value.Find( x => { return ( x.SPID == spid ); } );
      if ( spi != null )
        sRet = spi.DisplayName;

      return sRet;
    }

    /// <summary>
    /// Adds at most one row per call. If the component has no shared property with the internal
    /// name sSPName, the call does nothing, which is how abilities without a backing property drop
    /// out of the table.
    /// </summary>
    private static void AddExtraSPChannel( string sSPName, GardenaComponent cmsc, ConnectionComponentInfo cci, GardenaChannel chan, string sExtraName )
    {
      Sydefen.Component.Definitions.Communication.SharedProperty csp;
      // The lookup is by internal name, not by SPID. The SPID stored in the row comes from the
      // property found here.
      csp = cmsc.GetSharedPropertyByInternalName( sSPName );
      if ( csp != null )
      {
        // The label is built from the internal name and the localized suffix, while the three
        // device columns come straight from the channel, so every row from one channel repeats the
        // same name, location and type.
        cci.DPs.Rows.Add( new object[] { TranslateDynSPName( sSPName, sExtraName ), chan.Name, chan.LocationName, chan.DeviceType, csp.SPID } );
      }
    }


    /// <summary>
    /// Keeps everything before the last '#' in SPName and appends '#' plus ResKey. Despite its
    /// name, ResKey receives already localized text from the callers, not a resource key. For
    /// example, "A#B#x" with ResKey "Level" gives "A#B#Level"; "Ax" without any '#' gives
    /// "Ax#Level".
    /// </summary>
    private static string TranslateDynSPName( string SPName, string ResKey  )
    {
      string sChannelResult = string.Empty;
      try
      {
        // LastIndexOf searches from the end, so only the final segment is replaced and earlier '#'
        // separators stay in the label.
        int nLast = SPName.LastIndexOf( "#" );
        if ( nLast != -1 )
        {
          // Substring(0, nLast) drops the '#' itself, which is added back below, so the separator
          // is never doubled.
          sChannelResult = SPName.Substring( 0, nLast );
        }
        else
        {
          sChannelResult = SPName;
        }

        // The '#' separator is always present in a successful result, even if the original name
        // had none.
        sChannelResult = sChannelResult + "#" + ResKey;
      }
      catch ( Exception ex )
      {
        // The error is logged through SimpleTrace rather than rethrown, so a bad name never stops
        // the table from being built.
        SimpleTrace.Error( ex.ToString() );
        sChannelResult = SPName;
      }
      return sChannelResult;
    }
  }
}
