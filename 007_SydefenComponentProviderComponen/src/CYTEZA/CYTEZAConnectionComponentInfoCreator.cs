/*
 * Builds the column layout and a row per device for a connection component from a CYTEZA device
 * list. Every column is registered twice at the same position: as a ColumnInfo in ColumnList and
 * as a read-only DataColumn in the DPs table. For two- and three-level group address structures
 * the layout has fixed columns 0 to 18, including main, middle and sub group columns. For the free
 * structure, columns 0 to 14 are followed by one column per level of the group address tree. In
 * both, a Building column is followed by one column per level of the building tree, and recursive
 * helpers turn each device's group address and building membership into per-level text for those
 * columns.
 */
using System;
using System.Data;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Components;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentProvider.Components;
using Sydefen.CYTEZA;
using static Sydefen.CYTEZA.ETSImport.ETSDef;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.CYTEZA
{
  /// <summary>
  /// Only static helpers are used. Create is the entry point, and the other methods measure tree
  /// depths or build the per-level strings that Create appends to each row.
  /// </summary>
  public class CYTEZAConnectionComponentInfoCreator
  {
    private const int START_COUNT_NODE_ID = 100000;

    /// <summary>
    /// Fills both the ColumnList and the DPs columns first, then adds one row per device, so the
    /// values in each row must follow exactly the order in which the columns were added. Adding or
    /// moving a column means renumbering every later ColumnInfo index, every IntegerList that
    /// points at those indexes, and the matching values in the row code.
    /// </summary>
    public static ConnectionComponentInfo Create( CYTEZAComponent comp, Lazy<SharedPropertyInfoList> lst )
    {
      ConnectionComponentInfo cci = new ConnectionComponentInfo();

      // Free addresses get their own layout in the else branch. TwoLevel and any other structure
      // share this branch and differ only in the group index list of column 2 and in how each
      // row's group parts are looked up.
      GroupAddressStructure gas = comp.DeviceList.AddressStructure;
      if ( gas != GroupAddressStructure.Free )
      {
        // The first ColumnInfo argument is the position of the DataColumn added right after it.
        // The IntegerLists passed as the last argument refer to these positions.
        cci.ColumnList.Add( new ColumnInfo( 0, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, false, true, null ) );
        DataColumn mName = new DataColumn();
        mName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
        mName.ColumnName = "Name";
        mName.ReadOnly = true;
        mName.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mName );

        cci.ColumnList.Add( new ColumnInfo( 1, 2, DPTViewRes.DPTVIEW_CYTEZA_OBJECT_NAME, true, false, true, null ) );
        DataColumn mObj = new DataColumn();
        mObj.Caption = DPTViewRes.DPTVIEW_CYTEZA_OBJECT_NAME;
        mObj.ColumnName = "ObjectName";
        mObj.ReadOnly = true;
        mObj.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mObj );

        // In the two-level layout the group address column points at MainGr (10) and SubGr (12)
        // only. MiddleGr (11) still exists but each row leaves it empty.
        if ( gas == GroupAddressStructure.TwoLevel )
        {
          cci.ColumnList.Add( new ColumnInfo( 2, 0, DPTViewRes.DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME, true, true, true, new IntegerList() { 10, 12 } ) );
        }
        else
        {
          cci.ColumnList.Add( new ColumnInfo( 2, 0, DPTViewRes.DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME, true, true, true, new IntegerList() { 10, 11, 12 } ) );
        }
        DataColumn mGAddr = new DataColumn();
        mGAddr.Caption = DPTViewRes.DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME;
        mGAddr.ColumnName = "GroupAddresses";
        mGAddr.ReadOnly = true;
        mGAddr.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mGAddr );

        // The physical address column points at DRange, DLine and DDev (13, 14, 15), which each
        // row fills with the zero-padded parts of the address.
        cci.ColumnList.Add( new ColumnInfo( 3, 1, DPTViewRes.DPTVIEW_CYTEZA_PHYSICAL_ADDRESS_NAME, true, false, false, new IntegerList() { 13, 14, 15 } ) );
        DataColumn mPhysAddr = new DataColumn();
        mPhysAddr.Caption = DPTViewRes.DPTVIEW_CYTEZA_PHYSICAL_ADDRESS_NAME;
        mPhysAddr.ColumnName = "PhysAddr";
        mPhysAddr.ReadOnly = true;
        mPhysAddr.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mPhysAddr );

        cci.ColumnList.Add( new ColumnInfo( 4, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME_NAME, false, false, true, null ) );
        DataColumn mGAName = new DataColumn();
        mGAName.Caption = DPTViewRes.DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME_NAME;
        mGAName.ColumnName = "GAName";
        mGAName.ReadOnly = true;
        mGAName.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mGAName );

        cci.ColumnList.Add( new ColumnInfo( 5, 5, DPTViewRes.DPTVIEW_CYTEZA_READABLE_NAME, true, false, true, null ) );
        DataColumn mReadable = new DataColumn();
        mReadable.Caption = DPTViewRes.DPTVIEW_CYTEZA_READABLE_NAME;
        mReadable.ColumnName = "R";
        mReadable.ReadOnly = true;
        mReadable.DataType = typeof( System.Boolean );
        cci.DPs.Columns.Add( mReadable );

        cci.ColumnList.Add( new ColumnInfo( 6, 3, DPTViewRes.DPTVIEW_TYPE_NAME, true, false, true, null ) );
        DataColumn mDevice = new DataColumn();
        mDevice.Caption = DPTViewRes.DPTVIEW_TYPE_NAME;
        mDevice.ColumnName = "DPT";
        mDevice.ReadOnly = true;
        mDevice.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mDevice );

        cci.ColumnList.Add( new ColumnInfo( 7, Int32.MaxValue, "Ets Typ", false, false, true, null ) );
        DataColumn mDevice2 = new DataColumn();
        mDevice2.Caption = "Ets Typ";
        mDevice2.ColumnName = "Ets_Dtp";
        mDevice2.ReadOnly = true;
        mDevice2.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mDevice2 );

        cci.ColumnList.Add( new ColumnInfo( 8, 4, DPTViewRes.DPTVIEW_CYTEZA_PRIORITY_NAME, true, false, false, null ) );
        DataColumn mPriority = new DataColumn();
        mPriority.Caption = DPTViewRes.DPTVIEW_CYTEZA_PRIORITY_NAME;
        mPriority.ColumnName = "Prio";
        mPriority.ReadOnly = true;
        mPriority.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mPriority );

        // This column is typed SharedPropertyID, so each row's device.SPID value is stored as that
        // type rather than as text.
        cci.ColumnList.Add( new ColumnInfo( 9, Int32.MaxValue, "SPID", false, false, false, null ) );
        DataColumn mSPID = new DataColumn();
        mSPID.Caption = "SPID";
        mSPID.ColumnName = "SPID";
        mSPID.ReadOnly = true;
        mSPID.DataType = typeof( SharedPropertyID );
        cci.DPs.Columns.Add( mSPID );

        // Columns 10 to 12 receive the main, middle and sub group text produced by the lookup
        // helpers for the device's first group address.
        cci.ColumnList.Add( new ColumnInfo( 10, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_MAIN_GROUP_NAME, false, false, false, null ) );
        DataColumn mMain = new DataColumn();
        mMain.Caption = DPTViewRes.DPTVIEW_CYTEZA_MAIN_GROUP_NAME;
        mMain.ColumnName = "MainGr";
        mMain.ReadOnly = true;
        mMain.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mMain );

        cci.ColumnList.Add( new ColumnInfo( 11, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_MIDDLE_GROUP_NAME, false, false, false, null ) );
        DataColumn mMiddle = new DataColumn();
        mMiddle.Caption = DPTViewRes.DPTVIEW_CYTEZA_MIDDLE_GROUP_NAME;
        mMiddle.ColumnName = "MiddleGr";
        mMiddle.ReadOnly = true;
        mMiddle.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mMiddle );

        cci.ColumnList.Add( new ColumnInfo( 12, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_SUB_GROUP_NAME, false, false, false, null ) );
        DataColumn mSub = new DataColumn();
        mSub.Caption = "";
        mSub.ColumnName = "SubGr";
        mSub.ReadOnly = true;
        mSub.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mSub );

        cci.ColumnList.Add( new ColumnInfo( 13, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_RANGE_NAME, false, false, false, null ) );
        DataColumn mRange = new DataColumn();
        mRange.Caption = DPTViewRes.DPTVIEW_CYTEZA_RANGE_NAME;
        mRange.ColumnName = "DRange";
        mRange.ReadOnly = true;
        mRange.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mRange );

        cci.ColumnList.Add( new ColumnInfo( 14, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_LINE_NAME, false, false, false, null ) );
        DataColumn mLine = new DataColumn();
        mLine.Caption = DPTViewRes.DPTVIEW_CYTEZA_LINE_NAME;
        mLine.ColumnName = "DLine";
        mLine.ReadOnly = true;
        mLine.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mLine );

        cci.ColumnList.Add( new ColumnInfo( 15, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_DEVICE_NAME, false, false, false, null ) );
        DataColumn mDev = new DataColumn();
        mDev.Caption = DPTViewRes.DPTVIEW_CYTEZA_DEVICE_NAME;
        mDev.ColumnName = "DDev";
        mDev.ReadOnly = true;
        mDev.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mDev );

        cci.ColumnList.Add( new ColumnInfo( 16, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_DEVICEOBJECT_NAME, false, false, false, null ) );
        DataColumn mObject = new DataColumn();
        mObject.Caption = DPTViewRes.DPTVIEW_CYTEZA_DEVICEOBJECT_NAME;
        mObject.ColumnName = "DObj";
        mObject.ReadOnly = true;
        mObject.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mObject );

        // RGAC is the only Int32 column. Rows put the device's group address count here, or 0 when
        // it has none.
        cci.ColumnList.Add( new ColumnInfo( 17, Int32.MaxValue, "RGAC", false, false, false, null ) );
        DataColumn mGroupAddrCount = new DataColumn();
        mGroupAddrCount.Caption = "RGAC";
        mGroupAddrCount.ColumnName = "RGAC";
        mGroupAddrCount.ReadOnly = true;
        mGroupAddrCount.DataType = typeof( System.Int32 );
        cci.DPs.Columns.Add( mGroupAddrCount );

        // Building sits at 18. Its group index list starts as null and is filled below with the
        // positions of the building level columns.
        cci.ColumnList.Add( new ColumnInfo( 18, 5, DPTViewRes.DPTVIEW_CYTEZA_BUILDING_NAME, true, false, false, null ) );
        DataColumn mBuilding = new DataColumn();
        mBuilding.Caption = "Building";
        mBuilding.ColumnName = "Building";
        mBuilding.ReadOnly = true;
        mBuilding.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mBuilding );

        // Building level columns begin directly after the Building column, so with the 19 fixed
        // columns the first one is at 19.
        Int32 iBuildingStartPos = 19;
        ColumnInfo buildingCI = cci.ColumnList[18];
        // The ColumnInfo was created with a null list, so the else branch creates one. The Clear
        // branch only matters if the constructor supplies a list of its own.
        if ( buildingCI.GroupIndexList != null )
        {
          buildingCI.GroupIndexList.Clear();
        }
        else
        {
          buildingCI.GroupIndexList = new IntegerList();
        }
        // Example: a building tree three levels deep gives nGroupDepth 22, so columns BN19, BN20
        // and BN21 are added and Building gets the list {19, 20, 21}. An empty tree still yields
        // depth 1, so at least one BN column always exists.
        Int32 nGroupDepth = GetBuildingPartDepth( comp.DeviceList.BuildingNodes );
        nGroupDepth += iBuildingStartPos;
        for ( Int32 c = iBuildingStartPos; c < nGroupDepth; c++ )
        {
          buildingCI.GroupIndexList.Add( c );

          // The position is part of the name, which keeps each DataColumn name unique within DPs.
          String cName = "BN" + c.ToString();
          cci.ColumnList.Add( new ColumnInfo( c, Int32.MaxValue, cName, false, false, false, null ) );
          DataColumn mBuildingName = new DataColumn();
          mBuildingName.Caption = "";
          mBuildingName.ColumnName = cName;
          mBuildingName.ReadOnly = true;
          mBuildingName.DataType = typeof( System.String );
          cci.DPs.Columns.Add( mBuildingName );
        }

        // Each device is handled inside its own try. Any exception before Rows.Add leaves that
        // device without a row, and the loop goes on to the next one.
        foreach ( EIBDevice device in comp.DeviceList.Values )
        {
          try
          {
            String sGroupAddrName = comp.DeviceList.GetGroupAddressName( device );

            String sRange = device.PhysAddr.Range.ToString( "00" );
            String sLine = device.PhysAddr.Line.ToString( "00" );
            String sDevice = device.PhysAddr.Device.ToString( "000" );
            String sObject = device.PhysAddr.Obj.ToString();

            Int32 nMain = 0;
            Int32 nMiddle = 0;
            Int32 nSub = 0;
            Int32 nGACount = 0;

            // The count is taken before the layout branches, so the fallback row below also shows
            // the real count.
            if ( device.GroupAddr != null )
            {
              nGACount = device.GroupAddr.Count;
            }

            // Without any group address, neither branch below adds values. The row is then filled
            // after them with empty group address values, followed by the building path.
            ObjectList ol = new ObjectList();
            if ( comp.DeviceList.AddressStructure == GroupAddressStructure.TwoLevel )
            {
              if ( device.GroupAddr != null && device.GroupAddr.Count > 0 )
              {
                // Only the first group address of the device is split into main, middle and sub
                // numbers. The final flag passed here is false, while the three-level branch
                // passes true.
                GAUtils.GetMainMiddleGroupFromGAAddress( device.GroupAddr[0].ToInt(), ref nMain, ref nMiddle, ref nSub, false );
                // Returns up to two entries, formatted as "Id Name" for the main group and "Id
                // Name" for the sub group. The lines below read sl[0] and sl[1], so a main or sub
                // group missing from the tree leaves the list shorter than the indexes read.
                StringList sl = GetGroupAddressAsColumnsTwoLevel( comp.DeviceList.GroupAddrNodes, nMain, nSub );
                // Nineteen values follow, matching columns 0 to 18 in order. Position 1
                // (ObjectName) receives device.Building and position 7 receives the original ETS
                // datapoint type.
                ol.Add( device.Name );
                ol.Add( device.Building );
                ol.Add( device.GroupAddr.GetGroupAddressesAsString( comp.DeviceList.AddressStructure ) );
                ol.Add( device.PhysAddr.AsString );
                ol.Add( sGroupAddrName );
                ol.Add( device.Readable );
                ol.Add( EISTypeConverter.EISTypeToString( device.DatapointType ) );
                ol.Add( device.OriginalDpt );
                ol.Add( device.ReadPriority );
                ol.Add( device.SPID );
                ol.Add( sl[0] );
                // MiddleGr stays empty because a two-level address has no middle part.
                ol.Add( "" );
                ol.Add( sl[1] );
                ol.Add( sRange );
                ol.Add( sLine );
                ol.Add( sDevice );
                ol.Add( sObject );
                ol.Add( nGACount );
                // The Building column itself holds an empty value. The building path goes into the
                // BN columns appended after it.
                ol.Add( "" );
              }
            }
            else
            {
              if ( device.GroupAddr != null && device.GroupAddr.Count > 0 )
              {
                GAUtils.GetMainMiddleGroupFromGAAddress( device.GroupAddr[0].ToInt(), ref nMain, ref nMiddle, ref nSub, true );
                // The three-level lookup can return main, middle and sub entries. All three
                // positions sl[0] to sl[2] are read below.
                StringList sl = GetGroupAddressAsColumns( comp.DeviceList.GroupAddrNodes, nMain, nMiddle, nSub );
                ol.Add( device.Name );
                ol.Add( device.Building );
                ol.Add( device.GroupAddr.GetGroupAddressesAsString( comp.DeviceList.AddressStructure ) );
                ol.Add( device.PhysAddr.AsString );
                ol.Add( sGroupAddrName );
                ol.Add( device.Readable );
                ol.Add( EISTypeConverter.EISTypeToString( device.DatapointType ) );
                ol.Add( device.OriginalDpt );
                ol.Add( device.ReadPriority );
                ol.Add( device.SPID );
                ol.Add( sl[0] );
                ol.Add( sl[1] );
                ol.Add( sl[2] );
                ol.Add( sRange );
                ol.Add( sLine );
                ol.Add( sDevice );
                ol.Add( sObject );
                ol.Add( nGACount );
                ol.Add( "" );
              }
            }

            if ( ol.Count == 0 )
            {
              ol.Add( device.Name );
              ol.Add( device.Building );
              ol.Add( "" );
              ol.Add( device.PhysAddr.AsString );
              ol.Add( sGroupAddrName );
              ol.Add( device.Readable );
              ol.Add( EISTypeConverter.EISTypeToString( device.DatapointType ) );
              ol.Add( device.OriginalDpt );
              ol.Add( device.ReadPriority );
              ol.Add( device.SPID );
              ol.Add( "" );
              ol.Add( "" );
              ol.Add( "" );
              ol.Add( sRange );
              ol.Add( sLine );
              ol.Add( sDevice );
              ol.Add( sObject );
              ol.Add( nGACount );
              ol.Add( "" );
            }

            // Returns the names from the top of the building tree down to the first node that
            // lists this device's import id. It is empty when no node lists it and has at most as
            // many entries as there are BN columns.
            StringList slBuilding = GetBuildingsAsColumns( comp.DeviceList.BuildingNodes, device.EtsImportDeviceId );
            foreach ( String s in slBuilding )
            {
              ol.Add( s );
            }

            // The array is only added once every value has been gathered, so a failure anywhere
            // above adds nothing for this device.
            cci.DPs.Rows.Add( ol.ToArray() );
          }
          catch ( Exception e )
          {
            // The full exception text is logged as a warning instead of stopping the whole build.
            SimpleTrace.Warning( e.ToString() );
          }
        }
      }
      else
      {
        // In the free layout, columns 0 to 9 are the same as in the structured layout. The main,
        // middle and sub group columns are dropped, so the physical address parts move to 10 to 13
        // and RGAC moves to 14.
        cci.ColumnList.Add( new ColumnInfo( 0, Int32.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, false, true, null ) );
        DataColumn mName = new DataColumn();
        mName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
        mName.ColumnName = "Name";
        mName.ReadOnly = true;
        mName.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mName );

        cci.ColumnList.Add( new ColumnInfo( 1, 2, DPTViewRes.DPTVIEW_CYTEZA_OBJECT_NAME, true, false, true, null ) );
        DataColumn mObj = new DataColumn();
        mObj.Caption = DPTViewRes.DPTVIEW_CYTEZA_OBJECT_NAME;
        mObj.ColumnName = "ObjectName";
        mObj.ReadOnly = true;
        mObj.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mObj );

        // The {10, 11, 12} list is replaced further down by the positions of the GAC columns, once
        // the depth of the group address tree is known.
        cci.ColumnList.Add( new ColumnInfo( 2, 0, DPTViewRes.DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME, true, true, true, new IntegerList() { 10, 11, 12 } ) );
        DataColumn mGAddr = new DataColumn();
        mGAddr.Caption = DPTViewRes.DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME;
        mGAddr.ColumnName = "GroupAddresses";
        mGAddr.ReadOnly = true;
        mGAddr.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mGAddr );

        // In this layout 10, 11 and 12 are DRange, DLine and DDev, so this list points at the
        // physical address parts.
        cci.ColumnList.Add( new ColumnInfo( 3, 1, DPTViewRes.DPTVIEW_CYTEZA_PHYSICAL_ADDRESS_NAME, true, false, false, new IntegerList() { 10, 11, 12 } ) );
        DataColumn mPhysAddr = new DataColumn();
        mPhysAddr.Caption = DPTViewRes.DPTVIEW_CYTEZA_PHYSICAL_ADDRESS_NAME;
        mPhysAddr.ColumnName = "PhysAddr";
        mPhysAddr.ReadOnly = true;
        mPhysAddr.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mPhysAddr );

        cci.ColumnList.Add( new ColumnInfo( 4, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME_NAME, false, false, true, null ) );
        DataColumn mGAName = new DataColumn();
        mGAName.Caption = DPTViewRes.DPTVIEW_CYTEZA_GROUP_ADDRESS_NAME_NAME;
        mGAName.ColumnName = "GAName";
        mGAName.ReadOnly = true;
        mGAName.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mGAName );

        cci.ColumnList.Add( new ColumnInfo( 5, 5, DPTViewRes.DPTVIEW_CYTEZA_READABLE_NAME, true, false, true, null ) );
        DataColumn mReadable = new DataColumn();
        mReadable.Caption = DPTViewRes.DPTVIEW_CYTEZA_READABLE_NAME;
        mReadable.ColumnName = "R";
        mReadable.ReadOnly = true;
        mReadable.DataType = typeof( System.Boolean );
        cci.DPs.Columns.Add( mReadable );

        cci.ColumnList.Add( new ColumnInfo( 6, 3, DPTViewRes.DPTVIEW_TYPE_NAME, true, false, true, null ) );
        DataColumn mDevice = new DataColumn();
        mDevice.Caption = DPTViewRes.DPTVIEW_TYPE_NAME;
        mDevice.ColumnName = "DPT";
        mDevice.ReadOnly = true;
        mDevice.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mDevice );

        cci.ColumnList.Add( new ColumnInfo( 7, Int32.MaxValue, "Ets Typ", false, false, true, null ) );
        DataColumn mDevice2 = new DataColumn();
        mDevice2.Caption = "Ets Typ";
        mDevice2.ColumnName = "Ets_Dtp";
        mDevice2.ReadOnly = true;
        mDevice2.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mDevice2 );

        cci.ColumnList.Add( new ColumnInfo( 8, 4, DPTViewRes.DPTVIEW_CYTEZA_PRIORITY_NAME, true, false, false, null ) );
        DataColumn mPriority = new DataColumn();
        mPriority.Caption = DPTViewRes.DPTVIEW_CYTEZA_PRIORITY_NAME;
        mPriority.ColumnName = "Prio";
        mPriority.ReadOnly = true;
        mPriority.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mPriority );

        cci.ColumnList.Add( new ColumnInfo( 9, Int32.MaxValue, "SPID", false, false, false, null ) );
        DataColumn mSPID = new DataColumn();
        mSPID.Caption = "SPID";
        mSPID.ColumnName = "SPID";
        mSPID.ReadOnly = true;
        mSPID.DataType = typeof( SharedPropertyID );
        cci.DPs.Columns.Add( mSPID );

        cci.ColumnList.Add( new ColumnInfo( 10, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_RANGE_NAME, false, false, false, null ) );
        DataColumn mRange = new DataColumn();
        mRange.Caption = DPTViewRes.DPTVIEW_CYTEZA_RANGE_NAME;
        mRange.ColumnName = "DRange";
        mRange.ReadOnly = true;
        mRange.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mRange );

        cci.ColumnList.Add( new ColumnInfo( 11, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_LINE_NAME, false, false, false, null ) );
        DataColumn mLine = new DataColumn();
        mLine.Caption = DPTViewRes.DPTVIEW_CYTEZA_LINE_NAME;
        mLine.ColumnName = "DLine";
        mLine.ReadOnly = true;
        mLine.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mLine );

        cci.ColumnList.Add( new ColumnInfo( 12, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_DEVICE_NAME, false, false, false, null ) );
        DataColumn mDev = new DataColumn();
        mDev.Caption = DPTViewRes.DPTVIEW_CYTEZA_DEVICE_NAME;
        mDev.ColumnName = "DDev";
        mDev.ReadOnly = true;
        mDev.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mDev );

        cci.ColumnList.Add( new ColumnInfo( 13, Int32.MaxValue, DPTViewRes.DPTVIEW_CYTEZA_DEVICEOBJECT_NAME, false, false, false, null ) );
        DataColumn mObject = new DataColumn();
        mObject.Caption = DPTViewRes.DPTVIEW_CYTEZA_DEVICEOBJECT_NAME;
        mObject.ColumnName = "DObj";
        mObject.ReadOnly = true;
        mObject.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mObject );

        cci.ColumnList.Add( new ColumnInfo( 14, Int32.MaxValue, "RGAC", false, false, false, null ) );
        DataColumn mGroupAddrCount = new DataColumn();
        mGroupAddrCount.Caption = "RGAC";
        mGroupAddrCount.ColumnName = "RGAC";
        mGroupAddrCount.ReadOnly = true;
        mGroupAddrCount.DataType = typeof( System.Int32 );
        cci.DPs.Columns.Add( mGroupAddrCount );

        // GAC columns start right after RGAC at 14.
        Int32 iGroupAddrStartPos = 15;
        ColumnInfo gaGI = cci.ColumnList[2];
        // The list always exists here because column 2 was created with one, so no null check is
        // needed, unlike the Building column.
        gaGI.GroupIndexList.Clear();
        // Example: a group tree four levels deep adds GAC15 to GAC18 and sets column 2's list to
        // {15, 16, 17, 18}. nMaxDepth keeps the 4 for placing Building.
        Int32 nGroupDepth = GetFreeGADepth( comp.DeviceList.GroupAddrNodes );
        Int32 nMaxDepth = nGroupDepth;
        nGroupDepth += iGroupAddrStartPos;
        for ( Int32 c = iGroupAddrStartPos; c < nGroupDepth; c++ )
        {
          gaGI.GroupIndexList.Add( c );

          String cName = "GAC" + c.ToString();
          cci.ColumnList.Add( new ColumnInfo( c, Int32.MaxValue, cName, false, false, false, null ) );
          DataColumn mGroupAddrName = new DataColumn();
          mGroupAddrName.Caption = "";
          mGroupAddrName.ColumnName = cName;
          mGroupAddrName.ReadOnly = true;
          mGroupAddrName.DataType = typeof( System.String );
          cci.DPs.Columns.Add( mGroupAddrName );
        }

        // In the same example Building lands at 19, directly after the last GAC column.
        iGroupAddrStartPos += nMaxDepth;
        cci.ColumnList.Add( new ColumnInfo( iGroupAddrStartPos, 6, DPTViewRes.DPTVIEW_CYTEZA_BUILDING_NAME, true, false, false, null ) );
        DataColumn mBuilding = new DataColumn();
        mBuilding.Caption = "Building";
        mBuilding.ColumnName = "Building";
        mBuilding.ReadOnly = true;
        mBuilding.DataType = typeof( System.String );
        cci.DPs.Columns.Add( mBuilding );

        Int32 iBuildingStartPos = iGroupAddrStartPos;
        // Indexing ColumnList by column number works because every ColumnInfo so far was appended
        // in position order, one per column.
        ColumnInfo buildingCI = cci.ColumnList[iGroupAddrStartPos];
        if ( buildingCI.GroupIndexList != null )
        {
          buildingCI.GroupIndexList.Clear();
        }
        else
        {
          buildingCI.GroupIndexList = new IntegerList();
        }
        // BN columns start one past Building. In the example they would begin at 20.
        iBuildingStartPos++;
        nGroupDepth = GetBuildingPartDepth( comp.DeviceList.BuildingNodes );
        nGroupDepth += iBuildingStartPos;
        for ( Int32 c = iBuildingStartPos; c < nGroupDepth; c++ )
        {
          buildingCI.GroupIndexList.Add( c );

          String cName = "BN" + c.ToString();
          cci.ColumnList.Add( new ColumnInfo( c, Int32.MaxValue, cName, false, false, false, null ) );
          DataColumn mBuildingName = new DataColumn();
          mBuildingName.Caption = "";
          mBuildingName.ColumnName = cName;
          mBuildingName.ReadOnly = true;
          mBuildingName.DataType = typeof( System.String );
          cci.DPs.Columns.Add( mBuildingName );
        }

        foreach ( EIBDevice device in comp.DeviceList.Values )
        {
          try
          {
            String sGroupAddrName = comp.DeviceList.GetGroupAddressName( device );

            String sRange = device.PhysAddr.Range.ToString( "00" );
            String sLine = device.PhysAddr.Line.ToString( "00" );
            String sDevice = device.PhysAddr.Device.ToString( "000" );
            String sObject = device.PhysAddr.Obj.ToString();

            // The count is only filled in for readable devices. Every other row shows 0 in RGAC.
            Int32 nGACount = 0;
            if ( device.Readable == true )
            {
              nGACount = device.GroupAddr.Count;
            }

            // These 15 values fill columns 0 to 14, in the same order the columns were added.
            ObjectList ol = new ObjectList();
            ol.Add( device.Name );
            ol.Add( device.Building );
            ol.Add( device.GroupAddr.GetGroupAddressesAsString( comp.DeviceList.AddressStructure ) );
            ol.Add( device.PhysAddr.AsString );
            ol.Add( sGroupAddrName );
            ol.Add( device.Readable );
            ol.Add( EISTypeConverter.EISTypeToString( device.DatapointType ) );
            ol.Add( device.OriginalDpt );
            ol.Add( device.ReadPriority );
            ol.Add( device.SPID );
            ol.Add( sRange );
            ol.Add( sLine );
            ol.Add( sDevice );
            ol.Add( sObject );
            ol.Add( nGACount );

            // Adds one value per tree level down to the node whose Id equals the first group
            // address. A path shorter than the tree depth is padded with empty values below.
            if ( device.GroupAddr != null && device.GroupAddr.Count > 0 )
            {
              // Entries are bare node names, unlike the Id-prefixed text the structured layouts
              // use.
              StringList sl = GetGroupAddressAsColumns( comp.DeviceList.GroupAddrNodes, device.GroupAddr[0] );
              foreach ( String s in sl )
              {
                ol.Add( s );
              }
            }

            // Example: with GAC columns 15 to 18 and a path of two names, ol holds 17 values and
            // gets two empty values to reach 19, so Building lines up.
            while ( ol.Count < iGroupAddrStartPos )
            {
              ol.Add( "" );
            }

            // This is the value for the Building column itself, placed before the building path.
            ol.Add( "" );

            StringList slBuilding = GetBuildingsAsColumns( comp.DeviceList.BuildingNodes, device.EtsImportDeviceId );
            // A device that is not found in any building node adds nothing here, so the row ends
            // before the BN columns.
            if ( slBuilding.Count > 0 )
            {
              foreach ( String s in slBuilding )
              {
                ol.Add( s );
              }
            }

            cci.DPs.Rows.Add( ol.ToArray() );
          }
          catch ( Exception e )
          {
            SimpleTrace.Warning( e.ToString() );
          }
        }
      }
      // With an empty device list, the result carries the full column layout but no rows.
      return cci;
    }

    /// <summary>
    /// Counts the levels of the group address tree, starting at 1 for the top list. Example: main
    /// groups that hold middle groups that hold sub groups give 3.
    /// </summary>
    private static Int32 GetFreeGADepth( EIBGroupAddrNodeList gans )
    {
      Int32 nDepth = 0;
      Int32 nLevel = 0;

      RecursiveGetFreeGADepth( gans, ref nDepth, ref nLevel );

      return nDepth;
    }

    /// <summary>
    /// nLevel is the depth of the list being visited and nDepth is the largest depth seen so far.
    /// Both are shared by reference across the whole recursion.
    /// </summary>
    private static void RecursiveGetFreeGADepth( EIBGroupAddrNodeList gans, ref Int32 nDepth, ref Int32 nLevel )
    {
      // The level is raised on entry even when the list is empty, so an empty top list still
      // yields depth 1.
      nLevel++;

      if ( nDepth < nLevel )
      {
        nDepth = nLevel;
      }

      foreach ( EIBGroupAddrNode nd in gans )
      {
        // Recursion only goes into non-empty child lists, so leaf nodes do not add a level of
        // their own.
        if ( nd.Nodes.Count > 0 )
        {
          RecursiveGetFreeGADepth( nd.Nodes, ref nDepth, ref nLevel );
          // Restores the level after a subtree so the next sibling's children are counted from the
          // same depth.
          nLevel--;
        }
      }
    }

    /// <summary>
    /// Uses the same level counting as GetFreeGADepth, applied to the building tree. An empty tree
    /// gives 1.
    /// </summary>
    private static Int32 GetBuildingPartDepth( EIBBuildingNodeList bns )
    {
      Int32 nDepth = 0;
      Int32 nLevel = 0;
      RecursiveGetBuildingPartDepth( bns, ref nDepth, ref nLevel );

      return nDepth;
    }

    private static void RecursiveGetBuildingPartDepth( EIBBuildingNodeList bns, ref Int32 nDepth, ref Int32 nLevel )
    {
      nLevel++;

      if ( nDepth < nLevel )
      {
        nDepth = nLevel;
      }

      foreach ( EIBBuildingNode nd in bns )
      {
        if ( nd.Nodes.Count > 0 )
        {
          RecursiveGetBuildingPartDepth( nd.Nodes, ref nDepth, ref nLevel );
          nLevel--;
        }
      }
    }

    /// <summary>
    /// Returns the node names from the top of the tree down to the first node whose Id equals the
    /// address's integer value. The list is empty when no node matches.
    /// </summary>
    private static StringList GetGroupAddressAsColumns( EIBGroupAddrNodeList gans, EIBGroupAddr ega )
    {
      StringList sl = new StringList();

      Boolean bFound = false;

      RecursiveGetGroupAddressAsColumns( gans, ega, sl, ref bFound );

      return sl;
    }

    /// <summary>
    /// Depth-first search that pushes a node's name, then either stops on a match or pops it again
    /// once that node and its subtree are ruled out. bFound lets every level stop as soon as any
    /// level has matched.
    /// </summary>
    private static void RecursiveGetGroupAddressAsColumns( EIBGroupAddrNodeList gans, EIBGroupAddr ega, StringList sl, ref Boolean bFound )
    {
      if ( bFound != true )
      {
        foreach ( EIBGroupAddrNode nd in gans )
        {
          // The name is added before the test so that a matching node is included as the last path
          // entry.
          sl.Add( nd.Name );
          if ( ega.ToInt() == nd.Id )
          {
            bFound = true;
            return;
          }
          else
          {
            if ( bFound != true )
            {
              if ( nd.Nodes.Count > 0 )
              {
                // After a match deeper down, the names along the way stay in sl and form the path.
                RecursiveGetGroupAddressAsColumns( nd.Nodes, ega, sl, ref bFound );
                if ( bFound == true )
                {
                  return;
                }
                else
                {
                  // Removes this node's own name, because neither it nor its subtree matched,
                  // before trying its next sibling.
                  sl.RemoveAt( sl.Count - 1 );
                }
              }
              else
              {
                sl.RemoveAt( sl.Count - 1 );
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Looks up main, middle and sub in turn under each other and formats them as "01 Name", "2
    /// Name" and "005 Name" for ids 1, 2 and 5. Entries are added as each level matches, so a
    /// missing middle or sub leaves a shorter list. Scanning goes on through later nodes with the
    /// same id until a sub group matches.
    /// </summary>
    private static StringList GetGroupAddressAsColumns( EIBGroupAddrNodeList gans, Int32 nMain, Int32 nMiddle, Int32 nSub )
    {
      StringList sl = new StringList();

      Boolean bFound = false;

      foreach ( EIBGroupAddrNode nd in gans )
      {
        if ( nd.Id == nMain )
        {
          // The main id is padded to two digits. The middle id below is not padded, and the sub id
          // is padded to three.
          sl.Add( nd.Id.ToString( "00" ) + " " + nd.Name );

          if ( nd.Nodes.Count > 0 )
          {
            foreach ( EIBGroupAddrNode nd2 in nd.Nodes )
            {
              if ( nd2.Id == nMiddle )
              {
                sl.Add( nd2.Id.ToString() + " " + nd2.Name );

                if ( nd2.Nodes.Count > 0 )
                {
                  foreach ( EIBGroupAddrNode nd3 in nd2.Nodes )
                  {
                    if ( nd3.Id == nSub )
                    {
                      sl.Add( nd3.Id.ToString( "000" ) + " " + nd3.Name );
                      bFound = true;
                      break;
                    }
                  }
                  // Stops scanning middle groups once the sub group is found, and the outer check
                  // below stops the main-group loop too.
                  if ( bFound )
                  {
                    break;
                  }
                }
              }
            }

            if ( bFound )
            {
              break;
            }
          }
        }
      }

      return sl;
    }

    /// <summary>
    /// Same lookup as the three-level version without the middle level: main is padded to two
    /// digits and sub to three, for example "01 Name" and "005 Name".
    /// </summary>
    private static StringList GetGroupAddressAsColumnsTwoLevel( EIBGroupAddrNodeList gans, Int32 nMain, Int32 nSub )
    {
      StringList sl = new StringList();

      Boolean bFound = false;

      foreach ( EIBGroupAddrNode nd in gans )
      {
        if ( nd.Id == nMain )
        {
          sl.Add( nd.Id.ToString( "00" ) + " " + nd.Name );

          if ( nd.Nodes.Count > 0 )
          {
            foreach ( EIBGroupAddrNode nd3 in nd.Nodes )
            {
              if ( nd3.Id == nSub )
              {
                sl.Add( nd3.Id.ToString( "000" ) + " " + nd3.Name );
                bFound = true;
                break;
              }
            }
            if ( bFound )
            {
              break;
            }
          }
        }
      }

      return sl;
    }

    /// <summary>
    /// Returns the building node names from the top down to the first node whose DeviceIDs contains
    /// the import id. The list is empty when no node contains it.
    /// </summary>
    private static StringList GetBuildingsAsColumns( EIBBuildingNodeList BuildingNodes, String EtsImportDeviceId )
    {
      StringList sl = new StringList();

      Boolean bFound = false;

      RecursiveGetBuildingsAsColumns( sl, BuildingNodes, EtsImportDeviceId, ref bFound );

      return sl;
    }

    /// <summary>
    /// Uses the same push, test, recurse and pop scheme as the group address path search, but a
    /// node matches by listing the device id rather than by its own Id.
    /// </summary>
    private static void RecursiveGetBuildingsAsColumns( StringList sl, EIBBuildingNodeList BuildingNodes, String EtsImportDeviceId, ref Boolean bFound )
    {
      if ( bFound != true )
      {
        foreach ( EIBBuildingNode nd in BuildingNodes )
        {
          sl.Add( nd.Name );
          // Stops at the first node that lists the device, so a device listed in several nodes
          // only gets the path found first in depth-first order.
          if ( nd.DeviceIDs.Contains( EtsImportDeviceId ) )
          {
            bFound = true;
            return;
          }
          else
          {
            if ( bFound != true )
            {
              if ( nd.Nodes.Count > 0 )
              {
                RecursiveGetBuildingsAsColumns( sl, nd.Nodes, EtsImportDeviceId, ref bFound );
                if ( bFound == true )
                {
                  return;
                }
                else
                {
                  // Drops this node's name because its subtree does not contain the device.
                  sl.RemoveAt( sl.Count - 1 );
                }
              }
              else
              {
                sl.RemoveAt( sl.Count - 1 );
              }
            }
          }
        }
      }
    }

    public CYTEZAConnectionComponentInfoCreator()
    {
    }
  }
}
