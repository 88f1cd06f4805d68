/*
 * Connects a configurable tree of dashboard control nodes to shared properties so that values flow
 * between other components and an online view. Editing the structure turns each control node into
 * channels named after its ancestor path, and InitDynamicProperties and AfterLoad give each
 * channel a shared property and record its SPID. At TurnOn one cached packet per node id is built
 * in _LatestValuesDict; values arriving on shared properties update that cache and queue a copy in
 * _ChangedValuesDict, which SendDataToView pushes to the view and then clears. Packets coming back
 * from the view are dropped while the list is locked, otherwise dispatched by packet class to the
 * node's receivable channels. The active calendar appointment of each calendar node is kept in a
 * runtime config store across restarts.
 */
using System;
using System.Linq; 
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Trigger;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.ColorShow;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.DataScript;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.NestedList;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.ValueConstraint;
using Sydefen.Utils.Conversion;
using Conversion = Sydefen.Utils.Conversion;
using Sydefen.DataPackets;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Definitions.Maps;
using Sydefen.DataPackets.DataPoint;
using Sydefen.Definitions.HeatingClimate;

namespace Sydefen.ComponentProvider.Components.NestedList
{
    /// <summary>
    /// Implements IDataConfigAccess, whose connect and disconnect methods set the store used to
    /// persist calendar appointments; the shared _Lock keeps shared-property callbacks and view
    /// input from working on the two packet dictionaries at the same time.
    /// </summary>
    public class NestedListComponent : SydefenVisibleComponent, IDataConfigAccess
    {

        /// <summary>
        /// Holds the last ColorShowToEditorData sent by a color show component;
        /// PrepareColorShowControlDataPacket copies from it, so this single cache serves every
        /// color show channel of the list.
        /// </summary>
        private ColorShowToEditorData ColorShowDataCache = new ColorShowToEditorData();
        private NestedListDefinitionList _Structure = new NestedListDefinitionList();                               // zum Zwischenspeichern der Struktur, alle Nodes
        /// <summary>
        /// Scratch string for GetChannelName: TriggerStructure seeds it with a control node's
        /// DisplayName and GetChannelName prepends each ancestor's name to it, so it is reseeded
        /// for every node.
        /// </summary>
        string sTmp = string.Empty;
        /// <summary>
        /// One packet per NestedListID, created in CreateLatestValueDictionary; shared-property
        /// values update the packet in place and view packets of the same class replace it.
        /// GetActualValue returns all of it.
        /// </summary>
        private Dictionary<int, NestedListPacket> _LatestValuesDict = new Dictionary<int, NestedListPacket>();     // zum Aufbereiten für die TCDP, auch nach Anfordern des aktuellen Zustands, Sollwerte
        /// <summary>
        /// Changes not yet sent to the view, keyed by NestedListID. Entries are added with Add, so
        /// every path that adds runs SendDataToView, which clears the dictionary, before the same
        /// id can be added again.
        /// </summary>
        private Dictionary<int, NestedListPacket> _ChangedValuesDict = new Dictionary<int, NestedListPacket>();    // zum Senden der geänderten Aktualwerte zum View

        /// <summary>
        /// Gets or sets the channel list
        /// </summary>
        public NestedListChannelList                    ChannelList
        {
            // The Values of this collection are scanned in order by SPHandler_ChannelReceived,
            // GetChannelFromNestedListId and the setup methods.
            get { return (NestedListChannelList)this.GetValue(nameof(ChannelList)); }
            set { this.SetValue(nameof(ChannelList), value); }
        }

        /// <summary>
        /// The node tree as a flat list linked by Id and ParentId; TriggerStructure replaces it,
        /// and GetChannelName and GetNestedListNode search it.
        /// </summary>
        public NestedListDefinitionList Structure
        {
            get { return (NestedListDefinitionList)this.GetValue(nameof(Structure)); }
            set { this.SetValue(nameof(Structure), value); }
        }
        /// <summary>
        /// Persisted lock flag, set through TriggerValue or the lock shared property; IsLocked
        /// mirrors it for the check on view input.
        /// </summary>
        public bool Locked
        {
            get { return (bool)this.GetValue(nameof(Locked)); }
            set { this.SetValue(nameof(Locked), value); }
        }
        
        /// <summary>
        /// Runtime copy of Locked that DataReceivedFromViewModel checks; AfterLoad and
        /// SpHandlerLocked copy the property into it.
        /// </summary>
        public bool IsLocked;
        /// <summary>
        /// Taken by SPHandler_ChannelReceived and DataReceivedFromViewModel around all work on the
        /// packet dictionaries.
        /// </summary>
        private readonly Object _Lock = new Object();

        /// <summary>
        /// Shared property through which the lock state can be set from outside and on which it is
        /// echoed back; created in InitStaticProperties.
        /// </summary>
        private SharedProperty _SpInOutLocked = null;

        /// <summary>
        /// Runtime config store set by ConnectToRTConfigDataStore; while it is null, loads return
        /// null and stores and deletes do nothing.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues;


        /// <summary>
        /// Called while component is in creation mode
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // The default structure is a single root node with Id 1 and ParentId -1, named after
            // the component; with no node of Id -1 the root has no parent, which ends the upward
            // walk in GetChannelName.
            NestedListDefinitionList defaultValue = new NestedListDefinitionList();
            defaultValue.Add(new NestedListRootNode() { DisplayName =this.Name, Id = 1, SortOrder =  -1, ParentId = -1, User = "Gast", Name = "root" });

            // Structure is flagged read-only in edit mode and is changed through TriggerValue;
            // ChannelList starts empty and is filled by TriggerStructure; Locked starts as false.
            this.AddProperty(nameof(Structure), typeof(NestedListDefinitionList), (ushort)(SydefenComponentPropertyFlags.READONLY_IN_EDITMODE_FLAG), (object)defaultValue);
            this.AddProperty(nameof(ChannelList), typeof(NestedListChannelList), (ushort)(SydefenComponentPropertyFlags.NONE_FLAG), (object)new NestedListChannelList());
            this.AddProperty(nameof(Locked), typeof(bool), (ushort)(SydefenComponentPropertyFlags.READONLY_OPERATIONAL), false);

            // The lock property sends bool and accepts bool or DataPointBooleanValue; incoming
            // values go to SpHandlerLocked and no request callback is given.
            _SpInOutLocked = SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID),                                                   // SP - to remote control Locked state from outside
                                                                                                    "SpInOutLocked",                                                     // Name of SP
                                                                                                    typeof(bool),                                                       // One possible sent type
                                                                                                    new Type[] { typeof(bool), typeof(DataPointBooleanValue) }   ,                     // Possible Datatypes, if receiving value
                                                                                                    this.SpHandlerLocked,                                                       // function called for receiving,
                                                                                                    null);
        }

        /// <summary>
        /// Turns any received value into the lock state: a value ConvertToBoolean cannot convert
        /// gives null and so false, which unlocks the list. The new state is echoed on the same
        /// shared property and copied into IsLocked, which gates view input; a failure is only
        /// traced.
        /// </summary>
        private void SpHandlerLocked(object value, DateTime TimeStamp, SharedProperty sp)
        {
            try
            {
                this.Locked = (bool)(Conversion.SydefenValueConverter.ConvertToBoolean(value).HasValue == true ?  Conversion.SydefenValueConverter.ConvertToBoolean(value)  : false);
                _SpInOutLocked.SendValue(Locked);
                IsLocked = Locked;   
            }
            catch (Exception ex )
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Only builds the packet cache; TurnOn calls it.
        /// </summary>
        private void Initialize()
        {
            CreateLatestValueDictionary(ChannelList);
        }

        /// <summary>
        /// Creates the cached packet for each node id once: channels that share a NestedListID,
        /// such as the several temperature channels of one control node, reuse the packet made for
        /// the first of them, so that channel's control type decides the packet class. A failure
        /// for one channel is logged and the loop goes on with the next.
        /// </summary>
        private void CreateLatestValueDictionary(NestedListChannelList ChannelList)
        {
            foreach (var oneChannel in ChannelList.Values)
            {
                try
                {
                    if (!_LatestValuesDict.Keys.Contains(oneChannel.NestedListID))
                    {
                        // For calendar nodes the active appointment saved by
                        // SendDataToCalendarComponent is restored from the key NlAppointment-<id>,
                        // e.g. node 12 reads NlAppointment-12; with no store connected or nothing
                        // stored, the field stays unset.
                        var vDP = GetChannelPacket(oneChannel);
                        // active programs
                        if (vDP is NestedListSimpleCalendarPacket)
                        {
                            // check if active appointment exists
                            if (ConfigValuesLoad($"NlAppointment-{vDP.NestedListId}") is CalendarAppointment vApp )
                            {
                                ((NestedListSimpleCalendarPacket)vDP).SimpleCalendarAppointment = vApp;
                            }
                        }
                        // The Contains check above keeps a repeated TurnOn from adding an id
                        // twice, so packets already cached keep their values.
                        _LatestValuesDict.Add(oneChannel.NestedListID, vDP);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Maps a channel's control type to the packet class the view expects; a type not listed
        /// here gets a plain NestedListPacket, and SetLatestChannelValue has no branch for those
        /// types, so such a packet is never cast there.
        /// </summary>
        private NestedListPacket GetChannelPacket(NestedListChannel Channel)
        {
            NestedListPacket vDataPacket = new NestedListPacket();

            if (Channel.ControlType == NestedListControlType.SWITCHBUTTON_CONTROL)
            {
                vDataPacket = new NestedListSwitchButtonPacket(Channel.NestedListID);           // kann von aussen geändert werden
            } 
            else if (Channel.ControlType == NestedListControlType.DIMMERCONTROLLER_CONTROL)
            {
                vDataPacket = new NestedListDimmerControllerPacket(Channel.NestedListID);       // kann von aussen geändert werden
            }
            else if (Channel.ControlType == NestedListControlType.JALOUSIE_CONTROL)
            {
                vDataPacket = new NestedListJalousieControlPacket(Channel.NestedListID);  // -> alles nur ein Sendekanal nach aussen
            }
            else if (Channel.ControlType == NestedListControlType.CTRLTEXT_CONTROL)
            {
                vDataPacket = new NestedListSwitchTextControlPacket(Channel.NestedListID);
            }
            else if (Channel.ControlType == NestedListControlType.RTR_PROFIL_CONTROL)
            {
                vDataPacket = new NestedListRTRProfilControlPacket(Channel.NestedListID);  // -> Temp Nom kann von aussen geändert werden
            }
            else if (Channel.ControlType == NestedListControlType.COLORSHOW_CONTROL)
            {
                vDataPacket = new NestedListColorShowControlDataPacket(Channel.NestedListID);
            }
            else if (Channel.ControlType == NestedListControlType.SIMPLECALENDAR_CONTROL)
            {
                vDataPacket = new NestedListSimpleCalendarPacket(Channel.NestedListID);
            }
            return vDataPacket;
        }

        /// <summary>
        /// Registers one dynamic shared property per channel, named by channel.Name, with the
        /// channel's own send and receive types. All of them route incoming values to
        /// SPHandler_ChannelReceived, which tells channels apart by SPID.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (var channel in ChannelList.Values)
            {

                this.SharedProperties.AddSharedProperty(new GetComponentIDDelegate(base.GetID),
                                                       // Name of shared property
                                                       channel.Name,
                                                       // Type of value sent
                                                       channel.GetTypeSending(),
                                                       // Possible Datatypes, if receiving value
                                                       channel.GetTypeReceiving(),
                                                       // Function called for receiving
                                                       this.SPHandler_ChannelReceived,
                                                       // Function to request the current value
                                                       null,
                                                       // true, if only get values, but don't send them (readonly)
                                                       false,
                                                       // true if Property is a Dynamic Property
                                                       true);
            }
        }

        /// <summary>
        /// Restores runtime state after loading: the user of the root node goes into
        /// AdditionalComponentInfo, IsLocked is synced from Locked, and each channel is given the
        /// SPID of its shared property.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            AdditionalComponentInfo =((NestedListRootNode) Structure.Find(x => x.NodeType == NestedListNodeType.root)).User;      // get the username of this nested list

            IsLocked = Locked;   // take the locked state from the properties

            // Linking share Properties to Channels
            foreach (var channel in this.ChannelList.Values)
            {
                SharedProperty JP = this.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                // A channel whose property is not found keeps whatever SPID it had.
                if (JP != null)
                {
                    channel.SPID = JP.SPID;
                }
            }
        }

        /// <summary>
        /// the component has been turned on
        /// </summary>
        public override void TurnOn()
        {
            // The base TurnOn runs first, then the packet cache is built, so values handled
            // afterwards find their node's packet.
            base.TurnOn();
            this.Initialize();
        }

        /// <summary>
        /// overrides the method from the base class. called from framework after turning ON.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // The null check covers a component on which InitStaticProperties never created the
            // lock property.
            this._SpInOutLocked?.SendValue(this.IsLocked);
        }

        #region ViewModel - Datenabgleich - Control - Component

        /// <summary>
        /// Wraps every pending change in one NestedListTCDP addressed with this component's ID; an
        /// empty dictionary gives a TCDP with an empty list, which SendDataToView then does not
        /// send.
        /// </summary>
        private SydefenDataPacket GetChangedValueList()     // Alle veränderten Werte den TCDPs hinzufügen, die geändert wurden
        {
            NestedListTCDP vNestedListTCDP = new NestedListTCDP(base.ID);

            foreach (var item in _ChangedValuesDict.Values)     // Alle veränderten, noch nicht gelesenen Werte in der TCDP verpacken
            {
                vNestedListTCDP.NLPList.Add(item);
            }
            return vNestedListTCDP;
        }

        /// <summary>
        /// Builds a full snapshot from the cache, one packet per node id, while GetChangedValueList
        /// carries only pending changes. The cached packet objects themselves go into the list.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)  // Alle Aktuellen Werte dem TCDPs hinzufügen, 
        {
            NestedListTCDP vNestedListTCDP = new NestedListTCDP(base.ID);

            foreach (var item in _LatestValuesDict.Values)     // Alle Werte in der TCDP verpacken
            {
                vNestedListTCDP.NLPList.Add(item);
            }
            return vNestedListTCDP;
        }

        #endregion

        #region Triggervalue

        public override bool TriggerValue(String sInternalPropertyName, object value, ref String errorMessage)
        {
            // The base result stands for all other properties; for Structure and Locked the
            // specific trigger's result replaces it.
            bool vReturnValue = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (sInternalPropertyName == nameof(Structure))
            {
                vReturnValue = TriggerStructure(value, ref errorMessage);
            }

            if (sInternalPropertyName == nameof(Locked))
            {
                vReturnValue = TriggerLocked(value, ref errorMessage);
            }
            return vReturnValue;
        }

        #endregion
        

        /// <summary>
        /// Gives dynamic shared properties a translated display name: the part after the last '#'
        /// is replaced with a resource string chosen by the suffix found in the name. The checks
        /// run in order, so '#Value On' has to stay before '#Value', which would also match it;
        /// e.g. 'Home#Lamp#Value On' gets NL.ValueOn, not NL.Value.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Null or empty input leaves spinf untouched.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            // Looked up first so that the translated name can also be written onto the property
            // itself; it is null for a name with no matching property.
            SharedProperty prop = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            if (spName.Contains("#State"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.State");

            }
            else if (spName.Contains("#Switch"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.Switch");
            }
            else if (spName.Contains("#Value On"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.ValueOn");
            }
            else if (spName.Contains("#ColorShow"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.ColorShow");
            }
            else if (spName.Contains("#Status Input"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.StatusInput");
            }
            else if (spName.Contains("#Value"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.Value");
            }
            else if (spName.Contains("#Stop"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.Stop");
            }
            else if (spName.Contains("#Up Down"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.UpDown");
            }
            else if (spName.Contains("#Base Nominal Temperature"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.BaseNominalTemperature");
            }
            else if (spName.Contains("#Comfort Value Off"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.ComfortValueOff");
            }
            else if (spName.Contains("#Comfort Value On"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.ComfortValueOn");
            }
            else if (spName.Contains("#Current Temperature"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.CurrentTemperature");
            }
            else if (spName.Contains("#Night Off"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.NightOff");
            }
            else if (spName.Contains("#Night On"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.NightOn");
            }
            else if (spName.Contains("#Nominal Temperature"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.NominalTemperature");
            }
            else if (spName.Contains("#Standby Value Off"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.StandByValueOff");
            }
            else if (spName.Contains("#Standby Value On"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.StandByValueOn");
            }
            else if (spName.Contains("#SwitState"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.SwitState");
            }
            else if (spName.Contains("#Display Value"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "NL.DisplayValue");
            }
            else if (spName.Contains("#Text State"))
            {
                // Text-control states reuse the NL.State resource.
                spinf.DisplayName = TranslateDynSPName(spName, "NL.State");
            }

            // A name matching none of the suffixes leaves spinf.DisplayName as the caller passed
            // it, and the property is renamed only when a non-empty name results.
            if (prop != null && string.IsNullOrEmpty(spinf.DisplayName) == false)
            {
                prop.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything before the last '#' and appends '#' and the translated text:
        /// 'Home#Kitchen#Lamp#Switch' with key NL.Switch becomes 'Home#Kitchen#Lamp#' followed by
        /// that resource's text. A name without '#' makes LastIndexOf return -1 and Substring
        /// throw, and then the untranslated name is returned.
        /// </summary>
        private string TranslateDynSPName(string SPName,string ResKey)
        {
            string TranslatedName = string.Empty;
            try
            {
                int startindex = SPName.LastIndexOf("#");
                TranslatedName = SPName.Substring(0,(startindex));
                TranslatedName = TranslatedName + "#" + PDRes.GetString(ResKey);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                TranslatedName = SPName;
            }

            return TranslatedName;
        }
            /// <summary>
            /// Applies a new structure and rebuilds the channels of the nested list
            /// </summary>
            /// <param name="value"></param>
            /// <param name="ErrorMessage"></param>
            /// <returns></returns>
        private bool TriggerStructure(object value, ref string ErrorMessage)
        {
            // Starts false so that an exception below returns false; a value that is not a
            // NestedListDefinitionList skips the rebuild yet still reaches success = true.
            bool success = false;

            try
            {
                NestedListDefinitionList vTriggerStructure = value as NestedListDefinitionList;

                if (vTriggerStructure != null)
                {
                    // The new structure is stored before any channel names are built, because
                    // GetChannelName searches Structure for each node's ancestors.
                    Structure = vTriggerStructure;
                    // Channels are built afresh from every control node, in list order; the
                    // current ChannelList is passed to the trimmer below together with this new
                    // list.
                    NestedListChannelList vNewChannelList = new NestedListChannelList();

                    for (int index = 0; index < vTriggerStructure.Count; index++)
                    {
                        if (vTriggerStructure[index] is NestedListControlNode)          // First we need all control nodes to make channels
                        {
                            // Seeds sTmp with the node's own name; GetChannelName then prefixes
                            // each ancestor, e.g. 'Lamp' under 'Kitchen' under root 'Home' becomes
                            // 'Home#Kitchen#Lamp', which CreateChannels receives as the display
                            // name.
                            sTmp = vTriggerStructure[index].DisplayName;

                            string ParentName = GetChannelName(Structure,vTriggerStructure[index]);
                            string Displayname = ParentName;

                            ((NestedListControlNode)vTriggerStructure[index]).CreateChannels(vNewChannelList, Displayname);
                        }

                        // The root node's User becomes AdditionalComponentInfo, as in AfterLoad.
                        if (vTriggerStructure[index] is NestedListRootNode)          // extract the user
                        {
                            AdditionalComponentInfo = ((NestedListRootNode)vTriggerStructure[index]).User;
                        }
                    }

                    // Hands the newly built channels, the current ChannelList and the shared
                    // property collection to the trimmer together with the ID getter and
                    // SPHandler_ChannelReceived, the same handler InitDynamicProperties registers.
                    NestedListSharedPropertyCandidateTrimmer.Trim(GetID, SPHandler_ChannelReceived, null, this.SharedProperties, vNewChannelList, this.ChannelList, ComponentCommunicationFacade.Singleton);

                    // Writes the ChannelList property back through SetValue after the trimmer has
                    // been given it.
                    SetValue(nameof(ChannelList), ChannelList);
                }
                    success = true;
            }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
            }
            return success;
        }

        /// <summary>
        /// Hard cast: a value that is not a boxed bool throws, and the exception message is passed
        /// back through errMsg with false.
        /// </summary>
        private bool TriggerLocked(object value, ref String errMsg)
        {
            bool vSuccess = true;

            try
            {
                this.Locked = (bool)value;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                vSuccess = false;
                SimpleTrace.DebugError(ex.ToString());
            }
            return vSuccess;
        }

        /// <summary>
        /// Walks upward by ParentId, prepending each ancestor's DisplayName and '#' to sTmp; the
        /// recursive call's return value is not used because the result builds up in sTmp. The walk
        /// ends at a node whose ParentId matches no Id, as with the root's -1.
        /// </summary>
        private string GetChannelName(NestedListDefinitionList NestedList,INestedListNode ControlNode)
        {
            INestedListNode ParentNode = NestedList.Find((x) => x.Id == ControlNode.ParentId);
            if (ParentNode != null)
            {
                sTmp = ParentNode.DisplayName + "#" + sTmp;
                GetChannelName(NestedList, ParentNode);
            }

            return sTmp;
        }

            #region SPHandler

            /// <summary>
            /// Receives values for every dynamic channel property. The channel list is searched by
            /// SPID and a null value changes nothing; the loop does not stop at the first match, so
            /// every channel with that SPID updates the cache.
            /// </summary>
            private void SPHandler_ChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
            {
                try
                {
                    lock (_Lock)
                    {

                        foreach (var oneChannel in ChannelList.Values)  // all channels of current object                    
                        {
                            if (oneChannel.GetSPID() == sharedProperty.SPID && value != null)
                            {
                                SetLatestChannelValue(oneChannel, value);
                                // SetLatestChannelValue has already flushed its change, so this
                                // call normally finds the dictionary empty and sends nothing.
                                SendDataToView(null);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }

            /// <summary>
            /// Merges one received value into the node's cached packet by control type and the
            /// channel's shared-property type, then queues the result and flushes it to the view.
            /// Expects the node's cache entry to exist with the class GetChannelPacket chose;
            /// otherwise the lookup or the cast throws, and SPHandler_ChannelReceived logs it.
            /// </summary>
            private void SetLatestChannelValue(NestedListChannel Channel,  object value)
            {
                if (Channel.ControlType == NestedListControlType.SWITCHBUTTON_CONTROL)
                {
                    // State feedback sets ButtonState and marks ButtonStateReceived true; an echo
                    // of the switch value sets ButtonSwitch and marks it false, so
                    // ButtonStateReceived records which of the two arrived last.
                    if (Channel.ControlSpType == SharedPropertyType.SP_CTRL_BOOL_STATE)
                    {
                        if (value != null)                                                                          // valid value
                        {
                            ((NestedListSwitchButtonPacket)_LatestValuesDict[Channel.NestedListID]).ButtonState = Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value); // aktueller Zustand, Status
                            ((NestedListSwitchButtonPacket)_LatestValuesDict[Channel.NestedListID]).ButtonStateReceived = true;                     // Zustand wurde von Aussen angefordert
                        }

                    }
                    else if (Channel.ControlSpType == SharedPropertyType.SP_CTRL_BOOL_SWITCH)
                    {
                        if (value != null)                                                                          // valid value
                        {
                            ((NestedListSwitchButtonPacket)_LatestValuesDict[Channel.NestedListID]).ButtonSwitch = Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value); // aktueller Sollwert / Aktuator
                            ((NestedListSwitchButtonPacket)_LatestValuesDict[Channel.NestedListID]).ButtonStateReceived = false;                    // Zustand wurde von Aussen angefordert
                        }
                    }
                    // A new packet copies the three cached fields, so the queued change is a
                    // snapshot that later updates of the cache do not alter; it is queued even
                    // when the shared-property type matched neither branch.
                    _ChangedValuesDict.Add(Channel.NestedListID, new NestedListSwitchButtonPacket()
                    {
                        ButtonState = ((NestedListSwitchButtonPacket)_LatestValuesDict[Channel.NestedListID]).ButtonState,                      // aktualisierten Wert hinzufügen
                        ButtonStateReceived = ((NestedListSwitchButtonPacket)_LatestValuesDict[Channel.NestedListID]).ButtonStateReceived,      // Zustand wurde von Aussen angefordert
                        ButtonSwitch = ((NestedListSwitchButtonPacket)_LatestValuesDict[Channel.NestedListID]).ButtonSwitch,
                        NestedListId = Channel.NestedListID
                    });
                }
                else if (Channel.ControlType == NestedListControlType.DIMMERCONTROLLER_CONTROL)
                {
                    // The measured value goes to StatusInput and sets StatusInputReceived; an echo
                    // of the VALUEON setpoint goes to Value and clears the flag, so the flag tells
                    // which field changed last.
                    if (Channel.ControlSpType == SharedPropertyType.DIMMERCONTROLLER_SP_VALUE)                  // check which shared property was changed
                    {
                        if (value != null)                                                                      // valid value
                        {
                            ((NestedListDimmerControllerPacket)_LatestValuesDict[Channel.NestedListID]).StatusInput = Convert.ToDouble(Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value));      // aktueller Wert, Status
                            ((NestedListDimmerControllerPacket)_LatestValuesDict[Channel.NestedListID]).StatusInputReceived = true;
                        }
                    }
                    else if (Channel.ControlSpType == SharedPropertyType.DIMMERCONTROLLER_SP_VALUEON)          // extra value needed (e.g. for heating )
                    {
                        if (value != null)                                                                      // valid value
                        {
                            ((NestedListDimmerControllerPacket)_LatestValuesDict[Channel.NestedListID]).Value = Convert.ToDouble(Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value));  // configured value, capability
                            ((NestedListDimmerControllerPacket)_LatestValuesDict[Channel.NestedListID]).StatusInputReceived = false; 
                        }
                    }
                    // Queued as a fresh snapshot, like the switch button, whichever branch ran.
                    _ChangedValuesDict.Add(Channel.NestedListID, new NestedListDimmerControllerPacket()
                    {
                        StatusInput = ((NestedListDimmerControllerPacket)_LatestValuesDict[Channel.NestedListID]).StatusInput,                      // aktualisierten Wert hinzufügen                                                           
                        Value = ((NestedListDimmerControllerPacket)_LatestValuesDict[Channel.NestedListID]).Value,                                    // aktualisierten Wert hinzufügen
                        NestedListId = Channel.NestedListID,
                        StatusInputReceived = ((NestedListDimmerControllerPacket)_LatestValuesDict[Channel.NestedListID]).StatusInputReceived,
                    });
                }
                else if (Channel.ControlType == NestedListControlType.JALOUSIE_CONTROL)
                {
                    //Nothing to do
                }
                else if (Channel.ControlType == NestedListControlType.CTRLTEXT_CONTROL)
                { 
                    // With ShowTextFromList, an integer display value serves as an index into the
                    // node's IndexedTextList: '2' with an entry of Index 2 and Text 'Open' shows
                    // 'Open'. A non-integer value or an index without an entry is shown as
                    // received.
                    if (Channel.ControlSpType == SharedPropertyType.SWITCHTEXT_CONTROL_SP_DISPLAYVALUE && value != null)         // check which shared property was changed
                    {
                        string vDisplayValue = Convert.ToString(value);
                        NestedListControlNode vNode = GetNestedListNode(Channel.NestedListID) as NestedListControlNode;
                        if (vNode.ShowTextFromList)                                                       // first we have to check if value should be from list
                        {
                            int vValueKey;
                            if (int.TryParse(vDisplayValue, out vValueKey))
                            {
                                var vDisplayEntry = vNode.IndexedTextList.FirstOrDefault(x => x.Index == vValueKey);
                                if (vDisplayEntry != null)
                                {
                                    vDisplayValue = vDisplayEntry.Text;
                                }
                            }
                        }
                        ((NestedListSwitchTextControlPacket)_LatestValuesDict[Channel.NestedListID]).DisplayValue = vDisplayValue;            // aktueller Wert, Status
                    }
                    // A value ConvertToBoolean cannot convert leaves the cached State as it was;
                    // true maps to ON and false to OFF.
                    if (Channel.ControlSpType == SharedPropertyType.SWITCHTEXT_CONTROL_SP_STATE)            // check which shared property was changed
                    {
                        var vReceivedValue = Conversion.SydefenValueConverter.ConvertToBoolean(value);
                        if (vReceivedValue.HasValue)
                        {
                            ((NestedListSwitchTextControlPacket)_LatestValuesDict[Channel.NestedListID]).State = vReceivedValue.Value == true ? SwitchTextState.ON : SwitchTextState.OFF;            // aktueller Wert, Status
                        }
                    }
                    // The snapshot is queued for either shared-property type, even if neither
                    // field changed.
                    _ChangedValuesDict.Add(Channel.NestedListID, new NestedListSwitchTextControlPacket()
                    {
                        DisplayValue = ((NestedListSwitchTextControlPacket)_LatestValuesDict[Channel.NestedListID]).DisplayValue,               
                        NestedListId = Channel.NestedListID,
                        State = ((NestedListSwitchTextControlPacket)_LatestValuesDict[Channel.NestedListID]).State                   
                    });
                }
                else if (Channel.ControlType == NestedListControlType.COLORSHOW_CONTROL)
                {
                    // Only ColorShowToEditorData values are handled; any other value type queues
                    // nothing for this channel. The value is not null here, because
                    // SPHandler_ChannelReceived passes only non-null values.
                    if (value.GetType() == typeof(ColorShowToEditorData))                                       // check type of received value
                    {
                            // Data marked as sent by the color show component refreshes the shared
                            // cache and rebuilds the node's cached packet from it; data marked
                            // with another sender leaves both as they were.
                            if (((ColorShowToEditorData)value).Sender == ColorShowDataSender.ColorShowComp)     // TCDP comes from Color Show Component -> store values, and send them to Online View
                            {
                                ColorShowDataCache = (ColorShowToEditorData)value;                              // store in matching channel for current online view
                                NestedListColorShowControlDataPacket vColorShowControlDataPacket = (NestedListColorShowControlDataPacket)_LatestValuesDict[Channel.NestedListID];
                                PrepareColorShowControlDataPacket(vColorShowControlDataPacket);
                            }
                        // The cached packet object itself is queued, not a snapshot, whether or
                        // not it was just rebuilt.
                        _ChangedValuesDict.Add(Channel.NestedListID, (NestedListColorShowControlDataPacket)_LatestValuesDict[Channel.NestedListID]);
                    }
                }
                else if (Channel.ControlType == NestedListControlType.RTR_PROFIL_CONTROL)
                {
                    // A value that yields no number leaves the cache as it was but still queues
                    // the snapshot below; the switch value goes through Convert.ToInt32 and is
                    // cast to HeatingClimateState.
                    object vDigitValue = Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value);
                    if (vDigitValue != null)                                            // check valid value
                    {
                        if (Channel.ControlSpType == SharedPropertyType.SP_CTRL_TEMP_NOMINAL)
                        {
                            ((NestedListRTRProfilControlPacket)_LatestValuesDict[Channel.NestedListID]).NominalTemperature = Convert.ToSingle(Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value)); 
                        }
                        if (Channel.ControlSpType == SharedPropertyType.SP_CTRL_TEMP_CURRENT)
                        {
                            ((NestedListRTRProfilControlPacket)_LatestValuesDict[Channel.NestedListID]).CurrentTemperature = Convert.ToSingle(Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value));  
                        }
                        if (Channel.ControlSpType == SharedPropertyType.SP_CTRL_TEMP_BNOMINAL)
                        {
                            ((NestedListRTRProfilControlPacket)_LatestValuesDict[Channel.NestedListID]).BaseNominalTemperature = Convert.ToSingle(Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value));
                        }
                        if (Channel.ControlSpType == SharedPropertyType.SP_CTRL_RTPROFIL_SWITCH)
                        {
                            ((NestedListRTRProfilControlPacket)_LatestValuesDict[Channel.NestedListID]).SwitchState = (HeatingClimateState)Convert.ToInt32(Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value));
                        }
                    }
                    // Queued as a fresh snapshot of all four cached fields.
                    _ChangedValuesDict.Add(Channel.NestedListID, new NestedListRTRProfilControlPacket()
                    {
                        BaseNominalTemperature = ((NestedListRTRProfilControlPacket)_LatestValuesDict[Channel.NestedListID]).BaseNominalTemperature,
                        CurrentTemperature = ((NestedListRTRProfilControlPacket)_LatestValuesDict[Channel.NestedListID]).CurrentTemperature,
                        NestedListId = Channel.NestedListID,
                        NominalTemperature = ((NestedListRTRProfilControlPacket)_LatestValuesDict[Channel.NestedListID]).NominalTemperature,
                        SwitchState = ((NestedListRTRProfilControlPacket)_LatestValuesDict[Channel.NestedListID]).SwitchState                    
                    });
                }
                else if (Channel.ControlType == NestedListControlType.SIMPLECALENDAR_CONTROL)
                {
                    // Only the appointment channel updates the cache: the raw editor data is kept
                    // for SendDataToCalendarComponent, and Data is rebuilt from it, reduced to the
                    // active appointment read before the update. A value that is not
                    // CalendarToEditorData becomes null through 'as', and PrepareDataPacket then
                    // gives empty output and appointment lists.
                    if (Channel.ControlSpType == SharedPropertyType.SP_CTRL_CALENDAR_APPOINTMENT)
                    {
                        CalendarAppointment vOldAppointment = ((NestedListSimpleCalendarPacket)_LatestValuesDict[Channel.NestedListID]).SimpleCalendarAppointment;
                        ((NestedListSimpleCalendarPacket)_LatestValuesDict[Channel.NestedListID]).LastReceivedCalendarToEditorData = value as CalendarToEditorData; // store for later use, to convert from view to SP
                        ((NestedListSimpleCalendarPacket)_LatestValuesDict[Channel.NestedListID]).Data = PrepareDataPacket(value as CalendarToEditorData, vOldAppointment);        // get last active appointment
                    }
                    // The cached packet itself is queued for any channel of a calendar node.
                    _ChangedValuesDict.Add(Channel.NestedListID, (NestedListSimpleCalendarPacket)_LatestValuesDict[Channel.NestedListID]);
                }
                // Sends and clears the queued change; for jalousie nodes nothing was queued, so
                // nothing is sent.
                SendDataToView(null);

            }

            /// <summary>
            /// Builds the calendar editor packet for the view: every calendar output is converted,
            /// but of the appointments only those whose identifier equals the active appointment's
            /// identifier are included. With no active appointment or no editor data the
            /// appointment list is empty; editor data with five appointments and active appointment
            /// A gives a packet holding only A.
            /// </summary>
            private CalendarEditorTCDP PrepareDataPacket(CalendarToEditorData calendarData, CalendarAppointment Appointment)
            {
                CalendarEditorTCDP newCE = new CalendarEditorTCDP();
                newCE.Data.CalendarOutputs = new List<CalendarOutputPacket>();
                if (calendarData != null && calendarData.Outputs != null)
                {
                    foreach (var oneOutput in calendarData.Outputs.Values)
                    {
                        CalendarOutputPacket cop = CalendarOutputConverter.GetCalendarOutputPacket(oneOutput);
                        newCE.Data.CalendarOutputs.Add(cop);
                    }
                }
                newCE.Data.Appointments = new List<CalendarAppointmentPacket>();
                if (calendarData != null && calendarData.Appointments != null && Appointment != null)
                {
                    foreach (var oneAppointment in calendarData.Appointments.Values)
                    {
                        if (((string)(object)oneAppointment.GetIdentifier()).Equals((string)(object)Appointment.GetIdentifier())) // only matching appointment to be included
                        {
                            CalendarAppointmentPacket cap = CalendarAppointmentConverter.GetCalendarAppointmentPacket(oneAppointment);
                            newCE.Data.Appointments.Add(cap);
                        }
                    }
                }
                return newCE;
            }

            /// <summary>
            /// Rebuilds the packet's color data from ColorShowDataCache: ColorShowData is replaced
            /// with a fresh object every time, the sequence is copied entry by entry only when it
            /// has at least one entry, and loop, activity, current index and period are copied only
            /// when ColorShowData exists. ColorMode and the current color are copied in every case.
            /// </summary>
            private void PrepareColorShowControlDataPacket(NestedListColorShowControlDataPacket ColorShowControlDataPacket)
            {
                // copy full ColorShow Data
                ColorShowControlDataPacket.Data.ColorShowData = new ColorShowDataPacket();
                if (ColorShowDataCache.ColorShowData != null &&
                    ColorShowDataCache.ColorShowData.ColorSequence != null &&
                    ColorShowDataCache.ColorShowData.ColorSequence.GetLength(0) > 0)
                {
                    ColorShowControlDataPacket.Data.ColorShowData.ColorSequence = new ColorEntryDataPacket[ColorShowDataCache.ColorShowData.ColorSequence.GetLength(0)];
                    for (int i = 0; i < ColorShowDataCache.ColorShowData.ColorSequence.GetLength(0); i++)
                    {
                            ColorShowControlDataPacket.Data.ColorShowData.ColorSequence[i] = ColorEntryToColorEntryDataPacket(ColorShowDataCache.ColorShowData.ColorSequence[i]);
                    }
                }

                ColorShowControlDataPacket.Data.ColorMode = ColorShowDataCache.ColorMode;
                // A null current color stays null through ColorEntryToColorEntryDataPacket.
                ColorShowControlDataPacket.Data.CurrentShownColor = ColorEntryToColorEntryDataPacket(ColorShowDataCache.CurrentShownColor);

                if (ColorShowDataCache.ColorShowData != null)
                {
                    ColorShowControlDataPacket.Data.ColorShowData.Loop = ColorShowDataCache.ColorShowData.SequenceLoop;
                    ColorShowControlDataPacket.Data.ColorShowData.SequenceActive = ColorShowDataCache.ColorShowData.SequenceActive;
                    ColorShowControlDataPacket.Data.ColorShowData.CurrentColorIndex = ColorShowDataCache.ColorShowData._CurrentColorIndex;
                    ColorShowControlDataPacket.Data.ColorShowData.SequenceColorPeriod = ColorShowDataCache.ColorShowData.SequenceColorPeriod;
                }
            }

            /// <summary>
            /// Copies the base colors, the luminosity and the ResultingRgb values into a transport
            /// packet; a null entry gives null.
            /// </summary>
            private ColorEntryDataPacket ColorEntryToColorEntryDataPacket(ColorEntry ce)
            {
                if (ce != null)
                {
                    ColorEntryDataPacket cedp = new ColorEntryDataPacket();
                    cedp.BaseBlue = ce.BaseBlue;
                    cedp.BaseRed = ce.BaseRed;
                    cedp.BaseGreen = ce.BaseGreen;
                    cedp.Luminosity = ce.Luminosity;
                    cedp.ResultingRed = ce.ResultingRgbRed;
                    cedp.ResultingGreen = ce.ResultingRgbGreen;
                    cedp.ResultingBlue = ce.ResultingRgbBlue;
                    return cedp;
                }
                return null;
            }


            /// <summary>
            /// Flushes pending changes: a TCDP goes to the view only when at least one change is
            /// queued, and the queue is cleared in either case.
            /// </summary>
            public void SendDataToView(SydefenDataPacket tcdp)
            {
                var LatestValueList = GetChangedValueList();   // add the latest values of all channels
                if (((NestedListTCDP)LatestValueList).NLPList.Count > 0)           // send only if there are values in the TCDP
                {
                    ((ILayerCommunication)LayerCommunicationFacade.Singleton).SendDataToView(LatestValueList);       // Senden zu RemoteView, sind NUR die geänderten Werte
                }
                // Clearing after every call is what lets the Handle methods and
                // SetLatestChannelValue Add the same NestedListID again on the next change.
                _ChangedValuesDict.Clear();
            }

            #region ViewModel Data received
            /// <summary>
            /// Applies input from the online view under _Lock. While IsLocked is set the whole
            /// packet is dropped; otherwise calendar packets are patched from the cache first, then
            /// each packet is dispatched to its node's receivable channels and, if it has the same
            /// class as the cached packet, replaces it. An exception, such as a NestedListId
            /// missing from the cache, is logged and ends the handling of the remaining packets.
            /// </summary>
            public override void DataReceivedFromViewModel(SydefenDataPacket value)
            {
            lock (_Lock)
            {
                    try
                    {
                        if (IsLocked)
                        {
                            return;     // Eingaben im Dashboard ignorieren, es ist gesperrt
                        }

                        if (value is NestedListTCDP)                                                                                          // nested list data received
                        {
                            // Runs before dispatch because SendDataToCalendarComponent reads
                            // LastReceivedCalendarToEditorData and SimpleCalendarAppointment from
                            // the incoming packet, and those are set on the cached packet.
                            PatchSimpleCalendarPackets(((NestedListTCDP)value).NLPList);    // Notwendige Updates der Comfort Packets durchführen (EditorData vom letzen Empfang hinzufügen)
                            // mehrere Channels für ein NestedList Node: bspw. bei Heiztemperaturen setzen, müssen mehrere Werte gleichzeitig aktualisiert werden
                            foreach (var vPack in ((NestedListTCDP)value).NLPList)
                            {
                                List<NestedListChannel> Channels = GetChannelFromNestedListId(vPack.NestedListId);
                                HandlePacketRecievedFromViewModel(Channels, vPack);
                                // The cache is replaced only after dispatch, so
                                // HandleRTRControlPacket still sees the previous SwitchState when
                                // it compares old and new. A packet of another class, such as a
                                // color show command, is dispatched but leaves the cached packet
                                // in place.
                                if (_LatestValuesDict[vPack.NestedListId].GetType() == vPack.GetType())         // type is the same? override last cached packet
                                {
                                    _LatestValuesDict[vPack.NestedListId] = vPack;
                                }
                            }
                            // Sends whatever is still queued; the Handle methods normally flush
                            // their own changes already.
                            SendDataToView(null);   // callback from component, send changed values to view
                        }
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Error(ex.ToString());
                    }
            }
            }

            /// <summary>
            /// Replaces each calendar packet in the incoming list with the result of CopyFrom
            /// against the cached packet of the same node; other packet classes stay in place. An
            /// exception, such as a missing cache entry, is logged and leaves the rest of the list
            /// unpatched.
            /// </summary>
            private void PatchSimpleCalendarPackets(List<NestedListPacket> NLPList)
            {
                try
                {
                    for (int i = 0; i < NLPList.Count; i++)
                    {
                        if (NLPList[i] is NestedListSimpleCalendarPacket)
                        {
                            NestedListSimpleCalendarPacket vCalPck = (NestedListSimpleCalendarPacket)NLPList[i];        // hardcasting...
                            NLPList[i] = (NestedListPacket)vCalPck.CopyFrom(_LatestValuesDict[vCalPck.NestedListId] as NestedListSimpleCalendarPacket); // Den letzten empfangenen Packet kopieren, damit wird der letzte EditorData ebenfalls geschickt
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }

            /// <summary>
            /// Dispatches by packet class with independent checks, so a packet that is an instance
            /// of several listed classes goes to each matching handler; a class not listed gets
            /// only the cache update in the caller.
            /// </summary>
            private void HandlePacketRecievedFromViewModel(List<NestedListChannel> Channels, NestedListPacket packet)
            {
                if (packet is NestedListColorShowControlCommand)
                {
                    // Change colors in Color Show Component
                    HandleColorShowControlCommandPacket(Channels,(NestedListColorShowControlCommand) packet);
                }
                // Buttons (new state or setpoint, both to components )
                if (packet is NestedListSwitchButtonPacket)
                {
                    // Prepare and send trigger to comp
                    HandleSwitchButtonPacket(Channels,(NestedListSwitchButtonPacket)packet);
                }
                // Dimmercontroller (new setpoint only to components )
                if (packet is NestedListDimmerControllerPacket)
                {
                    // Prepare and send trigger to comp
                    HandleDimmerControllerPacket(Channels,(NestedListDimmerControllerPacket)packet);
                }
                // Jalousie
                if (packet is NestedListJalousieControlPacket)
                {
                    HandleJalousieControlPacket(Channels,(NestedListJalousieControlPacket)packet);
                }
                // RTR Profil
                if (packet is NestedListRTRProfilControlPacket)
                {
                    HandleRTRControlPacket(Channels, (NestedListRTRProfilControlPacket)packet);
                }
                if (packet is NestedListActionControlPacket)
                {
                    HandleActionControlPacket(Channels, (NestedListActionControlPacket)packet);
                }
                // Simple Calendar
                if (packet is NestedListSimpleCalendarPacket)
                {
                    HandleSimpleCalendarPacket(Channels, (NestedListSimpleCalendarPacket)packet);
                }
            }

            /// <summary>
            /// Finds the structure node with the given Id, or null if there is none; an error in
            /// the search is logged and also gives null.
            /// </summary>
            private INestedListNode GetNestedListNode(int NestedListId)
            {
                INestedListNode vReturnNode = null;
                try
                {
                    vReturnNode = Structure.Find(s => s.Id == NestedListId);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }

                return vReturnNode;
            }

            /// <summary>
            /// For value-action nodes the packet only triggers the action: the value sent is the
            /// node's configured DataPointValue1, nothing taken from the packet. Only
            /// SP_CTRL_VALUE_ACTION channels of a VALUE_ACTION node send, and nothing is queued for
            /// the view.
            /// </summary>
            private void HandleActionControlPacket(List<NestedListChannel> Channels, NestedListActionControlPacket packet)
            {
                foreach (var channel in Channels)                                                       // Find matching channel
                {
                    if (channel.ControlSpType == SharedPropertyType.SP_CTRL_VALUE_ACTION)               //Action hier (Alle anderen sind keine Actions)
                    {
                        NestedListControlNode vControlNode = GetNestedListNode(packet.NestedListId) as NestedListControlNode;
                        if (vControlNode != null && vControlNode.ControlType == NestedListControlType.VALUE_ACTION)    // prüft, ob in der Liste eine ControlNode steht, und ob es sich dabei um einen Control->Datapoint-ValueAction handelt
                        {
                            var vActionSp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                            vActionSp.SendValue(vControlNode.DataPointValue1.DataPointValue);
                        }
                    }
                }

            }

            /// <summary>
            /// Applies the appointment chosen in the view to the calendar editor data and sends the
            /// resulting CalendarToEditorData on the appointment channel, only for a
            /// SIMPLECALENDAR_CONTROL node; nothing is queued for the view here.
            /// </summary>
            private void HandleSimpleCalendarPacket(List<NestedListChannel> Channels, NestedListSimpleCalendarPacket packet)
            {
                foreach (var channel in Channels)                                                       // Find matching channel
                {
                    if (channel.ControlSpType == SharedPropertyType.SP_CTRL_CALENDAR_APPOINTMENT)
                    {
                        NestedListControlNode vControlNode = GetNestedListNode(packet.NestedListId) as NestedListControlNode;
                        if (vControlNode != null && vControlNode.ControlType == NestedListControlType.SIMPLECALENDAR_CONTROL)    // prüft, ob in der Liste eine ControlNode steht, und ob es sich dabei um einen SimpleCalendar handelt
                        {
                            var vAppointment = SendDataToCalendarComponent(packet.Data, packet);
                            var vAppointmentSp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                            vAppointmentSp.SendValue(vAppointment);
                        }
                    }
                }

            }

            /// <summary>
            /// Edits packet.LastReceivedCalendarToEditorData in place so that the view's new active
            /// appointment takes the place of the old one, then saves or deletes the active
            /// appointment under NlAppointment-&lt;id&gt; and returns the edited editor data. E.g.
            /// a view packet with appointment B while A is active removes A, adds B and stores B.
            /// Any exception is logged and null is returned.
            /// </summary>
            private CalendarToEditorData SendDataToCalendarComponent(CalendarEditorTCDP value, NestedListSimpleCalendarPacket packet)
            {
                try
                {
                    if (value.Data.Appointments != null && value.Data.Appointments.Count > 0)                                     // eine Aktive appointment wurde im view gesetzt
                    {
                        // Only the first appointment from the view is taken; any further ones are
                        // ignored.
                        CalendarAppointment newAppointment = CalendarAppointmentConverter.GetCalendarAppointment(value.Data.Appointments[0]);
                        if (packet.LastReceivedCalendarToEditorData.Appointments != null)                                               // Es muss immer ein letzter empfangener SP in der nestedlist vorhanden sein
                        {
                            // The old active appointment is removed only if it is still in the
                            // list; the new one is added either way and becomes the active
                            // appointment.
                            if (packet.SimpleCalendarAppointment != null && packet.LastReceivedCalendarToEditorData.Appointments.Contains(packet.SimpleCalendarAppointment))// Alter Appointment bereits gesetzt => muss ersetzt werden
                            {
                                packet.LastReceivedCalendarToEditorData.Appointments.RemoveCandidate(packet.SimpleCalendarAppointment);
                            }
                            packet.LastReceivedCalendarToEditorData.Appointments.AddCandidate(newAppointment);      // Neuen Appointment aus View hinzufügen, 
                            packet.SimpleCalendarAppointment = newAppointment;                                      // neuer aktiver Appointment => anstelle des alten Appointments
                        }
                        else                                                                                            // Datenkonsistenzfehler: View ist einen Messageloop voraus; Necessary appointment list is missing => Skip receive ?
                        {
                            // Without an appointment list a new list holding only the new
                            // appointment is created; in this branch SimpleCalendarAppointment
                            // keeps its previous value, and that value decides the store or delete
                            // below.
                            packet.LastReceivedCalendarToEditorData.Appointments = new CalendarAppointmentList();
                            packet.LastReceivedCalendarToEditorData.Appointments.AddCandidate(newAppointment);      // Neuen Appointment aus View hinzufügen, 
                        }
                    }
                    else                                                                                                // es wurde kein cal appointment im view gesetzt  (cancel or last remove
                    {
                        // No appointment from the view clears the active appointment and removes
                        // it from the list if it is there.
                        if (packet.LastReceivedCalendarToEditorData.Appointments.Contains(packet.SimpleCalendarAppointment))// alte implizit nicht mehr gesetzt => löschen
                        {
                            packet.LastReceivedCalendarToEditorData.Appointments.RemoveCandidate(packet.SimpleCalendarAppointment);
                        }
                        packet.SimpleCalendarAppointment = null;                          // kein aktiver appointmenr
                    }
                    // The active appointment is saved under the same key
                    // CreateLatestValueDictionary reads at TurnOn, or the key is deleted when
                    // there is none; with no store connected both do nothing.
                    if (packet.SimpleCalendarAppointment != null)
                    {
                        ConfigValuesStore($"NlAppointment-{packet.NestedListId}", packet.SimpleCalendarAppointment);       // store in RT registry
                    }
                    else
                    {
                        ConfigValueDelete($"NlAppointment-{packet.NestedListId}", packet.SimpleCalendarAppointment);        // remove from RT registry
                    }
                    return packet.LastReceivedCalendarToEditorData;
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
                return null;
           }

            /// <summary>
            /// For each channel of the node, turns the view command into a ColorShowToEditorData
            /// trigger marked as coming from the OnlineView and sends it on that channel's
            /// property.
            /// </summary>
            private void HandleColorShowControlCommandPacket(List<NestedListChannel> Channels, NestedListColorShowControlCommand packet)
            {
                foreach (var channel in Channels)                                                       // Find matching channel
                {
                    ColorShowToEditorData TriggerData = new ColorShowToEditorData();                    // create new trigger message
                    TriggerData.Action = packet.Action;
                    // A ColorEntryDataPacket parameter becomes a ColorEntry built from its base
                    // red, green and blue values cast to byte; any other parameter is passed on
                    // unchanged.
                    if (packet.Parameter is ColorEntryDataPacket)                                       // convert ColorEntry in DataPacket into Definition, action only accepts color entries as param
                    {
                        ColorEntryDataPacket ced = packet.Parameter as ColorEntryDataPacket;
                        TriggerData.ActionParameter = new ColorEntry((byte)ced.BaseRed, (byte)ced.BaseGreen, (byte)ced.BaseBlue, false); // do not calculate HSV again, it has already been done in editor
                    }
                    else
                    {
                        TriggerData.ActionParameter = packet.Parameter;
                    }
                    TriggerData.Sender = ColorShowDataSender.OnlineView;                                // Filter in comp, show only colorrequests from online view
                    var sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                    sp.SendValue(TriggerData);          // Trigger change in comp, back will be a suitable answer with all needed data
                    // Queued and flushed per channel, so a node with several channels sends the
                    // command to the view once per channel.
                    _ChangedValuesDict.Add(channel.NestedListID, packet);
                    SendDataToView(null);
                }
            }

            /// <summary>
            /// For each receivable channel of an RTR node: the switch channel first sends the off
            /// and on temperatures for the change from the cached old state to the packet's new
            /// state, then the new state as an int; the base nominal channel sends
            /// BaseNominalTemperature. Every channel, whatever its type, queues and flushes the
            /// packet, so the view gets it once per channel.
            /// </summary>
            private void HandleRTRControlPacket(List<NestedListChannel> Channels, NestedListRTRProfilControlPacket packet)
            {
                for (int i = 0; i < Channels.Count; i++)                                                       // Find matching channels
                {
                    if (Channels[i].ControlSpType == SharedPropertyType.SP_CTRL_RTPROFIL_SWITCH)
                    {
                        NestedListControlNode vControlNode = GetNestedListNode(packet.NestedListId) as NestedListControlNode;
                        if (vControlNode != null && vControlNode.ControlType == NestedListControlType.RTR_PROFIL_CONTROL)// prüft, ob in der Liste eine ControlNode steht, und ob es sich dabei um einen RTP handelt
                        {
                            // The cached packet still holds the old state because
                            // DataReceivedFromViewModel replaces it only after dispatch.
                            NestedListRTRProfilControlPacket oldRTPPacket = _LatestValuesDict[packet.NestedListId] as NestedListRTRProfilControlPacket;
                            HandleRTRProfilControlSwitchChange(Channels, vControlNode, oldRTPPacket.SwitchState, packet.SwitchState);  // Wenn Schalter sich geändert hat, dann sende die anderen Temperaturvorgaben im Hintergrund
                        }
                        var vSwitchSp = SharedProperties.GetSharedPropertyByInternalName(Channels[i].Name);     // now update the SP for connected trigger
                        vSwitchSp.SendValue((int)packet.SwitchState);                                // send the switch state only to the component
                    }
                    if (Channels[i].ControlSpType == SharedPropertyType.SP_CTRL_TEMP_BNOMINAL)
                    {
                        var vBaseNominalTempSp = SharedProperties.GetSharedPropertyByInternalName(Channels[i].Name);     // now update the SP for connected trigger
                        vBaseNominalTempSp.SendValue(packet.BaseNominalTemperature);                                // send the base nominal temperature to the component
                    }
                    _ChangedValuesDict.Add(Channels[i].NestedListID, packet);                      // Set state in Stack for change
                    SendDataToView(null);
                }
            }

            /// <summary>
            /// Sends the value on the first channel in Channels with the given node id and
            /// shared-property type; with no such channel val[0] throws
            /// ArgumentOutOfRangeException, which reaches the caller. Channels holds only INOUT and
            /// INONLY channels, as gathered by GetChannelFromNestedListId.
            /// </summary>
            private void SendValue(List<NestedListChannel> Channels, int NestedListId, SharedPropertyType SpType ,object value)
            {
                var val = Channels.Where(s => s.NestedListID == NestedListId && s.ControlSpType == SpType).ToList();
                var vHeatingSP = SharedProperties.GetSharedPropertyByInternalName(val[0].Name);     // now update the SP for connected trigger
                vHeatingSP.SendValue(value);                                                        // send the value to the component
            }
                

            /// <summary>
            /// Sends the configured temperatures for a change of heating mode: the off value of the
            /// mode being left, only when the old state is another of COMFORT, NIGHT and STANDBY,
            /// followed by the on value of the mode being entered. E.g. COMFORT to NIGHT sends
            /// ComfortValueOff then NightValueOn, while NIGHT to NIGHT sends only NightValueOn; a
            /// new state outside these three sends nothing.
            /// </summary>
            private void HandleRTRProfilControlSwitchChange(List<NestedListChannel> Channels, NestedListControlNode node, HeatingClimateState CurrentState, HeatingClimateState NewState)
            {
                switch (NewState)
                {
                    case HeatingClimateState.COMFORT:
                        switch (CurrentState)
                        {
                            case HeatingClimateState.STANDBY:
                                SendValue(Channels, node.Id, SharedPropertyType.SP_CTRL_TEMP_STANDBYOFF, node.StandbyValueOff.DataPointValue);
                                break;
                            case HeatingClimateState.NIGHT:
                                SendValue(Channels, node.Id, SharedPropertyType.SP_CTRL_TEMP_NIGHTOFF, node.NightValueOff.DataPointValue);
                                break;
                        }
                        SendValue(Channels, node.Id, SharedPropertyType.SP_CTRL_TEMP_COMFORTON, node.ComfortValueOn.DataPointValue);
                        break;
                    case HeatingClimateState.NIGHT:
                        switch (CurrentState)
                        {
                            case HeatingClimateState.COMFORT:
                                SendValue(Channels, node.Id, SharedPropertyType.SP_CTRL_TEMP_COMFORTOFF, node.ComfortValueOff.DataPointValue);
                                break;
                            case HeatingClimateState.STANDBY:
                                SendValue(Channels, node.Id, SharedPropertyType.SP_CTRL_TEMP_STANDBYOFF, node.StandbyValueOff.DataPointValue);
                                break;
                        }
                        SendValue(Channels, node.Id, SharedPropertyType.SP_CTRL_TEMP_NIGHTON, node.NightValueOn.DataPointValue);
                        break;
                    case HeatingClimateState.STANDBY:
                        switch (CurrentState)
                        {
                            case HeatingClimateState.COMFORT:
                                SendValue(Channels, node.Id, SharedPropertyType.SP_CTRL_TEMP_COMFORTOFF, node.ComfortValueOff.DataPointValue);
                                break;
                            case HeatingClimateState.NIGHT:
                                SendValue(Channels, node.Id, SharedPropertyType.SP_CTRL_TEMP_NIGHTOFF, node.NightValueOff.DataPointValue);
                                break;
                        }
                        SendValue(Channels, node.Id, SharedPropertyType.SP_CTRL_TEMP_STANDBYON, node.StandbyValueOn.DataPointValue);
                        break;
                    default:
                        return;
                }

            }

            /// <summary>
            /// Sends ButtonSwitch on every receivable channel of the node, whatever its
            /// shared-property type, and queues and flushes the packet once per channel.
            /// </summary>
            private void HandleSwitchButtonPacket(List<NestedListChannel> Channels, NestedListSwitchButtonPacket SwitchButtonPacket)
            {
                foreach (var channel in Channels)                                                       // Find matching channel
                {
                    var sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                    sp.SendValue(SwitchButtonPacket.ButtonSwitch);                                        // Anfordern / Senden eines Sollwerts / Aktuator
                    _ChangedValuesDict.Add(channel.NestedListID, SwitchButtonPacket);      // in stack for convert and send to view
                    SendDataToView(null);
                }
            }

            /// <summary>
            /// Only the VALUEON channel receives the new Value; every receivable channel still
            /// queues and flushes the packet, so the view gets it once per channel.
            /// </summary>
            private void HandleDimmerControllerPacket(List<NestedListChannel> Channels, NestedListDimmerControllerPacket DimmerControllerPacket)
            {
                foreach (var channel in Channels)                                                                   // Find matching channel
                {
                    if (channel.ControlSpType == SharedPropertyType.DIMMERCONTROLLER_SP_VALUEON)
                    {
                        var sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                        sp.SendValue(DimmerControllerPacket.Value);
                    }
                        _ChangedValuesDict.Add(channel.NestedListID, DimmerControllerPacket);
                        SendDataToView(null);
                }
            }

            /// <summary>
            /// ShortHit chooses the output: a short hit sends Stop on the HIT channel, otherwise
            /// UpDown goes out on the DIRECTION channel. Every receivable channel queues and
            /// flushes the packet.
            /// </summary>
            private void HandleJalousieControlPacket(List<NestedListChannel> Channels, NestedListJalousieControlPacket JalousieControlPacket)
            {
                foreach (var channel in Channels)           // Find matching channel
                {
                    if (channel.ControlSpType == SharedPropertyType.JALOUSIE_SP_DIRECTION && !JalousieControlPacket.ShortHit)
                    {
                        var sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                        sp.SendValue(JalousieControlPacket.UpDown);
                    }
                
                    if (channel.ControlSpType == SharedPropertyType.JALOUSIE_SP_HIT && JalousieControlPacket.ShortHit)
                    {
                        var sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                        sp.SendValue(JalousieControlPacket.Stop);
                    }
                    _ChangedValuesDict.Add(channel.NestedListID, JalousieControlPacket);            // in stack for convert and send to view
                    SendDataToView(null);
                }
            }
            #endregion

            #region No ViewModel Data

            /// <summary>
            /// Collects the node's channels whose behaviour is INOUT or INONLY, in ChannelList
            /// order; other behaviours are left out, and an unknown id gives an empty list, for
            /// which the handlers do nothing.
            /// </summary>
            private List<NestedListChannel> GetChannelFromNestedListId(Int32 NestedListId)                                                         // Aufsuchen der Channel mit der gewünschten NestedListID (kann auch mehrere geben)
            {
                List<NestedListChannel> vChannels = new List<NestedListChannel>();

                foreach (var oneChannel in ChannelList.Values)
                {
                    if (oneChannel.NestedListID == NestedListId)
                    {
                        if (oneChannel.SPType == SharedPropertyBehaviour.INOUT || oneChannel.SPType == SharedPropertyBehaviour.INONLY)
                        {
                            vChannels.Add(oneChannel);
                        }
                    }
                }
                return vChannels;
            }
            #endregion
            #region new CMV IConfigDataStore

            /// <summary>
            /// Sets the manager used by ConfigValuesLoad, ConfigValuesStore and ConfigValueDelete
            /// until DisconnectFromRTConfigDataStore sets it back to null.
            /// </summary>
            public void ConnectToRTConfigDataStore(ConfigDbAccessManager CDbAM)
            {
                _RTConfigValues = CDbAM;
            }

            public void DisconnectFromRTConfigDataStore()
            {
                _RTConfigValues = null;
            }

            /// <summary>
            /// Values are read under this component's AutoIncrementID together with the given name.
            /// </summary>
            public object ConfigValuesLoad(string sName)
            {
                // Without a connected store nothing is stored (a calendar control then starts
                // without its active appointment instead of without its channel).
                return _RTConfigValues == null ? null : _RTConfigValues.GetValue(AutoIncrementID, sName);
            }

            /// <summary>
            /// Deletes the entry stored under this component's AutoIncrementID and the given name.
            /// </summary>
            public void ConfigValueDelete(string sName, object Value)
            {
                if (_RTConfigValues != null)
                {
                    _RTConfigValues.DeleteValue(AutoIncrementID, sName);
                }
            }

            /// <summary>
            /// Writes under the same AutoIncrementID and name that ConfigValuesLoad reads, e.g.
            /// NlAppointment-12 for node 12.
            /// </summary>
            public void ConfigValuesStore(string sName, object Value)
            {
                if (_RTConfigValues != null)
                {
                    _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
                }
            }

            #endregion

            /// <summary>
            /// Returns the connected manager, or null while none is connected.
            /// </summary>
            public ConfigDbAccessManager GetConfigManager()
            {
                return _RTConfigValues;
            }

            /// <summary>
            /// Builds a new list on each call, holding one name.
            /// </summary>
            public StringList GetPropertyNames()
            {
                StringList result = new StringList();
                result.Add("NestedListCalendarAppointment"); 
                return result;
            }


            #endregion
    }
}
