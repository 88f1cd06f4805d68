/*
 * Edits a hierarchy of DLM channels in a DevExpress tree in which each row holds one channel's
 * settings at fixed column positions, plus its parent ID, shared property ID and numeric ID.
 * Channels come in through the EditValue setter or an XML import and are rebuilt parents-first
 * into the tree by FillList and AddNodeWithParents. They go out through the EditValue getter or an
 * export, both of which read every row back with GetChannelFromTreeListNode. New rows take their
 * ID from _NextEntryID, and AddNewItem reserves each generated name in _UnallowedNames.
 * Type-dependent rules decide which cells may be edited and which defaults a type change writes,
 * and a station's minimum current feeds its parent's reduction threshold through the newValue
 * field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Rendering;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.DLMv2;
using Sydefen.Definitions.Common;
using Sydefen.Utils.Sorting;
using Sydefen.Utils;
using Sydefen.Resources;

namespace Sydefen.Editors.DLMv2
{
	public partial class ChannelsEditorForm : DevExpress.XtraEditors.XtraForm
	{
		// Liste mit Namen, die nicht vergeben werden dürfen/sollen
		StringList _UnallowedNames = new StringList();
		/// <summary>
		/// Copy of the list last passed to the EditValue setter, keyed by the same strings. Import
		/// matches imported channels against it by name to reuse their SPIDs. Rows later added,
		/// deleted or edited in the tree do not change it.
		/// </summary>
		ChannelList _DLMChannelEntryList = new ChannelList();

		/// <summary>
		/// The setter raises it to one above the highest key it receives, and Import to one above
		/// the highest imported ID. With loaded keys 3, 7 and 5, the next new channel gets 8. It is
		/// never lowered, even when EditValue is set again.
		/// </summary>
		int _NextEntryID = 0; // wird für jeden new channel um 1 erhöht

		private DevExpress.XtraTreeList.TreeList treeListDummy;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar3;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarButtonItem btnDelete;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		private BarButtonItem barButtonItem1;
		private BarButtonItem barButtonItem2;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
		private TreeListColumn tcInUse;
		private DevExpress.XtraEditors.SimpleButton btnOkay;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private TreeListColumn tcMaxCurrent;
		private RepositoryItemSpinEdit repositoryItemSpinEditMaxCurrent;

		/// <summary>
		/// Set when a row is deleted; btnCancel_Click uses it to decide whether to ask before
		/// closing.
		/// </summary>
		bool _Modified = false;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
		private BarButtonItem barButtonItem3;
		private BarButtonItem barButtonItem4;
		private TreeListColumn tcType;
		private TreeListColumn tcMinCurrent;
		private RepositoryItemSpinEdit repositoryItemSpinEdit_MinCurrent;
		private TreeListColumn tcBackupCurrent;
		private RepositoryItemSpinEdit repositoryItemSpinEdit_BackupCurrent;
		private TreeListColumn tcShareUnusedCurrent;
		private RepositoryItemCheckEdit repositoryItemCheckEdit_ShareUnused;
		private TreeListColumn tcReductionThreshold;
		private RepositoryItemSpinEdit repositoryItemSpinEdit_ReductionThreshold;
		private TreeListColumn tcMinDifference;
		private RepositoryItemSpinEdit repositoryItemSpinEdit_MinDifference;
		private TreeListColumn tcUseInProject;
		private RepositoryItemCheckEdit repositoryItemCheckEdit2;
		private TreeListColumn tcSPID;
		private RepositoryItemComboBox repositoryItemComboBoxType;
		private TreeListColumn tcMeassurementType;
		private RepositoryItemComboBox repositoryItemComboBoxMeassurementType;
		private TreeListColumn tcOnlySelfProducedCurrent;
		private RepositoryItemCheckEdit repositoryItemCheckEdit_OnlyUseSelfProducedCurrent;
		private TreeListColumn tlcID;
		private TreeListColumn tcPriority;
		private RepositoryItemSpinEdit repositoryItemSpinEdit_Priority;
		private BarButtonItem barButtonItem_Up;
		private BarButtonItem barButtonItem_Down;
		private RepositoryItemComboBox repositoryItemComboBox1;
		private TreeListColumn treeListColumn1;
		private TreeListColumn tcPreserveMinCurrent;
		private RepositoryItemCheckEdit repositoryItemCheckEditPReserveMinCurrent;
		private TreeListColumn tcIgnoreDlmPacketMeasurements;
		private RepositoryItemCheckEdit repositoryItemCheckEdit1;

		// Dictionary mit channels zu eindeutigen Indizes
		Dictionary<int, Channel> _NodesIndexKeyed = new Dictionary<int, Channel>();
		/// <summary>
		/// IDs already appended to treeList1 during the current FillList run, so a parent appended
		/// early by recursion is not appended again when the outer loop reaches it.
		/// </summary>
		List<int> IdsAlreadyAdded = new List<int>();
		
		/// <summary>
		/// Pending minimum current of a station. AddNewItem or the MinCurrent EditValueChanging
		/// handler hands it to UpdateParentDistributionReductionThreshold, which consumes it and
		/// resets it to -1.
		/// </summary>
		double newValue = -1;

		#region Konstruktoren und Destructore
        //-------------------------------------------------------------

        public ChannelsEditorForm()
        {
            InitializeComponent();

	        // combo box
	        repositoryItemComboBoxType.Items.Clear();
	        // The type and measurement cells hold these display strings, and GetChannelTypeEnum
	        // and GetMeassurementType map them back, so the item texts and those mappings must
	        // stay aligned. The designer disables free text in both combos, so only listed items
	        // can be chosen.
	        repositoryItemComboBoxType.Items.Add( GetChannelTypeString( ChannelTypes.Distribution ) );
	        repositoryItemComboBoxType.Items.Add( GetChannelTypeString( ChannelTypes.MultiStation  ) );
	        repositoryItemComboBoxType.Items.Add( GetChannelTypeString( ChannelTypes.Station       ) );
	        repositoryItemComboBoxType.Items.Add( GetChannelTypeString( ChannelTypes.AdditionalPowerSource ) );

	        repositoryItemComboBoxMeassurementType.Items.Clear();
	        repositoryItemComboBoxMeassurementType.Items.Add( GetMeassurementType( MeassurementType.None   ) );
	        repositoryItemComboBoxMeassurementType.Items.Add( GetMeassurementType( MeassurementType.Total   ) );
	        repositoryItemComboBoxMeassurementType.Items.Add( GetMeassurementType( MeassurementType.Building  ) );           
            
            // Sorgt dafür, dass der Wert, der in der ValueChanged Methode gesetzt wird, auch angefasst wird und der cell value nicht geändert wird
            treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler( treeList1_ShowingEditor );            
		}

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }


        public ChannelList EditValue
        {
            // Each read builds a new ChannelList from the current rows, keyed by each channel's ID
            // as a string. It attaches a copy of _UnallowedNames, which includes the names that
            // AddNewItem reserved.
            get
            {
                ChannelList ssel = new ChannelList();
                TreeListToDLMChannelList(this.treeList1.Nodes, ssel);

                // namen
                ssel.UnallowedNames = new StringList();
                if( _UnallowedNames != null )
                {
                    ssel.UnallowedNames.AddRange( _UnallowedNames );
                }
                return ssel;
            }
            set
            {
                // A null value is ignored and the form keeps its previous content. Keys must be
                // integer strings, since each is parsed with Convert.ToInt32 to find the highest
                // ID.
                if (value != null)
                {
                    // namen
                    _DLMChannelEntryList.Clear();
                    foreach( string key in value.Keys )
                    {
                        _DLMChannelEntryList.Add( key, value[key] );
						// ID bestimmen
	                    int idx = Convert.ToInt32( key );
						if( idx > _NextEntryID )
						{
							// Wert merken
							_NextEntryID = idx;
						}
                    }
					// Moves past the highest key: keys 3, 7 and 5 leave 7, and this makes it 8.
					// With no keys and the initial 0, it becomes 1.
					_NextEntryID++;

                    DLMChannelListToTreeList( _DLMChannelEntryList, treeList1 );

                    // The reserved names are replaced rather than merged; a null incoming list
                    // leaves the set empty.
                    _UnallowedNames.Clear();
                    if( value.UnallowedNames != null )
                    {
                        _UnallowedNames.AddRange( value.UnallowedNames );
                    }
                }
            }
        }


        #endregion

		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try 
			{
	            // Removing the focused node takes its whole subtree with it, so every descendant
	            // channel disappears from EditValue as well. The deleted names stay in
	            // _UnallowedNames.
	            if( treeList1.FocusedNode != null )
	            {
					treeList1.Nodes.Remove( treeList1.FocusedNode );
					_Modified = true;
				}
			}
			catch( Exception ex )
			{
                MsgBoxes.Error( ex.Message );
                SimpleTrace.Error( ex.ToString() );
			}		
		}

        /// <summary>
        /// Appends the nodes at every depth to ssel in depth-first pre-order.
        /// </summary>
        public void TreeListToDLMChannelList( TreeListNodes nodes, ChannelList ssel )
        {
	        AddTreenodeToNodeList( nodes, ssel );
        }

        private void AddTreenodeToNodeList( TreeListNodes nodes, ChannelList ssel )
        {
	        foreach( TreeListNode node in nodes )
	        {
		        // The recursive call sits inside the try. A node whose conversion or Add throws is
		        // therefore logged and skipped together with its subtree, and the walk continues
		        // with its siblings.
		        try 
		        {
			        Channel entry = this.GetChannelFromTreeListNode( node );

			        ssel.Add( entry.ID.ToString(), entry );

			        AddTreenodeToNodeList( node.Nodes, ssel );
		        }
		        catch( Exception ex ) 
		        {
			        // Fehler aufgetreten --> Node wird ignoriert!
			        SimpleTrace.Error( ex.ToString() );
		        }
	        }
        }

        /// <summary>
        /// Replaces the tree content with ssel. It clears treeList1, builds the rows parents-first
        /// through FillList when ssel is not empty, expands every node and then sorts. Errors
        /// during the build are logged, and any rows appended before the error remain.
        /// </summary>
        public void DLMChannelListToTreeList( ChannelList ssel, TreeList tl )
        {
            treeList1.Nodes.Clear();

            this.treeList1.SuspendLayout();

            try
            {
	            // root node
	            TreeListNode rootnode = null;

	            if( ssel.Count > 0 )
	            {
		            FillList( ssel );
	            }
	            
	            this.treeList1.ExpandAll();
            }
            catch( Exception ex )
            {
                SimpleTrace.Error( ex.ToString() );
            }

            // Sorting runs outside the try, so it applies even after a partial build. Sibling
            // order therefore follows names, not the order in ssel.
            treeList1.Sort( null, this.tcName, System.Windows.Forms.SortOrder.Ascending, true );

            this.treeList1.ResumeLayout();
            
            this.treeList1.Refresh();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
	        try 
	        {
		        // After a deletion, the user is asked through DataChanged.CheckYesNo: Yes closes
		        // with Cancel and any other answer closes with OK.
		        if( _Modified )
		        {
			        DialogResult result = DataChanged.CheckYesNo( this ); 
			        if( result == DialogResult.Yes )
			        {
				        this.DialogResult = DialogResult.Cancel;
			        }
			        else
			        {
				        this.DialogResult = DialogResult.OK;
			        }
		        }
		        else
		        {
			        // With nothing deleted, the form closes with Cancel, the same result the
			        // designer assigns to this button.
			        this.DialogResult = DialogResult.Cancel;
		        }

	        }
	        catch( Exception ex )
	        {
                MsgBoxes.Error( ex.Message );
                SimpleTrace.Error( ex.ToString() );
	        }
        }

        /// <summary>
        /// Replaces whatever the user typed with the result of EditorUtils.GenerateChannelName,
        /// which is given the tree, the name column, the typed text, the station name base and the
        /// reserved names. The station base is passed whatever the row's type. The event is never
        /// cancelled, and the returned name is not added to _UnallowedNames.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
	        try 
	        {
		        string name; // wert den der Benutzer 
		        //			vergeben hat
		        name = (string) ((TextEdit) sender).EditValue;

		        ((TextEdit) sender).EditValue = EditorUtils.GenerateChannelName( this.treeList1, 
			        tcName.AbsoluteIndex, name, InvisibleRes.DLM_STATION_NAME_BASE, _UnallowedNames, "000" );
	        }
	        catch( Exception ex )
	        {
		        SimpleTrace.Error( ex.ToString() );
	        }
        }

        #region DragAndDrop

        /// <summary>
        /// Decides for the focused cell whether an editor may open, by setting e.Cancel. The row's
        /// type is read back from its type cell, so an unrecognised string counts as a station.
        /// </summary>
        private void treeList1_ShowingEditor( object sender, System.ComponentModel.CancelEventArgs e )
        {
	        // Editor with name is allways enables
	        // editor wit channel-type is allways enabled.
	        TreeListNode node = this.treeList1.FocusedNode;

	        int columnIndex = ((TreeList) sender).FocusedColumn.AbsoluteIndex;
	        ChannelTypes type = this.GetChannelTypeEnum( Convert.ToString( node.GetValue( tcType.AbsoluteIndex ) ) );

	        // Additional power sources allow only the name and type cells; every other column is
	        // locked and the checks below are skipped.
	        if( type == ChannelTypes.AdditionalPowerSource )
	        {
		        // only name and channeltype allowed to be edited
		        if( (columnIndex != this.tcName.AbsoluteIndex) &&
			        (columnIndex != this.tcType.AbsoluteIndex) )
		        {
			        e.Cancel = true;
		        }
		        return;
	        }

	        // For the other types: station rows lock measurement and share-unused-current, and
	        // they are the only rows that may edit the ignore-packet and preserve-minimum flags.
	        // Reduction threshold is open only to stations and multistations. Columns not tested
	        // here stay editable.
	        if( columnIndex == tcType.AbsoluteIndex )
	        {
				// Type is allways enabled to be edited
	        }
	        else if( columnIndex == tcMeassurementType.AbsoluteIndex )
	        {
		        // Station cannot be Meassured
		        if( type == ChannelTypes.Station )
		        {
			        e.Cancel = true;
		        }
	        }
	        else if( columnIndex == tcMinCurrent.AbsoluteIndex )
	        {
				// currently allways enabled
	        }
	        else if( columnIndex == tcReductionThreshold.AbsoluteIndex )
	        {
		        // nur Stations- und multistation-kanäle haben reduction threshold
		        if( (type != ChannelTypes.Station) &&
			        (type != ChannelTypes.MultiStation) )
		        {
			        e.Cancel = true;
		        }
	        }
	        else if( columnIndex == tcShareUnusedCurrent.AbsoluteIndex )
	        {
		        // Station cannot share!
		        if( type == ChannelTypes.Station )
		        {
			        e.Cancel = true;
		        }
	        }
            else if( columnIndex == tcIgnoreDlmPacketMeasurements.AbsoluteIndex )
            {
                if( type != ChannelTypes.Station )
                {
                    // only with stations, because this value is only used in them...
                    e.Cancel = true;
                }
            }
	        else if( columnIndex == tcPreserveMinCurrent.AbsoluteIndex )
	        {
		        // is only relevant for stations
		        if( type != ChannelTypes.Station )
		        {
			        e.Cancel = true;
		        }
	        }
        }



        #endregion

		private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
	
		}

		private void barButtonImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Import();
		}

		private void barButtonExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Export();
		}


		/// <summary>
		/// Reads a ChannelList from a user-chosen XML file and replaces the tree with it; the
		/// current rows are discarded, not merged.
		/// </summary>
		private void Import()
		{
			System.IO.TextReader reader = null;
			OpenFileDialog dlgOpen = new OpenFileDialog();
			ChannelList ssel = new ChannelList();

			dlgOpen.Filter = "XML files |*.xml|All files (*.*)|*.*";
			dlgOpen.DefaultExt = "xml";

			if( dlgOpen.ShowDialog() == DialogResult.OK )
			{
				try
				{
					reader = new System.IO.StreamReader( dlgOpen.FileName );
					XmlSerializer ser = new XmlSerializer( ssel.GetType() );

					ssel = (ChannelList) ser.Deserialize( reader );
					
					// SPIDs aus aktueller Liste holen und übertragen
					foreach( Channel importedChannel in ssel.Values )
					{
						// Keep the ID for the next new channel above every imported ID
						if( importedChannel.ID >= _NextEntryID )
						{
							// With _NextEntryID at 8 and imported IDs 3 and 12, it ends at 13, so
							// later new rows cannot reuse an imported ID.
							_NextEntryID = importedChannel.ID + 1;
						}

						Channel alreadyExistendChannel = null;

						// sind diese channels bereits vorhanden --> spid holen
						foreach( Channel alreadyExistentChannel in this._DLMChannelEntryList.Values )
						{
							// Matching uses the exact name against the list loaded through
							// EditValue, so channels added in the tree since then never match; the
							// first match wins.
							if( importedChannel.Name == alreadyExistentChannel.Name )
							{
								alreadyExistendChannel = alreadyExistentChannel;
								break;
							}
						}

						if( alreadyExistendChannel != null )
						{
							// A matched channel takes over the existing SPID; an unmatched one
							// gets a fresh SharedPropertyID.
							importedChannel.SetSPID( alreadyExistendChannel.GetSPID() );
						}
						else
						{
							// SPID reseten!
							importedChannel.SetSPID( new Definitions.IDs.SharedPropertyID() );
						}
					}

					// Imported names are not added to _UnallowedNames, and _Modified stays
					// unchanged.
					this.DLMChannelListToTreeList( ssel, this.treeList1 );
				}
				catch( Exception ex )
				{
					// A failure before this rebuild leaves the tree as it was; errors are logged
					// without a message to the user.
					SimpleTrace.Error( "DLM Channel Editor - Error importing channels: " + ex.Message );
				}
				finally
				{
					if( reader != null ) reader.Close();
				}
			}
		}

		/// <summary>
		/// Writes the current rows, read back through TreeListToDLMChannelList, to the chosen file
		/// as XML. Unlike Import, a failure is also shown to the user.
		/// </summary>
		private void Export()
		{
			System.Windows.Forms.SaveFileDialog dlgSave = new System.Windows.Forms.SaveFileDialog();

			dlgSave.Filter = "XML files |*.xml|All files (*.*)|*.*";
			dlgSave.DefaultExt = "xml";

			if( dlgSave.ShowDialog() == DialogResult.OK )
			{
				ChannelList ssel = new ChannelList();

				TreeListToDLMChannelList( treeList1.Nodes, ssel );
				
				System.IO.TextWriter writer = null;
				try 
				{
					writer = new System.IO.StreamWriter( dlgSave.FileName );
					XmlSerializer ser = new XmlSerializer( ssel.GetType() );
					ser.Serialize( writer, ssel );
				}
				catch( Exception ex )
				{
					MsgBoxes.Error( ex.ToString() );
					SimpleTrace.Error( "DLM Channel Editor: Error exporting channels/events." + ex.ToString() );
				}
				finally
				{
					// The finally block closes the writer on both success and failure.
					if( writer != null ) writer.Close();
				}
			}
		}

		private void repositoryItemSpinEditNumber_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		/// <summary>
		/// Adds a channel at the level of the focused row. With nothing focused or a top-level row
		/// focused, it adds a top-level distribution. Otherwise it adds a sibling under the focused
		/// row's parent, where AddNewItem decides whether that parent accepts one.
		/// </summary>
		private void barButtonAddItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try 
			{
				// Commits an open cell edit first, so name generation and the parent-id check
				// below see committed values.
				treeList1.PostEditor();

				TreeListNode focusedNode = treeList1.FocusedNode;
				TreeListNode parentNode = null;
				int index = -1;

				// A row counts as top-level when its parent-id cell is -1, whatever its tree
				// position, so that cell must stay in step with drops. The cast requires the cell
				// to hold a boxed int.
				if( (focusedNode == null) ||
					((int) focusedNode.GetValue( tcParentId.AbsoluteIndex ) == -1 ) )
				{
					// es gibt keine nodes oder es ist kein subelement
					this.AddNewItem( null );
				}
				else
				{
					AddNewItem( focusedNode.ParentNode);
				}
			}
			catch( Exception )
			{
			}
		}

		/// <summary>
		/// Adds a child under the focused row, or a top-level distribution when nothing is focused.
		/// AddNewItem refuses children of stations and additional power sources. Unlike the sibling
		/// button, no exception handling wraps this.
		/// </summary>
		private void barButtonItem4_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.treeList1.PostEditor();
			TreeListNode focusedNode = this.treeList1.FocusedNode;

			int index = -1;

			if( focusedNode == null )
			{
				// es gibt keine nodes oder es ist kein subelement
				this.AddNewItem( null );
			}
			else
			{
				AddNewItem( focusedNode );
			}
		}

		/// <summary>
		/// Copies the subtree below parentNode into flatList as top-level rows in depth-first
		/// pre-order. Children A and B, with A having A1, give A, A1, B. The children are first
		/// copied into a list, so the loop walks a fixed set.
		/// </summary>
		private void AddSubnodesToFlatTreelist( TreeListNode parentNode, TreeList flatList )
		{
			List<TreeListNode> ssel = new List<TreeListNode>();
			foreach( TreeListNode node in parentNode.Nodes )
			{
				ssel.Add( node );
			}

			foreach( TreeListNode node in ssel )
			{
				try 
				{
					Channel entry = this.GetChannelFromTreeListNode( node );

					// add items
					flatList.AppendNode( new object[] {
												  entry.Name,
												  entry.UseInProject,
												  GetChannelTypeString( entry.Type ),
												  entry.MaxCurrent, 
												  entry.MinCurrent, 
												  entry.BackupCurrent, 
												  entry.ShareUnusedCurrent,
												  entry.PreserveMinimumCurrent,
													entry.OnlySelfProducedCurrent, 
												  GetMeassurementType( entry.MeassurementType ),
												  entry.ReductionThreshold, 
												  entry.MinimumDifference,
												  entry.Priority,

												  entry.IgnoreDlmPacketMeassurements,

												  entry.ParentId,
												  entry.GetInUse(),
												  entry.SPID,
												  entry.ID }, -1 );

					// Recursion is inside the try, so a failing node loses its whole subtree in
					// flatList.
					AddSubnodesToFlatTreelist( node, flatList );
				}
				catch( Exception ex ) 
				{
					// Fehler aufgetreten --> Node wird ignoriert!
					SimpleTrace.Error( ex.ToString() );
				}
			}
		}

		/// <summary>
		/// Lists every node level by level. Roots A and B, with A holding A1 and A2 and B holding
		/// B1, give A, B, A1, A2, B1. Null entries taken from the queue are skipped.
		/// </summary>
		public static List<TreeListNode> FlattenBreath( TreeList tree )
		{
			List<TreeListNode> flatHierarchy = new List<TreeListNode>();
			Queue<TreeListNode> queue = new Queue<TreeListNode>();

			foreach( TreeListNode node in tree.Nodes )
			{
				queue.Enqueue( node );
			}

			while( queue.Count > 0 )
			{
				TreeListNode node = queue.Dequeue();

				if( node != null )
				{
					flatHierarchy.Add( node );

					if( node.Nodes != null && node.Nodes.Count > 0 )
					{
						foreach( TreeListNode subnode in node.Nodes )
						{
							queue.Enqueue( subnode );
						}
					}
				}
			}

			return flatHierarchy;
		}

        /// <summary>
        /// Refills treeListDummy with one row per channel that holds only its name. The rows are
        /// ordered by applying CompareStringsWithDigits to the Channel objects.
        /// </summary>
        public void DlmV2ChannelListToTreeList(ChannelList ssel, TreeList tl)
        {
            treeListDummy.Nodes.Clear();

            this.treeListDummy.SuspendLayout();
            
            ArrayList arrayEntries = new ArrayList();
            foreach( string key in ssel.Keys )
            {
	            Channel snmpEntry = ssel[key];
	            arrayEntries.Add( snmpEntry );
            }
            IComparer comp;
            comp = new CompareStringsWithDigits();
            arrayEntries.Sort( comp );

            for( int i = 0; i < arrayEntries.Count; i++ )
            {
	            Channel nextEntry = (Channel) arrayEntries[i];
                
	            treeListDummy.AppendNode(new object[] { nextEntry.Name }, -1);              
            }

            this.treeListDummy.ResumeLayout();
            
            this.treeListDummy.Refresh();
        }

		/// <summary>
		/// Creates one channel row with type-dependent defaults and appends it under parentNode, or
		/// at top level when parentNode is null. The row gets ID _NextEntryID, a fresh
		/// SharedPropertyID, and a parent ID of -1 or the parent's ID. Its name is then reserved
		/// and _NextEntryID advanced, so consecutive calls yield IDs such as 8, 9 and 10.
		/// </summary>
		private void AddNewItem( TreeListNode parentNode )
		{
			ChannelTypes type = ChannelTypes.Station;
			bool useInProject = false;
			SharedPropertyID spid = new SharedPropertyID();
			int parentId = -1;
			double maximum;
			double minimum;
			double threshold;
			int priority = 0;
			string name = "";
			Channel item = new Channel();
			item.MeassurementType = MeassurementType.None;

			// A top-level row is always a distribution: max 64, min 24, backup 0, threshold 6,
			// sharing on, measurement None. These match what the type combo writes for
			// distribution and multistation.
			if( parentNode == null )
			{
				// Grundeinstellung bei Verteilung
				name = EditorUtils.GenerateChannelName( this.treeList1, tcName.AbsoluteIndex, "",
					InvisibleRes.DLM_DISTRIBUTION_NAME_BASE, _UnallowedNames, "000" );

				type = ChannelTypes.Distribution;
				item.MaxCurrent = 64;
				item.MinCurrent = 24;
				item.BackupCurrent	  = 0;
				item.ReductionThreshold = 6;
				item.ShareUnusedCurrent = true;
				item.PreserveMinimumCurrent = false;		
			}
			else
			{
				Channel parent = GetChannelFromTreeListNode( parentNode );
				if( parent != null )
				{
					parentId = parent.ID;

					switch( parent.Type )
					{
						// Under a distribution or multistation, the new row is a station: max 16,
						// min 6, backup 0, threshold 1, no sharing, measurement Total.
						case ChannelTypes.Distribution:
						case ChannelTypes.MultiStation:
							name = EditorUtils.GenerateChannelName( this.treeList1, tcName.AbsoluteIndex, "",
								InvisibleRes.DLM_STATION_NAME_BASE, _UnallowedNames, "000" );

							type = ChannelTypes.Station;
							item.MeassurementType = MeassurementType.Total;
							item.MaxCurrent = 16;
							item.MinCurrent = 6;
							item.BackupCurrent	    = 0;
							item.ReductionThreshold = 1;
							item.ShareUnusedCurrent = false;
							item.PreserveMinimumCurrent = false;

							// The new station's minimum is queued so the parent's threshold can be
							// recalculated. The recalculation runs once the new node is appended
							// and focused.
							this.newValue = item.MinCurrent;

							break;
                        // Stations and additional power sources take no children. The method
                        // returns before any row is appended, any name is reserved or any ID is
                        // used.
                        case ChannelTypes.AdditionalPowerSource:
                        case ChannelTypes.Station:
                            return;
					}
				}
			}

			// neuen Wert einfügen
			TreeListNode iNode = null;
			// Both branches append the same 18 values in column order. Priority is 0 and the
			// ignore-packet and in-use cells are false; the remaining fields come from the
			// defaults of the new Channel.
			if( parentNode != null )
			{
				iNode = treeList1.AppendNode( new object[] {
												  name,
												  item.UseInProject,
												  GetChannelTypeString( type ),
												  item.MaxCurrent, 
												  item.MinCurrent, 
												  item.BackupCurrent, 
												  item.ShareUnusedCurrent,
												  item.PreserveMinimumCurrent,
												  item.OnlySelfProducedCurrent, 
												  GetMeassurementType( item.MeassurementType ),
												  item.ReductionThreshold, 
												  item.MinimumDifference,
												  priority,
												  false,
												  parentId,
												  useInProject,
												  spid,
												  _NextEntryID}, parentNode );
			}
			else
			{
				iNode = treeList1.AppendNode( new object[] {
												  name,
												  item.UseInProject,
												  GetChannelTypeString( type ),
												  item.MaxCurrent, 
												  item.MinCurrent, 
												  item.BackupCurrent, 
												  item.ShareUnusedCurrent,
												  item.PreserveMinimumCurrent,
												  item.OnlySelfProducedCurrent, 
												  GetMeassurementType( item.MeassurementType ),
												  item.ReductionThreshold, 
												  item.MinimumDifference,
												  priority,
												  false,
												  parentId,
												  useInProject,
												  spid,
												  _NextEntryID}, -1 );
			}

			// name als unzulässig markieren
			_UnallowedNames.Add( name );

			// ID für nächsten Eintrag erhöhen
			_NextEntryID++;
			

			// The node is focused before the threshold update, because
			// UpdateParentDistributionReductionThreshold works on the focused node. With newValue
			// 6 and sibling stations at 6 and 10, the parent's threshold becomes 10.
			if( iNode != null )
			{
		        iNode.ImageIndex = 0;
		        treeList1.SetFocusedNode( iNode );
		        if( type == ChannelTypes.Station ) UpdateParentDistributionReductionThreshold();
	        }
		}


		/// <summary>
		/// Builds a new Channel from the row's cells on every call rather than looking one up, so
		/// the result always reflects current cell values. Empty numeric and flag cells convert to
		/// 0 and false. An unrecognised type string becomes Station, and an unrecognised
		/// measurement string becomes None.
		/// </summary>
		Channel GetChannelFromTreeListNode( TreeListNode treeListNode )
		{
			Channel entry = new Channel();

            string channelname =  (string) treeListNode.GetValue(tcName.AbsoluteIndex);
            if (channelname != null) entry.Name = channelname;
			entry.Type = GetChannelTypeEnum( Convert.ToString( treeListNode.GetValue( tcType.AbsoluteIndex ) ) );

			entry.MaxCurrent = Convert.ToDouble( treeListNode.GetValue( tcMaxCurrent.AbsoluteIndex ) );
			entry.MinCurrent = Convert.ToDouble( treeListNode.GetValue( tcMinCurrent.AbsoluteIndex ) );
			entry.BackupCurrent = Convert.ToDouble( treeListNode.GetValue( tcBackupCurrent.AbsoluteIndex ) );
			entry.ShareUnusedCurrent = Convert.ToBoolean( treeListNode.GetValue( tcShareUnusedCurrent.AbsoluteIndex ) );
			entry.PreserveMinimumCurrent = Convert.ToBoolean( treeListNode.GetValue( tcPreserveMinCurrent.AbsoluteIndex ) );

			entry.ReductionThreshold = Convert.ToDouble( treeListNode.GetValue( tcReductionThreshold.AbsoluteIndex ) );
			entry.MinimumDifference = Convert.ToDouble( treeListNode.GetValue( tcMinDifference.AbsoluteIndex ) );
			entry.UseInProject = Convert.ToBoolean( treeListNode.GetValue( tcUseInProject.AbsoluteIndex ) );

			entry.MeassurementType = GetMeassurementType( (string) treeListNode.GetValue( tcMeassurementType.AbsoluteIndex ) );
			entry.OnlySelfProducedCurrent = Convert.ToBoolean( treeListNode.GetValue( tcOnlySelfProducedCurrent.AbsoluteIndex ) );

			entry.Priority = Convert.ToInt32( treeListNode.GetValue( this.tcPriority.AbsoluteIndex ) );

			entry.IgnoreDlmPacketMeassurements = Convert.ToBoolean( treeListNode.GetValue( this.tcIgnoreDlmPacketMeasurements.AbsoluteIndex ) );

			// Parent ID, SPID and ID share one try. If one assignment fails, the later ones are
			// skipped and keep their Channel defaults. The SPID and ID cells are cast, not
			// converted, so they must hold a SharedPropertyID and a boxed int.
			try
			{
				entry.ParentId = Convert.ToInt32( treeListNode.GetValue( tcParentId.AbsoluteIndex ) );

				entry.SPID = (Definitions.IDs.SharedPropertyID) treeListNode.GetValue( tcSPID.AbsoluteIndex );
				entry.ID = (int) treeListNode.GetValue( tlcID.AbsoluteIndex );
			}
			catch{}

			return entry;
		}

	/// <summary>
	/// TreeList mit den eingestellten Werten initialisieren
	/// </summary>
	/// <param name="ssel"></param>
     private void FillList(ChannelList ssel)
     {
	     // Works in two passes. The first builds an ID-to-channel map, in which the first channel
	     // seen with a given ID wins. The second appends each channel not yet shown, with its
	     // ancestors placed first. If C (ID 3, parent 1) comes before A (ID 1, root), handling C
	     // appends A and then C under it, and A is skipped later.
	     _NodesIndexKeyed.Clear();
	     IdsAlreadyAdded.Clear();
	     
	     // Id -> Node
	     foreach (Channel node in ssel.Values)
	     {
             if( !this._NodesIndexKeyed.ContainsKey( node.ID ) )
             {
                 this._NodesIndexKeyed.Add( node.ID, node );
             }
         }

	     // add channels
	     foreach (Channel currentNode in ssel.Values)
	     {
		     // A later channel that repeats an ID already shown is skipped here.
		     if( !IdsAlreadyAdded.Contains(currentNode.ID) )
		     {
			     AddNodeWithParents( currentNode, ssel);
		     }
	     }
     }

     /// <summary>
     /// Appends a channel once its parent row exists; the recursion climbs the ParentId chain until
     /// it reaches a root (-1) or an ID already appended.
     /// </summary>
     private void AddNodeWithParents( Channel node, ChannelList ssel )
     {
	     if ( ( node.ParentId != -1 ) &&
		     (!IdsAlreadyAdded.Contains(node.ParentId))
	     )
	     {
             if( this._NodesIndexKeyed.ContainsKey( node.ParentId ) )
             {
                 AddNodeWithParents( this._NodesIndexKeyed[node.ParentId], ssel );
             }
	     }

	     TreeListNode parentTreeListNode = null;
	     if( node.ParentId != -1 )
	     {
             if( !this._NodesIndexKeyed.ContainsKey( node.ParentId ) )
             {
                 // A channel whose parent ID is not in ssel is not appended.
                 return;
             }
             // The parent row is found by searching the tree for its ID, because the map holds
             // Channel objects, not tree nodes.
             parentTreeListNode = this.GetTreelistNodeFromChannel( this._NodesIndexKeyed[node.ParentId], ssel, treeList1.Nodes );
	     }
	     treeList1.AppendNode(new object[] { 
         node.Name, 
         node.UseInProject, 
         GetChannelTypeString(node.Type), 
         node.MaxCurrent, 
		 node.MinCurrent, 
		 node.BackupCurrent, 
		 node.ShareUnusedCurrent,
		 node.PreserveMinimumCurrent,
		 node.OnlySelfProducedCurrent, 
		 GetMeassurementType( node.MeassurementType ),
		 node.ReductionThreshold,
		 node.MinimumDifference,
         node.Priority,
         node.IgnoreDlmPacketMeassurements,
         node.ParentId, 
         node.GetInUse(),
		 node.SPID,
		 node.ID }, parentTreeListNode);

         // Recorded after appending, so from now on FillList's loop and the parent recursion skip
         // this ID.
         IdsAlreadyAdded.Add( node.ID );
     }

     /// <summary>
     /// Depth-first search over treeNodes and their descendants for the first row whose ID cell
     /// equals snmpNode.ID; returns null when no row matches. Each visited row is fully converted
     /// just to read its ID.
     /// </summary>
     private TreeListNode GetTreelistNodeFromChannel( Channel snmpNode, ChannelList ssel, TreeListNodes treeNodes )
     {
	     TreeListNode targetNode = null;

	     int deviceId = snmpNode.ID;

	     foreach( TreeListNode loopNode in treeNodes )
	     {
		     Channel loopSnmpNode = GetChannelFromTreeListNode( loopNode );

		     if( loopSnmpNode.ID.Equals( deviceId ) )
		     {
			     targetNode = loopNode;
			     break;
		     }

		     targetNode = GetTreelistNodeFromChannel( snmpNode, ssel, loopNode.Nodes );

		     if( targetNode != null )
		     {
			     break;
		     }
	     }

	     return targetNode;
     }

     /// <summary>
     /// A type not handled in the switch yields an empty string, which GetChannelTypeEnum turns
     /// back into Station.
     /// </summary>
     private string GetChannelTypeString( ChannelTypes type )
     {
	     string res = String.Empty;
	     switch( type )
	     {
		     case ChannelTypes.Distribution:
			     res = InvisibleRes.ENUM_DLM_TYPE_DISTRIBUTION;
			     break;
		     case ChannelTypes.AdditionalPowerSource:
			     res = InvisibleRes.ENUM_DLM_TYPE_ADDITIONALPOWERSOURCE;
			     break;
		     case ChannelTypes.Station:
			     res = InvisibleRes.ENUM_DLM_TYPE_STATION;
			     break;
		     case ChannelTypes.MultiStation:
			     res = InvisibleRes.ENUM_DLM_TYPE_MULTI_STATION;
			     break;
	     }
	     return res;
     }

     /// <summary>
     /// Exact string comparison against the display strings; an unmatched string, including an
     /// empty one, falls back to Station.
     /// </summary>
     private ChannelTypes GetChannelTypeEnum( string sValue )
     {
	     ChannelTypes res = ChannelTypes.Station;

	     if( sValue == InvisibleRes.ENUM_DLM_TYPE_DISTRIBUTION )
	     {
		     res = ChannelTypes.Distribution;
	     }
		 else if( sValue == InvisibleRes.ENUM_DLM_TYPE_ADDITIONALPOWERSOURCE )
		 {
			 res = ChannelTypes.AdditionalPowerSource;
		 }
		 else if( sValue == InvisibleRes.ENUM_DLM_TYPE_STATION )
		 {
			 res = ChannelTypes.Station;
		 }
		 else if( sValue == InvisibleRes.ENUM_DLM_TYPE_MULTI_STATION )
		 {
			 res = ChannelTypes.MultiStation;
		 }
		 return res;
     }

     /// <summary>
     /// A value not handled in the switch yields an empty string, which the reverse mapping reads
     /// as None.
     /// </summary>
     private string GetMeassurementType( MeassurementType type )
     {
	     string res = String.Empty;
	     switch( type )
	     {
		     case MeassurementType.None:
			     res = InvisibleRes.ENUM_DLM_MEASSUREMENTTYPE_NONE;
			     break;
		     case MeassurementType.Total:
			     res = InvisibleRes.ENUM_DLM_MEASSUREMENTTYPE_TOTAL;
			     break;
		     case MeassurementType.Building:
			     res = InvisibleRes.ENUM_DLM_MEASSUREMENTTYPE_BUILDING;
			     break;
	     }
	     return res;
     }

     /// <summary>
     /// Exact string comparison; an unmatched or null string falls back to None.
     /// </summary>
     private MeassurementType GetMeassurementType( string sValue )
     {
	     MeassurementType res = MeassurementType.None;

	     if( sValue == InvisibleRes.ENUM_DLM_MEASSUREMENTTYPE_NONE )
	     {
		     res = MeassurementType.None;
	     }
	     else if( sValue == InvisibleRes.ENUM_DLM_MEASSUREMENTTYPE_TOTAL )
	     {
		     res = MeassurementType.Total;
	     }
	     else if( sValue == InvisibleRes.ENUM_DLM_MEASSUREMENTTYPE_BUILDING )
	     {
		     res = MeassurementType.Building;
	     }
	     return res;
     }


		private void repositoryItemComboBoxType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DevExpress.XtraEditors.ComboBoxEdit cEdit = (DevExpress.XtraEditors.ComboBoxEdit)sender;

			string value = (string) cEdit.SelectedItem;
			// Station: measurement Total, no sharing, threshold 1; the currents keep their values.
			if( this.GetChannelTypeEnum( value ) == ChannelTypes.Station ) 
			{
				// Werte auf verbraucher setzen!
				this.treeList1.FocusedNode.SetValue( tcMeassurementType.AbsoluteIndex, GetMeassurementType( MeassurementType.Total ) );
				this.treeList1.FocusedNode.SetValue( tcShareUnusedCurrent.AbsoluteIndex, false );
				this.treeList1.FocusedNode.SetValue( tcReductionThreshold.AbsoluteIndex, 1 );
			}
			else if( this.GetChannelTypeEnum( value ) == ChannelTypes.AdditionalPowerSource )
			{
				// Werte auf verbraucher setzen!
				this.treeList1.FocusedNode.SetValue( tcMeassurementType.AbsoluteIndex, GetMeassurementType( MeassurementType.Total ) );

				// Additional power source: every current, the threshold and the priority become 0
				// and all flags false, the same cells ShowingEditor then locks.
				this.treeList1.FocusedNode.SetValue( tcReductionThreshold.AbsoluteIndex, 0 );

				this.treeList1.FocusedNode.SetValue( tcMinCurrent.AbsoluteIndex, 0 );
				this.treeList1.FocusedNode.SetValue( tcMaxCurrent.AbsoluteIndex, 0 );
				this.treeList1.FocusedNode.SetValue( tcBackupCurrent.AbsoluteIndex, 0 );

				this.treeList1.FocusedNode.SetValue( tcShareUnusedCurrent.AbsoluteIndex, false );
				this.treeList1.FocusedNode.SetValue( tcPreserveMinCurrent.AbsoluteIndex, false );
				this.treeList1.FocusedNode.SetValue( tcOnlySelfProducedCurrent.AbsoluteIndex, false );

				this.treeList1.FocusedNode.SetValue( tcPriority.AbsoluteIndex, 0 );

			}
			else if( 
				( this.GetChannelTypeEnum( value ) == ChannelTypes.Distribution ) ||
				( this.GetChannelTypeEnum( value ) == ChannelTypes.MultiStation ) )
			{
				// Werte auf verteilung setzen!
				this.treeList1.FocusedNode.SetValue( tcShareUnusedCurrent.AbsoluteIndex, true );
				this.treeList1.FocusedNode.SetValue( tcPreserveMinCurrent.AbsoluteIndex, false );
				this.treeList1.FocusedNode.SetValue( tcOnlySelfProducedCurrent.AbsoluteIndex, false );

				// Distribution and multistation receive the same values as a new top-level row in
				// AddNewItem.
				this.treeList1.FocusedNode.SetValue( tcMaxCurrent.AbsoluteIndex, 64 );
				this.treeList1.FocusedNode.SetValue( tcMinCurrent.AbsoluteIndex, 24 );
				this.treeList1.FocusedNode.SetValue( tcReductionThreshold.AbsoluteIndex, 6 );
				

				this.treeList1.FocusedNode.SetValue( tcMeassurementType.AbsoluteIndex, GetMeassurementType( MeassurementType.None ) );
			}
		}

		private void repositoryItemComboBoxType_EditValueChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Moves the focused row one place up among its siblings through SetNodeIndex, and only
		/// logs any error. The designer sets this button and the down button to never be visible.
		/// </summary>
		private void barButtonItem_Up_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try 
			{
				int index = treeList1.GetNodeIndex( treeList1.FocusedNode );

				treeList1.SetNodeIndex( treeList1.FocusedNode, treeList1.GetNodeIndex( treeList1.FocusedNode ) - 1 );
			}
			catch( Exception ex )
			{
                SimpleTrace.Error( ex.ToString() );
			}
		}

		private void barButtonItem_Down_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try 
			{
				treeList1.SetNodeIndex( treeList1.FocusedNode, treeList1.GetNodeIndex( treeList1.FocusedNode ) + 1 );
			}
			catch( Exception ex )
			{
				SimpleTrace.Error( ex.ToString() );
			}
		}

		private void treeList1_DragObjectDrop(object sender, DevExpress.XtraTreeList.DragObjectDropEventArgs e)
		{
		}

		private void treeList1_DragDrop(object sender, DragEventArgs e)
		{
			
		}

		/// <summary>
		/// Refuses a drop whose destination is not a distribution or multistation; a drop without a
		/// destination row is allowed. Despite its name, dragNode holds the destination, not the
		/// dragged row.
		/// </summary>
		private void treeList1_BeforeDropNode(object sender, DevExpress.XtraTreeList.BeforeDropNodeEventArgs e)
		{
			TreeListNode dragNode = e.DestinationNode;
			if( dragNode != null )
			{
				Channel targetChannel = this.GetChannelFromTreeListNode( dragNode );

				if( ( targetChannel.Type != ChannelTypes.Distribution ) &&
					( targetChannel.Type != ChannelTypes.MultiStation ) )
				{
					// only attach to distribution and multistation channels
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Keeps the dropped row's parent-id cell in step with its new position: the destination's
		/// ID, or -1 without a destination. EditValue, Export and the add button read the hierarchy
		/// from that cell.
		/// </summary>
		private void treeList1_AfterDropNode(object sender, DevExpress.XtraTreeList.AfterDropNodeEventArgs e)
		{
			TreeListNode dragNode = e.DestinationNode;
			if( dragNode != null )
			{
				Channel targetChannel = this.GetChannelFromTreeListNode( dragNode );

				TreeListNode sourceNode = e.Node;
				sourceNode.SetValue( this.tcParentId, targetChannel.ID );
			}
			else
			{
				e.Node.SetValue( this.tcParentId, -1 );
			}
		}

		private void repositoryItemSpinEditMaxCurrent_EditValueChanged(object sender, EventArgs e)
		{
			
		}

		private void repositoryItemSpinEditMaxCurrent_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			
		}

		private void repositoryItemSpinEditMaxCurrent_ValueChanged(object sender, EventArgs e)
		{
			
		}

		private void repositoryItemSpinEditMaxCurrent_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		
		}

		private void repositoryItemSpinEdit_MinCurrent_EditValueChanged(object sender, EventArgs e)
		{
			
		}

		private void repositoryItemSpinEdit_MinCurrent_ValueChanged(object sender, EventArgs e)
		{
			
		}

		/// <summary>
		/// For station rows only, stores the value being typed into newValue before it reaches the
		/// cell, for the Validating handler to use. For other rows, newValue is left as it was.
		/// </summary>
		private void repositoryItemSpinEdit_MinCurrent_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
            Channel existentChannel = this.GetChannelFromTreeListNode( this.treeList1.FocusedNode );
            if (existentChannel.Type == ChannelTypes.Station)
            {
                this.newValue = Convert.ToDouble(e.NewValue);
            }
		}

		private void repositoryItemSpinEdit_MinCurrent_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // berechne neuen reduction threshold des übergeordneten knotens!
            UpdateParentDistributionReductionThreshold();
		}

        /// <summary>
        /// Sets the parent's reduction threshold of the focused station to the largest minimum
        /// current among the pending value and the parent's other station children. The focused row
        /// is excluded by ID because its cell may still hold the old value. A pending 12 with
        /// siblings at 10 and 8 gives 12; a pending 4 gives 10.
        /// </summary>
        private void UpdateParentDistributionReductionThreshold()
        {
            TreeListNode parentNode = this.treeList1.FocusedNode.ParentNode;
            Channel existentChannel = this.GetChannelFromTreeListNode(this.treeList1.FocusedNode);
            if (existentChannel.Type == ChannelTypes.Station)
            {
                double newReductionThreshold = this.newValue;
                // The pending value is consumed before the top-level check, so it never carries
                // over to a later call.
                this.newValue = -1;
                if (parentNode == null) return;
                // With no pending value (-1) and no other station children, the parent receives
                // -1.
                foreach (TreeListNode allowedNodes in parentNode.Nodes)
                {
                    Channel allowedChannel = this.GetChannelFromTreeListNode(allowedNodes);
                    if ((allowedChannel.Type == ChannelTypes.Station) && (allowedChannel.ID != existentChannel.ID))
                    {
                        if (allowedChannel.MinCurrent > newReductionThreshold)
                        {
                            newReductionThreshold = allowedChannel.MinCurrent;
                        }
                    }
                }

                // Immer anpassen
                parentNode.SetValue(this.tcReductionThreshold, newReductionThreshold);
            }
        }

		private void repositoryItemComboBoxType_EditValueChanging(object sender, ChangingEventArgs e)
		{
			
		}

		private void repositoryItemComboBoxType_SelectedValueChanged(object sender, EventArgs e)
		{
			
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// The order in treeList1.Columns.AddRange fixes the positions that every AppendNode array
		/// in this form relies on. The bar items are wired to the add, sub-item, delete, import,
		/// export and move handlers, and btnOkay and btnCancel carry fixed DialogResults.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelsEditorForm));
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar3 = new DevExpress.XtraBars.Bar();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
			this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Up = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Down = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcUseInProject = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBoxType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcMaxCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditMaxCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcMinCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit_MinCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcBackupCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit_BackupCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcShareUnusedCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit_ShareUnused = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcPreserveMinCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditPReserveMinCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcOnlySelfProducedCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit_OnlyUseSelfProducedCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcMeassurementType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBoxMeassurementType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcReductionThreshold = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit_ReductionThreshold = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcMinDifference = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit_MinDifference = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcPriority = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit_Priority = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcIgnoreDlmPacketMeasurements = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMaxCurrent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_MinCurrent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_BackupCurrent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_ShareUnused)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditPReserveMinCurrent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_OnlyUseSelfProducedCurrent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxMeassurementType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_ReductionThreshold)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_MinDifference)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Priority)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// bar1
			// 
			resources.ApplyResources(this.bar1, "bar1");
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			// 
			// bar2
			// 
			resources.ApplyResources(this.bar2, "bar2");
			this.bar2.BarName = "Custom 1";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 0;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar2.OptionsBar.AllowQuickCustomization = false;
			this.bar2.OptionsBar.DisableCustomization = true;
			this.bar2.OptionsBar.DrawDragBorder = false;
			this.bar2.OptionsBar.MultiLine = true;
			this.bar2.OptionsBar.UseWholeRow = true;
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
			this.bar3});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnDelete,
			this.btnHelp,
			this.barButtonItem1,
			this.barButtonItem2,
			this.barButtonItem3,
			this.barButtonItem4,
			this.barButtonItem_Up,
			this.barButtonItem_Down});
			this.barManager1.MainMenu = this.bar3;
			this.barManager1.MaxItemId = 11;
			// 
			// bar3
			// 
			resources.ApplyResources(this.bar3, "bar3");
			this.bar3.BarName = "Custom 1";
			this.bar3.DockCol = 0;
			this.bar3.DockRow = 0;
			this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Up),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Down)});
			this.bar3.OptionsBar.AllowQuickCustomization = false;
			this.bar3.OptionsBar.DisableCustomization = true;
			this.bar3.OptionsBar.DrawDragBorder = false;
			this.bar3.OptionsBar.MultiLine = true;
			this.bar3.OptionsBar.UseWholeRow = true;
			// 
			// barButtonItem3
			// 
			resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
			this.barButtonItem3.Id = 7;
			this.barButtonItem3.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAdd_Glyph;
			this.barButtonItem3.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.ImageIndex")));
			this.barButtonItem3.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.LargeImageIndex")));
			this.barButtonItem3.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem3.ImageOptions.SvgImage")));
			this.barButtonItem3.Name = "barButtonItem3";
			this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonAddItem_ItemClick);
			// 
			// barButtonItem4
			// 
			resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
			this.barButtonItem4.Id = 8;
			this.barButtonItem4.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAddSubItem_Glyph;
			this.barButtonItem4.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem4.ImageOptions.ImageIndex")));
			this.barButtonItem4.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem4.ImageOptions.LargeImageIndex")));
			this.barButtonItem4.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem4.ImageOptions.SvgImage")));
			this.barButtonItem4.Name = "barButtonItem4";
			this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem4_ItemClick);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Id = 1;
			this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
			this.btnDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.ImageIndex")));
			this.btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
			this.btnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnDelete.ImageOptions.SvgImage")));
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Id = 4;
			this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
			this.btnHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.ImageIndex")));
			this.btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
			this.btnHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
			// 
			// barButtonItem1
			// 
			resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
			this.barButtonItem1.Id = 5;
			this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
			this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
			this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
			// 
			// barButtonItem2
			// 
			resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
			this.barButtonItem2.Id = 6;
			this.barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
			this.barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
			this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
			this.barButtonItem2.Name = "barButtonItem2";
			this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
			// 
			// barButtonItem_Up
			// 
			resources.ApplyResources(this.barButtonItem_Up, "barButtonItem_Up");
			this.barButtonItem_Up.Id = 9;
			this.barButtonItem_Up.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbUp_Glyph;
			this.barButtonItem_Up.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_Up.ImageOptions.ImageIndex")));
			this.barButtonItem_Up.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_Up.ImageOptions.LargeImageIndex")));
			this.barButtonItem_Up.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_Up.ImageOptions.SvgImage")));
			this.barButtonItem_Up.Name = "barButtonItem_Up";
			this.barButtonItem_Up.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_Up.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Up_ItemClick);
			// 
			// barButtonItem_Down
			// 
			resources.ApplyResources(this.barButtonItem_Down, "barButtonItem_Down");
			this.barButtonItem_Down.Id = 10;
			this.barButtonItem_Down.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbDown_Glyph;
			this.barButtonItem_Down.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_Down.ImageOptions.ImageIndex")));
			this.barButtonItem_Down.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_Down.ImageOptions.LargeImageIndex")));
			this.barButtonItem_Down.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_Down.ImageOptions.SvgImage")));
			this.barButtonItem_Down.Name = "barButtonItem_Down";
			this.barButtonItem_Down.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_Down.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Down_ItemClick);
			// 
			// barDockControlTop
			// 
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Manager = this.barManager1;
			// 
			// barDockControlBottom
			// 
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Manager = this.barManager1;
			// 
			// barDockControlLeft
			// 
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Manager = this.barManager1;
			// 
			// barDockControlRight
			// 
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Manager = this.barManager1;
			// 
			// treeList1
			// 
			resources.ApplyResources(this.treeList1, "treeList1");
			this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.tcName,
			this.tcUseInProject,
			this.tcType,
			this.tcMaxCurrent,
			this.tcMinCurrent,
			this.tcBackupCurrent,
			this.tcShareUnusedCurrent,
			this.tcPreserveMinCurrent,
			this.tcOnlySelfProducedCurrent,
			this.tcMeassurementType,
			this.tcReductionThreshold,
			this.tcMinDifference,
			this.tcPriority,
			this.tcIgnoreDlmPacketMeasurements,
			this.tcParentId,
			this.tcInUse,
			this.tcSPID,
			this.tlcID,
			this.treeListColumn1});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.EmptyTreeHtmlTemplate.Styles = resources.GetString("treeList1.EmptyTreeHtmlTemplate.Styles");
			this.treeList1.EmptyTreeHtmlTemplate.Template = resources.GetString("treeList1.EmptyTreeHtmlTemplate.Template");
			this.treeList1.Name = "treeList1";
			this.treeList1.NodeHtmlTemplate.Styles = resources.GetString("treeList1.NodeHtmlTemplate.Styles");
			this.treeList1.NodeHtmlTemplate.Template = resources.GetString("treeList1.NodeHtmlTemplate.Template");
			this.treeList1.OptionsDragAndDrop.DragNodesExpandDelay = ((int)(resources.GetObject("treeList1.OptionsDragAndDrop.DragNodesExpandDelay")));
			this.treeList1.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Single;
			this.treeList1.OptionsDragAndDrop.DropNodesMode = DevExpress.XtraTreeList.DropNodesMode.Advanced;
			this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
			this.treeList1.OptionsSelection.MultiSelect = true;
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemTextEditName,
			this.repositoryItemSpinEditMaxCurrent,
			this.repositoryItemComboBoxType,
			this.repositoryItemSpinEdit_MinCurrent,
			this.repositoryItemSpinEdit_BackupCurrent,
			this.repositoryItemCheckEdit_ShareUnused,
			this.repositoryItemSpinEdit_ReductionThreshold,
			this.repositoryItemSpinEdit_MinDifference,
			this.repositoryItemCheckEdit2,
			this.repositoryItemComboBoxMeassurementType,
			this.repositoryItemCheckEdit_OnlyUseSelfProducedCurrent,
			this.repositoryItemSpinEdit_Priority,
			this.repositoryItemComboBox1,
			this.repositoryItemCheckEditPReserveMinCurrent,
			this.repositoryItemCheckEdit1});
			this.treeList1.BeforeDropNode += new DevExpress.XtraTreeList.BeforeDropNodeEventHandler(this.treeList1_BeforeDropNode);
			this.treeList1.AfterDropNode += new DevExpress.XtraTreeList.AfterDropNodeEventHandler(this.treeList1_AfterDropNode);
			this.treeList1.DragObjectDrop += new DevExpress.XtraTreeList.DragObjectDropEventHandler(this.treeList1_DragObjectDrop);
			this.treeList1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeList1_DragDrop);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.ColumnEdit = this.repositoryItemTextEditName;
			this.tcName.FieldName = "Channel Name";
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowMove = false;
			this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemTextEditName
			// 
			resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
			this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
			this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
			this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
			this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
			this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
			this.repositoryItemTextEditName.ValidateOnEnterKey = true;
			this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
			// 
			// tcUseInProject
			// 
			resources.ApplyResources(this.tcUseInProject, "tcUseInProject");
			this.tcUseInProject.ColumnEdit = this.repositoryItemCheckEdit2;
			this.tcUseInProject.FieldName = "Use";
			this.tcUseInProject.Name = "tcUseInProject";
			this.tcUseInProject.Tag = "multiselect";
			// 
			// repositoryItemCheckEdit2
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
			this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
			this.repositoryItemCheckEdit2.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcType
			// 
			resources.ApplyResources(this.tcType, "tcType");
			this.tcType.ColumnEdit = this.repositoryItemComboBoxType;
			this.tcType.FieldName = "Type";
			this.tcType.Name = "tcType";
			// 
			// repositoryItemComboBoxType
			// 
			resources.ApplyResources(this.repositoryItemComboBoxType, "repositoryItemComboBoxType");
			this.repositoryItemComboBoxType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxType.Buttons"))))});
			this.repositoryItemComboBoxType.Name = "repositoryItemComboBoxType";
			this.repositoryItemComboBoxType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repositoryItemComboBoxType.SelectedIndexChanged += new System.EventHandler(this.repositoryItemComboBoxType_SelectedIndexChanged);
			this.repositoryItemComboBoxType.SelectedValueChanged += new System.EventHandler(this.repositoryItemComboBoxType_SelectedValueChanged);
			this.repositoryItemComboBoxType.EditValueChanged += new System.EventHandler(this.repositoryItemComboBoxType_EditValueChanged);
			this.repositoryItemComboBoxType.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repositoryItemComboBoxType_EditValueChanging);
			// 
			// tcMaxCurrent
			// 
			resources.ApplyResources(this.tcMaxCurrent, "tcMaxCurrent");
			this.tcMaxCurrent.ColumnEdit = this.repositoryItemSpinEditMaxCurrent;
			this.tcMaxCurrent.FieldName = "Max Current";
			this.tcMaxCurrent.Name = "tcMaxCurrent";
			this.tcMaxCurrent.Tag = "multiselect";
			// 
			// repositoryItemSpinEditMaxCurrent
			// 
			resources.ApplyResources(this.repositoryItemSpinEditMaxCurrent, "repositoryItemSpinEditMaxCurrent");
			this.repositoryItemSpinEditMaxCurrent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditMaxCurrent.Buttons"))))});
			this.repositoryItemSpinEditMaxCurrent.MaxValue = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.repositoryItemSpinEditMaxCurrent.Name = "repositoryItemSpinEditMaxCurrent";
			this.repositoryItemSpinEditMaxCurrent.ValueChanged += new System.EventHandler(this.repositoryItemSpinEditMaxCurrent_ValueChanged);
			this.repositoryItemSpinEditMaxCurrent.EditValueChanged += new System.EventHandler(this.repositoryItemSpinEditMaxCurrent_EditValueChanged);
			this.repositoryItemSpinEditMaxCurrent.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repositoryItemSpinEditMaxCurrent_EditValueChanging);
			this.repositoryItemSpinEditMaxCurrent.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			this.repositoryItemSpinEditMaxCurrent.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemSpinEditMaxCurrent_Validating);
			// 
			// tcMinCurrent
			// 
			resources.ApplyResources(this.tcMinCurrent, "tcMinCurrent");
			this.tcMinCurrent.ColumnEdit = this.repositoryItemSpinEdit_MinCurrent;
			this.tcMinCurrent.FieldName = "Minimum Current [A]";
			this.tcMinCurrent.Name = "tcMinCurrent";
			this.tcMinCurrent.Tag = "multiselect";
			// 
			// repositoryItemSpinEdit_MinCurrent
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit_MinCurrent, "repositoryItemSpinEdit_MinCurrent");
			this.repositoryItemSpinEdit_MinCurrent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_MinCurrent.Buttons"))))});
			this.repositoryItemSpinEdit_MinCurrent.MaxValue = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.repositoryItemSpinEdit_MinCurrent.Name = "repositoryItemSpinEdit_MinCurrent";
			this.repositoryItemSpinEdit_MinCurrent.ValueChanged += new System.EventHandler(this.repositoryItemSpinEdit_MinCurrent_ValueChanged);
			this.repositoryItemSpinEdit_MinCurrent.EditValueChanged += new System.EventHandler(this.repositoryItemSpinEdit_MinCurrent_EditValueChanged);
			this.repositoryItemSpinEdit_MinCurrent.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repositoryItemSpinEdit_MinCurrent_EditValueChanging);
			this.repositoryItemSpinEdit_MinCurrent.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			this.repositoryItemSpinEdit_MinCurrent.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemSpinEdit_MinCurrent_Validating);
			// 
			// tcBackupCurrent
			// 
			resources.ApplyResources(this.tcBackupCurrent, "tcBackupCurrent");
			this.tcBackupCurrent.ColumnEdit = this.repositoryItemSpinEdit_BackupCurrent;
			this.tcBackupCurrent.FieldName = "Backup Current";
			this.tcBackupCurrent.Name = "tcBackupCurrent";
			this.tcBackupCurrent.Tag = "multiselect";
			// 
			// repositoryItemSpinEdit_BackupCurrent
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit_BackupCurrent, "repositoryItemSpinEdit_BackupCurrent");
			this.repositoryItemSpinEdit_BackupCurrent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_BackupCurrent.Buttons"))))});
			this.repositoryItemSpinEdit_BackupCurrent.MaxLength = 100;
			this.repositoryItemSpinEdit_BackupCurrent.Name = "repositoryItemSpinEdit_BackupCurrent";
			this.repositoryItemSpinEdit_BackupCurrent.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcShareUnusedCurrent
			// 
			resources.ApplyResources(this.tcShareUnusedCurrent, "tcShareUnusedCurrent");
			this.tcShareUnusedCurrent.ColumnEdit = this.repositoryItemCheckEdit_ShareUnused;
			this.tcShareUnusedCurrent.FieldName = "Share unused current";
			this.tcShareUnusedCurrent.Name = "tcShareUnusedCurrent";
			this.tcShareUnusedCurrent.Tag = "multiselect";
			// 
			// repositoryItemCheckEdit_ShareUnused
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit_ShareUnused, "repositoryItemCheckEdit_ShareUnused");
			this.repositoryItemCheckEdit_ShareUnused.Name = "repositoryItemCheckEdit_ShareUnused";
			this.repositoryItemCheckEdit_ShareUnused.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcPreserveMinCurrent
			// 
			resources.ApplyResources(this.tcPreserveMinCurrent, "tcPreserveMinCurrent");
			this.tcPreserveMinCurrent.ColumnEdit = this.repositoryItemCheckEditPReserveMinCurrent;
			this.tcPreserveMinCurrent.FieldName = "Preserve min current";
			this.tcPreserveMinCurrent.Name = "tcPreserveMinCurrent";
			// 
			// repositoryItemCheckEditPReserveMinCurrent
			// 
			resources.ApplyResources(this.repositoryItemCheckEditPReserveMinCurrent, "repositoryItemCheckEditPReserveMinCurrent");
			this.repositoryItemCheckEditPReserveMinCurrent.Name = "repositoryItemCheckEditPReserveMinCurrent";
			// 
			// tcOnlySelfProducedCurrent
			// 
			resources.ApplyResources(this.tcOnlySelfProducedCurrent, "tcOnlySelfProducedCurrent");
			this.tcOnlySelfProducedCurrent.ColumnEdit = this.repositoryItemCheckEdit_OnlyUseSelfProducedCurrent;
			this.tcOnlySelfProducedCurrent.FieldName = "Only use self produced current";
			this.tcOnlySelfProducedCurrent.Name = "tcOnlySelfProducedCurrent";
			this.tcOnlySelfProducedCurrent.Tag = "multiselect";
			// 
			// repositoryItemCheckEdit_OnlyUseSelfProducedCurrent
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit_OnlyUseSelfProducedCurrent, "repositoryItemCheckEdit_OnlyUseSelfProducedCurrent");
			this.repositoryItemCheckEdit_OnlyUseSelfProducedCurrent.Name = "repositoryItemCheckEdit_OnlyUseSelfProducedCurrent";
			this.repositoryItemCheckEdit_OnlyUseSelfProducedCurrent.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcMeassurementType
			// 
			resources.ApplyResources(this.tcMeassurementType, "tcMeassurementType");
			this.tcMeassurementType.ColumnEdit = this.repositoryItemComboBoxMeassurementType;
			this.tcMeassurementType.FieldName = "Meassurement";
			this.tcMeassurementType.Name = "tcMeassurementType";
			// 
			// repositoryItemComboBoxMeassurementType
			// 
			resources.ApplyResources(this.repositoryItemComboBoxMeassurementType, "repositoryItemComboBoxMeassurementType");
			this.repositoryItemComboBoxMeassurementType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxMeassurementType.Buttons"))))});
			this.repositoryItemComboBoxMeassurementType.Name = "repositoryItemComboBoxMeassurementType";
			this.repositoryItemComboBoxMeassurementType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// tcReductionThreshold
			// 
			resources.ApplyResources(this.tcReductionThreshold, "tcReductionThreshold");
			this.tcReductionThreshold.ColumnEdit = this.repositoryItemSpinEdit_ReductionThreshold;
			this.tcReductionThreshold.FieldName = "Reduction threshold [A]";
			this.tcReductionThreshold.Name = "tcReductionThreshold";
			this.tcReductionThreshold.Tag = "multiselect";
			// 
			// repositoryItemSpinEdit_ReductionThreshold
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit_ReductionThreshold, "repositoryItemSpinEdit_ReductionThreshold");
			this.repositoryItemSpinEdit_ReductionThreshold.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_ReductionThreshold.Buttons"))))});
			this.repositoryItemSpinEdit_ReductionThreshold.MaxLength = 100;
			this.repositoryItemSpinEdit_ReductionThreshold.Name = "repositoryItemSpinEdit_ReductionThreshold";
			this.repositoryItemSpinEdit_ReductionThreshold.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcMinDifference
			// 
			resources.ApplyResources(this.tcMinDifference, "tcMinDifference");
			this.tcMinDifference.ColumnEdit = this.repositoryItemSpinEdit_MinDifference;
			this.tcMinDifference.FieldName = "Minimum difference [A]";
			this.tcMinDifference.Name = "tcMinDifference";
			this.tcMinDifference.Tag = "multiselect";
			// 
			// repositoryItemSpinEdit_MinDifference
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit_MinDifference, "repositoryItemSpinEdit_MinDifference");
			this.repositoryItemSpinEdit_MinDifference.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_MinDifference.Buttons"))))});
			this.repositoryItemSpinEdit_MinDifference.MaxValue = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.repositoryItemSpinEdit_MinDifference.Name = "repositoryItemSpinEdit_MinDifference";
			this.repositoryItemSpinEdit_MinDifference.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcPriority
			// 
			resources.ApplyResources(this.tcPriority, "tcPriority");
			this.tcPriority.ColumnEdit = this.repositoryItemSpinEdit_Priority;
			this.tcPriority.FieldName = "Priority";
			this.tcPriority.Name = "tcPriority";
			this.tcPriority.Tag = "multiselect";
			// 
			// repositoryItemSpinEdit_Priority
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit_Priority, "repositoryItemSpinEdit_Priority");
			this.repositoryItemSpinEdit_Priority.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_Priority.Buttons"))))});
			this.repositoryItemSpinEdit_Priority.MaxValue = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.repositoryItemSpinEdit_Priority.Name = "repositoryItemSpinEdit_Priority";
			this.repositoryItemSpinEdit_Priority.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcIgnoreDlmPacketMeasurements
			// 
			resources.ApplyResources(this.tcIgnoreDlmPacketMeasurements, "tcIgnoreDlmPacketMeasurements");
			this.tcIgnoreDlmPacketMeasurements.ColumnEdit = this.repositoryItemCheckEdit1;
			this.tcIgnoreDlmPacketMeasurements.FieldName = "Ignore DLM-Packet measurements";
			this.tcIgnoreDlmPacketMeasurements.Name = "tcIgnoreDlmPacketMeasurements";
			// 
			// repositoryItemCheckEdit1
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// tcParentId
			// 
			resources.ApplyResources(this.tcParentId, "tcParentId");
			this.tcParentId.FieldName = "treeListColumn1";
			this.tcParentId.Name = "tcParentId";
			// 
			// tcInUse
			// 
			resources.ApplyResources(this.tcInUse, "tcInUse");
			this.tcInUse.FieldName = "treeListColumn1";
			this.tcInUse.Name = "tcInUse";
			this.tcInUse.OptionsColumn.AllowMove = false;
			this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcSPID
			// 
			resources.ApplyResources(this.tcSPID, "tcSPID");
			this.tcSPID.FieldName = "SPID";
			this.tcSPID.Name = "tcSPID";
			this.tcSPID.OptionsColumn.AllowMove = false;
			this.tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcSPID.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tlcID
			// 
			resources.ApplyResources(this.tlcID, "tlcID");
			this.tlcID.FieldName = "ID";
			this.tlcID.Name = "tlcID";
			this.tlcID.OptionsColumn.AllowMove = false;
			this.tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tlcID.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// treeListColumn1
			// 
			resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
			this.treeListColumn1.FieldName = "treeListColumn1";
			this.treeListColumn1.Name = "treeListColumn1";
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			// 
			// btnOkay
			// 
			resources.ApplyResources(this.btnOkay, "btnOkay");
			this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOkay.Name = "btnOkay";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ChannelsEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.treeList1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "ChannelsEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMaxCurrent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_MinCurrent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_BackupCurrent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_ShareUnused)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditPReserveMinCurrent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_OnlyUseSelfProducedCurrent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxMeassurementType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_ReductionThreshold)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_MinDifference)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Priority)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
    }
}
