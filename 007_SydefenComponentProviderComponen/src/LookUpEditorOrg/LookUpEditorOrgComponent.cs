/*
 * Backs a lookup-editor view with a table of choices and reports the user's pick through
 * shared-property outputs. In data mode the table comes from CSV text on a shared input, or from a
 * file the view uploads. Depending on StoreTableData, the text is parsed into the database layer
 * or into an in-memory DataTable. In discovery mode the table is a two-column list of interfaces
 * found by a background scan. InitStaticProperties registers the data inputs, and AfterLoad and
 * TriggerValue call SetCytezaDiscoveryMode to swap them for a refresh input when discovery mode is
 * on. Set and PreSet commands from the view store the selected value as a runtime value, which
 * SendValuesAfterAllComponentsAreTurnedOn reads back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.DataPackets.LookupEditor;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.FileLogger;
using Sydefen.CYTEZA.Configuration;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.LookupEditor;


namespace Sydefen.ComponentProvider.Components.LookUpEditorOrg
{
    /// <summary>
    /// Visible component that also implements IDataStoreAccess, so the host can bind _DB to a store
    /// through ConnectToDataStore and release it through DisconnectFromDataStore.
    /// </summary>
    public class LookUpEditorOrgComponent : SydefenVisibleComponent,
        IDataStoreAccess
    {
        #region sharedproperty

        /// <summary>
        /// Output for the committed choice: in data mode the parameter of a Set command, in
        /// discovery mode the ConnectorString of the interface whose DisplayName the view sent.
        /// </summary>
        SharedProperty SPOutSelectedValue;
        /// <summary>
        /// Output written by both Set and PreSet in data mode, so it follows every choice,
        /// including ones that are not committed.
        /// </summary>
        SharedProperty SPOutPreselectedValue;
        SharedProperty _SPInImportDataSource;
        SharedProperty _SpDiscoveryRefresh;
        SharedProperty _SPInImportDataSourceAsText;
        SharedProperty _SpInSelectedIndex;
        SharedProperty _SpInSelectedItem;

        #endregion

        #region Members

        /// <summary>
        /// Receives CSV text when StoreTableData is true. It also receives every uploaded file and
        /// every new record from the view, whatever StoreTableData holds.
        /// </summary>
        LookupEditorDatabaseAccessLayer _DB = new LookupEditorDatabaseAccessLayer();    //Interface for data access
        /// <summary>
        /// Table sent to the view when StoreTableData is false. Only the text input fills it, and
        /// it becomes null when GetDataTable returns null for empty or unparsable input.
        /// </summary>
        DataTable _CurrentDataTable = new DataTable("DataSource");
        /// <summary>
        /// Last value from Set or PreSet. It starts empty, and it becomes null when the restored
        /// runtime value is missing or not a string, which changes which packet
        /// SendDataSourceToView builds.
        /// </summary>
        string SelectedValue = string.Empty;
        /// <summary>
        /// Interfaces from the most recent scan that found at least one. It stays null until such a
        /// scan, and a scan that finds none keeps the previous list.
        /// </summary>
        List<CytezaInterface> _CytezaInterfaceList = null;

        #endregion


        #region Properties
        /// <summary>
        /// Read from the component's property store; GetSeparatorChar maps it to the field
        /// separator for both text imports and uploaded files.
        /// </summary>
        public FileLoggerSepartor SeparatorChar
        {
            get { return (FileLoggerSepartor)GetValue("SeparatorChar"); }
            set { SetValue("SeparatorChar", value); }
        }

        /// <summary>
        /// Chooses the table that text imports fill and that is sent to views: true means _DB,
        /// false means _CurrentDataTable.
        /// </summary>
        public bool StoreTableData
        {
            get { return (bool)GetValue("StoreTableData"); }
            set { SetValue("StoreTableData", value); }
        }

        /// <summary>
        /// Selects which shared inputs exist and whether the sent table lists scanned interfaces or
        /// imported data.
        /// </summary>
        public bool CytezaDiscoveryMode
        {
            get { return (bool)GetValue("CytezaDiscoveryMode"); }
            set { SetValue("CytezaDiscoveryMode",value); }
        }


        #endregion


        #region Constructor

        public LookUpEditorOrgComponent() : base()
        {
            this.IsLockable = true;

            //Muss auf true gesetzt werden, um die TextColor property setzen zu koennen
            HasTextColorSp = true;
        }


        #endregion

        #region Methods

        #region Initialization

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Defaults are a tab separator, table data kept in _DB, and data mode rather than
            // discovery mode.
            AddProperty("SeparatorChar", typeof(FileLoggerSepartor), 0, FileLoggerSepartor.TAB);
            AddProperty("StoreTableData", typeof(bool), 0, true);
            AddProperty("CytezaDiscoveryMode", typeof(bool), eSydefenPropertyType.Usage, false);


            // The outputs are registered in both modes. Only the inputs are swapped by
            // SetCytezaDiscoveryMode.
            SPOutSelectedValue = SharedProperties.AddSharedProperty(GetID, nameof(SPOutSelectedValue), typeof(string), null, true);
            SPOutPreselectedValue = SharedProperties.AddSharedProperty(GetID, nameof(SPOutPreselectedValue), typeof(string), null, true);

            // The data-mode inputs are always registered here. AfterLoad then removes them when
            // CytezaDiscoveryMode is set.
            SharedProperties.AddSharedProperty(GetID, 
                                                "SPInImportDataSource", 
                                                new Type[] {typeof(string)}, 
                                                SPInImportDataSourceHandler, 
                                                null, 
                                                true,
                                                false);
            // Accepts plain strings and both string data-point types. The handler converts any of
            // them to a string before splitting it into lines.
            SharedProperties.AddSharedProperty(GetID,
                                                "SPInImportDataSourceAsText", 
                                                new Type[] { typeof(string), typeof(DataPointStringExtendedValue), typeof(DataPointStringValue) }, 
                                                SPInImportDataSourceTextHandler, 
                                                null, 
                                                true, 
                                                false);

            // Registered with type int. The handler still converts through SydefenValueConverter
            // and drops values that do not convert.
            SharedProperties.AddSharedProperty(GetID,
                                                "SpInSelectedIndex", 
                                                new Type[] { typeof(int) }, 
                                                SPInSelectedIndexHandler, 
                                                null,
                                                true,
                                                false);
            SharedProperties.AddSharedProperty(GetID,
                                                "SpInSelectedItem",
                                                new Type[] { typeof(string) },
                                                SPInSelectedItemHandler,
                                                null,
                                                true,
                                                false);
            
        }

        //To switch Mode
        private void SetCytezaDiscoveryMode(bool cytezaDiscoveryMode)
        {
            // Errors from adding or removing shared properties are logged and not rethrown, so a
            // failed switch can leave the component with only part of either input set.
            try
            {
                // Discovery mode removes all four data inputs and adds the refresh input only if
                // it is not already there. Calling this twice in a row registers nothing twice.
                if (cytezaDiscoveryMode)
                {
                    RemoveSharedProperty("SPInImportDataSource");
                    RemoveSharedProperty("SPInImportDataSourceAsText");
                    RemoveSharedProperty("SpInSelectedIndex");
                    RemoveSharedProperty("SpInSelectedItem");

                    if (!SharedProperties.ExistSharedProperty("SpDiscoveryRefresh"))
                    {
                        SharedProperties.AddSharedProperty(GetID,
                                                            "SpDiscoveryRefresh",
                                                            new Type[] { typeof(bool) },
                                                            SpInDiscoveryRefreshHandler,
                                                            null,
                                                            true,
                                                            false);
                    }
                }
                else
                {
                    // Data mode removes the refresh input and then re-adds only the data inputs
                    // that are missing. Each ExistSharedProperty check prevents duplicate
                    // registration when AfterLoad and TriggerValue both call this.
                    RemoveSharedProperty("SpDiscoveryRefresh");

                    if (!SharedProperties.ExistSharedProperty("SPInImportDataSource"))
                    {
                        SharedProperties.AddSharedProperty(GetID,
                                                            "SPInImportDataSource",
                                                            new Type[] { typeof(string) },
                                                            SPInImportDataSourceHandler,
                                                            null,
                                                            true,
                                                            false);
                    }
                    if (!SharedProperties.ExistSharedProperty("SPInImportDataSourceAsText"))
                    {
                        SharedProperties.AddSharedProperty(GetID,
                                                            "SPInImportDataSourceAsText",
                                                            new Type[] { typeof(string), typeof(DataPointStringExtendedValue), typeof(DataPointStringValue) },
                                                            SPInImportDataSourceTextHandler,
                                                            null,
                                                            true,
                                                            false);
                    }
                    if (!SharedProperties.ExistSharedProperty("SpInSelectedIndex"))
                    {
                        SharedProperties.AddSharedProperty(GetID,
                                                            "SpInSelectedIndex",
                                                            new Type[] { typeof(int) },
                                                            SPInSelectedIndexHandler,
                                                            null,
                                                            true,
                                                            false);
                    }
                    if (!SharedProperties.ExistSharedProperty("SpInSelectedItem"))
                    {
                        SharedProperties.AddSharedProperty(GetID,
                                                            "SpInSelectedItem",
                                                            new Type[] { typeof(string) },
                                                            SPInSelectedItemHandler,
                                                            null,
                                                            true,
                                                            false);
                    }

                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Looks up the input by internal name and removes it only when found. A name that is not
        /// registered is a no-op.
        /// </summary>
        private void RemoveSharedProperty(string InternalName)
        {
            try
            {
                SharedProperty Sp = SharedProperties.GetSharedPropertyByInternalName(InternalName);
                if (Sp!=null) 
                {
                    SharedProperties.RemoveSharedProperty(Sp);
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }


        //Datasource per SP
        private void SPInImportDataSourceTextHandler(object value, DateTime timeStamp, SharedProperty sp)
        {

            try
            {
                //Table per Code in DB speichern und per FileUpload
                object csvValue = SydefenValueConverter.ConvertToStringDotNetType(value);
                // With StoreTableData true the text is parsed by _DB with IsText true. Otherwise
                // GetDataTable builds a new in-memory table that replaces the previous one. If the
                // converter yields null, ToString throws, the error is logged, and no table is
                // sent.
                if (StoreTableData) 
                {
                    _DB.GetDataSourceFromCsv(csvValue.ToString(),GetSeparatorChar(this.SeparatorChar), true);
                }
                else                 
                {
                    _CurrentDataTable = GetDataTable(csvValue.ToString(),GetSeparatorChar(this.SeparatorChar), true);
                }
                // Broadcasts the table to all views, not just to the client whose input triggered
                // the import.
                SendDataSourceToView();

            }
            catch (System.Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }


        //Auswählen eines Items per Sharedproperty
        private void SPInSelectedIndexHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // Null input is ignored, so clearing the input never moves the selection.
                if (value==null)
                {
                    return;
                }

                // A null result means the value did not convert, and nothing is sent.
                int? ci = SydefenValueConverter.ConvertToInt32(value);
                if (ci.HasValue)
                {
                    int index = Convert.ToInt32(ci);

                    // Goes only to the client that wrote the input. A negative index is clamped,
                    // so -3 selects index 0, and SelectedValue is left null so the view selects by
                    // position only.
                    SendDataToSingleView(new LookupEditorDataPacket(ID)
                                                                        {
                                                                            ClientID = sp.ClientID,
                                                                            ActionFromServer = LookupDataPacketAction.SelectIndex,
                                                                            SelectedIndex = index < 0 ? 0 : index,
                                                                            SelectedValue = null
                                                                        });
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        
        private void SPInSelectedItemHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                if (value==null)
                {
                    return;
                }

                // The converted string is sent as SelectedItem to the writing client alone. The
                // view matches the item, and the component's own SelectedValue field is not
                // changed.
                object so = SydefenValueConverter.ConvertToStringDotNetType(value);
                if (so!=null)
                {
                    SendDataToSingleView(new LookupEditorDataPacket(ID)
                    {
                        ClientID = sp.ClientID,
                        ActionFromServer = LookupDataPacketAction.SelectItem,
                        SelectedItem = so.ToString(),
                        SelectedValue = null
                    });
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

        }


        //To placed here, because SP use this method and has no datatable in memory! ( SharedProperty has no thread)
        private DataTable GetDataTable(string CSVFileOrString, char Separator = '\t', bool IsText = false)
        {
            // Returns null for empty input, for a missing file in file mode, and for any exception
            // while parsing. Callers assigning the result must accept a null table.
            DataTable dt = null;
            try
            {
                if (string.IsNullOrEmpty(CSVFileOrString))
                {
                    return dt;
                }

                // In file mode a path that does not exist ends the call early. In text mode the
                // string itself is the CSV content.
                if (!IsText && !File.Exists(CSVFileOrString))
                {
                    return dt;
                }

                string[] lines = null;

                if (IsText)
                {
                    var lineList = new List<string>();
                    // Lines are split only on Environment.NewLine, and blank lines are dropped.
                    // Text made only of line breaks leaves no lines, so lines[0] throws and the
                    // method returns null.
                    foreach (string Line in CSVFileOrString.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        lineList.Add(Line);
                    }
                    lines = lineList.ToArray();
                }
                else
                {
                    if (!File.Exists(CSVFileOrString))
                    {
                        return dt;
                    }
                    //Einlesen aus Datei
                    lines = File.ReadAllLines(CSVFileOrString);
                }

                //Zeile 1 ist der Header mit den Datenfeldnamen --> zu Collumns
                string[] s1 = lines[0].Split(Separator);
                // The header fixes the column count for every data row.
                int maxColumns = s1.GetLength(0);

                dt = new DataTable("DataSource");

                for (int i = 0; i < maxColumns; i++)
                {
                    // Spaces become underscores, and several symbols are removed. For example,
                    // "Unit Price-%" becomes "Unit_Price". Two headers that end up with the same
                    // name make Columns.Add throw, so the whole parse returns null.
                    string ColumnName = s1[i].Replace(' ', '_').Replace("'", string.Empty).Replace("+", string.Empty).Replace("<", string.Empty).Replace(">", string.Empty).Replace("&", string.Empty).Replace("-", string.Empty).Replace("%", string.Empty).Replace("*", string.Empty).Replace("~", string.Empty).Replace("!=", string.Empty);
                    DataColumn data = new DataColumn(ColumnName, typeof(string));
                    data.ReadOnly = false;
                    dt.Columns.Add(data);
                }

                //Zeile 2 + n enthalten die Datenfelder -> Rows
                for (int iRows = 1; iRows < lines.GetLength(0); iRows++)
                {

                    object[] objRowArray = new object[maxColumns];

                    s1 = lines[iRows].Split(Separator);
                    // A line whose field count differs from the header still adds a row, but with
                    // every field null. For example, header "A;B;C" and line "1;2" give a row of
                    // three nulls.
                    if (s1.Length == maxColumns)
                    {
                        for (int iCol = 0; iCol < maxColumns; iCol++)
                        {

                            objRowArray[iCol] = s1[iCol];
                        }
                    }
                    dt.Rows.Add(objRowArray);


                }
            }
            catch (System.Exception ex)
            {
                // Any failure discards the partly built table rather than returning it.
                dt = null;
                SimpleTrace.DebugError(ex.ToString());
            }
            return dt;
        }


        //Enum
        private char GetSeparatorChar(FileLoggerSepartor separatorEnum)
        {
            // Tab is also the result for any enum value not matched below.
            char sepratorChar = '\t';
            switch (separatorEnum)
            {
                case FileLoggerSepartor.TAB:
                    sepratorChar = '\t';
                    break;
                case FileLoggerSepartor.Semikolon:
                    sepratorChar = ';';
                    break;
                case FileLoggerSepartor.Comma:
                    sepratorChar = ',';
                    break;
            }
            return sepratorChar;
        }


        private void SpInDiscoveryRefreshHandler(object value, DateTime timestamp, SharedProperty sp)
        {
            try
            {
                // The written value is ignored; any write triggers a scan, but only in discovery
                // mode.
                if (!CytezaDiscoveryMode)
                {
                    return;
                }
                DiscoverCytezaInterfaces();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }



        //Datasource per SP
        private void SPInImportDataSourceHandler(object value, DateTime timestamp, SharedProperty sp)
        {

            try
            {
                if (CytezaDiscoveryMode)
                {
                    return;
                }

                // Only string values are used. Other types are ignored without logging.
                var stringValue = value as string;
                if (stringValue != null)
                {
                    // Asks only the client that wrote the input to perform a file upload, with the
                    // string as parameter. The resulting file is imported in FileUploaded.
                    var packet = new LookupEditorCommandPacket(GetID())
                    {
                        ClientID = sp.ClientID,
                        Action = LookUpEditorAction.FileUpload,
                        Parameter = stringValue
                    };

                    SendCommandToSingleView(packet);
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        } 

        #endregion

        /// <summary>
        /// Send the actual datasource to the View
        /// </summary>
        private void SendDataSourceToView()
        {
            // Sends to all views. In discovery mode the table comes from _CytezaInterfaceList, and
            // in data mode from _DB or _CurrentDataTable depending on StoreTableData.
            try
            {

                if (CytezaDiscoveryMode)
                {
                    // This branch sends the interface table whether SelectedValue is null or not.
                    // The data-mode branch below attaches SelectedValue only when it is non-null.
                    if (SelectedValue != null)
                    {
                        SendDataToView(new LookupEditorDataPacket(GetID())
                        {
                            ActionFromServer = Sydefen.DataPackets.LookupEditor.LookupDataPacketAction.SendDataSource,
                            DataSource = GetDataTableFromCytezaInterfaceList(),

                        });
                    }
                    else
                    {
                        SendDataToView(new LookupEditorDataPacket(GetID())
                        {
                            ActionFromServer = Sydefen.DataPackets.LookupEditor.LookupDataPacketAction.SendDataSource,
                            DataSource = GetDataTableFromCytezaInterfaceList(),
                        });
                    }
                    return;
                }

                else
                {
                    // A null SelectedValue omits the field from the packet. The empty initial
                    // value is not null and is still sent.
                    if (SelectedValue == null)
                    {
                        SendDataToView(new LookupEditorDataPacket(GetID())
                        {
                            ActionFromServer = Sydefen.DataPackets.LookupEditor.LookupDataPacketAction.SendDataSource,
                            DataSource = StoreTableData ? _DB.GetDataSource() : _CurrentDataTable,

                        });
                    }
                    else
                    {
                        SendDataToView(new LookupEditorDataPacket(GetID())
                        {
                            ActionFromServer = Sydefen.DataPackets.LookupEditor.LookupDataPacketAction.SendDataSource,
                            DataSource = StoreTableData ? _DB.GetDataSource() : _CurrentDataTable,
                            SelectedValue = SelectedValue
                        });
                    }

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        //To get a DataTable from List
        private DataTable GetDataTableFromCytezaInterfaceList()
        {
            // The table always has the columns Type and Name. ConnectorString is left out, so the
            // view sends back the DisplayName and the component looks up the connector string. A
            // null list gives an empty table with both columns.
            DataTable dt = new DataTable("DataSource");
            try
            {
                dt.Clear();
                dt.Columns.Add(new DataColumn { ColumnName = "Type", DataType = typeof(string) });
                dt.Columns.Add(new DataColumn { ColumnName = "Name", DataType = typeof(string) });

                if (_CytezaInterfaceList != null)
                {
                    foreach (var conn in _CytezaInterfaceList)
                    {
                        dt.Rows.Add(conn.ConnectorType, conn.DisplayName);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return dt;
        }


        public override void AfterLoad()
        {
            base.AfterLoad();
            // Applies the loaded CytezaDiscoveryMode value to the shared inputs that
            // InitStaticProperties registered for data mode.
            SetCytezaDiscoveryMode(CytezaDiscoveryMode);
        }



        /// <summary>
        /// After all componentens are turned off and their properties are resetted. Sets the inisial states of the components
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            // The refresh input is registered only in discovery mode. SetCytezaDiscoveryMode checks
            // for it first, so a later switch does not add a second one.
            if (CytezaDiscoveryMode)
            {
                SharedProperties.AddSharedProperty(GetID,
                                                    "SpDiscoveryRefresh",
                                                    new Type[] { typeof(bool) },
                                                    SpInDiscoveryRefreshHandler,
                                                    null,
                                                    true,
                                                    false);
            }
        }
        /// <summary>
        /// Turn on the component. Here you can write your code, which has to be start for the component
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
        }

        /// <summary>
        /// This method is triggered, when a user works on this component
        /// </summary>
        /// <param name="value">LookUpEditorDataPacket</param>
        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {

            try
            {
                // Packets of other types are ignored.
                LookupEditorDataPacket inPacket = value as LookupEditorDataPacket;

                if (inPacket != null)
                {
                    if (inPacket.NewRecord != null)
                    {
                        // NewRecord is cast to object[]; any other type throws and is logged. The
                        // record always goes to _DB. When StoreTableData is false, the table sent
                        // afterwards is _CurrentDataTable, which does not contain it.
                        _DB.AddNewRecord((object[])inPacket.NewRecord);
                        SendDataSourceToView();
                    }
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// this method is called from the UI, when an command occours. Here can by triggert some methods
        /// </summary>
        /// <param name="value">includes command, parameter and cliend id</param>
        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);
            try
            {
                // Only LookupEditorCommandPacket is handled here, after the base class has seen
                // the command.
                LookupEditorCommandPacket cmd = value as LookupEditorCommandPacket;
                if (cmd != null)
                {
                    // DiscoverTunnels is checked before the mode. In data mode it still reaches
                    // DiscoverCytezaInterfaces, which returns at once.
                    if (cmd.Action == LookUpEditorAction.DiscoverTunnels)
                    {
                        DiscoverCytezaInterfaces(cmd.ClientID);
                    }
                    else if (CytezaDiscoveryMode)
                    {
                        // In discovery mode every command other than DiscoverTunnels is treated as
                        // a choice. Its parameter is matched against DisplayName, and the first
                        // match sends its connector string. No match, or a null list, sends
                        // nothing.
                        string selectedIntername = cmd.Parameter as string;
                        var cytezaItem = _CytezaInterfaceList?.FirstOrDefault(x => x.DisplayName == selectedIntername);
                        if (cytezaItem != null)
                        {
                            SPOutSelectedValue.SendValue(cytezaItem.ConnectorString);
                        }
                    }
                    else
                    {
                        switch (cmd.Action)
                        {
                            // Set writes both outputs. PreSet below writes only the preselected
                            // output. Both store the value and echo it to all views.
                            case LookUpEditorAction.Set: //Auswahl
                                {
                                    string SelectedValue = cmd.Parameter as string;
                                    if (SelectedValue != null)
                                    {
                                        SPOutSelectedValue.SendValue(SelectedValue);
                                        SPOutPreselectedValue.SendValue(SelectedValue);

                                        // The local variable shadows the field, so the field is
                                        // assigned through this. The runtime value keeps it for
                                        // SendValuesAfterAllComponentsAreTurnedOn to read back.
                                        this.SelectedValue = SelectedValue;
                                        base.SetRTValue("SelectedValue", this.SelectedValue);
                                        SendSelectedValueToView(SelectedValue);
                                    }
                                }
                                break;

                            case LookUpEditorAction.PreSet: //Auswahl
                                {
                                    string SelectedValue = cmd.Parameter as string;
                                    if (SelectedValue != null)
                                    {
                                        SPOutPreselectedValue.SendValue(SelectedValue);

                                        this.SelectedValue = SelectedValue;
                                        base.SetRTValue("SelectedValue", this.SelectedValue);
                                        SendSelectedValueToView(SelectedValue);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// ClientID is accepted, but the scan result is not sent to that client alone.
        /// </summary>
        private void DiscoverCytezaInterfaces(int ClientID = 0) 
        {
            // Returns before starting any task when discovery mode is off, so DiscoverTunnels
            // commands in data mode do nothing.
            if (!CytezaDiscoveryMode) 
            {
                return;
            }

            // The scan runs on a thread-pool task, and its errors are only logged.
            Task.Run(() => 
            {
                try
                {
                    var cytezaInterfaces = CytezaFalconHelper.Scan();

                    // An empty scan result leaves the current list in place rather than clearing
                    // it.
                    if (cytezaInterfaces.Count > 0)
                    {
                        // A new list is built and then assigned, rather than cleared and refilled,
                        // so readers of _CytezaInterfaceList on other threads see either the old list
                        // or the new one.
                        _CytezaInterfaceList = new List<CytezaInterface>();
                        foreach (var iface in cytezaInterfaces)
                        {
                            _CytezaInterfaceList.Add(new CytezaInterface()
                            {
                                DisplayName = iface.DisplayName,
                                ConnectorType = iface.Type.ToString(),
                                ConnectorString = iface.ConnectionString
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.DebugError(ex.ToString());
                }
            });

            // Runs on the calling thread without waiting for the scan task. It sends whatever
            // _CytezaInterfaceList holds at that moment, which can be the list from an earlier
            // scan or an empty table.
            SendDataSourceToView();
        }

        /// <summary>
        /// Send the selected value to the view
        /// </summary>
        /// <param name="SelectedValue">the selected value</param>
        private void SendSelectedValueToView(string SelectedValue)
        {
            // Broadcasts a SelectValue packet to all views, so every client shows the same choice.
            LookupEditorDataPacket packetOut = new LookupEditorDataPacket(GetID())
            {
                ActionFromServer = LookupDataPacketAction.SelectValue,
                SelectedValue = SelectedValue
            };
            SendDataToView(packetOut);
        }




        /// <summary>
        /// Send your values now to the View. This is ecexuted after all components turned On.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // Discovery mode starts a scan and returns before SelectedValue is read back from the
            // runtime value.
            if (CytezaDiscoveryMode)
            {
                DiscoverCytezaInterfaces();
                return;
            }

            // Restores the last Set or PreSet value. A missing or non-string runtime value makes
            // the field null, which leaves SelectedValue out of the packet that follows.
            SelectedValue = base.GetRTValue("SelectedValue") as string;
            SendDataSourceToView();
            
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // For the three properties handled below, the base result is replaced by the local
            // one.
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (sInternalPropertyName.Equals("SeparatorChar"))
            {
                success = TriggerSeparatorChar(value, ref errorMessage);
            }
            else if (sInternalPropertyName.Equals("StoreTableData"))
            {
                // A value that is not a bool switches StoreTableData on rather than being
                // rejected.
                StoreTableData = value is bool ? (bool)value : true;
                success = true;
            }
            else if (sInternalPropertyName.Equals("CytezaDiscoveryMode"))
            {
                // A value that is not a bool also turns discovery mode on. The shared inputs are
                // then swapped at once to match.
                CytezaDiscoveryMode = value is bool ? (bool)value : true;
                SetCytezaDiscoveryMode(CytezaDiscoveryMode);
                success = true;
            }
            return success;
        }

        private bool TriggerSeparatorChar(object value, ref string errMsg)
        {
            bool retValue = true;
            try
            {
                // An unboxing cast; a value that is not a boxed FileLoggerSepartor throws, and the
                // message is returned through errMsg with a false result.
                SeparatorChar = (FileLoggerSepartor)value;
            }
            catch (Exception e)
            {
                retValue = false;
                errMsg = e.Message;
                SimpleTrace.DebugError(e.ToString());
            }
            return retValue;
        }

        /// <summary>
        /// When the lists (e.g. with new or updated clients). The actual data is sent with this method.
        /// </summary>
        /// <param name="ClientId">Client ID</param>
        /// <returns>return a DataPacket with the actual data source and selected value.</returns>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            // Unlike SendDataSourceToView, this packet carries SelectedValue in both modes,
            // including a null one.
            SydefenDataPacket ldp = null;
            if (CytezaDiscoveryMode)
            {
                ldp = new LookupEditorDataPacket(GetID())
                {
                    ActionFromServer = LookupDataPacketAction.SendDataSource,
                    DataSource = GetDataTableFromCytezaInterfaceList(),
                    SelectedValue = SelectedValue
                };
            }
            else
            {
                ldp = new LookupEditorDataPacket(GetID())
                {
                    ActionFromServer = LookupDataPacketAction.SendDataSource,
                    DataSource = StoreTableData ? _DB.GetDataSource() : _CurrentDataTable,
                    SelectedValue = SelectedValue
                };
            }
            // SetVisibility adds the component's display settings to the packet before it is
            // returned.
            SetVisibility(ldp); //Set Color an so on
            return ldp;
        }







        /// <summary>
        /// After an file was uploaded, this method is triggered. Import the just uploaded file with import method and the send the new data to the view
        /// </summary>
        /// <param name="FileName">the file name</param>
        /// <param name="param">parameter</param>
        /// <param name="ClientID">ID of the Client, which wants the file</param>
        public override void FileUploaded(string FileName, object param, int ClientID)
        {
            base.FileUploaded(FileName, param, ClientID);

            // The upload always goes to _DB with IsText false, so FileName is treated as a path
            // whatever StoreTableData holds.
            _DB.GetDataSourceFromCsv(FileName,GetSeparatorChar(this.SeparatorChar), false);
            SendDataSourceToView();
        }

        #endregion



        #region IDataStoreAccess Members
        public override void Dispose()
        {
            base.Dispose();
        }



        /// <summary>
        /// Depends only on AutoIncrementID. For example, 7 gives "LookupEditorDB7", the same for
        /// every client.
        /// </summary>
        public string GetDataStoreIdentifier()
        {
            // this Id should be more than component Id and autoincrement Id, so it's identical for all clients
            // there should only be one lookupdb per component, although we support more than one communication channel
            return "LookupEditorDB" + AutoIncrementID;
        }



        /// <summary>
        /// Binds _DB to the given access object, using AutoIncrementID as text as its key.
        /// </summary>
        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            _DB.Initialize(AutoIncrementID.ToString(), acc);
        }


        /// <summary>
        /// Releases _DB's binding. Sending a _DB table after this call depends on the database
        /// layer.
        /// </summary>
        public void DisconnectFromDataStore()
        {
            _DB.Uninitialize();
        }


        #endregion
    }
}
