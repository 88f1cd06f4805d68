/*
 * Persists and copies named member values of objects through a SerializationList of
 * SerializationEntry records, which each constructor rebuilds via InitSerialization. Saving walks
 * the entries, reads each value by reflection, turns enums into strings and stores the result in a
 * Hashtable keyed by entry name. GetObjectData wraps that table as AllValues, and SaveToXMLStream
 * writes it with BinaryFormatter. Loading runs the walk backwards: the serialization constructor
 * keeps the table until OnDeserialization applies it, or reads per-name values directly when no
 * table is present. CopyFrom moves values between two instances whose entry names match.
 */
using System;
using System.Text;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Data;
using System.Collections;
using System.IO;
using Sydefen.Definitions;

namespace Sydefen.Utils.License
{
    public class SerializableSydefen : ISerializable, IDeserializationCallback
    {
        private static string ELT_SerializationHelper_Serializeable_341_0_die_typen_lassen_sich_nicht_voneinander_kopieren_wert_;
        private static string ELT_SerializationHelper_Serializeable_341_1__fehlt;
        private const bool DebugSerialization = false;
        /// <summary>
        /// Table read by the serialization constructor and applied later in OnDeserialization. It
        /// stays null when the stream used the per-name form.
        /// </summary>
        private Hashtable AllValues;

        /// <summary>
        /// Sets German default message texts first, then passes each one by ref to
        /// ResXHelper.GetString with the resource key of the same name, so the resource set can
        /// supply the text.
        /// </summary>
        static SerializableSydefen()
        {
            ELT_SerializationHelper_Serializeable_341_0_die_typen_lassen_sich_nicht_voneinander_kopieren_wert_ = "Die Typen lassen sich nicht voneinander kopieren, Wert ";
            ELT_SerializationHelper_Serializeable_341_1__fehlt = " fehlt";
            InitStaticStrings();
        }

        private static void InitStaticStrings()
        {
            ResourceManager rm = new ResourceManager("Sydefen.Resources.Sydefen.Framework.Core", Sydefen.Resources.ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "ELT_SerializationHelper_Serializeable_341_0_die_typen_lassen_sich_nicht_voneinander_kopieren_wert_", ref ELT_SerializationHelper_Serializeable_341_0_die_typen_lassen_sich_nicht_voneinander_kopieren_wert_);
            ResXHelper.GetString(rm, "ELT_SerializationHelper_Serializeable_341_1__fehlt", ref ELT_SerializationHelper_Serializeable_341_1__fehlt);
        }

        public event InitializeSerializationHandler OnInitSerialization;
        public event ValueChangedHandler OnValueChanged;
        /// <summary>
        /// Raises OnValueChanged with the entry registered under name and the previous value; the
        /// entry is null when no such name exists. Handler exceptions are traced and never reach
        /// the caller.
        /// </summary>
        public void ValueChanged(string name, Object oldValue)
        {
            try
            {
                if (OnValueChanged != null)
                {
                    OnValueChanged(ToSerialize[name], oldValue);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Entries of this instance, emptied and refilled by InitSerialization. Every save, load
        /// and copy path iterates it.
        /// </summary>
        protected SerializationList _ToSerialize = new SerializationList();
        public SerializationList ToSerialize
        {
            get
            {
                return _ToSerialize;
            }
        }

        /// <summary>
        /// Set to true by CopyFrom before it copies anything, and never reset there.
        /// </summary>
        public bool DeSerializedForCopyAndPaste = false;
        /// <summary>
        /// Copies each source entry not flagged DontSerializeAtAll or DontSerializeOnCopyPaste into
        /// the entry of the same name here, reading and writing through the locking Value property.
        /// A null source does nothing. A failing single read or write is traced and skipped.
        /// </summary>
        public void CopyFrom(SerializableSydefen AComp)
        {
            if (AComp == null)
            {
                return;
            }
            DeSerializedForCopyAndPaste = true;
            try
            {
                foreach (string sItem in AComp.ToSerialize.Keys)
                {
                    // Every source key must also exist in this instance's list. A missing one
                    // throws with a message built from the two localized strings around the key,
                    // which is traced and rethrown below; values copied earlier in the loop stay
                    // copied.
                    if (!AComp.ToSerialize.Contains(sItem) || !ToSerialize.Contains(sItem))
                    {
                        throw new Exception(ELT_SerializationHelper_Serializeable_341_0_die_typen_lassen_sich_nicht_voneinander_kopieren_wert_ + sItem + ELT_SerializationHelper_Serializeable_341_1__fehlt);
                    }
                    SerializationEntry se = AComp.ToSerialize[sItem];
                    SerializationEntry se1 = ToSerialize[sItem];
                    if (!se.DontSerializeAtAll && !se.DontSerializeOnCopyPaste)
                    {
                        Object obj = 0;
                        try
                        {
                            obj = se.Value;
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error(ex.ToString());
                        }
                        try
                        {
                            se1.Value = obj;
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error(ex.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                throw;
            }
        }



        /// <summary>
        /// Clears the entry list, then lets OnInitSerialization handlers or an override register
        /// entries. Both constructors call this after BeforeCreate, so only a BeforeCreate override
        /// could have attached a handler by then. An override also runs before the derived class's
        /// constructor body.
        /// </summary>
        protected virtual void InitSerialization()
        {
            _ToSerialize.Clear();
            if (OnInitSerialization != null)
            {
                OnInitSerialization(this);
            }
        }

        /// <summary>
        /// Writes the whole state as the single AllValues object, which is the form the
        /// serialization constructor looks for first.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Hashtable ht = new Hashtable();
            SerializeToHashtable(ht);
            info.AddValue("AllValues", ht, typeof(System.Object));
        }


        /// <summary>
        /// Formatter constructor: BeforeCreate and InitSerialization run first so that _ToSerialize
        /// holds live entries before any stored value is matched to them.
        /// </summary>
        protected SerializableSydefen(SerializationInfo info, StreamingContext context)
        {
            IncCount(this.GetType());
            double dStart = 0;
            try
            {
                dStart = Timer;
                BeforeCreate();
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                InitSerialization();
            }
            catch (Exception)
            {
                throw;
            }
            double dDone = Timer;
            try
            {
                // A missing AllValues name makes GetValue throw SerializationException, which is
                // swallowed here, and the as cast yields null for a non-Hashtable. Either case
                // sends control to the per-name branch.
                AllValues = info.GetValue("AllValues", typeof(System.Object)) as System.Collections.Hashtable;
            }
            catch (Exception)
            {
            }
            // Per-name form: each serialized entry is fetched by its Name. A failure on one entry
            // is traced and does not stop the others.
            if (AllValues == null)
            {
                try
                {
                    foreach (SerializationEntry se in _ToSerialize.Values)
                    {
                        {
                            if (!se.DontSerializeAtAll)
                            {
                                Object obj = null;
                                Type ty = se.MemberType;
                                try
                                {
                                    // Called only to learn the stored type, so an enum member is
                                    // fetched as a string and then parsed back by
                                    // ConvertForDeSerialization.
                                    ConvertForSerialization(se, obj, ref ty);
                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error(ex.ToString());
                                }
                                try
                                {
                                    obj = info.GetValue(se.Name, ty);
                                    try
                                    {
                                        obj = ConvertForDeSerialization(se, obj);
                                        // Written through Value_NoLock, which skips the lock on
                                        // SerObject that Value takes.
                                        se.Value_NoLock = obj;
                                    }
                                    catch (Exception ex)
                                    {
                                        SimpleTrace.Error(ex.ToString());
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error(ex.ToString());
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs the same start as the serialization constructor: BeforeCreate, then
        /// InitSerialization.
        /// </summary>
        protected SerializableSydefen()
        {
            IncCount(this.GetType());
            try
            {
                double dStart = Timer;
                BeforeCreate();
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                InitSerialization();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The formatter calls this once the whole object graph is read. A deserialized Hashtable
        /// is only usable after its own OnDeserialization rebuilds its buckets, hence the explicit
        /// call before the values are applied.
        /// </summary>
        public void OnDeserialization(Object sender)
        {
            if (AllValues != null)
            {
                ((IDeserializationCallback)AllValues).OnDeserialization(this);
                DeSerializeFromHashtable(AllValues);
            }
        }

        public static double Timer
        {
            get
            {
                return 0;
            }
        }

        public static void IncCount(Type t)
        {
        }
        public static void AddTime(Type t, Hashtable statistics, double time)
        {
        }

        /// <summary>
        /// Writes count, time, min and max tab-separated with four decimals. A null value writes
        /// four tabs instead, so the columns stay aligned.
        /// </summary>
        private static void WriteStats(StreamWriter sw, Type ttt, object svo)
        {
            if (svo == null)
            {
                sw.Write("\t\t\t\t");
                return;
            }
            StatValues stat = (StatValues)svo;
            sw.Write("" + stat.Count + "\t" + stat.Time.ToString("    0.0000") + "\t" + stat.Min.ToString("    0.0000") + "\t" + stat.Max.ToString("    0.0000") + "\t");
        }

        public static void SaveStats()
        {
        }

        private struct StatValues
        {
            public double Time;
            public double Min;
            public double Max;
            public int Count;
            public StatValues(double TimeIn, double MinIn, double MaxIn, int CountIn)
            {
                this.Time = TimeIn;
                this.Min = MinIn;
                this.Max = MaxIn;
                this.Count = CountIn;
            }
        }


        /// <summary>
        /// Stores one item per entry not flagged DontSerializeAtAll, keyed by entry Name and
        /// overwriting any existing key. If reading the value throws, the trace is written and the
        /// name is still stored, with null.
        /// </summary>
        protected virtual void SerializeToHashtable(Hashtable SerContainer)
        {
            try
            {
                foreach (SerializationEntry se in _ToSerialize.Values)
                {
                    if (!se.DontSerializeAtAll)
                    {
                        object obj = null;
                        try
                        {
                            obj = se.Value;
                            Type ty = typeof(object);
                            // For enum members this turns the value into its name text, e.g. an
                            // enum value named Auto is stored as "Auto".
                            obj = ConvertForSerialization(se, obj, ref ty);
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error(ex.ToString());
                        }
                        try
                        {
                            SerContainer[se.Name] = obj;
                        }
                        catch (Exception ex)
                        {
                            SimpleTrace.Error(ex.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Applies only names present in the container, so any other entry keeps the value the
        /// object already holds. Each value passes through ConvertForDeSerialization and is written
        /// with Value_NoLock. A failure on one entry is traced and the loop continues.
        /// </summary>
        protected virtual void DeSerializeFromHashtable(Hashtable SerContainer)
        {
            double dStart = Timer;
            try
            {
                foreach (SerializationEntry se in _ToSerialize.Values)
                {
                    {
                        if (!se.DontSerializeAtAll)
                        {
                            // A null container throws here at the first serialized entry; the
                            // outer handler traces and rethrows it.
                            if (SerContainer.ContainsKey(se.Name))
                            {
                                object obj = SerContainer[se.Name];
                                try
                                {
                                    obj = ConvertForDeSerialization(se, obj);
                                    se.Value_NoLock = obj;
                                }
                                catch (Exception ex)
                                {
                                    SimpleTrace.Error(ex.ToString());
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                throw;
            }
        }

        protected virtual void BeforeCreate()
        {
        }

        public virtual bool ForceUpdateForMember(string sMemberName)
        {
            return false;
        }

        /// <summary>
        /// Only enum members change: the value becomes its name text, null becomes an empty string,
        /// and type is set to string so the per-name reader fetches a string. Non-enum values and
        /// their type come back unchanged.
        /// </summary>
        public virtual object ConvertForSerialization(SerializationEntry se, object val, ref Type type)
        {
            if (se.MemberType.IsEnum)
            {
                if (val != null)
                {
                    val = val.ToString();
                }
                else
                {
                    val = "";
                }
                type = typeof(string);
            }
            return val;
        }

        /// <summary>
        /// Reverses the enum case. A non-string value is first turned into text, e.g. a boxed 2
        /// becomes "2", which Enum.Parse accepts as the numeric value. Null passes through
        /// unchanged.
        /// </summary>
        public virtual object ConvertForDeSerialization(SerializationEntry se, object val)
        {
            if (se.MemberType.IsEnum)
            {
                if (val != null)
                {
                    if (!(val is string))
                    {
                        val = val.ToString();
                    }
                    // The empty string saved for a null enum makes Enum.Parse throw. Both callers
                    // trace that and leave the member as it was.
                    val = Enum.Parse(se.MemberType, (string)val);
                }
            }
            return val;
        }

        /// <summary>
        /// Writes the entry hashtable in BinaryFormatter's binary format.
        /// </summary>
        public void SaveToXMLStream(Stream fs)
        {
            Hashtable SerContainer = new Hashtable();

            SerializeToHashtable(SerContainer);

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // Simple style records assembly names without version details, so a reader holding
            // another assembly version can still resolve the types.
            f.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
            f.Serialize(fs, SerContainer);
        }

        /// <summary>
        /// FileMode.Create replaces an existing file. Failures are traced with the file name and
        /// rethrown, and the stream is closed in every case.
        /// </summary>
        public void SaveToXMLFile(string filename)
        {
            FileStream fs =
                new FileStream(filename,
                    FileMode.Create,
                    FileAccess.Write);

            try
            {
                SaveToXMLStream(fs);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("During save of file: " + filename + " " + ex.ToString());
                throw;
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// A read error is traced and SerContainer stays null. DeSerializeFromHashtable then throws
        /// as soon as it meets a serialized entry.
        /// </summary>
        public void LoadFromXMLStream(Stream fs)
        {
            Hashtable SerContainer = null;

            try
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                SerContainer = (Hashtable)f.Deserialize(fs);
            }
            catch (Exception e)
            {
                // We goofed somehow, log the error.
                SimpleTrace.Error(e.ToString());
            }

            DeSerializeFromHashtable(SerContainer);
        }

        /// <summary>
        /// Errors from reading propagate to the caller, and the file is closed in every case.
        /// </summary>
        public void LoadFromXMLFile(string filename)
        {
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            try
            {
                LoadFromXMLStream(fs);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Redirects one type name during binary deserialization; every other name passes through
        /// unchanged. Type.GetType returns null when the combined name cannot be resolved.
        /// </summary>
        public sealed class SydefenDeserializationBinder : SerializationBinder
        {
            /// <summary>
            /// Wird zwischengeschaltet um eine Umbenennnung des DB-Outpu tevents zu ermöglichen
            /// </summary>
            public override Type BindToType(String assemblyName, String typeName)
            {
                Type typeToDeserialize = null;
                string sTypeName = typeName;
                string sAssemblyName = assemblyName;
                if (typeName == "Sydefen.Components.MaximumWaechter.EventOutput")
                {
                    sTypeName = "MaximumWaechterDef.EventEventOutput";
                    // The assembly is redirected only when the old assembly name contains
                    // Sydefen.Components.Visual. Otherwise the original assembly is kept with the
                    // new type name.
                    if (sAssemblyName.IndexOf("Sydefen.Components.Visual") != -1)
                    {
                        sAssemblyName = "SydefenDef, Culture=neutral, PublicKeyToken=null";
                    }
                }
                typeToDeserialize = Type.GetType(String.Format("{0}, {1}", sTypeName, sAssemblyName));
                return typeToDeserialize;
            }
        }


    }
}
