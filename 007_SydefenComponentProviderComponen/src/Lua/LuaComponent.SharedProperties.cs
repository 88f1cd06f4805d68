/*
 * Moves values between script code and the component's shared properties. The script-facing
 * setters take a channel name and a value, build a typed datapoint object when one is asked for,
 * and pass the result to SetDatapoint. SetDatapoint finds the shared property for the channel or
 * for one of its elements, sends the value when the trigger rules allow, and stores it as the
 * channel's last and current value. GetValueFromDpt works in the other direction and unwraps
 * datapoint and boxed values into plain .NET types for the script. Most failures go to the debug
 * shared property through PrintMessageToDebugSp instead of being thrown. The rest of the part
 * declares state shared across the component (socket, web-request and datastore buffers, trigger
 * queues, locks, the code to run) and typed accessors over its stored configuration values.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Colors;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.FileSystem;
using Sydefen.Definitions.Lua;
using Sydefen.Definitions.Multiconverter;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.Lua
{
    public partial class LuaComponent : SydefenComponent, IDataConfigAccess
    {
        #region shared properties providing public methods

        #region SP access methodes for Lua

        /// <summary>
        /// Shorter overload for scripts that want to force a trigger without naming an element. It
        /// always writes element 0.
        /// </summary>
        public void SetOutputSpFromLua(string name, object value, bool forceTrigger)
        {
            SetOutputSpFromLua(name, value, 0, forceTrigger);
        }
        /// <summary>
        /// Single entry point for script writes. Two reserved names are intercepted before any
        /// channel lookup. A name that matches neither the outputs nor the inputs is dropped here
        /// without a message; only SetDatapoint reports unknown names.
        /// </summary>
        public void SetOutputSpFromLua(string name, object value, int index = 0, bool forceTrigger = false)
        {
            // An empty name is reported and ignored, so a script error does not throw into the
            // interpreter.
            if (string.IsNullOrEmpty(name))
            {
                PrintMessageToDebugSp("SetOutputSpFromLua() name is null or empty");
                return;
            }
            // The reserved name "#DEBUG#" writes the value's text to the debug shared property in
            // non-verbose mode. A null value prints the literal "NULL".
            if (name.Equals("#DEBUG#"))
            {
                if (value != null)
                {
                    PrintMessageToDebugSp(value.ToString(), false, false);
                }
                else
                {
                    PrintMessageToDebugSp("NULL");
                }
                return;
            }
            // Same as "#DEBUG#" except that the third argument is true, which selects verbose
            // output.
            if (name.Equals("#DEBUG_VERBOSE#"))
            {
                if (value != null)
                {
                    PrintMessageToDebugSp(value.ToString(), false, true);
                }
                else
                {
                    PrintMessageToDebugSp("NULL", false, true);
                }
                return;
            }
            // Outputs are checked before inputs, so a name defined in both dictionaries is always
            // written as an output.
            if (_outputs.ContainsKey(name))
            {
                SetDatapoint(_outputs, name, value, index, forceTrigger);
            }
            else if (_inputs.ContainsKey(name))
            {
                // Inputs are not really stored dedicatedly in compoennt (not in SharedProperties) but in Datapoint channels directly => set the channel directly instead
                SetDatapoint(_inputs, name, value, index, forceTrigger);
            }
        }

        /// <summary>
        /// Turns a Lua array-style table into a byte array. Lua indices start at 1, so key k fills
        /// slot k-1. The array length is the number of keys, so a table {10, 20, 30} with keys 1..3
        /// becomes [10, 20, 30]. Null input gives an empty array.
        /// </summary>
        public byte[] GetByteArrayFromLuaTable(NLua.LuaTable data)
        {
            byte[] Res = new byte[] { };
            // The exact-type test rejects any subclass of LuaTable and leaves the result empty.
            if (data != null && data.GetType() == typeof(NLua.LuaTable))
            {
                // Sizing by key count means sparse tables lose entries. Keys 1 and 5 give length
                // 2; key 5 is then out of range and skipped, and slot 1 stays 0.
                Res = new byte[data.Keys.Count];
                foreach (var item in data.Keys)
                {
                    int index = Convert.ToInt32(item);
                    // Only keys in the range 1..Length are copied; every other slot keeps its
                    // default 0.
                    if (index > 0 && index <= Res.Length && item != null)
                    {
                        // The value is read back with the integer index and narrowed with
                        // Convert.ToByte, which throws on values above 255 or below 0. This method
                        // does not catch that.
                        Res[index - 1] = Convert.ToByte(data[index]);
                    }
                }
            }
            return Res;
        }

        /// <summary>
        /// Try to determine the length of the object
        /// Returns -1 in case of error
        /// </summary>
        /// <param name="data">object</param>
        /// <returns>length or -1</returns>
        public int GetLength(object data)
        {
            // Only ICollection implementations (arrays, lists, dictionaries) report a count.
            // Strings and other objects fall through to -1, and so does null.
            try
            {
                if (data != null)
                {
                    ICollection col = data as ICollection;
                    if (col != null)
                    {
                        return col.Count;
                    }
                }
            }
            catch
            {
            }
            return -1;
        }



        /// <summary>
        /// Check if the prpoject is currently running or not.
        /// 
        /// This function is irelevant on lua side beacause
        /// lua is stopped if driver is stopped.
        /// 
        /// This function must be implemented 
        /// to address other script languages
        /// </summary>
        /// <returns>true - script is running
        /// false - script has stopped</returns>
        public bool ProjectRunning()
        {
            // Reads the stop flag kept elsewhere in the component, so the result changes as soon
            // as a stop is requested.
            return !StopRequested;
        }

        #endregion

        #region Convert datapoint to REIG DataType

        /// <summary>
        /// Converts an incoming value into a plain type a script can use. Null returns null. Each
        /// generic datapoint class is matched by exact type, so a subclass of one of them is not
        /// unwrapped here and falls through to the checker tests below.
        /// </summary>
        public object GetValueFromDpt(object value)
        {
            object luaConvertedVal = null;
            if (value != null)
            {
                Type valType = value.GetType();

                // The byte-array and 1- to 14-octet generic datapoints are unwrapped through their
                // own getters. Each getter's return type decides what the script receives.
                if (valType.Equals(typeof(DataPointByteArrayValue)))
                {
                    luaConvertedVal = ((DataPointByteArrayValue)value).GetDataPointByteArrayValue();
                }
                else if (valType.Equals(typeof(DataPoint1OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint1OctetGenericValue)value).GetDataPoint1PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint2OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint2OctetGenericValue)value).GetDataPoint2PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint3OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint3OctetGenericValue)value).GetDataPoint3OctetGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint4OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint4OctetGenericValue)value).GetDataPoint4PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint5OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint5OctetGenericValue)value).GetDataPoint5PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint6OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint6OctetGenericValue)value).GetDataPoint6PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint7OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint7OctetGenericValue)value).GetDataPoint7PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint8OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint8OctetGenericValue)value).GetDataPoint8PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint9OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint9OctetGenericValue)value).GetDataPoint9PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint10OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint10OctetGenericValue)value).GetDataPoint10PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint11OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint11OctetGenericValue)value).GetDataPoint11PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint12OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint12OctetGenericValue)value).GetDataPoint12PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint13OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint13OctetGenericValue)value).GetDataPoint13PointGenericValue();
                }
                else if (valType.Equals(typeof(DataPoint14OctetGenericValue)))
                {
                    luaConvertedVal = ((DataPoint14OctetGenericValue)value).GetDataPoint14PointGenericValue();
                }
                else if (SydefenValueChecker.IsBoolean(value))
                {
                    // The checker tests run in a fixed order: boolean, string, float, integer,
                    // then any numeric. The first match wins, so a value that passes more than one
                    // test is converted by the earliest.
                    luaConvertedVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
                else if (SydefenValueChecker.IsString(value))
                {
                    luaConvertedVal = SydefenValueConverter.ConvertToStringDotNetType(value);
                }
                else if (SydefenValueChecker.IsFloat(value))
                {
                    // Floats come back as double. Because this test comes before the integer test,
                    // a value the checker treats as both float and integer is returned as a
                    // double.
                    luaConvertedVal = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
                else if (SydefenValueChecker.IsInteger(value))
                {
                    // Integers are narrowed to Int32 by the converter. Numeric values that are
                    // neither float nor integer keep whatever numeric type
                    // ConvertToNumericDotNetType returns.
                    luaConvertedVal = SydefenValueConverter.ConvertToInt32(value);
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    luaConvertedVal = SydefenValueConverter.ConvertToNumericDotNetType(value);
                }
                else
                {
                    // Anything unrecognised is handed to the script unchanged.
                    luaConvertedVal = value;
                }
            }

            return luaConvertedVal;
        }
        #endregion

        #region Convert DotNET / Lua object to Datapoint

        public void SetOutputSpFromLuaAsDpt(string name, object value, string dpt)
        {
            // Forwards -1 as the element index. For channels with a single element the index is
            // not used by SetDatapoint.
            SetOutputSpFromLuaAsDpt(name, value, dpt, -1);
        }
        /// <summary>
        /// Builds a datapoint object of the class named by dpt and writes it with a forced trigger.
        /// dpt is compared by exact, case-sensitive equality against the class names, so
        /// "DataPointBooleanValue" works and "datapointbooleanvalue" does not. The runtime type of
        /// value chooses which group of names can match.
        /// </summary>
        public void SetOutputSpFromLuaAsDpt(string name, object value, string dpt, int index = 0)
        {
            // A null value returns immediately without a debug message, unlike the other rejected
            // inputs.
            if (value == null)
            {
                return;
            }
            // Stays null unless one branch below recognises both the value type and the dpt name.
            // A null here at the end is reported as "object not valid".
            object dptValue = null;
            try
            {
                // Set to false when a byte-array element cannot be used. Its value is only read in
                // the byte-array branch.
                bool valid = true;
                // Strings can only become the plain or the extended string datapoint. Any other
                // dpt name leaves dptValue null.
                if (value.GetType() == typeof(string))
                {
                    if (dpt.Equals(nameof(DataPointStringValue)))
                    {
                        DataPointStringValue v = new DataPointStringValue((string)value);
                        dptValue = v;
                    }
                    else if (dpt.Equals(nameof(DataPointStringExtendedValue)))
                    {
                        DataPointStringExtendedValue v = new DataPointStringExtendedValue((string)value);
                        dptValue = v;
                    }
                }
                else if (value.GetType() == typeof(bool))
                {
                    // A bool value can only become a boolean datapoint.
                    if (dpt.Equals(nameof(DataPointBooleanValue)))
                    {
                        DataPointBooleanValue v = new DataPointBooleanValue((bool)value);
                        dptValue = v;
                    }
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    // Numbers are narrowed with Convert.ToXxx, which rounds fractions and throws
                    // OverflowException when the value does not fit. For example, 300 with
                    // "DataPoint8BitUnsignedValue" fails in Convert.ToByte and ends in the catch
                    // block below.
                    if (dpt.Equals(nameof(DataPoint2OctetFloatValue)))
                    {
                        DataPoint2OctetFloatValue newExt = new DataPoint2OctetFloatValue(Convert.ToSingle(value));
                        dptValue = newExt;
                    }
                    else if (dpt.Equals(nameof(DataPoint2OctetSignedValue)))
                    {
                        DataPoint2OctetSignedValue newExt = new DataPoint2OctetSignedValue(Convert.ToInt16(value));
                        dptValue = newExt;
                    }
                    else if (dpt.Equals(nameof(DataPoint2OctetUnsignedValue)))
                    {
                        DataPoint2OctetUnsignedValue newExt = new DataPoint2OctetUnsignedValue(Convert.ToUInt16(value));
                        dptValue = newExt;
                    }
                    else if (dpt.Equals(nameof(DataPoint4OctetFloatValue)))
                    {
                        DataPoint4OctetFloatValue newExt = new DataPoint4OctetFloatValue(Convert.ToSingle(value));
                        dptValue = newExt;
                    }
                    else if (dpt.Equals(nameof(DataPoint4OctetSignedValue)))
                    {
                        DataPoint4OctetSignedValue newExt = new DataPoint4OctetSignedValue(Convert.ToInt32(value));
                        dptValue = newExt;
                    }
                    else if (dpt.Equals(nameof(DataPoint4OctetUnsignedValue)))
                    {
                        DataPoint4OctetUnsignedValue newExt = new DataPoint4OctetUnsignedValue(Convert.ToUInt32(value));
                        dptValue = newExt;
                    }
                    else if (dpt.Equals(nameof(DataPoint8BitSignedValue)))
                    {
                        DataPoint8BitSignedValue newExt = new DataPoint8BitSignedValue(Convert.ToSByte(value));
                        dptValue = newExt;
                    }
                    else if (dpt.Equals(nameof(DataPoint8BitUnsignedValue)))
                    {
                        DataPoint8BitUnsignedValue newExt = new DataPoint8BitUnsignedValue(Convert.ToByte(value));
                        dptValue = newExt;
                    }
                    else if (dpt.Equals(nameof(DataPoint8OctetSignedValue)))
                    {
                        DataPoint8OctetSignedValue newExt = new DataPoint8OctetSignedValue(Convert.ToInt64(value));
                        dptValue = newExt;
                    }
                }
                else if (value.GetType() == typeof(NLua.LuaTable) || value.GetType() == typeof(object[]) || value.GetType() == typeof(byte[]))
                {
                    // Lua tables, object arrays and byte arrays are all normalised to object[]
                    // first, so the code below handles a single shape.
                    object[] arrByteVal;
                    Type valType = value.GetType();
                    // Only the table's values are collected, in the order the Values collection
                    // enumerates them. The keys are discarded.
                    if (valType == typeof(NLua.LuaTable))
                    {
                        List<object> vals = new List<object>();
                        NLua.LuaTable vTable = (NLua.LuaTable)value;
                        foreach (var item in vTable.Values)
                        {
                            vals.Add(item);
                        }
                        value = vals.ToArray();
                    }
                    else if (valType == typeof(byte[]))
                    {
                        // Each byte is boxed into an object so the array can be cast to object[]
                        // below.
                        List<object> vals = new List<object>();
                        foreach (var item in (byte[])value)
                        {
                            vals.Add(item);
                        }
                        value = vals.ToArray();
                    }

                    arrByteVal = (object[])value;
                    // The controlled datapoints read their parts from array positions. They skip
                    // the byte conversion below and use no leading byte.
                    if (dpt.Equals(nameof(DataPoint1BitControlledValue)))
                    {
                        // Controlled values need exactly two booleans (two booleans and a byte in
                        // the middle for the three-bit case, given as a number that fits a byte); any other shape leaves dptValue null
                        // and is reported as not valid.
                        if (arrByteVal.Length == 2 && arrByteVal[0].GetType() == typeof(bool) && arrByteVal[1].GetType() == typeof(bool))
                        {
                            DataPoint1BitControlledValue newExt = new DataPoint1BitControlledValue((bool)arrByteVal[0], (bool)arrByteVal[1]);
                            dptValue = newExt;
                        }
                    }
                    else if (dpt.Equals(nameof(DataPoint3BitControlledValue)))
                    {
                        // Three-bit controlled values need bool, number, bool. Convert.ToByte
                        // throws for a middle value outside 0..255, and that exception is caught
                        // below.
                        if (arrByteVal.Length == 3 && arrByteVal[0].GetType() == typeof(bool) && SydefenValueChecker.IsNumeric(arrByteVal[1]) && arrByteVal[2].GetType() == typeof(bool))
                        {
                            DataPoint3BitControlledValue newExt = new DataPoint3BitControlledValue((bool)arrByteVal[0], Convert.ToByte(arrByteVal[1]), (bool)arrByteVal[2]);
                            dptValue = newExt;
                        }
                    }
                    else
                    {
                        // The byte list starts with a 0 byte before the script's values, so {1, 2}
                        // becomes [0, 1, 2] for every byte-based datapoint below.
                        List<byte> newDptVal = new List<byte>() { 0 };
                        foreach (var item in (object[])value)
                        {
                            if (SydefenValueChecker.IsInteger(item))
                            {
                                // Elements that fail the integer check, such as strings or
                                // fractional numbers, mark the array as not valid. Such an element
                                // is not added, but the loop keeps going.
                                Int64 toConvert = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(item));
                                // Only the upper bound is checked here. A negative integer passes
                                // this test and then makes Convert.ToByte throw, which ends in the
                                // catch block below.
                                if (toConvert <= byte.MaxValue)
                                {
                                    newDptVal.Add(Convert.ToByte(item));
                                }
                                else
                                {
                                    valid = false;
                                }
                            }
                            else
                            {
                                valid = false;
                            }
                        }
                        // One bad element rejects the whole array. For example, {1, 300} sets
                        // valid to false, no datapoint is built, and the "object not valid"
                        // message follows.
                        if (valid)
                        {
                            // Every byte-based class receives the same prefixed array. The generic
                            // classes are matched only by name; this method does not check the
                            // array length against the octet count in the name.
                            if (dpt.Equals(nameof(DataPointValue)))
                            {
                                DataPointValue v = new DataPointValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint3OctetRGBValue)))
                            {
                                DataPoint3OctetRGBValue v = new DataPoint3OctetRGBValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPointByteArrayValue)))
                            {
                                DataPointByteArrayValue v = new DataPointByteArrayValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            //generic
                            else if (dpt.Equals(nameof(DataPoint1OctetGenericValue)))
                            {
                                DataPoint1OctetGenericValue v = new DataPoint1OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint2OctetGenericValue)))
                            {
                                DataPoint2OctetGenericValue v = new DataPoint2OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint3OctetGenericValue)))
                            {
                                DataPoint3OctetGenericValue v = new DataPoint3OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint4OctetGenericValue)))
                            {
                                DataPoint4OctetGenericValue v = new DataPoint4OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint5OctetGenericValue)))
                            {
                                DataPoint5OctetGenericValue v = new DataPoint5OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint6OctetGenericValue)))
                            {
                                DataPoint6OctetGenericValue v = new DataPoint6OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint7OctetGenericValue)))
                            {
                                DataPoint7OctetGenericValue v = new DataPoint7OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint8OctetGenericValue)))
                            {
                                DataPoint8OctetGenericValue v = new DataPoint8OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint9OctetGenericValue)))
                            {
                                DataPoint9OctetGenericValue v = new DataPoint9OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint10OctetGenericValue)))
                            {
                                DataPoint10OctetGenericValue v = new DataPoint10OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint11OctetGenericValue)))
                            {
                                DataPoint11OctetGenericValue v = new DataPoint11OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint12OctetGenericValue)))
                            {
                                DataPoint12OctetGenericValue v = new DataPoint12OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint13OctetGenericValue)))
                            {
                                DataPoint13OctetGenericValue v = new DataPoint13OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                            else if (dpt.Equals(nameof(DataPoint14OctetGenericValue)))
                            {
                                DataPoint14OctetGenericValue v = new DataPoint14OctetGenericValue(newDptVal.ToArray());
                                dptValue = v;
                            }
                        }
                    }
                }
                else
                {
                    // Any other value type, for example a Lua function or a dictionary, is
                    // reported here and yields no datapoint.
                    PrintMessageToDebugSp("SetOutputSpFromLuaAsDpt() Error - Function requires byte array as input", true);
                    valid = false;
                }

                // Built datapoints are always sent with forceTrigger true, so they reach the
                // shared property even when the value is unchanged. As in SetOutputSpFromLua,
                // outputs take precedence and an unknown name is ignored without a message.
                if (dptValue != null)
                {
                    if (_outputs.ContainsKey(name))
                    {
                        SetDatapoint(_outputs, name, dptValue, index, true);
                    }
                    else if (_inputs.ContainsKey(name))
                    {
                        SetDatapoint(_inputs, name, dptValue, index, true);
                    }
                }
                else
                {
                    PrintMessageToDebugSp("Error in SetOutputSpFromLuaAsDpt(). object not valid", true);
                }
            }
            catch (Exception ex)
            {
                // Conversion overflows and casting errors from any branch end here as a debug
                // message, so the script keeps running.
                PrintMessageToDebugSp("Exception in SetOutputSpFromLuaAsDpt(): " + ex.Message, true);
            }
        }
        /// <summary>
        /// Shared write path for both channel dictionaries. It sends the value to the shared
        /// property when the trigger rules allow, then records it as the channel's last value.
        /// Later calls compare against that stored value to decide whether anything changed.
        /// </summary>
        private void SetDatapoint(Dictionary<string, LuaChannel> channelList, string name, object value, int index = 0, bool forceTrigger = false)
        {
            // Guards direct calls with a name from the wrong dictionary. A name unknown in both
            // dictionaries never reaches this point from the public setters.
            if (!channelList.ContainsKey(name))
            {
                PrintMessageToDebugSp("Output with name <" + name + "> not defined.", true);
                return;
            }
            // With no shared-property container nothing is sent or recorded, and LastValue keeps
            // its previous content.
            if (SharedProperties == null)
            {
                return;
            }
            // Values coming from the Python interpreter are converted before comparison and
            // sending, so the rest of the path handles one set of types for both languages.
            if (value is Python.Runtime.PyObject)
            {
                value = ConvertPythonObject(value);
            }

            // Every output written by the script is recorded once in ignoreOutputsAtScriptEnd.
            // Inputs written through this path are not recorded.
            if (_outputs.ContainsKey(name) && !ignoreOutputsAtScriptEnd.Contains(name))
            {
                ignoreOutputsAtScriptEnd.Add(name);
            }

            SharedProperty sp;
            try
            {
                // Single-element channels map to one shared property. Multi-element channels map
                // to one shared property per index.
                if (channelList[name].NumberOfElements == 1)
                {
                    bool triggerDptUpdate;

                    // The shared property is looked up by the internal name derived from the
                    // channel. If none exists, nothing is sent, but LastValue and the current
                    // value are still updated below.
                    sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channelList[name]));

                    if (sp != null)
                    {
                        object currentValue = channelList[name].LastValue;
                        bool valueChanged = CheckValueChanged(currentValue, value);
                        // Sends when the caller forces it, when the channel is set to trigger on
                        // every write, or when the value differs from the last one stored.
                        triggerDptUpdate = forceTrigger || (!channelList[name].TriggerOutputsOnlyOnchange || valueChanged);
                        if (triggerDptUpdate)
                        {
                            sp.SendValue(value);
                        }
                    }

                    // LastValue is updated even when nothing was sent, so an unchanged value
                    // written again does not trigger later.
                    channelList[name].LastValue = value;
                    channelList[name].SetCurrentValue(value);
                }
                else
                {
                    // Only the upper bound is checked. With three elements, index 3 is rejected
                    // with a message here, while indices 0 to 2 go on.
                    if (index > (channelList[name].NumberOfElements - 1))
                    {
                        PrintMessageToDebugSp(string.Format("Index <{0}> is greater than number of elements for output <{1}>.", index, name), true);
                        return;
                    }

                    // When LastValue is not yet an object array, this fresh array is used for the
                    // comparison and is then stored as LastValue together with the new element.
                    object[] currentValues = new object[channelList[name].NumberOfElements];
                    // A stored LastValue that is an object[] holds one entry per element and is
                    // updated in place at the given index.
                    if ((channelList[name].LastValue != null) && (channelList[name].LastValue.GetType() == typeof(object[])))
                    {
                        currentValues = (object[])channelList[name].LastValue;
                    }

                    object currentValue = currentValues[index];
                    object newValue = value;
                    bool valueChanged = CheckValueChanged(currentValue, newValue);

                    // Unlike the single-element case, the trigger-on-every-write rule only applies
                    // to channels whose direction is Output. A multi-element input channel
                    // therefore sends only when forced or when its element changed.
                    bool triggerDptUPdate = forceTrigger || ((!channelList[name].TriggerOutputsOnlyOnchange && channelList[name].Direction == Direction.Output) || valueChanged);
                    if (triggerDptUPdate)
                    {
                        // The per-element shared property name includes the index, so each element
                        // is sent on its own.
                        sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channelList[name], index));
                        if (sp != null)
                        {
                            sp.SendValue(value);
                        }
                    }

                    // The element is stored even when nothing was sent, keeping the per-element
                    // comparison in step with what the script last wrote.
                    currentValues[index] = value;
                    channelList[name].LastValue = currentValues;
                    channelList[name].SetCurrentValue(value, index);
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SetOutputSpFromLua() Execption in the LUA interpreter during processing of output " + name + ": " + ExceptionHelper.GetaAllMessages(ex), true);
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Socket handling

        /// <summary>
        /// TCP clients accepted by the script's server socket, keyed by a string identifier. Their
        /// received messages are queued per key in the dictionary below.
        /// </summary>
        private Dictionary<string, System.Net.Sockets.TcpClient> tcpServerConnectedClients = new Dictionary<string, System.Net.Sockets.TcpClient>();
        private Dictionary<string, Queue<string>> tcpServerReceivedMessages = new Dictionary<string, Queue<string>>();
        /// <summary>
        /// Single queue of messages received on the script's own client connection.
        /// </summary>
        private Queue<string> tcpClientReceivedMessages = new Queue<string>();
        #endregion

        #region REST and WebSocket handling
        /// <summary>
        /// Last error and status text of a web request. Both start empty, so nothing is reported
        /// before the first request.
        /// </summary>
        private string _webRequestLastError = "";
        private string _webRequestLastStatus = "";
        #endregion

        #region Utilities & Helper Functions

        #region Datastore
        /// <summary>
        /// Key/value store for script data. The keys listed in _persistantKeys are the ones marked
        /// as persistent.
        /// </summary>
        private Dictionary<string, object> _valueStorage = new Dictionary<string, object>();
        private List<string> _persistantKeys = new List<string>();
        #endregion
        #region other
        /// <summary>
        /// Names of outputs the script has written, filled by SetDatapoint and never holding
        /// duplicates.
        /// </summary>
        private List<string> ignoreOutputsAtScriptEnd = new List<string>();
        #endregion
        #endregion
        #endregion


        /// <summary>
        /// Starter script shown for Lua. It defines the ScriptFunc entry point and a commented-out
        /// example assignment.
        /// </summary>
        private string _ExampleCode_Lua = "-- This function is the entry point and has to exist\r\n-- Subfunctions can be used\r\nfunction ScriptFunc()\r\n" +
            "\t-- The defined inputs and outputs are accessable by their names defined in the channel editor\r\n" +
            "\t-- ausgang1 = eingang1\r\nend";
        private string _ExampleCode_Python = "#This function is the entry point and has to exist\r\n#Subfunctions can be used\r\ndef ScriptFunc():\r\n" + "\t# The defined inputs and outputs are accessable by their names defined in the channel editor\r\n\t# ausgang1 = eingang1";
        /// <summary>
        /// Picks the starter script that matches the configured interpreter language. Any other
        /// language gets an empty string.
        /// </summary>
        private string _ExampleCode
        {
            get
            {
                if (this._Property_ScriptInterpreterConfig.Language == Language.NLua)
                {
                    return _ExampleCode_Lua;
                }
                else if (this._Property_ScriptInterpreterConfig.Language == Language.Python)
                {
                    return _ExampleCode_Python;
                }
                return "";
            }
        }


        #region Methods

        /// <summary>
        /// Starts as true, so the driver counts as active until something clears it.
        /// </summary>
        private bool DriverActivated = true;
        #endregion

        #region Eingabe/Ausgabe inputs & outputs SPs

        /// <summary>
        /// Maps channel names to their identifiers.
        /// </summary>
        Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

        string compId = "";
        string compName = "";

        /// <summary>
        /// Lock-free queues of pending shared-property triggers and special triggers, so producers
        /// on other threads can enqueue without holding luaTaskRunningLock.
        /// </summary>
        System.Collections.Concurrent.ConcurrentQueue<SpTriggerData> _SpTriggerQueue = new System.Collections.Concurrent.ConcurrentQueue<SpTriggerData>();
        System.Collections.Concurrent.ConcurrentQueue<SpecialTriggerData> _SpecialTriggerQueue = new System.Collections.Concurrent.ConcurrentQueue<SpecialTriggerData>();
        object luaTaskRunningLock = new object();
        /// <summary>
        /// Per channel name, the list of integer indices that take part in triggering.
        /// </summary>
        Dictionary<string, List<int>> triggerChannels = new Dictionary<string, List<int>>();

        object ScriptLock = new object();
        /// <summary>
        /// Created signaled, so the first wait on it returns at once. After that, each Set releases
        /// exactly one waiter and the event resets itself.
        /// </summary>
        AutoResetEvent inputCurrentValueSyncObject = new AutoResetEvent(true);

        /// <summary>
        /// Script text to run, plus a patched copy of it. Both start empty until code is loaded.
        /// </summary>
        string _CodeToUse = "";
        string _CodeToUse_Patched = "";

        /// <summary>
        /// Maps a shared property's Guid to its channel data, so incoming values can be routed to
        /// the right channel.
        /// </summary>
        Dictionary<Guid, LuaChannelData> _spIdTochannelMap = new Dictionary<Guid, LuaChannelData>();

        #endregion

        #region Properties

        /// <summary>
        /// Each property below is a typed view over a value stored by key through GetValue and
        /// SetValue. The getters cast directly, so a stored value of another type throws
        /// InvalidCastException, and a null stored for a value-type property throws when unboxed.
        /// </summary>
        public ScriptInterpreterConfig _Property_ScriptInterpreterConfig
        {
            get { return (ScriptInterpreterConfig)GetValue("ScriptInterpreterConfig"); }
            set { SetValue("ScriptInterpreterConfig", value); }
        }

        public int _Property_FontSize
        {
            get { return (int)GetValue("FontSize"); }
            set { SetValue("FontSize", value); }
        }

        public ColorInfo _Property_ForeColor
        {
            get { return (ColorInfo)GetValue("ForeColor"); }
            set { SetValue("ForeColor", value); }
        }

        public ColorInfo _Property_BackColor
        {
            get { return (ColorInfo)GetValue("BackColor"); }
            set { SetValue("BackColor", value); }
        }

        public LuaChannelList _Property_Channels
        {
            get { return (LuaChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public bool _Property_Utf8Encoding
        {
            get { return (bool)GetValue("Utf8Encoding"); }
            set { SetValue("Utf8Encoding", value); }
        }

        /// <summary>
        /// Stored under the key "LuaCode", which differs from the property name. Persisted
        /// configuration uses that key.
        /// </summary>
        public LuaCodeData _Property_Code
        {
            get { return (LuaCodeData)GetValue("LuaCode"); }
            set { SetValue("LuaCode", value); }
        }

        public string _Property_CodeFile
        {
            get { return (string)GetValue("CodeFile"); }
            set { SetValue("CodeFile", value); }
        }

        public bool _Property_CallAtInit
        {
            get { return (bool)GetValue("CallAtInit"); }
            set { SetValue("CallAtInit", value); }
        }

        public bool _Property_ReadNetValuesOnInit
        {
            get { return (bool)GetValue("ReadNetValuesOnInit"); }
            set { SetValue("ReadNetValuesOnInit", value); }
        }

        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("DriverOnOff"); }
            set { SetValue("DriverOnOff", value); }
        }

        /// <summary>
        /// Stored under the key "BuildInModules", spelled differently from the property name. Any
        /// code reading the raw key must use that spelling.
        /// </summary>
        public string _Property_BuiltInModules
        {
            get { return (string)GetValue("BuildInModules"); }
            set { SetValue("BuildInModules", value); }
        }

        public AuthPwd _Property_Password
        {
            get { return (AuthPwd)GetValue("Password"); }
            set { SetValue("Password", value); }
        }

        public string _Property_PasswordCrypted
        {
            get { return (string)GetValue("PasswordCrypted"); }
            set { SetValue("PasswordCrypted", value); }
        }

        public Trigger _Property_Trigger
        {
            get { return (Trigger)GetValue("Trigger"); }
            set { SetValue("Trigger", value); }
        }

        /// <summary>
        /// Reads and writes the key "CyclicTriggerInterval". The property name's spelling differs
        /// from the key it reads.
        /// </summary>
        public int _Property_CycclicTriggerIntervall
        {
            get { return (int)GetValue("CyclicTriggerInterval"); }
            set { SetValue("CyclicTriggerInterval", value); }
        }

        public int _Property_ProcessingDelay
        {
            get { return (int)GetValue("ProcessingDelay"); }
            set { SetValue("ProcessingDelay", value); }
        }

        public bool _Property_DelayTriggerDuringProcessing
        {
            get { return (bool)GetValue("DelayTriggerDuringProcessing"); }
            set { SetValue("DelayTriggerDuringProcessing", value); }
        }

        public ParalleProcessImplementation _Property_ProcessingImplementation
        {
            get { return (ParalleProcessImplementation)GetValue("ProcessingImplementation"); }
            set { SetValue("ProcessingImplementation", value); }
        }

        #endregion
    }
}
