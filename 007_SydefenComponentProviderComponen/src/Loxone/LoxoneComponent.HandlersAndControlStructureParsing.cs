/*
 * Builds the lookup tables that translate Loxone structure-file ids into readable names and
 * configured controls, and handles the shared-property inputs that switch the driver, toggle
 * verbose output and refresh room images. FillChannelMap first maps each configured control's UUID
 * to its channel identifier, then walks global states, rooms, categories and the control tree,
 * filling a one-name-per-placeholder map, a many-names-per-id map and an id-to-control map.
 * AddControlAndSubcontrolIdsToMap recurses through subcontrols and uses
 * ReplaceByKnownStateNamePlaceholder to turn known control/state pairs into fixed shared-property
 * names. The handlers start connection setup or teardown on the thread pool and report problems
 * through PrintMessageToDebugSp.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Component.Communication.Facade;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Loxone;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Loxone;
using Sydefen.Definitions.Loxone.LoxoneMessageElements;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.ColorTools;

namespace Sydefen.ComponentProvider.Components.Loxone
{
	public partial class LoxoneComponent : SydefenComponent
	{

        /// <summary>
        /// Starts as true and holds the last boolean received by SPHandler_DriverOnOff, so only a
        /// change of value starts setup or teardown.
        /// </summary>
        private bool _DriverOn = true;
        
        object lockCommands = new object();

		#region Properties

        private DateTime LastStructureFileUpdate = DateTime.MinValue;

        private string LastStructureFileVersion = "";


        /// <summary>
        /// Maps a configured control's UUID to its channel identifier string. FillChannelMap
        /// rebuilds it from _Property_Controls before any control is walked, and the first entry
        /// for a UUID is kept.
        /// </summary>
        private Dictionary<string, string> _DeviceUuidToChannelIdMap = new Dictionary<string, string>();


        /// <summary>
        /// Maps a bare id to every name seen for it; a repeated id appends to its list instead of
        /// replacing it, so one id can carry several names.
        /// </summary>
        public Dictionary<string, List<string>> LoxonePureIdNameMappings = new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps a placeholder such as "&lt;id&gt;" or "&lt;controlUuid*stateId&gt;" to a single
        /// name; the first name added for a placeholder wins and later ones are ignored.
        /// </summary>
        public Dictionary<string, string> LoxoneIdNameMappings = new Dictionary<string, string>();

        public Dictionary<string, List<string>> LoxoneIdSpNameMap = new Dictionary<string, List<string>>();

        /// <summary>
        /// Maps a control UUID or state id to the configured LoxoneControl it belongs to. A state
        /// id maps to null when its control had no matching channel.
        /// </summary>
        private Dictionary<string, LoxoneControl> IdToControlMap = new Dictionary<string, LoxoneControl>();
        private Dictionary<string, Control> _AllControls = new Dictionary<string, Control>();
        #endregion

        #region HsvSetter


        /// <summary>
        /// Fills the control's cached HSV fields from its last RGB bytes. Hue is stored as
        /// converted, while saturation and value are scaled by 100, so a saturation of 0.5 is
        /// stored as 50.
        /// </summary>
        private void SetRgb(LoxoneControl control)
        {
            ColorFunctionsMedia.ConvertRgbToHsv(new System.Windows.Media.Color { R = control.LastR, G = control.LastG, B = control.LastB },
                out var hue, out var sat, out var v);

            control.LastHsvHue = Convert.ToUInt16(hue);
            control.LastHsvSat = Convert.ToByte(sat * 100.0f);
            control.LastHsvVal = Convert.ToByte(v * 100.0f);

        }
        #endregion

        #region SharedProperty Handler

        /// <summary>
        /// Only boolean values are acted on; anything else leaves the driver state unchanged.
        /// Sending true twice does nothing the second time, because work starts only on a
        /// false-to-true or true-to-false change.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    var val = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    if (val == true && _DriverOn == false)
                    {
                        // InitLoxone runs on a pool thread so the shared-property callback returns
                        // at once instead of waiting for the connection.
                        Task.Factory.StartNew(() =>
                        {
                            InitLoxone();
                        });

                    }

                    else if (val == false && _DriverOn == true)
                    {
                        // The connection state is reported as false on the calling thread before
                        // CleanUp is queued, so listeners see the disconnect even if cleanup is
                        // still running.
                        _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
                        Task.Factory.StartNew(() =>
                        {
                            CleanUp();
                        });

                    }

                    // Stored after the task is queued. A second toggle that arrives before the
                    // task finishes compares against the new value.
                    _DriverOn = val;
                }
            }
            catch (Exception e)
            {
                // Passes traceLog true and verboseOnly false, so the exception reaches both the
                // trace log and the debug property whatever the verbose setting.
                PrintMessageToDebugSp($"Loxone SPHandler_DriverOnOff() Exception: {e.Message}", true, false);
            }
        }

        /// <summary>
        /// Sets the flag that PrintMessageToDebugSp checks for verbose-only messages; non-boolean
        /// values are ignored.
        /// </summary>
        private void SPHandler_Verbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                _Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }

        /// <summary>
        /// The incoming value is not inspected, so any write triggers a refresh. Nothing happens
        /// until both the connection object and the parsed structure exist.
        /// </summary>
        private void SPHandler_UpdateAll(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_Loxone != null && Structure != null)
            {
                foreach (var room in Structure.Rooms.Values)
                {
                    // Only rooms whose image name ends in ".svg", in any letter case, are fetched;
                    // other images are left alone.
                    if (room.Image.ToLower().EndsWith(".svg"))
                    {
                        var roomImageName = room.Image;
                        var svg = "";
                        // When the request fails the room is skipped without a message.
                        if (_Loxone.RequestSvgFile(roomImageName, out svg))
                        {

                            // Images are written under the project's Temp folder. The trailing
                            // backslash makes the later prefix check match only paths inside that
                            // folder, not a sibling such as "Temp2".
                            var path = LoadedSolutionProperties.Singleton.ProjectPath + @"\Temp\";
                            var roomImageFilePath = path + room.Image;

                            try
                            {
                                // Both paths are normalised before comparing, so an image name
                                // like "..\x.svg" resolves above Temp and is rejected, and that
                                // room is skipped with a debug message.
                                var fullBasePath = System.IO.Path.GetFullPath(path);
                                var fullImagePath = System.IO.Path.GetFullPath(roomImageFilePath);
                                if (!fullImagePath.StartsWith(fullBasePath, StringComparison.OrdinalIgnoreCase))
                                {
                                    PrintMessageToDebugSp($"Room image {roomImageName} resolves outside of {path}", true, false);
                                    continue;
                                }

                                // The folder is created on first use; an existing file with the
                                // same name is overwritten.
                                if (!System.IO.Directory.Exists(path))
                                    System.IO.Directory.CreateDirectory(path);
                                System.IO.File.WriteAllText(roomImageFilePath, svg);

                                // The room's image property is looked up through its generated
                                // internal name. When no such property exists, the file is still
                                // written but nobody is told its path.
                                var imageSp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetRoomSpName(room.UuidString, "SpNameSuffixImage"));
                                if (imageSp != null)
                                    imageSp.SendValue(roomImageFilePath);
                            }
                            catch (Exception e)
                            {
                                // A failure for one room is logged and the loop goes on with the
                                // next room.
                                PrintMessageToDebugSp($"Error writing svg file {roomImageFilePath}: {e.Message}", true, false);
                            }


                        }
                    }
                }
            }
        }


        #endregion


        #region Logging

        /// <summary>
        /// Sends a message to the debug property and, separately, to the trace log. With
        /// verboseOnly set it reaches the debug property only while _Verbose is true, and traceLog
        /// alone decides whether SimpleTrace.Error gets it with a "Loxone: " prefix.
        /// </summary>
        private void PrintMessageToDebugSp(string message, bool traceLog = true, bool verboseOnly = false)
        {
            if (!verboseOnly || _Verbose)
            {
                var timestampedMessage = message;
                {
                    if (_SPOutDebug != null)
                    {
                        // The message is sent unchanged; nothing is prepended here.
                        _SPOutDebug.SendValue(timestampedMessage);
                    }
                }

            }

            if (traceLog)
                SimpleTrace.Error("Loxone: " + message);

        }

        #endregion


        #region Init/Cleanup and Controlstructure parsing

        /// <summary>
        /// Rebuilds the id maps for a new structure. The UUID-to-channel map must be filled before
        /// the control tree is walked, because AddControlAndSubcontrolIdsToMap looks up each
        /// control's channel in it. With a null structure only the channel map is rebuilt and the
        /// placeholder map is left empty.
        /// </summary>
        private void FillChannelMap(StructureFile structure)
        {
            _DeviceUuidToChannelIdMap.Clear();
            LoxoneIdNameMappings.Clear();

            foreach (var ctrl in _Property_Controls.Values)
            {
                if (!_DeviceUuidToChannelIdMap.ContainsKey(ctrl.UUID))
                {
                    _DeviceUuidToChannelIdMap.Add(ctrl.UUID, ctrl.GetIdentifier().ToString());
                }
            }

            if (structure != null)
            {
                // Global states hold either a single id string or a list of ids; values of any
                // other type are skipped.
                foreach (var stateKey in structure.GlobalStates.States.Keys)
                {
                    var sval = structure.GlobalStates.States[stateKey];
                    if (sval.GetType() == typeof(string))
                    {
                        var stateId = Convert.ToString(sval);
                        var idPlaceholder = "<" + stateId + ">";

                        if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                        {
                            // No type branch in ReplaceByKnownStateNamePlaceholder matches
                            // "globalstates", so the placeholder is mapped to the state key
                            // itself.
                            LoxoneIdNameMappings.Add(idPlaceholder, ReplaceByKnownStateNamePlaceholder("globalstates", stateKey));
                        }
                        if (!LoxonePureIdNameMappings.ContainsKey(stateId))
                        {
                            LoxonePureIdNameMappings.Add(stateId, new List<string>{stateKey});
                        }
                        else
                        {
                            LoxonePureIdNameMappings[stateId].Add(stateKey);
                        }
                    }
                    else if (sval.GetType() == typeof(List<object>))
                    {
                        // Each id in a list is named after the key plus its index, so key "x" with
                        // two ids gives "x_0" and "x_1".
                        var stateIdList = (List<object>)sval;
                        for (int i = 0; i < stateIdList.Count(); i++)
                        {
                            // An element that fails to convert is skipped on its own, leaving the
                            // other elements of the list in place.
                            try
                            {
                                var stateId = Convert.ToString(stateIdList[i]);
                                var idPlaceholder = "<" + stateId + ">";
                                if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                                {
                                    LoxoneIdNameMappings.Add(idPlaceholder, stateKey + "_" + i.ToString());
                                }
                                if (!LoxonePureIdNameMappings.ContainsKey(stateId))
                                {
                                    LoxonePureIdNameMappings.Add(stateId, new List<string>{stateKey + "_" + i.ToString()});
                                }
                                else
                                {
                                    LoxonePureIdNameMappings[stateId].Add(stateKey + "_" + i.ToString());
                                }
                            }
                            catch
                            { }
                        }
                    }
                }

                // Rooms and categories are added under both "<id>" and the bare id, each named
                // after its own display name.
                foreach (var roomKey in structure.Rooms.Keys)
                {
                    if (!LoxoneIdNameMappings.ContainsKey("<" + roomKey + ">"))
                    {
                        LoxoneIdNameMappings.Add("<" + roomKey + ">", structure.Rooms[roomKey].Name);
                    }
                    if (!LoxonePureIdNameMappings.ContainsKey(roomKey))
                    {
                        LoxonePureIdNameMappings.Add(roomKey, new List<string> { structure.Rooms[roomKey].Name });
                    }
                    else
                    {
                        LoxonePureIdNameMappings[roomKey].Add(structure.Rooms[roomKey].Name);
                    }
                }

                foreach (var catKey in structure.Categories.Keys)
                {
                    if (!LoxoneIdNameMappings.ContainsKey("<" + catKey + ">"))
                    {
                        LoxoneIdNameMappings.Add("<" + catKey + ">", structure.Categories[catKey].Name);
                    }
                    if (!LoxonePureIdNameMappings.ContainsKey(catKey))
                    {
                        LoxonePureIdNameMappings.Add(catKey, new List<string> { structure.Categories[catKey].Name });
                    }
                    else
                    {
                        LoxonePureIdNameMappings[catKey].Add(structure.Categories[catKey].Name);
                    }
                }


                // Only top-level controls are visited here; their subcontrols are reached through
                // recursion.
                foreach (var control in structure.Controls.Values)
                {
                    AddControlAndSubcontrolIdsToMap(control);
                }

            }

        }

        

        /// <summary>
        /// Adds one control, its states and, recursively, its subcontrols to the three maps. The
        /// whole body sits in a try with an empty catch, so an exception skips this control's
        /// remaining states and subcontrols. Each subcontrol has its own try, so a failure in one
        /// subcontrol does not stop its siblings.
        /// </summary>
        private void AddControlAndSubcontrolIdsToMap(Control control)
        {
            try
            {

                if (!LoxoneIdNameMappings.ContainsKey("<" + control.UuidString + ">"))
                {
                    LoxoneIdNameMappings.Add("<" + control.UuidString + ">", control.Name);
                }

                if (!LoxonePureIdNameMappings.ContainsKey(control.UuidString))
                {
                    LoxonePureIdNameMappings.Add(control.UuidString, new List<string> { control.Name });
                }
                else
                {
                    LoxonePureIdNameMappings[control.UuidString].Add(control.Name);
                }

                // Stays null when the UUID has no channel entry or the channel is no longer in
                // _Property_Controls. Every state id of this control is then mapped to null below.
                LoxoneControl foundLoxoneDevice = null;
                if (_DeviceUuidToChannelIdMap.ContainsKey(control.UuidString))
                {
                    if (_Property_Controls.Contains(_DeviceUuidToChannelIdMap[control.UuidString]))
                    {

                        foundLoxoneDevice = _Property_Controls[_DeviceUuidToChannelIdMap[control.UuidString]];
                        // A UUID already present is reported on the console and keeps its first
                        // control.
                        if (!IdToControlMap.ContainsKey(control.UuidString))
                        {
                            IdToControlMap.Add(control.UuidString, foundLoxoneDevice);
                        }
                        else
                        {
                            Console.WriteLine($"AddControlAndSubcontrolIdsToMap() IdToControlMap already contains control id {control.UuidString}");
                        }
                    }
                }
                else
                {
                    Console.WriteLine($"AddControlAndSubcontrolIdsToMap() _DeviceUuidToChannelIdMap don't contain control id {control.UuidString}");


                }




                // State ids are keyed in the placeholder map with the control UUID, as
                // "<controlUuid*stateId>", but in the other two maps by the bare state id. A state
                // id shared by two controls therefore appends a name but keeps only its first
                // control.
                foreach (var stateKey in control.States.States.Keys)
                {
                    var sval = control.States.States[stateKey];
                    if (sval.GetType() == typeof(string))
                    {
                        var stateId = Convert.ToString(sval);
                        var idPlaceholder = "<" + control.UuidString + "*" + stateId + ">";
                        if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                        {
                            // Known control/state pairs become fixed shared-property names;
                            // unknown pairs keep the raw state key.
                            LoxoneIdNameMappings.Add(idPlaceholder, ReplaceByKnownStateNamePlaceholder(control.Type, stateKey));
                        }
                        if (!LoxonePureIdNameMappings.ContainsKey(stateId))
                        {
                            LoxonePureIdNameMappings.Add(stateId, new List<string> { stateKey });
                        }
                        else
                        {
                            LoxonePureIdNameMappings[stateId].Add(stateKey);
                        }

                        if (!IdToControlMap.ContainsKey(stateId))
                        {
                            IdToControlMap.Add(stateId,  foundLoxoneDevice);
                        }
                        else
                        {
                            Console.WriteLine($"AddControlAndSubcontrolIdsToMap() IdToControlMap already contains state id {stateId}");
                        }



                        //Special Shared Properties not written by loxone
                        if (control.Type.ToLower().Equals("dimmer"))
                        {
                            var specialSpName = "SpNameStateDimmerDim255";
                            idPlaceholder = "<" + control.UuidString + "*" + specialSpName + ">";
                            if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                            {
                                LoxoneIdNameMappings.Add(idPlaceholder, specialSpName);
                            }
                        }

                        if (control.Type.ToLower().Equals("jalousie"))
                        {
                            var specialSpName = "SpNameStateJalousiePosition255";
                            idPlaceholder = "<" + control.UuidString + "*" + specialSpName + ">";
                            if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                            {
                                LoxoneIdNameMappings.Add(idPlaceholder, specialSpName);
                            }
                        }

                        // Both colour picker types get six extra placeholders, three for RGB
                        // components and three for HSV components.
                        if (control.Type.ToLower().Equals("colorpicker") ||
                            control.Type.ToLower().Equals("colorpickerv2"))
                        {
                            var specialSpName = "SpNameStateColorPickerHsvRgbR";

                            idPlaceholder = "<" + control.UuidString + "*" + specialSpName + ">";
                            if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                            {
                                LoxoneIdNameMappings.Add(idPlaceholder, specialSpName);
                            }

                            specialSpName = "SpNameStateColorPickerHsvRgbG";
                            idPlaceholder = "<" + control.UuidString + "*" + specialSpName + ">";
                            if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                            {
                                LoxoneIdNameMappings.Add(idPlaceholder, specialSpName);
                            }

                            specialSpName = "SpNameStateColorPickerHsvRgbB";
                            idPlaceholder = "<" + control.UuidString + "*" + specialSpName + ">";
                            if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                            {
                                LoxoneIdNameMappings.Add(idPlaceholder, specialSpName);
                            }

                            specialSpName = "SpNameStateColorPickerHsvH";
                            idPlaceholder = "<" + control.UuidString + "*" + specialSpName + ">";
                            if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                            {
                                LoxoneIdNameMappings.Add(idPlaceholder, specialSpName);
                            }

                            specialSpName = "SpNameStateColorPickerHsvS";
                            idPlaceholder = "<" + control.UuidString + "*" + specialSpName + ">";
                            if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                            {
                                LoxoneIdNameMappings.Add(idPlaceholder, specialSpName);
                            }

                            specialSpName = "SpNameStateColorPickerHsvV";
                            idPlaceholder = "<" + control.UuidString + "*" + specialSpName + ">";
                            if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                            {
                                LoxoneIdNameMappings.Add(idPlaceholder, specialSpName);
                            }
                        }

                    }
                    else if (sval.GetType() == typeof(List<object>))
                    {
                        // List-valued states are named by key and index, as for global states, and
                        // are not passed through ReplaceByKnownStateNamePlaceholder.
                        var stateIdList = (List<object>)sval;
                        for (int i = 0; i < stateIdList.Count(); i++)
                        {
                            try
                            {
                                var stateId = Convert.ToString(stateIdList[i]);
                                var idPlaceholder = "<" + control.UuidString + "*" + stateId + ">";
                                
                                if (!LoxoneIdNameMappings.ContainsKey(idPlaceholder))
                                {
                                    LoxoneIdNameMappings.Add(idPlaceholder, stateKey + "_" + i.ToString());
                                }
                                if (!LoxonePureIdNameMappings.ContainsKey(stateId))
                                {
                                    LoxonePureIdNameMappings.Add(stateId, new List<string>{stateKey + "_" + i.ToString()});
                                }
                                else
                                {
                                    LoxonePureIdNameMappings[stateId].Add(stateKey + "_" + i.ToString());
                                }

                                if (!IdToControlMap.ContainsKey(stateId))
                                {
                                    IdToControlMap.Add(stateId, foundLoxoneDevice);
                                }
                                else
                                {
                                    Console.WriteLine($"AddControlAndSubcontrolIdsToMap() IdToControlMap already contains state id {stateId}");
                                }
                            }
                            catch
                            { }
                        }
                    }
                }

                // Recursion continues down the subcontrol tree. Each subcontrol looks up its own
                // UUID, so it does not inherit the parent's configured control.
                foreach (var subControl in control.Subcontrols.Values)
                {
                    AddControlAndSubcontrolIdsToMap(subControl);
                }
            }
            catch { }
        }

        /// <summary>
        /// Compares type and state name without regard to case and returns a fixed shared-property
        /// name for known pairs, otherwise the state name unchanged. For example, type "jalousie"
        /// with state "ShadePosition" gives "SpNameStateJalousieShadePosition", while type "Dimmer"
        /// with state "value" returns "value". The type checks are exact matches, so the order of
        /// the blocks does not change the result.
        /// </summary>
        private string ReplaceByKnownStateNamePlaceholder(string type, string stateName)
        {
            //Colorpicker
            #region ColorPicker
            if (type.ToLower().Equals("ColorPickerV2".ToLower()))
            {
                if (stateName.ToLower().Equals("color".ToLower()))
                {
                    return "SpNameStateColorPickerV2Color";
                }
                if (stateName.ToLower().Equals("sequence".ToLower()))
                {
                    return "SpNameStateColorPickerV2Sequence";
                }
                if (stateName.ToLower().Equals("sequenceColorIdx".ToLower()))
                {
                    return "SpNameStateColorPickerV2SequenceColorIndex";
                }
            }
            #endregion
            #region ColorPicker
            // Plain ColorPicker recognises only color and favorites; its V2 sequence states fall
            // through to the raw name.
            if (type.ToLower().Equals("ColorPicker".ToLower()))
            {
                if (stateName.ToLower().Equals("color".ToLower()))
                {
                    return "SpNameStateColorPickerColor";
                }
                if (stateName.ToLower().Equals("favorites".ToLower()))
                {
                    return "SpNameStateColorPickerFavorites";
                }
            }
            #endregion

            //Dimmer
            #region Dimmer
            if (type.ToLower().Equals("Dimmer".ToLower()))
            {
                if (stateName.ToLower().Equals("position".ToLower()))
                {
                    return "SpNameStateDimmerPosition";
                }
                if (stateName.ToLower().Equals("min".ToLower()))
                {
                    return "SpNameStateDimmerMin";
                }
                if (stateName.ToLower().Equals("max".ToLower()))
                {
                    return "SpNameStateDimmerMax";
                }
                if (stateName.ToLower().Equals("step".ToLower()))
                {
                    return "SpNameStateDimmerStep";
                }
            }
            #endregion


            //Gate
            #region Gate
            if (type.ToLower().Equals("Gate".ToLower()))
            {
                if (stateName.ToLower().Equals("position".ToLower()))
                {
                    return "SpNameStateGatePosition";
                }
                if (stateName.ToLower().Equals("active".ToLower()))
                {
                    return "SpNameStateGateActive";
                }
                if (stateName.ToLower().Equals("preventOpen".ToLower()))
                {
                    return "SpNameStateGatePreventOpen";
                }
                if (stateName.ToLower().Equals("preventClose".ToLower()))
                {
                    return "SpNameStateGatePreventClose";
                }
            }
            #endregion

            //InfoOnlyDigital
            #region InfoOnlyDigital
            if (type.ToLower().Equals("InfoOnlyDigital".ToLower()))
            {
                // Both "value" and "active" map to the same property name, so either state feeds
                // one property.
                if (stateName.ToLower().Equals("value".ToLower()))
                {
                    return "SpNameStateInfoOnlyDigitalValue";
                }
                if (stateName.ToLower().Equals("active".ToLower()))
                {
                    return "SpNameStateInfoOnlyDigitalValue";
                }
            }
            #endregion

            //Jalousie
            #region Jalousie
            if (type.ToLower().Equals("Jalousie".ToLower()))
            {
                if (stateName.ToLower().Equals("up".ToLower()))
                {
                    return "SpNameStateJalousieUp";
                }
                if (stateName.ToLower().Equals("down".ToLower()))
                {
                    return "SpNameStateJalousieDown";
                }
                if (stateName.ToLower().Equals("position".ToLower()))
                {
                    return "SpNameStateJalousiePosition";
                }
                if (stateName.ToLower().Equals("shadePosition".ToLower()))
                {
                    return "SpNameStateJalousieShadePosition";
                }
                if (stateName.ToLower().Equals("safetyActive".ToLower()))
                {
                    return "SpNameStateJalousieSafetyActive";
                }
                if (stateName.ToLower().Equals("autoAllowed".ToLower()))
                {
                    return "SpNameStateJalousieAutoAllowed";
                }
                if (stateName.ToLower().Equals("autoActive".ToLower()))
                {
                    return "SpNameStateJalousieAutoActive";
                }
                if (stateName.ToLower().Equals("locked".ToLower()))
                {
                    return "SpNameStateJalousieLocked";
                }
                if (stateName.ToLower().Equals("hasEndposition".ToLower()))
                {
                    return "SpNameStateJalousieHasEndPosition";
                }
                if (stateName.ToLower().Equals("mode".ToLower()))
                {
                    return "SpNameStateJalousieMode";
                }
                if (stateName.ToLower().Equals("learningStep".ToLower()))
                {
                    return "SpNameStateJalousieLearningStep";
                }
                if (stateName.ToLower().Equals("infoText".ToLower()))
                {
                    return "SpNameStateJalousieInfoText";
                }

            }
            #endregion

            //Lightcontroller
            #region Lightcontroller
            if (type.ToLower().Equals("LightController".ToLower()))
            {
                if (stateName.ToLower().Equals("activeScene".ToLower()))
                {
                    return "SpNameStateLightControllerActiveScene";
                }
                if (stateName.ToLower().Equals("sceneList".ToLower()))
                {
                    return "SpNameStateLightControllerSceneList";
                }
            }
            // LightControllerV2 has its own mood-based names; the scene names above apply only to
            // the first version.
            if (type.ToLower().Equals("LightControllerV2".ToLower()))
            {
                if (stateName.ToLower().Equals("activeMoods".ToLower()))
                {
                    return "SpNameStateLightControllerV2ActiveMoods";
                }
                if (stateName.ToLower().Equals("moodList".ToLower()))
                {
                    return "SpNameStateLightControllerV2MoodList";
                }
                if (stateName.ToLower().Equals("favoriteMoods".ToLower()))
                {
                    return "SpNameStateLightControllerV2FavoriteMoods";
                }
                if (stateName.ToLower().Equals("additionalMoods".ToLower()))
                {
                    return "SpNameStateLightControllerV2AdditionalMoods";
                }
            }
            #endregion

            //LightsceneRGB
            #region LightsceneRGB
            if (type.ToLower().Equals("LightsceneRGB".ToLower()))
            {
                if (stateName.ToLower().Equals("activeScene".ToLower()))
                {
                    return "SpNameStateLightsceneRGBActiveScene";
                }
                if (stateName.ToLower().Equals("color".ToLower()))
                {
                    return "SpNameStateLightsceneRGBColor";
                }
            }
            #endregion

            //Pushbutton
            #region Pushbutton
            if (type.ToLower().Equals("Pushbutton".ToLower()))
            {
                if (stateName.ToLower().Equals("active".ToLower()))
                {
                    return "SpNameStatePushbuttonActive";
                }
            }
            #endregion

            //Switch
            #region Switch
            if (type.ToLower().Equals("Switch".ToLower()))
            {
                if (stateName.ToLower().Equals("active".ToLower()))
                {
                    return "SpNameStateSwitchActive";
                }
            }
            #endregion

            // Any pair not matched above, including every type without a block here, falls through
            // to the raw state name.
            return stateName;
        }
        #endregion


    }
}
