/*
 * Wraps single SNMP values of fixed types as scalar objects keyed by an OID string, each holding
 * one typed value that the Data property returns and replaces. Every setter applies the same
 * check: null throws ArgumentNullException, and a value whose TypeCode differs from the class's
 * own type throws ArgumentException, so a stored value keeps its declared SNMP type.
 */
using System;
using Lextm.SharpSnmpLib;
using Sydefen.ComponentUtils.Snmp.SharpSnmp.Engine;

namespace Sydefen.ComponentUtils.Snmp.SharpSnmp
{     
     /// <summary>
     /// Holds a Gauge32 starting at 0; an Integer32 carrying the same number is still rejected by
     /// the setter because its TypeCode is Integer32, not Gauge32.
     /// </summary>
     public sealed class Gauge32Object : ScalarObject
     {
         Gauge32 _value = new Gauge32(0);
         /// <summary>
         /// Only the OID is taken here; Data returns the default value until it is set.
         /// </summary>
         public Gauge32Object(string oid) : base(new ObjectIdentifier(oid)){}
         public override ISnmpData Data
         {
             get
             {
                 return _value;
             }
             set   
             {
                 if (value == null) throw new ArgumentNullException("value");
                 if (value.TypeCode != SnmpType.Gauge32) throw new ArgumentException("Invalid data type.", "value");
                 // The cast relies on the TypeCode check just above, and it swaps the held
                 // reference for the new value object.
                 _value = (Gauge32)value;
             }
         }
     }
     
     /// <summary>
     /// Same pattern as the Gauge32 wrapper, for a 64-bit counter starting at 0.
     /// </summary>
     public sealed class Counter64Object : ScalarObject
     {
         Counter64 _value = new Counter64(0);
         public Counter64Object(string oid) : base(new ObjectIdentifier(oid)){}
         public override ISnmpData Data
         {
             get
             {
                 return _value;
             }
             set   
             {
                 if (value == null) throw new ArgumentNullException("value");
                 if (value.TypeCode != SnmpType.Counter64) throw new ArgumentException("Invalid data type.", "value");
                 _value = (Counter64)value;
             }
         }
     }

     public sealed class Counter32Object : ScalarObject
     {
         Counter32 _value = new Counter32(0);
         public Counter32Object(string oid) : base(new ObjectIdentifier(oid)){}
         public override ISnmpData Data
         {
             get
             {
                 return _value;
             }
             set   
             {
                 if (value == null) throw new ArgumentNullException("value");
                 if (value.TypeCode != SnmpType.Counter32) throw new ArgumentException("Invalid data type.", "value");
                 _value = (Counter32)value;
             }
         }
     }

     public sealed class Integer32Object : ScalarObject
     {
         Integer32 _value = new Integer32(0);
         public Integer32Object(string oid) : base(new ObjectIdentifier(oid)){}
         public override ISnmpData Data
         {
             get
             {
                 return _value;
             }
             set   
             {
                 if (value == null) throw new ArgumentNullException("value");
                 if (value.TypeCode != SnmpType.Integer32) throw new ArgumentException("Invalid data type.", "value");
                 _value = (Integer32)value;
             }
         }
     }

     /// <summary>
     /// Unlike the numeric wrappers, the starting value is the text UNKNOWN, which Data returns
     /// until an OctetString is set.
     /// </summary>
     public sealed class OctedStringObject : ScalarObject
     {
         OctetString _name = new OctetString("UNKNOWN");
         public OctedStringObject(string oid) : base(new ObjectIdentifier(oid)){}
         public override ISnmpData Data
         {
             get
             {
                 return _name;
             }
             set   
             {
                 if (value == null) throw new ArgumentNullException("value");
                 if (value.TypeCode != SnmpType.OctetString) throw new ArgumentException("Invalid data type.", "value");
                 _name = (OctetString)value;
             }
         }
     }
}
