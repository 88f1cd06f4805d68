/*
 * Edits a list of Salto entities (doors, lockers, hotel rooms and suites, zones, locations,
 * functions and others) in a dialog built around a DevExpress tree list. The EditValue setter
 * loads a SaltoEntityList into the tree rows and into four relation dictionaries keyed by external
 * entity ID. The getter rebuilds the list from the rows and joins those relations back on. Import
 * replaces all rows with what the Salto server returns through Salto_Wrapper. It keeps the numeric
 * ID of any entity whose external ID was already known and numbers new ones from _NextEntryID.
 * Each row holds only name, external ID, type, in-use flag, SPID and numeric ID, so relation data
 * lives only in the dictionaries, and Import relies on the connection and old IDs captured by the
 * last EditValue set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;

using Sydefen.Resources;
using Sydefen.Editor.WpfControls;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;

using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Utils.Other;

using Sydefen.Definitions;
using Sydefen.Definitions.Salto;

using Sydefen.ComponentUtils.Salto;
using GetInfoResponse = Sydefen.ComponentUtils.Salto.GetInfoResponse;
using Sydefen.CYTEZA.Address;

using Sydefen.Tools.EntityCounter.Definitions;


namespace Sydefen.Editors.Salto
{
    /// <summary>
    /// The row data lives in treeList1, the relation lists live in the dictionaries, and _Modified
    /// decides whether btnCancel_Click asks before closing.
    /// </summary>
    public class SaltoEntityEditorForm : XtraForm
    {
        /// <summary>
        /// Next numeric ID to hand out. It starts at 0, the setter lifts it to one past the highest
        /// key, and btnNew and Import each take the current value and increment it.
        /// </summary>
        private int _NextEntryID;
        /// <summary>
        /// Taken from the list given to EditValue and passed to Salto_Wrapper in Import; it stays
        /// null until a non-null list is set.
        /// </summary>
        private ConnectionConfig _Connection;
        /// <summary>
        /// Set only when a row is added or deleted; Import and cell validation leave it unchanged.
        /// </summary>
        private bool _Modified;

        public SaltoEntityEditorForm()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent because treeList1 only exists once that call
            // has run.
            treeList1.ShowingEditor += new CancelEventHandler(treeList1_ShowingEditor);
        }

        #region Events
        /// <summary>
        /// Round trip between a SaltoEntityList and the form: set fills rows and relation
        /// dictionaries, get builds a new list from the rows and reattaches relations.
        /// </summary>
        public SaltoEntityList EditValue
        {
            get
            {
                SaltoEntityList ssel = new SaltoEntityList();
                // Rows become entities keyed by their ID cell; the tree holds no relation lists,
                // so those come from the dictionaries below.
                TreeListToSaltoChannelList(treeList1.Nodes, ssel);

                //Zuordnungen inkl. der ermittelten Funktionen und Locations zum Editor hinzufügen
                foreach (SaltoEntity se in ssel.Values)
                {
                    // Relations are joined by EntityId, so an entity whose external ID has no
                    // dictionary entry gets nothing added here.
                    if (Zones.ContainsKey(se.EntityId))
                    {
                        se.Zones.AddRange(Zones[se.EntityId]);
                    }
                    if (Locations.ContainsKey(se.EntityId))
                    {
                        se.Locations.AddRange(Locations[se.EntityId]);
                    }
                    if (Functions.ContainsKey(se.EntityId))
                    {
                        se.Functions.AddRange(Functions[se.EntityId]);
                    }
                    if (Doors.ContainsKey(se.EntityId))
                    {
                        se.Doors.AddRange(Doors[se.EntityId]);
                    }
                }

                // The result gets its own StringList filled from _UnallowedNames rather than
                // sharing the field.
                ssel.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }

                return ssel;
            }
            set
            {
                // A null value leaves rows, counter and dictionaries untouched.
                if(value != null)
                {
                    _Connection = value._Connection;
                    _SaltoChannelEntryList.Clear();
                    foreach (string key in value.Keys)
                    {
                        _SaltoChannelEntryList.Add(key, value[key]);

                        // Keys must be numeric text, or Convert.ToInt32 throws. Example: keys 3,
                        // 7, 5 with the counter at 0 leave it at 7 here, then 8 after the
                        // increment below.
                        int id = Convert.ToInt32(key);
                        // Only raises the counter: one already above every key keeps its value
                        // before the +1.
                        if(id > _NextEntryID)
                        {
                            _NextEntryID = id;
                        }
                    }
                    // Also runs for an empty list, so every set moves the counter up by at least
                    // one.
                    _NextEntryID += 1;
                    // Rows are drawn from _SaltoChannelEntryList, which Import later reads for old
                    // IDs.
                    SaltoChannelListToTreeList(_SaltoChannelEntryList, treeList1);

                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }

                    // The dictionaries are rebuilt from the incoming entities alone, because the
                    // tree cannot carry these lists.
                    Zones.Clear();
                    Doors.Clear();
                    Functions.Clear();
                    Locations.Clear();

                    foreach(SaltoEntity se in _SaltoChannelEntryList.Values)
                    {
                        SaveAdditionalData(se);
                    }
                }
            }
        }

        /// <summary>
        /// Appends a row with a generated unique name, an empty external ID, default type and SPID,
        /// in-use false and the next free numeric ID.
        /// </summary>
        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Commits any open cell edit first so GenerateChannelName sees the current names.
                treeList1.PostEditor();
                string sName = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex,
                                                                            string.Empty,
                                                                            InvisibleRes.SALTO_SCANNER_NAME_BASE,
                                                                            this._UnallowedNames,
                                                                            "000");

                bool inuse = false;
                // Values follow the column order tcName, tcEntityId, tcType, tcInUse, tcSPID,
                // tlcID; the type cell receives an Entities value here.
                TreeListNode n = treeList1.AppendNode(new object[] { sName, "", default(Entities), inuse, default(SharedPropertyID), _NextEntryID }, null);
                _NextEntryID += 1;

                treeList1.FocusedNode = n;
                _Modified = true;
            }
            catch (Exception ex)
            {
                // Failures are shown to the user and traced; the counter is only advanced when the
                // append succeeded.
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Removes the focused row. Its entries stay in the relation dictionaries, but the
        /// EditValue getter only looks up rows still in the tree, so they drop out of the result.
        /// </summary>
        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.FocusedNode != null)
                {
                    treeList1.Nodes.Remove(treeList1.FocusedNode);
                    _Modified = true;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Wandelt TreeList in eine SaltoEntityList um
        /// </summary>
        /// <param name="nodes">Nodes aus dem TreeListControl</param>
        /// <param name="ssel">Ziel-SaltoEntityList</param>
        public void TreeListToSaltoChannelList(TreeListNodes nodes, SaltoEntityList ssel)
        {
            // Only top-level nodes are read, which is where every row of this form is appended.
            foreach (TreeListNode tln in nodes)
            {
                SaltoEntity se = new SaltoEntity();
                // A row whose cells fail to convert, such as a null SPID or ID cell, is traced and
                // skipped, since adding to ssel is the last step.
                try
                {
                    string sName = (string)tln.GetValue(tcName.AbsoluteIndex);
                    // A null name leaves the entity's default Name in place.
                    if (sName != null) 
                    {                       
                        se.Name = sName;
                    }
                    se.EntityId = Convert.ToString(tln.GetValue(this.tcEntityId.AbsoluteIndex));

                    // Cell text is mapped back through GetType(string); text that matches no type
                    // resource yields default(Entities).
                    se.Type = GetType(Convert.ToString(tln.GetValue(this.tcType.AbsoluteIndex)));

                    se.SPID = (SharedPropertyID)tln.GetValue(tcSPID.AbsoluteIndex);

                    se.ID = (int)tln.GetValue(tlcID.AbsoluteIndex);

                    // Keyed by the numeric ID as text, the same form the EditValue setter parses
                    // back with Convert.ToInt32.
                    ssel.Add(se.ID.ToString(), se);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Wandelt SaltoEntityListe in ein TreeList-Control um
        /// </summary>
        /// <param name="ssel">Quell-SaltoEntityList</param>
        /// <param name="tl">Ziel-TreeList</param>
        public void SaltoChannelListToTreeList(SaltoEntityList ssel, TreeList tl)
        {
            // Old rows are cleared first, so afterwards treeList1 shows exactly the entities of
            // ssel.
            treeList1.Nodes.Clear();
            // Layout is held while rows are appended and resumed once all are in.
            this.treeList1.SuspendLayout();

            ArrayList sortedList = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                SaltoEntity se = ssel[key];
                sortedList.Add(se);
            }

            // Rows appear in CompareStringsWithDigits order rather than in key order.
            IComparer comparer = new CompareStringsWithDigits();
            sortedList.Sort(comparer);

            for (int i = 0; i < sortedList.Count; i++)
            {
                SaltoEntity se = (SaltoEntity)sortedList[i];
                // Cells in column order; the type is written as its display string from
                // GetType(Entities) and the in-use flag comes from se.GetInUse().
                treeList1.AppendNode(new object[] { 
                                        se.Name,
                                        se.EntityId,
                                        GetType(se.Type),
                                        se.GetInUse(),
                                        se.SPID,
                                        se.ID}, -1);
            }

            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();
        }

        /// <summary>
        /// Maps a type display string from InvisibleRes back to Entities by exact string
        /// comparison; null or unmatched text gives default(Entities), the same value an unset type
        /// has.
        /// </summary>
        private Entities GetType(string type)
        {
            Entities entity = default(Entities);

            if (type == InvisibleRes.ENUM_SALTO_ENTITYTYPE_DOOR)
            {
                entity = Entities.Door;
            }
            else if (type == InvisibleRes.ENUM_SALTO_ENTITYTYPE_FUNCTION)
            {
                entity = Entities.Function;
            }
            else if (type == InvisibleRes.ENUM_SALTO_ENTITYTYPE_GROUP)
            {
                entity = Entities.Group;
            }
            else if (type == InvisibleRes.ENUM_SALTO_ENTITYTYPE_HOTELROOM)
            {
                entity = Entities.Hotelroom;
            }
            else if (type == InvisibleRes.ENUM_SALTO_ENTITYTYPE_HOTELSUITE)
            {
                entity = Entities.Hotelsuite;
            }
            else if (type == InvisibleRes.ENUM_SALTO_ENTITYTYPE_LOCATION)
            {
                entity = Entities.Location;
            }
            else if (type == InvisibleRes.ENUM_SALTO_ENTITYTYPE_LOCKER)
            {
                entity = Entities.Locker;
            }
            else if (type == InvisibleRes.ENUM_SALTO_ENTITYTYPE_RESERVATION)
            {
                entity = Entities.Reservation;
            }
            else if (type == InvisibleRes.ENUM_SALTO_ENTITYTYPE_USER)
            {
                entity = Entities.User;
            }
            else if (type == InvisibleRes.ENUM_SALTO_ENTITYTYPE_ZONE)
            {
                entity = Entities.Zone;
            }

            return entity;
        }
        /// <summary>
        /// Inverse of the mapping above for display; a value outside the ten listed cases gives the
        /// literal n.d.
        /// </summary>
        private string GetType(Entities type)
        {
            string entity = "n.d.";

            switch (type)
            { 
                case Entities.Door: entity = InvisibleRes.ENUM_SALTO_ENTITYTYPE_DOOR; break;
                case Entities.Function: entity = InvisibleRes.ENUM_SALTO_ENTITYTYPE_FUNCTION; break;
                case Entities.Group: entity = InvisibleRes.ENUM_SALTO_ENTITYTYPE_GROUP; break;
                case Entities.Hotelroom: entity = InvisibleRes.ENUM_SALTO_ENTITYTYPE_HOTELROOM; break;
                case Entities.Hotelsuite: entity = InvisibleRes.ENUM_SALTO_ENTITYTYPE_HOTELSUITE; break;
                case Entities.Location: entity = InvisibleRes.ENUM_SALTO_ENTITYTYPE_LOCATION; break;
                case Entities.Locker: entity = InvisibleRes.ENUM_SALTO_ENTITYTYPE_LOCKER; break;
                case Entities.Reservation: entity = InvisibleRes.ENUM_SALTO_ENTITYTYPE_RESERVATION; break;
                case Entities.User: entity = InvisibleRes.ENUM_SALTO_ENTITYTYPE_USER; break;
                case Entities.Zone: entity = InvisibleRes.ENUM_SALTO_ENTITYTYPE_ZONE; break;
            }

            return entity;
        }

        #endregion

        #region Button Event
        /// <summary>
        /// Sets DialogResult from the modified flag. The button's own DialogResult is Cancel, and
        /// this handler decides the final value.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Without changes the form always closes as Cancel.
                if (_Modified)
                {
                    // Yes from DataChanged.CheckYesNo closes as Cancel; any other answer closes as
                    // OK, the same result btnOkay gives.
                    DialogResult res = DataChanged.CheckYesNo(this);
                    if (res == DialogResult.Yes)
                    {
                        DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    DialogResult = DialogResult.Cancel;                
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }
           


        #endregion

        #region Validating
        /// <summary>
        /// Rewrites the typed name into the one GenerateChannelName returns for it, checked against
        /// the other rows and _UnallowedNames. e.Cancel is never set, so validation never blocks,
        /// and an exception is only traced.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                string channelName = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex,
                    channelName, InvisibleRes.SALTO_SCANNER_NAME_BASE, this._UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion

        #region Repository

        /// <summary>
        /// Names GenerateChannelName must avoid; filled from the set list and copied into each list
        /// the getter returns.
        /// </summary>
        private StringList _UnallowedNames = new StringList();

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;

            int column = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
        }

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        #endregion


        #region Region Load from server
        /// <summary>
        /// Entities from the last EditValue set. Import reads it only for old IDs and does not
        /// update it, so repeated imports reuse IDs from that set.
        /// </summary>
        private SaltoEntityList _SaltoChannelEntryList = new SaltoEntityList();
        /// <summary>
        /// Relation lists keyed by EntityId and filled by SaveAdditionalData. Locations and
        /// Functions get entries only from doors, and Zones from doors, lockers, rooms and suites.
        /// </summary>
        private Dictionary<string, List<string>> Locations = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> Zones = new Dictionary<string, List<string>>();
        /// <summary>
        /// Filled from the member doors of zones, locations and functions, the reverse direction of
        /// the door memberships.
        /// </summary>
        private Dictionary<string, List<string>> Doors = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> Functions = new Dictionary<string, List<string>>();

        #endregion

#region Anpassungen

        private void barButtonImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Triggered by barButtonItem1 on the bar.
            Import();
        }


        /// <summary>
        /// Importiert alle verfügbaren Entities vom Server
        /// </summary>
        private void Import()
        {
            // The relation dictionaries are cleared before connecting, so they stay empty when
            // Init below fails.
            Locations.Clear();
            Zones.Clear();
            Doors.Clear();
            Functions.Clear();

            // Maps each known external ID to its numeric ID. The first entity wins when two share
            // an external ID, and the type is not part of the key.
            Dictionary<string, int> oldIds = new Dictionary<string, int>();
            foreach(SaltoEntity se in this._SaltoChannelEntryList.Values)
            {
                if (!oldIds.ContainsKey(se.EntityId))
                {
                    oldIds.Add(se.EntityId, se.ID);
                }
            }

            SaltoEntityList neueEntities = new SaltoEntityList();

            // Uses the connection captured by the last EditValue set.
            Salto_Wrapper sw = new Salto_Wrapper(this._Connection);
                       
            GetInfoResponse.RequestResponse respo;
            string returnmsg;
            // If Init fails, only a message is shown and the rows stay as they were.
            if (sw.Init(false, 0, out respo, out returnmsg))
            {
                Dictionary<string, ComponentUtils.Salto.SaltoDBDoor.SaltoDBDoor> respDoor;
                // Each category is read separately; a failed read shows its error and the rest
                // still run, so the rebuilt tree then lacks that category.
                if (sw.SendCommand_ReadEntities(Commands.ReadEntities_Doors, out respDoor, out returnmsg))
                {
                    foreach (ComponentUtils.Salto.SaltoDBDoor.SaltoDBDoor door in respDoor.Values)
                    {
                        ComponentUtils.Salto.SaltoDBDoor.SaltoDBDoor saltoDoor = door;
                        SaltoEntity entity = GetEntity(Entities.Door, door, oldIds);
                        
                        // Doors alone record location and function memberships besides zones; each
                        // container is checked for null before its items are read.
                        if (door.Locations != null)
                        {
                            foreach (ComponentUtils.Salto.SaltoDBDoor.SaltoDB_Membership_Door_Location loc in door.Locations.Location)
                            {
                                entity.Locations.Add(loc.LocationID);
                            }
                        }
                        if (door.Zones != null)
                        {
                            foreach (ComponentUtils.Salto.SaltoDBDoor.SaltoDB_Membership_Door_Zone zone in door.Zones.Zone)
                            {
                                entity.Zones.Add(zone.ExtZoneID);
                            }
                        }
                        if (door.Functions != null)
                        {
                            foreach (ComponentUtils.Salto.SaltoDBDoor.SaltoDB_Membership_Door_Function func in door.Functions.Function)
                            {
                                entity.Functions.Add(func.FunctionID);
                            }
                        }

                        // Relations are stored in the dictionaries before the entity is added, so
                        // the getter can rejoin them by EntityId later.
                        SaveAdditionalData(entity);
                        neueEntities.AddCandidate(entity);
                    }
                }
                else
                {
                    MsgBoxes.Error("Error reading doors from salto server: " + returnmsg);
                }

                Dictionary<string, ComponentUtils.Salto.SaltoDBDoor.SaltoDBDoor> respLocker;
                if (sw.SendCommand_ReadEntities(Commands.ReadEntities_Lockers, out respLocker, out returnmsg))
                {
                    foreach (ComponentUtils.Salto.SaltoDBDoor.SaltoDBDoor door in respLocker.Values)
                    {
                        // Lockers, rooms and suites share GetEntity with doors but keep only zone
                        // memberships.
                        SaltoEntity entity = GetEntity(Entities.Locker, door, oldIds);

                        if (door.Zones != null)
                        {
                            foreach (ComponentUtils.Salto.SaltoDBDoor.SaltoDB_Membership_Door_Zone zone in door.Zones.Zone)
                            {
                                entity.Zones.Add(zone.ExtZoneID);
                            }
                        }

                        SaveAdditionalData(entity);
                        neueEntities.AddCandidate(entity);
                    }
                }
                else
                {
                    MsgBoxes.Error("Error reading lockers from salto server: " + returnmsg);
                }

                Dictionary<string, ComponentUtils.Salto.SaltoDBDoor.SaltoDBDoor> respRoom;
                if (sw.SendCommand_ReadEntities(Commands.ReadEntities_Rooms, out respRoom, out returnmsg))
                {
                    foreach (ComponentUtils.Salto.SaltoDBDoor.SaltoDBDoor door in respRoom.Values)
                    {
                        SaltoEntity entity = GetEntity(Entities.Hotelroom, door, oldIds);

                        if (door.Zones != null)
                        {
                            foreach (ComponentUtils.Salto.SaltoDBDoor.SaltoDB_Membership_Door_Zone zone in door.Zones.Zone)
                            {
                                entity.Zones.Add(zone.ExtZoneID);
                            }
                        }

                        SaveAdditionalData(entity);
                        neueEntities.AddCandidate(entity);
                    }
                }
                else
                {
                    MsgBoxes.Error("Error reading rooms from salto server: " + returnmsg);
                }

                Dictionary<string, ComponentUtils.Salto.SaltoDBDoor.SaltoDBDoor> respSuite;
                if (sw.SendCommand_ReadEntities(Commands.ReadEntities_Suites, out respSuite, out returnmsg))
                {
                    foreach (ComponentUtils.Salto.SaltoDBDoor.SaltoDBDoor door in respSuite.Values)
                    {
                        SaltoEntity entity = GetEntity(Entities.Hotelsuite, door, oldIds);

                        if (door.Zones != null)
                        {
                            foreach (ComponentUtils.Salto.SaltoDBDoor.SaltoDB_Membership_Door_Zone zone in door.Zones.Zone)
                            {
                                entity.Zones.Add(zone.ExtZoneID);
                            }
                        }

                        SaveAdditionalData(entity);
                        neueEntities.AddCandidate(entity);
                    }
                }
                else
                {
                    MsgBoxes.Error("Error reading suites from salto server: " + returnmsg);
                }
                
                Dictionary<string, ComponentUtils.Salto.SaltoDBZoneListReadResponse.SaltoDBZone> respZone;
                if (sw.SendCommand_ReadEntities(Commands.ReadEntities_Zones, out respZone, out returnmsg))
                {
                    foreach (ComponentUtils.Salto.SaltoDBZoneListReadResponse.SaltoDBZone door in respZone.Values)
                    {
                        // Zones use ExtZoneID as EntityId and collect the IDs of their member
                        // doors.
                        SaltoEntity entity = new SaltoEntity()
                        {
                            EntityId = door.ExtZoneID,
                            Name = door.Name,
                            Type = Entities.Zone,
                        };
                        // Same reuse-or-allocate rule as GetEntity, looked up by zone ID.
                        entity.ID = oldIds.ContainsKey(door.ExtZoneID) ? oldIds[door.ExtZoneID] : _NextEntryID++;

                        if (door.Doors.Doors != null)
                        {
                            foreach (ComponentUtils.Salto.SaltoDBZoneListReadResponse.SaltoDB_Membership_Door_Zone z in door.Doors.Doors)
                            {
                                entity.Doors.Add(z.ExtDoorID);
                            }
                        }

                        SaveAdditionalData(entity);
                        neueEntities.AddCandidate(entity);
                    }
                }
                else
                {
                    MsgBoxes.Error("Error reading zones from salto server: " + returnmsg);
                }

                
                Dictionary<string, ComponentUtils.Salto.SaltoDBLocationListReadResponse.SaltoDBLocation> respLocation;
                if (sw.SendCommand_ReadEntities(Commands.ReadEntities_Locations, out respLocation, out returnmsg))
                {
                    foreach (ComponentUtils.Salto.SaltoDBLocationListReadResponse.SaltoDBLocation door in respLocation.Values)
                    {
                        // Locations use LocationID as EntityId and collect member door IDs like
                        // zones do.
                        SaltoEntity entity = new SaltoEntity()
                        {
                            EntityId = door.LocationID,
                            Name = door.Name,
                            Type = Entities.Location
                        };
                        // The lookup key for a location is the plain location ID.
                        entity.ID = oldIds.ContainsKey(door.LocationID) 
                            ? oldIds[door.LocationID] 
                            : _NextEntryID++;

                        if (door.Doors.Doors != null)
                        {
                            foreach (ComponentUtils.Salto.SaltoDBLocationListReadResponse.SaltoDB_Membership_Door_Location z in door.Doors.Doors)
                            {
                                entity.Doors.Add(z.ExtDoorID);
                            }
                        }
                        
                        SaveAdditionalData(entity);
                        neueEntities.AddCandidate(entity);
                    }
                }
                else
                {
                    MsgBoxes.Error("Error reading locations from salto server: " + returnmsg);
                }

                Dictionary<string, ComponentUtils.Salto.SaltoDBFunctionListReadResponse.SaltoDBFunction> respFunction;
                if (sw.SendCommand_ReadEntities(Commands.ReadEntities_Functions, out respFunction, out returnmsg))
                {
                    foreach (ComponentUtils.Salto.SaltoDBFunctionListReadResponse.SaltoDBFunction door in respFunction.Values)
                    {
                        // Functions use FunctionID as EntityId and collect member door IDs.
                        SaltoEntity entity = new SaltoEntity()
                        {
                            EntityId = door.FunctionID,
                            Name = door.Name,
                            Type = Entities.Function
                        };
                        // The lookup key for a function is the plain function ID.
                        entity.ID = oldIds.ContainsKey(door.FunctionID) 
                            ? oldIds[door.FunctionID] 
                            : _NextEntryID++;

                        if (door.Doors.Doors != null)
                        {
                            foreach (ComponentUtils.Salto.SaltoDBFunctionListReadResponse.SaltoDB_Membership_Door_Function z in door.Doors.Doors)
                            {
                                entity.Doors.Add(z.ExtDoorID);
                            }
                        }
                        
                        SaveAdditionalData(entity);
                        neueEntities.AddCandidate(entity);
                    }
                }
                else
                {
                    MsgBoxes.Error("Error reading functions from salto server: " + returnmsg);
                }
                
                // Replaces every row, including ones added with btnNew, with the imported set;
                // _Modified is not set by this.
                SaltoChannelListToTreeList(neueEntities, this.treeList1);
            }
            else
            {
                MsgBoxes.Error("Error connection to salto server: " + returnmsg); 
            }
        }

        /// <summary>
        /// Builds the entity for door-shaped records (doors, lockers, rooms, suites). Example:
        /// oldIds maps D1 to 4 and the counter is 8. D1 keeps ID 4, a new D2 gets 8 and the counter
        /// moves to 9.
        /// </summary>
        private SaltoEntity GetEntity(Entities entityType, 
            Sydefen.ComponentUtils.Salto.SaltoDBDoor.SaltoDBDoor doorEntity, Dictionary<string, int> oldIds)
        {
            SaltoEntity entity = new SaltoEntity();

            entity.ID = oldIds.ContainsKey(doorEntity.ExtDoorID) 
                ? oldIds[doorEntity.ExtDoorID] 
                : _NextEntryID++;

            entity.EntityId = doorEntity.ExtDoorID;
            entity.Name = doorEntity.Name;
            entity.Type = entityType;
            
            return entity;
        }


        /// <summary>
        /// Merges the entity's four relation lists into the dictionaries under its EntityId. A key
        /// is created only when a list has items, and each ID is added once. Example: zones Z1, Z1,
        /// Z2 for D1 give Zones[D1] = [Z1, Z2]. A second entity with EntityId D1 adds into the same
        /// lists.
        /// </summary>
        private void SaveAdditionalData(SaltoEntity entity)
        {
            string id = entity.EntityId;

            foreach (string s in entity.Zones)
            {
                if (!Zones.ContainsKey(id))
                {
                    Zones.Add(id, new List<string>());
                }
                if (!Zones[id].Contains(s))
                {
                    Zones[id].Add(s);
                }
            }
            foreach (string l in entity.Locations)
            {
                if (!Locations.ContainsKey(id))
                {
                    Locations.Add(id, new List<string>());
                }
                if (!Locations[id].Contains(l))
                {
                    Locations[id].Add(l);
                }
            }
            foreach (string l in entity.Functions)
            {
                if (!Functions.ContainsKey(id))
                {
                    Functions.Add(id, new List<string>());
                }
                if (!Functions[id].Contains(l))
                {
                    Functions[id].Add(l);
                }
            }
            foreach (string l in entity.Doors)
            {
                if (!Doors.ContainsKey(id))
                {
                    Doors.Add(id, new List<string>());
                }
                if (!Doors[id].Contains(l))
                {
                    Doors[id].Add(l);
                }
            }
        }

#endregion

        /// <summary>
        /// Rejects an Entity ID already used by another row. It cancels when the new value differs
        /// from the focused row's own value and matches any top-level row. Example: with rows 3 and
        /// 5, changing 3 to 5 is cancelled, while 3 to 3 or 3 to 4 passes. Every Entity ID cell
        /// must convert to int.
        /// </summary>
        private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;

            int idx = Convert.ToInt32(node.GetValue(tcEntityId.AbsoluteIndex));
            int newValue = Convert.ToInt32(((SpinEdit)sender).EditValue);

            foreach (TreeListNode n in treeList1.Nodes)
            {
                int number = Convert.ToInt32(n.GetValue(tcEntityId.AbsoluteIndex));
                if(newValue != idx && newValue == number)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        #region Designer

        private IContainer components;
        private Bar bar1;
        private Bar bar2;
        private BarManager barManager1;
        private Bar bar3;
        private BarButtonItem btnDelete;
        private BarButtonItem btnHelp;
        private BarButtonItem barButtonItem1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        /// <summary>
        /// Row store of the editor; each cell position is the AbsoluteIndex of one of the columns
        /// below.
        /// </summary>
        private TreeList treeList1;
        private TreeListColumn tcName;
        private RepositoryItemTextEdit repositoryItemTextEditName;
        private TreeListColumn tcInUse;
        private TreeListColumn tcSPID;
        /// <summary>
        /// Holds the numeric ID that becomes the key of each entity in the returned list.
        /// </summary>
        private TreeListColumn tlcID;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        /// <summary>
        /// Holds the external server ID string that oldIds and the relation dictionaries are keyed
        /// by.
        /// </summary>
        private TreeListColumn tcEntityId;
        private RepositoryItemSpinEdit repositoryItemSpinEditAddress;
        private TreeListColumn tcType;

        /// <summary>
        /// Disposes the components container, which owns barManager1, when disposing, then the base
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and wires the controls. Columns.AddRange fixes the column order that the object
        /// arrays in btnNew and SaltoChannelListToTreeList follow. barButtonItem1 starts Import,
        /// btnHelp is hidden, btnOkay closes with OK without a handler, and the name, external ID
        /// and type columns are set non-editable.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SaltoEntityEditorForm));
            this.bar1 = new Bar();
            this.bar2 = new Bar();
            this.barManager1 = new BarManager(this.components);
            this.bar3 = new Bar();
            this.btnHelp = new BarButtonItem();
            this.barButtonItem1 = new BarButtonItem();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.btnDelete = new BarButtonItem();
            this.treeList1 = new TreeList();
            this.tcName = new TreeListColumn();
            this.repositoryItemTextEditName = new RepositoryItemTextEdit();
            this.tcEntityId = new TreeListColumn();
            this.repositoryItemSpinEditAddress = new RepositoryItemSpinEdit();
            this.tcType = new TreeListColumn();
            this.tcInUse = new TreeListColumn();
            this.tcSPID = new TreeListColumn();
            this.tlcID = new TreeListColumn();
            this.btnOkay = new SimpleButton();
            this.btnCancel = new SimpleButton();
            ((ISupportInitialize)(this.barManager1)).BeginInit();
            ((ISupportInitialize)(this.treeList1)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemSpinEditAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = BarDockStyle.Top;
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 1";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = BarDockStyle.Top;
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DisableCustomization = true;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new Bar[] { this.bar3 });
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new BarItem[] { this.btnDelete, this.btnHelp, this.barButtonItem1 });
            this.barManager1.MainMenu = this.bar3;
            this.barManager1.MaxItemId = 7;
            // 
            // bar3
            // 
            this.bar3.BarName = "Custom 1";
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = BarDockStyle.Top;
            this.bar3.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.btnHelp),
                new LinkPersistInfo(this.barButtonItem1)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DisableCustomization = true;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.MultiLine = true;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = BarItemVisibility.Never;
            this.btnHelp.ItemClick += new ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new ItemClickEventHandler(this.barButtonImport_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new TreeListColumn[] {
                this.tcName,
                this.tcEntityId,
                this.tcType,
                this.tcInUse,
                this.tcSPID,
                this.tlcID});
            this.treeList1.Cursor = Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new RepositoryItem[] {
                this.repositoryItemTextEditName,
                this.repositoryItemSpinEditAddress});
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcName.FieldName = "Entity Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowEdit = false;
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ReadOnly = true;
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
            this.repositoryItemTextEditName.Validating += new CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcEntityId
            // 
            resources.ApplyResources(this.tcEntityId, "tcEntityId");
            this.tcEntityId.FieldName = "Entity ID";
            this.tcEntityId.Name = "tcEntityId";
            this.tcEntityId.OptionsColumn.AllowEdit = false;
            this.tcEntityId.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemSpinEditAddress
            // 
            this.repositoryItemSpinEditAddress.Buttons.AddRange(new EditorButton[] {
                new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemSpinEditAddress.Buttons"))))});
            this.repositoryItemSpinEditAddress.MaxValue = new decimal(new int[] { 256, 0, 0, 0 });
            this.repositoryItemSpinEditAddress.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            this.repositoryItemSpinEditAddress.Name = "repositoryItemSpinEditAddress";
            // 
            // tcType
            // 
            resources.ApplyResources(this.tcType, "tcType");
            this.tcType.FieldName = "Entity Type";
            this.tcType.Name = "tcType";
            this.tcType.OptionsColumn.AllowEdit = false;
            this.tcType.OptionsColumn.ReadOnly = true;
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
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.DialogResult = DialogResult.OK;
            this.btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SaltoEntityEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "SaltoEntityEditorForm";
            ((ISupportInitialize)(this.barManager1)).EndInit();
            ((ISupportInitialize)(this.treeList1)).EndInit();
            ((ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((ISupportInitialize)(this.repositoryItemSpinEditAddress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
