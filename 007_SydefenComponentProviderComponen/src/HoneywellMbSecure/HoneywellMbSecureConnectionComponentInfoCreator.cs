/*
 * Builds a ConnectionComponentInfo that lists a component's shared properties as rows of a
 * nine-column table, along with one matching column descriptor per column. Create first defines
 * the columns. It then indexes the component's channels by ObjectID so that owner and access-point
 * references can be resolved, and walks every channel. For each channel it picks sets of name
 * suffixes by class type and class name, and asks HelperFunctions for the internal shared-property
 * name each suffix yields. AddExtraSPChannel turns a name into a row only when the component
 * resolves it, labelling the row from PDRes resources. Static shared properties are appended last,
 * with display names from the lazily supplied info list; all members are static and keep no state
 * between calls.
 */
namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.HoneywellMbSecure;
    using Sydefen.Definitions.Info;
    using Sydefen.Resources;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// The honeywell Mb Secure connection component info creator.
    /// </summary>
    public class HoneywellMbSecureConnectionComponentInfoCreator
    {
        /// <summary>
        /// Create the dpt info.
        /// </summary>
        /// <param name="component">The owning component.</param>
        /// <param name="lst">The list of shared properties.</param>
        /// <returns>The connection info.</returns>
        public static ConnectionComponentInfo Create(HoneywellMbSecureComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            // Every step below fills this one object, and it is the only value Create returns. It
            // carries two parallel structures: ColumnList, the column descriptors, and DPs, a
            // System.Data table whose Columns and Rows are filled here.
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // Post-incremented once per column, so the nine columns get indexes 0 through 8 in the
            // order they are added. After the SPID column it holds 9 and is not read again. The
            // descriptor indexes therefore line up with the DataColumn ordinals in DPs.
            int iColIndex = 0;

            // Each column is declared twice: once as a ColumnInfo descriptor, with the running
            // index, int.MaxValue and a caption, and once as a DataColumn with the same caption.
            // The second argument is int.MaxValue for every column. This first column differs from
            // the seven after it only in its first boolean flag, and the SPID column has all three
            // flags false.
            cci.ColumnList.Add(new ColumnInfo(iColIndex++, 2147483647, Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            DataColumn dcName = new DataColumn();
            dcName.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME;
            // ColumnName must be unique within DPs, because adding a second column with the same
            // name makes the DataColumnCollection throw a DuplicateNameException. Rows are never
            // filled by column name here, only by position in an object array.
            dcName.ColumnName = "Name";
            // In ADO.NET a read-only column still takes its value when a whole row is added
            // through Rows.Add. The flag only rejects later edits to a cell of a row that is
            // already in the table, so the positional inserts further down are unaffected.
            dcName.ReadOnly = true;
            dcName.DataType = typeof(string);
            // Adding the column fixes its ordinal, and Name is ordinal 0. Every row array built in
            // this class puts the cell for this column first, so moving this block would shift
            // every value into the wrong column.
            cci.DPs.Columns.Add(dcName);

            // Filled from the channel's Name in AddExtraSPChannel. The name shown in the Name
            // column is the shared property's internal name, not the channel's, and rows for
            // static shared properties leave this column empty.
            cci.ColumnList.Add(new ColumnInfo(iColIndex++, 2147483647, Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_CHANNELNAME, true, true, true, null));
            DataColumn dcChannelName = new DataColumn();
            dcChannelName.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_CHANNELNAME;
            dcChannelName.ColumnName = "ChannelName";
            dcChannelName.ReadOnly = true;
            dcChannelName.DataType = typeof(string);
            cci.DPs.Columns.Add(dcChannelName);

            // Filled from the channel's ObjectID, the same value used as the key of the owners
            // dictionary built below, so a row's Oid is the id that other channels use when they
            // refer to this one.
            cci.ColumnList.Add(new ColumnInfo(iColIndex++, 2147483647, Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_OID, true, true, true, null));
            DataColumn dcOid = new DataColumn();
            dcOid.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_OID;
            dcOid.ColumnName = "Oid";
            dcOid.ReadOnly = true;
            dcOid.DataType = typeof(string);
            cci.DPs.Columns.Add(dcOid);

            // Filled from the channel's ClassName. Almost every block in the channel loop is
            // chosen by this value, so rows of a given ClassName show which suffix blocks produced
            // them.
            cci.ColumnList.Add(new ColumnInfo(iColIndex++, 2147483647, Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_CLASSNAME, true, true, true, null));
            DataColumn dcClassName = new DataColumn();
            dcClassName.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_CLASSNAME;
            dcClassName.ColumnName = "ClassName";
            dcClassName.ReadOnly = true;
            dcClassName.DataType = typeof(string);
            cci.DPs.Columns.Add(dcClassName);

            // Filled from the channel's ClassType. Only the first block in the channel loop is
            // selected by ClassType rather than ClassName.
            cci.ColumnList.Add(new ColumnInfo(iColIndex++, 2147483647, Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_CLASSTYPE, true, true, true, null));
            DataColumn dcClassType = new DataColumn();
            dcClassType.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_CLASSTYPE;
            dcClassType.ColumnName = "ClassType";
            dcClassType.ReadOnly = true;
            dcClassType.DataType = typeof(string);
            cci.DPs.Columns.Add(dcClassType);

            // Filled from the channel's PointId. Column name and property name differ, and the
            // only link between them is the position of PointId in the row array of
            // AddExtraSPChannel.
            cci.ColumnList.Add(new ColumnInfo(iColIndex++, 2147483647, Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_POINTNUMBER, true, true, true, null));
            DataColumn dcPointNumber = new DataColumn();
            dcPointNumber.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_POINTNUMBER;
            dcPointNumber.ColumnName = "PointNumber";
            dcPointNumber.ReadOnly = true;
            dcPointNumber.DataType = typeof(string);
            cci.DPs.Columns.Add(dcPointNumber);

            // Filled from the channel's PointId2, again matched only by its seventh position in
            // the row array.
            cci.ColumnList.Add(new ColumnInfo(iColIndex++, 2147483647, Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_POINTNUMBER2, true, true, true, null));
            DataColumn dcPointNumber2 = new DataColumn();
            dcPointNumber2.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_POINTNUMBER2;
            dcPointNumber2.ColumnName = "PointNumber2";
            dcPointNumber2.ReadOnly = true;
            dcPointNumber2.DataType = typeof(string);
            cci.DPs.Columns.Add(dcPointNumber2);

            // The variable is dcSvc but the column is named SPType. It receives the PDRes text
            // looked up for the suffix that produced the row, so it holds a resource string and
            // not an enum or type value.
            cci.ColumnList.Add(new ColumnInfo(iColIndex++, 2147483647, Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_SPTYPE, true, true, true, null));
            DataColumn dcSvc = new DataColumn();
            dcSvc.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_MBSECURE_SPTYPE;
            dcSvc.ColumnName = "SPType";
            dcSvc.ReadOnly = true;
            dcSvc.DataType = typeof(string);
            cci.DPs.Columns.Add(dcSvc);

            // This caption is the literal "SPID" rather than a resource string. It is also the
            // only descriptor whose three boolean flags are all false.
            cci.ColumnList.Add(new ColumnInfo(iColIndex++, 2147483647, "SPID", false, false, false, null));
            DataColumn dcSPID = new DataColumn();
            dcSPID.Caption = "SPID";
            dcSPID.ColumnName = "SPID";
            dcSPID.ReadOnly = true;
            // This is the only column that is not a string column. Every row must place a
            // SharedPropertyID value in the ninth slot, because ADO.NET makes Rows.Add throw when
            // a value cannot be stored as the column's type.
            dcSPID.DataType = typeof(Sydefen.Definitions.IDs.SharedPropertyID);
            // From here on DPs has exactly nine columns. Every row array below has nine entries in
            // this order: Name, ChannelName, Oid, ClassName, ClassType, PointNumber, PointNumber2,
            // SPType, SPID.
            cci.DPs.Columns.Add(dcSPID);

            // get possible channel owners
            Dictionary<string, HoneywellMbSecureChannel> owners = new Dictionary<string, HoneywellMbSecureChannel>();
            // Despite its name, this dictionary holds every channel and not only owning ones,
            // keyed by ObjectID. It serves all later lookups of Owner, AP1 and AP2. Because the
            // dictionary rejects null keys, each channel needs a non-null ObjectID or ContainsKey
            // throws ArgumentNullException.
            foreach (HoneywellMbSecureChannel ch in component._Property_Channels.Values)
            {
                if (!owners.ContainsKey(ch.ObjectID))
                {
                    // The ContainsKey guard keeps the first channel seen for each ObjectID and
                    // silently drops later ones, where a bare Add would throw ArgumentException.
                    // For example, with two channels that share ObjectID "17", every later lookup
                    // of "17" returns whichever of the two the Values enumeration yields first.
                    owners.Add(ch.ObjectID, ch);
                }
            }

            // A second pass over the same channels is needed because a channel may refer to one
            // that is enumerated after it. Only once the first loop has indexed every id can all
            // references resolve. The blocks inside are independent if statements, not an else-if
            // chain, so one channel can collect rows from several blocks.
            foreach (HoneywellMbSecureChannel ch in component._Property_Channels.Values)
            {
                // Resolved for every channel, though only the Partition/Area block reads it;
                // GetChannel returns null when ch.Owner names no known channel. A null ch.Owner
                // would throw in ContainsKey, because the dictionary does not accept null keys.
                HoneywellMbSecureChannel owner = GetChannel(ch.Owner, owners);

                // This is the only block selected by ClassType. A channel whose ClassType is
                // Partition and whose ClassName is Partition or Area also enters the block further
                // down, where the same suffixes can be asked for again through a different name
                // helper.
                if (ch.ClassType == ClassTypes.Partition)
                {
                    string sSPName;

                    // Each pair works the same way: the helper derives an internal shared-property
                    // name from the channel and a suffix, and AddExtraSPChannel gets that name
                    // plus the same suffix literal. The literal passed to both calls must match,
                    // or the row's SPType label would describe a different property than the one
                    // it lists.
                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetArmModeFullSet");
                    // A row appears only if the component has a shared property with this exact
                    // internal name. The suffix list is therefore the most a partition can show;
                    // whatever the component does not define is skipped without error.
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetArmModeFullSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetArmModeFullSetMax");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetArmModeFullSetMax");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetArmModePartSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetArmModePartSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetArmModePartSetInstant");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetArmModePartSetInstant");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetArmModePartSetNight");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetArmModePartSetNight");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetArmModeDisarmed");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetArmModeDisarmed");

                    // The order of these pairs is the order in which this channel's rows land in
                    // DPs, because each successful AddExtraSPChannel appends at the end of Rows.
                    // Reordering pairs changes only the row order, not which rows exist.
                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ClearAlarmAll");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ClearAlarmAll");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ClearAlarmAlways");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ClearAlarmAlways");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ClearAlarmFire");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ClearAlarmFire");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ClearAlarmIntruder");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ClearAlarmIntruder");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ClearAlarmPanic");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ClearAlarmPanic");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ClearAlarmTamper");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ClearAlarmTamper");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ClearAlarmTechnical");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ClearAlarmTechnical");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ClearReleases");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ClearReleases");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ClearTroubles");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ClearTroubles");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetOmitStateOmit");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetOmitStateOmit");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetOmitStateUnomit");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetOmitStateUnomit");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetBypassStateBypass");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetBypassStateBypass");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetBypassStateNormal");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetBypassStateNormal");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetAlarmSilence");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetAlarmSilence");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetWalkTestStart");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetWalkTestStart");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetWalkTestStop");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetWalkTestStop");

                    // AlarmState and its fire, intruder, panic, tamper and technical variants are
                    // asked for again at the bottom of the Partition/Area block, through the
                    // partition-member helper. If both helpers return names the component defines,
                    // a partition channel gets rows from both places.
                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_AlarmState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmState");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_AlarmStateAlways");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStateAlways");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_AlarmStateFire");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStateFire");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_AlarmStateIntruder");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStateIntruder");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_AlarmStatePanic");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStatePanic");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_AlarmStateTamper");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStateTamper");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_AlarmStateTechnical");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStateTechnical");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_LocalAlarmStateAlways");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LocalAlarmStateAlways");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_LocalAlarmStateFire");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LocalAlarmStateFire");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_LocalAlarmStateIntruder");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LocalAlarmStateIntruder");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_LocalAlarmStatePanic");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LocalAlarmStatePanic");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_LocalAlarmStateTamper");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LocalAlarmStateTamper");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_LocalAlarmStateTechnical");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LocalAlarmStateTechnical");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_FullAlarmStateAlways");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_FullAlarmStateAlways");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_FullAlarmStateFire");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_FullAlarmStateFire");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_FullAlarmStateIntruder");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_FullAlarmStateIntruder");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_FullAlarmStatePanic");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_FullAlarmStatePanic");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_FullAlarmStateTamper");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_FullAlarmStateTamper");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_FullAlarmStateTechnical");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_FullAlarmStateTechnical");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SilentAlarmStateAlways");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SilentAlarmStateAlways");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SilentAlarmStateFire");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SilentAlarmStateFire");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SilentAlarmStateIntruder");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SilentAlarmStateIntruder");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SilentAlarmStatePanic");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SilentAlarmStatePanic");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SilentAlarmStateTamper");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SilentAlarmStateTamper");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SilentAlarmStateTechnical");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SilentAlarmStateTechnical");

                    // TroubleState is also requested for input channels through the input helper.
                    // Because each helper builds its own name, the same suffix can resolve on one
                    // class and not on another.
                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_TroubleState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleState");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_TroubleStateInformational");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleStateInformational");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_TroubleStatePreventPartSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleStatePreventPartSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_TroubleStatePreventPartSetNight");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleStatePreventPartSetNight");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_TroubleStatePreventFullSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleStatePreventFullSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_TroubleStatePreventUnset");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleStatePreventUnset");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ReleasesState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesState");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ReleasesStateInformational");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesStateInformational");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ReleasesStatePreventUnset");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesStatePreventUnset");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ReleasesStatePreventPartSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesStatePreventPartSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ReleasesStatePreventPartSetNight");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesStatePreventPartSetNight");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ReleasesStatePreventFullSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesStatePreventFullSet");

                    // OmitState is shared by many blocks in this loop, including inputs, outputs,
                    // PIRs, smoke detectors and both door access points. In each block it goes
                    // through that class's own name helper, so the names requested differ while
                    // the SPType resource key stays the same.
                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_OmitState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitState");

                    // BypassState appears here through the partitions helper and again in the
                    // Partition/Area block through the member helper, so a channel entering both
                    // blocks asks for it twice under two derived names.
                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_BypassState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BypassState");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ReadyStateReadyForUnset");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReadyStateReadyForUnset");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ReadyStateReadyForPartSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReadyStateReadyForPartSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ReadyStateReadyForPartSetNight");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReadyStateReadyForPartSetNight");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_ReadyStateReadyForFullSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReadyStateReadyForFullSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetState");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetStateDefault");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetStateDefault");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetStateAny");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetStateAny");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetStateUnset");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetStateUnset");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetStatePartSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetStatePartSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetStatePartSetInstant");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetStatePartSetInstant");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetStatePartSetNight");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetStatePartSetNight");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetStateFullSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetStateFullSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetStateFullSetMax");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetStateFullSetMax");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetStateForcePartSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetStateForcePartSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SetStateForceFullSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SetStateForceFullSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SounderLocal");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SounderLocal");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_SounderExternal");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SounderExternal");

                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_FlasherExternal");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_FlasherExternal");

                    // WalkTestState is requested here, for peripherals and for inputs and PIRs as
                    // well, each time through the helper of the matching block.
                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_WalkTestState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_WalkTestState");

                    // The suffix is used as spelled here. The same literal forms the resource key
                    // "HoneywellMbSecure.SpNameSuffix_Maintenence" in AddExtraSPChannel, so
                    // changing either copy alters which name is derived or which resource text is
                    // read.
                    sSPName = HelperFunctions.GetSpNameFromPartitionsChannelName(ch, "SpNameSuffix_Maintenence");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_Maintenence");
                }

                // Partition and Area channels share this block. Nine member suffixes come first,
                // then an Area-only set, then eleven more common suffixes, and finally a
                // Partition-only alarm set. Row order within one channel follows that sequence.
                if ((ch.ClassName == ClassNames.Partition) || (ch.ClassName == ClassNames.Area))
                {
                    string sSPName;

                    // Unlike the Input, Output, PIR and smoke-detector blocks, this block does not
                    // test owner for null. When ch.Owner matches no channel, owner still reaches
                    // the member-name helper as null, and what that produces depends on the
                    // helper.
                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_PartitionMemberBypassStateBypass");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PartitionMemberBypassStateBypass");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_PartitionMemberBypassStateNormal");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PartitionMemberBypassStateNormal");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_PartitionMemberOmitOverride");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PartitionMemberOmitOverride");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_PartitionMemberOmitNoOverride");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PartitionMemberOmitNoOverride");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_PartitionMemberOmit");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PartitionMemberOmit");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_PartitionMemberUnOmit");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PartitionMemberUnOmit");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_PartitionMemberOmitWhenUnset");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PartitionMemberOmitWhenUnset");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_PartitionMemberOmitWhenUnsetOrPartial");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PartitionMemberOmitWhenUnsetOrPartial");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_PartitionMemberOmitWhenFullset");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PartitionMemberOmitWhenFullset");

                    // Only Area channels take this nested set, so Partition channels never get
                    // access-point, lockout, trigger or granted/denied rows from it.
                    if (ch.ClassName == ClassNames.Area)
                    {
                        // The names are built with the same member helper and the same owner as
                        // the common Partition/Area suffixes above; only the suffix literal
                        // changes.
                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessPoint_RangeTestStart");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessPoint_RangeTestStart");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessPoint_RangeTestStop");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessPoint_RangeTestStop");

                        // AlarmStateSingle is requested only for Area channels. Partition channels
                        // instead get the AlarmState series in the Partition-only set at the end
                        // of this block.
                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AlarmStateSingle");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStateSingle");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_Lockout");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_Lockout");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_FailAttemptTrigger");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_FailAttemptTrigger");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_MpaTimeoutTrigger");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_MpaTimeoutTrigger");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_UserValidTrigger");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UserValidTrigger");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_UserInvalidTrigger");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UserInvalidTrigger");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessGrantedTrigger");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessGrantedTrigger");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessGrantedTriggerNormal");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessGrantedTriggerNormal");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessGrantedTriggerDuress");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessGrantedTriggerDuress");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessGrantedTriggerMpa");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessGrantedTriggerMpa");

                        // The AccessDenied series runs on to AccessDeniedTriggerWrongToken. Each
                        // suffix yields at most one row for this channel, and only those the
                        // component defines reach DPs.
                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTrigger");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTrigger");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerAPBError");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerAPBError");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerDoorLocking");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerDoorLocking");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerGroupDisabled");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerGroupDisabled");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerInputTimeout");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerInputTimeout");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerModeDisabled");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerModeDisabled");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerMPAError");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerMPAError");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerNoAccessPoint");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerNoAccessPoint");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerNoDoorCode");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerNoDoorCode");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerNoGroup");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerNoGroup");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerNoMacro");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerNoMacro");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerNoMatch");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerNoMatch");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerNoPartition");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerNoPartition");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerNoReadyState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerNoReadyState");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerNoScheduleActive");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerNoScheduleActive");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerPartitionFullSet");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerPartitionFullSet");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerUnknown");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerUnknown");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerUserDifferent");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerUserDifferent");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerUserDisabled");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerUserDisabled");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerUserExpired");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerUserExpired");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerUserNotActiveYet");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerUserNotActiveYet");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AccessDeniedTriggerWrongToken");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccessDeniedTriggerWrongToken");

                        // The Granted and Denied pairs that follow close the Area-only set, so
                        // these are the last Area-specific rows before the common suffixes resume.
                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_FullSetGranted");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_FullSetGranted");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_FullSetDenied");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_FullSetDenied");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_PartSetGranted");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PartSetGranted");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_PartSetDenied");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PartSetDenied");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_UnsetGranted");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UnsetGranted");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_UnsetDenied");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UnsetDenied");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_MacroGranted");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_MacroGranted");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_MacroDenied");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_MacroDenied");
                    }

                    // These common suffixes come after the Area-only set. In DPs, an Area
                    // channel's access-point and trigger rows therefore sit between its first nine
                    // member rows and these eleven.
                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_TroubleStateSingle");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleStateSingle");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_ReleasesStateSingle");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesStateSingle");

                    // For a channel that also passed the ClassType test above, this is the second
                    // BypassState request. The two helpers are called with different arguments, so
                    // the two derived names are not the same call and may yield zero, one or two
                    // rows.
                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_BypassState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BypassState");

                    // The OmitState variants here carry their own suffixes, distinct from the
                    // single OmitState suffix used by the device blocks, so their SPType labels
                    // come from separate resource keys.
                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_OmitStateOmit");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitStateOmit");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_OmitStateUnOmit");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitStateUnOmit");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_OmitStateOmitAlways");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitStateOmitAlways");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_OmitStateOverride");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitStateOverride");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_OmitStateOmitWhenFullSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitStateOmitWhenFullSet");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_OmitStateOmitWhenUnset");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitStateOmitWhenUnset");

                    sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet");

                    // Only Partition channels reach this last set. Area channels end their rows
                    // with the common OmitState variants above.
                    if (ch.ClassName == ClassNames.Partition)
                    {
                        // The suffixes match those in the partition-type block above, but the name
                        // comes from the member helper with owner. Whether a duplicate label
                        // appears depends on both derived names resolving on the component.
                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AlarmState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmState");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AlarmStateFire");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStateFire");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AlarmStatePanic");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStatePanic");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AlarmStateIntruder");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStateIntruder");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AlarmStateTamper");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStateTamper");

                        sSPName = HelperFunctions.GetSpNameFromPartitionMemberChannelName(ch, owner, "SpNameSuffix_AlarmStateTechnical");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AlarmStateTechnical");
                    }
                }

                // Door channels take their shared properties per access point rather than from
                // ch.Owner. Both AP1 and AP2 are resolved through the owners dictionary.
                if (ch.ClassName == ClassNames.Door)
                {
                    // GetChannel returns null for an id not in the dictionary, and a null AP1 or
                    // AP2 value itself makes ContainsKey throw. Each door channel therefore needs
                    // both references set, though they need not match a known channel.
                    HoneywellMbSecureChannel accessPoint1 = GetChannel(ch.AP1, owners);
                    HoneywellMbSecureChannel accessPoint2 = GetChannel(ch.AP2, owners);
                    HoneywellMbSecureChannel accessPointOwner1 = null;
                    HoneywellMbSecureChannel accessPointOwner2 = null;

                    // Each resolved access point triggers the full door suffix set. A door with
                    // both access points resolved runs AddDoorSps twice, and all rows from both
                    // passes repeat the door channel's own columns, so only the Name column tells
                    // the two apart.
                    if (accessPoint1 != null)
                    {
                        // The access point's owner is looked up with the same rule. Unlike the
                        // access point itself, a null result is passed on to AddDoorSps and from
                        // there to the door name helper.
                        accessPointOwner1 = GetChannel(accessPoint1.Owner, owners);
                        AddDoorSps(ch, accessPoint1, accessPointOwner1, component, cci);
                    }

                    // AP2 is handled independently of AP1, so a door with only AP2 resolved still
                    // gets one full set of door rows.
                    if (accessPoint2 != null)
                    {
                        accessPointOwner2 = GetChannel(accessPoint2.Owner, owners);
                        AddDoorSps(ch, accessPoint2, accessPointOwner2, component, cci);
                    }
                }

                // Peripheral names are derived from the channel alone, so this block needs no
                // owner and is never skipped for a missing reference.
                if (ch.ClassName == ClassNames.Peripheral)
                {
                    string sSPName;

                    // The LED and walk-test start/stop pairs come first, then identifier, version,
                    // update-state and the long series of fault and trouble suffixes.
                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_PeripheralStartLedTest");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PeripheralStartLedTest");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_PeripheralStopLedTest");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PeripheralStopLedTest");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_PeripheralStartWalkTest");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PeripheralStartWalkTest");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_PeripheralStopWalkTest");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PeripheralStopWalkTest");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_IdentifiersUid");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_IdentifiersUid");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_IdentifiersName");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_IdentifiersName");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_IdentifiersDescription");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_IdentifiersDescription");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_IdentifiersSerial");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_IdentifiersSerial");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VersionDetailsExecutableVersion");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VersionDetailsExecutableVersion");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VersionDetailsConfigId");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VersionDetailsConfigId");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VersionDetailsConfigTimeStamp");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VersionDetailsConfigTimeStamp");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VersionDetailsConfigCompatibleExecutable");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VersionDetailsConfigCompatibleExecutable");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VersionDetailsConfigChangeCounter");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VersionDetailsConfigChangeCounter");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VersionDetailsConfigPanelState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VersionDetailsConfigPanelState");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VersionDetailsConfigRemoteClient");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VersionDetailsConfigRemoteClient");

                    // The UpdateState suffix and its six variants each request a separately named
                    // property, so a peripheral can show anywhere from none to all seven of these
                    // rows.
                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_UpdateState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UpdateState");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_UpdateStatePreparing");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UpdateStatePreparing");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_UpdateStateInProgress");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UpdateStateInProgress");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_UpdateStateRestartRequired");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UpdateStateRestartRequired");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_UpdateStateFinished");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UpdateStateFinished");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_UpdateStateAbort");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UpdateStateAbort");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_UpdateStateError");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UpdateStateError");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_TamperState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TamperState");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_CoverContactRemoved");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_CoverContactRemoved");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_Masked");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_Masked");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_CommunicationError");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_CommunicationError");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_SignalStrengthToLow");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_SignalStrengthToLow");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_JamSignal");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_JamSignal");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_PowerLoss");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PowerLoss");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_LowAccu");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LowAccu");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_LowBattery");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LowBattery");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_RamError");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_RamError");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_RomError");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_RomError");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_BootloaderError");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BootloaderError");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_FirmwareIncompatible");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_FirmwareIncompatible");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_WalkTestFailure");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_WalkTestFailure");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_CrcFailure");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_CrcFailure");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_WireFault");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_WireFault");

                    // Used as spelled; this literal is both the helper's suffix argument and part
                    // of the PDRes key, so both must stay identical.
                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_GereralFault");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_GereralFault");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_PowerLossDelayed");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PowerLossDelayed");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_PowerLossDelayedHigh");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PowerLossDelayedHigh");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_EarthGroundFailure");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_EarthGroundFailure");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_LowAccuDelayed");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LowAccuDelayed");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_LowAccu2");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LowAccu2");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_LowAccu2Delayed");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LowAccu2Delayed");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_Accu1Bad");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_Accu1Bad");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_Accu2Bad");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_Accu2Bad");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_Accu1Loss");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_Accu1Loss");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_Accu2Loss");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_Accu2Loss");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_BatteryLoss");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BatteryLoss");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_BatteryOverload");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BatteryOverload");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_BatteryOverTemperature");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BatteryOverTemperature");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_ElectricCurrentBig");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ElectricCurrentBig");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_PowerSupplyUnitLoss");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_PowerSupplyUnitLoss");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VoltagePanelLow");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VoltagePanelLow");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VoltageExtern1Low");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VoltageExtern1Low");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VoltageExtern2Low");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VoltageExtern2Low");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VoltageExtern3Low");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VoltageExtern3Low");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VoltagePanelLoss");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VoltagePanelLoss");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VoltageExtern1Loss");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VoltageExtern1Loss");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VoltageExtern2Loss");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VoltageExtern2Loss");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_VoltageExtern3Loss");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_VoltageExtern3Loss");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_AccuTest");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AccuTest");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_WifiFault");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_WifiFault");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_WanFault");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_WanFault");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_LanFault");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LanFault");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_ZwaveFault");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ZwaveFault");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_AudioFault");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_AudioFault");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_UsbotgFault");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_UsbotgFault");

                    // Used as spelled, like every suffix here; the helper call and the resource
                    // key read the same literal.
                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_CallularFailure");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_CallularFailure");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_ReportingFailure");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReportingFailure");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_DownloaderFailure");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DownloaderFailure");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_DoorLockingError");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorLockingError");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_HighSense");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_HighSense");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_LowSense");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LowSense");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_WrongHead");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_WrongHead");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_CellTrouble");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_CellTrouble");

                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_CellEndOfLife");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_CellEndOfLife");

                    // WalkTestState closes the peripheral set, so for a peripheral it is the last
                    // row added for that channel.
                    sSPName = HelperFunctions.GetSpNameFromPeripheralChannelName(ch, "SpNameSuffix_WalkTestState");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_WalkTestState");
                }

                // An input needs a resolvable owner. Without one the whole block is skipped and
                // the input contributes no rows at all, rather than rows with names built from a
                // null owner.
                if (ch.ClassName == ClassNames.Input)
                {
                    // This repeats the lookup already stored in owner for the same ch.Owner key,
                    // so it returns the same channel or null.
                    HoneywellMbSecureChannel inputOwner = GetChannel(ch.Owner, owners);

                    if (inputOwner != null)
                    {
                        string sSPName;

                        // The input helper combines the channel, its owner and the suffix. An
                        // input moved to a different owner therefore asks for different internal
                        // names.
                        sSPName = HelperFunctions.GetSpNameFromInputChannelName(ch, inputOwner, "SpNameSuffix_InputClearReleases");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_InputClearReleases");

                        sSPName = HelperFunctions.GetSpNameFromInputChannelName(ch, inputOwner, "SpNameSuffix_InputReleaseStateNormal");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_InputReleaseStateNormal");

                        sSPName = HelperFunctions.GetSpNameFromInputChannelName(ch, inputOwner, "SpNameSuffix_InputReleaseStateRelease");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_InputReleaseStateRelease");

                        sSPName = HelperFunctions.GetSpNameFromInputChannelName(ch, inputOwner, "SpNameSuffix_ReleasesStateSingle");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesStateSingle");

                        sSPName = HelperFunctions.GetSpNameFromInputChannelName(ch, inputOwner, "SpNameSuffix_OmitState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitState");

                        sSPName = HelperFunctions.GetSpNameFromInputChannelName(ch, inputOwner, "SpNameSuffix_BypassState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BypassState");

                        sSPName = HelperFunctions.GetSpNameFromInputChannelName(ch, inputOwner, "SpNameSuffix_TamperState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TamperState");

                        sSPName = HelperFunctions.GetSpNameFromInputChannelName(ch, inputOwner, "SpNameSuffix_TroubleState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleState");

                        // Used as spelled; the resource key read for this row is
                        // "HoneywellMbSecure.SpNameSuffix_TroubleShortCirquit".
                        sSPName = HelperFunctions.GetSpNameFromInputChannelName(ch, inputOwner, "SpNameSuffix_TroubleShortCirquit");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleShortCirquit");

                        sSPName = HelperFunctions.GetSpNameFromInputChannelName(ch, inputOwner, "SpNameSuffix_TroubleCircuitBreak");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleCircuitBreak");

                        sSPName = HelperFunctions.GetSpNameFromInputChannelName(ch, inputOwner, "SpNameSuffix_WalkTestState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_WalkTestState");
                    }
                }

                // Outputs follow the same owner rule as inputs and request only four suffixes, two
                // of them their own release-state pair.
                if (ch.ClassName == ClassNames.Output)
                {
                    HoneywellMbSecureChannel outputOwner = GetChannel(ch.Owner, owners);

                    if (outputOwner != null)
                    {
                        string sSPName;

                        sSPName = HelperFunctions.GetSpNameFromOutputChannelName(ch, outputOwner, "SpNameSuffix_OutputReleaseStateNormal");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OutputReleaseStateNormal");

                        sSPName = HelperFunctions.GetSpNameFromOutputChannelName(ch, outputOwner, "SpNameSuffix_OutputReleaseStateRelease");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OutputReleaseStateRelease");

                        sSPName = HelperFunctions.GetSpNameFromOutputChannelName(ch, outputOwner, "SpNameSuffix_OmitState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitState");

                        sSPName = HelperFunctions.GetSpNameFromOutputChannelName(ch, outputOwner, "SpNameSuffix_ReleasesStateSingle");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesStateSingle");
                    }
                }

                // PIR channels, like inputs and outputs, are skipped entirely when their owner
                // cannot be resolved.
                if (ch.ClassName == ClassNames.Pir)
                {
                    HoneywellMbSecureChannel pirOwner = GetChannel(ch.Owner, owners);

                    if (pirOwner != null)
                    {
                        string sSPName;

                        sSPName = HelperFunctions.GetSpNameFromPirChannelName(ch, pirOwner, "SpNameSuffix_ReleasesStateSingle");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesStateSingle");

                        sSPName = HelperFunctions.GetSpNameFromPirChannelName(ch, pirOwner, "SpNameSuffix_OmitState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitState");

                        sSPName = HelperFunctions.GetSpNameFromPirChannelName(ch, pirOwner, "SpNameSuffix_BypassState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BypassState");

                        sSPName = HelperFunctions.GetSpNameFromPirChannelName(ch, pirOwner, "SpNameSuffix_TamperState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TamperState");

                        sSPName = HelperFunctions.GetSpNameFromPirChannelName(ch, pirOwner, "SpNameSuffix_TroubleStateSingle");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleStateSingle");

                        sSPName = HelperFunctions.GetSpNameFromPirChannelName(ch, pirOwner, "SpNameSuffix_WalkTestState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_WalkTestState");
                    }
                }

                // Smoke detectors use their own helper and are the only class here that requests
                // the TestState suffix.
                if (ch.ClassName == ClassNames.SmokeDetector)
                {
                    HoneywellMbSecureChannel smokeDetectorOwner = GetChannel(ch.Owner, owners);

                    if (smokeDetectorOwner != null)
                    {
                        string sSPName;

                        sSPName = HelperFunctions.GetSpNameFromSmokeDetectorChannelName(ch, smokeDetectorOwner, "SpNameSuffix_ClearReleases");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ClearReleases");

                        sSPName = HelperFunctions.GetSpNameFromSmokeDetectorChannelName(ch, smokeDetectorOwner, "SpNameSuffix_ReleasesStateSingle");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesStateSingle");

                        sSPName = HelperFunctions.GetSpNameFromSmokeDetectorChannelName(ch, smokeDetectorOwner, "SpNameSuffix_OmitState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitState");

                        sSPName = HelperFunctions.GetSpNameFromSmokeDetectorChannelName(ch, smokeDetectorOwner, "SpNameSuffix_BypassState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BypassState");

                        sSPName = HelperFunctions.GetSpNameFromSmokeDetectorChannelName(ch, smokeDetectorOwner, "SpNameSuffix_TroubleStateSingle");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleStateSingle");

                        sSPName = HelperFunctions.GetSpNameFromSmokeDetectorChannelName(ch, smokeDetectorOwner, "SpNameSuffix_TestState");
                        AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TestState");
                    }
                }

                // Macro names come from the channel alone, so this block runs for every Macro
                // channel whether or not its Owner resolves.
                if (ch.ClassName == ClassNames.Macro)
                {
                    string sSPName;

                    sSPName = HelperFunctions.GetSpNameFromMacroChannelName(ch, "SpNameSuffix_MacrosDisable");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_MacrosDisable");

                    sSPName = HelperFunctions.GetSpNameFromMacroChannelName(ch, "SpNameSuffix_MacrosEnableForUser");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_MacrosEnableForUser");

                    sSPName = HelperFunctions.GetSpNameFromMacroChannelName(ch, "SpNameSuffix_MacrosEnableForUserAndProcesses");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_MacrosEnableForUserAndProcesses");

                    sSPName = HelperFunctions.GetSpNameFromMacroChannelName(ch, "SpNameSuffix_MacrosStart");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_MacrosStart");

                    sSPName = HelperFunctions.GetSpNameFromMacroChannelName(ch, "SpNameSuffix_MacrosStop");
                    AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_MacrosStop");
                }
            }

            // add static sps
            IEnumerator ien = component.GetSharedProperties();
            // Static shared properties are appended only after every channel has been processed,
            // so they always follow all channel rows in DPs. The enumerator is the non-generic
            // kind and is read until MoveNext returns false.
            while (ien.MoveNext())
            {
                // The explicit cast throws InvalidCastException if the enumeration yields anything
                // that is not a SharedProperty.
                SharedProperty sp = (SharedProperty)ien.Current;
                // Non-static shared properties are never added here; they reach the table only
                // through a channel suffix that resolves to them.
                if (sp.IsStatic)
                {
                    // The first call forces the Lazy list to be created. If the component has no
                    // static shared property, the list is never built at all.
                    string sDisplayName = GetDisplayName(sp.SPID, lst);

                    // Here the Name column holds a display name, not an internal name. The seven
                    // channel-related cells, SPType included, are null, and the SPID stays in the
                    // ninth slot so the row still matches the nine-column layout.
                    cci.DPs.Rows.Add(new object[] { sDisplayName, null, null, null, null, null, null, null, sp.SPID });
                }
            }

            // Rows appear in channel-enumeration order, each channel's rows in suffix order,
            // followed by the static rows in the component's enumeration order.
            return cci;
        }

        /// <summary>
        /// Adds one access point's worth of rows for a door channel. Create calls it up to twice
        /// per door, once per resolved access point, always with the door itself as ch.
        /// </summary>
        private static void AddDoorSps(
            HoneywellMbSecureChannel ch,
            HoneywellMbSecureChannel accessPoint,
            HoneywellMbSecureChannel accessPointOwner,
            HoneywellMbSecureComponent component,
            ConnectionComponentInfo cci)
        {
            // All pairs below pass ch as the row's channel, so the rows carry the door's name,
            // ObjectID, class and point ids, never the access point's.
            string sSPName;

            // The door helper receives the door, the access point and the access point's owner,
            // which may be null. The same door can therefore yield different names for AP1 and
            // AP2.
            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetBlockStateBlock");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorSetBlockStateBlock");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetBlockStateUnBlock");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorSetBlockStateUnBlock");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStateLatch");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorSetLatchStateLatch");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStatePermanentLatch");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorSetLatchStatePermanentLatch");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStateUnLatch");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorSetLatchStateUnLatch");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSetLatchStatePermanentUnLatch");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorSetLatchStatePermanentUnLatch");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_ReleasesStateSingle");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_ReleasesStateSingle");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_OmitState");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_OmitState");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BypassState");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BypassState");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TamperState");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TamperState");

            // BlockState and the LatchState series request state properties, whereas the DoorSet
            // pairs above request settable block and latch states, each through its own suffix and
            // resource key.
            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockState");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BlockState");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchState");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchState");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateLatch");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchStateLatch");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentLatch");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchStatePermanentLatch");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStatePermanentUnlatch");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchStatePermanentUnlatch");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchStateUnlatch");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchStateUnlatch");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalState");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchPhysicalState");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateNormal");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchPhysicalStateNormal");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchPhysicalStateRelease");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchPhysicalStateRelease");

            // The sense-state series covers block, bolt, door and latch sense, each as a base
            // suffix plus variants. Every variant resolves independently, so partial sets are
            // normal.
            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseState");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BlockSenseState");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateBlock");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BlockSenseStateBlock");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateFault");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BlockSenseStateFault");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnblock");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BlockSenseStateUnblock");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BlockSenseStateUnknown");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BlockSenseStateUnknown");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseState");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BoltSenseState");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBolt");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BoltSenseStateBolt");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateBoltRestore");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BoltSenseStateBoltRestore");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateFault");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BoltSenseStateFault");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_BoltSenseStateUnknown");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_BoltSenseStateUnknown");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseState");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorSenseState");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateClosed");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorSenseStateClosed");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateFault");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorSenseStateFault");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateOpen");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorSenseStateOpen");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_DoorSenseStateUnknown");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_DoorSenseStateUnknown");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseState");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchSenseState");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateFault");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchSenseStateFault");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateLatch");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchSenseStateLatch");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnknown");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchSenseStateUnknown");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_LatchSenseStateUnlatch");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_LatchSenseStateUnlatch");

            // The three trouble suffixes close the door set; every resolved one adds its row after
            // all the sense-state rows for this access point.
            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpen");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleDoorHeldOpen");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TroubleDoorHeldOpenPreWarn");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleDoorHeldOpenPreWarn");

            sSPName = HelperFunctions.GetSpNameFromDoorChannelName(ch, accessPoint, accessPointOwner, "SpNameSuffix_TroubleLockError");
            AddExtraSPChannel(sSPName, component, cci, ch, "SpNameSuffix_TroubleLockError");
        }

        /// <summary>
        /// Looks up the display name for a static shared property by its SPID. The Lazy list is
        /// evaluated on the first call and reused by later calls.
        /// </summary>
        private static string GetDisplayName(Sydefen.Definitions.IDs.SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // This is the fallback text when no info entry carries the SPID, so a static row
            // always gets a non-null Name even when the list lacks it.
            string sDisplayName = "<Not found>";

            // Find takes the first entry whose SPID compares equal with ==. If several entries
            // share an SPID, the later ones are never used.
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
            if (spi != null)
            {
                // The info entry's DisplayName is returned as found. A null DisplayName on a
                // matching entry would replace the fallback with null.
                sDisplayName = spi.DisplayName;
            }

            return sDisplayName;
        }

        /// <summary>
        /// Adds at most one row per call. The shared property is found by internal name, and the
        /// suffix serves only to look up the SPType label.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, HoneywellMbSecureComponent component, ConnectionComponentInfo cci, HoneywellMbSecureChannel chan, string spNameSuffix)
        {
            // A null result means the component has no such property, and the call then returns
            // without adding a row. This is why the long suffix lists in Create are safe when only
            // some properties exist.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // The key is "HoneywellMbSecure." followed by the suffix. For example,
                // "SpNameSuffix_LowBattery" reads the resource
                // "HoneywellMbSecure.SpNameSuffix_LowBattery", and that text becomes the SPType
                // cell.
                string sDisplayName = PDRes.GetString($"HoneywellMbSecure.{spNameSuffix}");

                // The nine values follow the column order set up in Create. PointId and PointId2
                // land in the PointNumber and PointNumber2 columns, and the resolved SPID fills
                // the typed last column.
                cci.DPs.Rows.Add(new object[] { sSPName, chan.Name, chan.ObjectID, chan.ClassName, chan.ClassType, chan.PointId, chan.PointId2, sDisplayName, sp.SPID });
            }
        }

        /// <summary>
        /// Replaces the part after the last '#' in a shared-property name with a resource string,
        /// or returns the name unchanged if that fails.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string sTranslated;

            try
            {
                // Ordinal comparison finds the '#' character literally, without culture rules. A
                // name with several '#' is split only at its last one.
                int index = spName.LastIndexOf("#", StringComparison.Ordinal);
                // For "A#B#C" the index is 3, so the prefix is "A#B" plus "#", giving "A#B#"
                // followed by the translated text. If there is no '#', the index is -1, Substring
                // throws, and the catch below takes over.
                sTranslated = spName.Substring(0, index) + "#";
                sTranslated += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                // Any exception is traced as an error, including a null name or a missing '#'. The
                // method then returns the input name unchanged instead of propagating the failure.
                SimpleTrace.Error(ex.ToString());
                sTranslated = spName;
            }

            return sTranslated;
        }

        /// <summary>
        /// Maps an ObjectID to its channel in the dictionary Create built, returning null when the
        /// id is absent. A null objectId throws from ContainsKey instead.
        /// </summary>
        private static HoneywellMbSecureChannel GetChannel(string objectId, Dictionary<string, HoneywellMbSecureChannel> idsToNames)
        {
            HoneywellMbSecureChannel hmsc = null;
            // The key is checked before indexing because the indexer would throw
            // KeyNotFoundException for a missing id. The check turns an unknown reference into the
            // null that the callers test for.
            if (idsToNames.ContainsKey(objectId))
            {
                hmsc = idsToNames[objectId];
            }

            return hmsc;
        }
    }
}
