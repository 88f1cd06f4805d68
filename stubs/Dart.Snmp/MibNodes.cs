// Stand-in for Dart PowerSNMP (Dart.Snmp): the nodes of MIB modules, by name. Parse reads the text of SMIv1 and
// SMIv2 modules (OBJECT IDENTIFIER values, MODULE-IDENTITY, OBJECT-IDENTITY, OBJECT-TYPE, NOTIFICATION-TYPE,
// TRAP-TYPE, groups and compliances, type assignments and TEXTUAL-CONVENTIONs; IMPORTS and MACRO bodies are
// skipped); GenerateNodes resolves the OIDs of all parsed modules together, from the standard roots (iso, ...,
// mib-2, enterprises, snmpV2) and the nodes already known, and sets each node's usage (scalar, table, row,
// column, index) and value type from its syntax through the type assignments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Dart.Snmp
{
    [Serializable]
    public class MibNodes : Dictionary<string, MibNode>
    {
        private sealed class Definition
        {
            public string Name;
            public string Module;
            public string Macro;
            public List<string> OidValue = new List<string>();
            public Dictionary<string, string> Clauses = new Dictionary<string, string>();
        }

        [NonSerialized]
        private List<Definition> _Definitions = new List<Definition>();
        [NonSerialized]
        private Dictionary<string, string> _Types = new Dictionary<string, string>();
        [NonSerialized]
        private HashSet<string> _Sequences = new HashSet<string>();

        private static readonly Dictionary<string, string> Roots = new Dictionary<string, string>
        {
            { "ccitt", "0" }, { "zeroDotZero", "0.0" }, { "iso", "1" }, { "joint-iso-ccitt", "2" },
            { "org", "1.3" }, { "dod", "1.3.6" }, { "internet", "1.3.6.1" }, { "directory", "1.3.6.1.1" },
            { "mgmt", "1.3.6.1.2" }, { "mib-2", "1.3.6.1.2.1" }, { "transmission", "1.3.6.1.2.1.10" },
            { "experimental", "1.3.6.1.3" }, { "private", "1.3.6.1.4" }, { "enterprises", "1.3.6.1.4.1" },
            { "security", "1.3.6.1.5" }, { "snmpV2", "1.3.6.1.6" }, { "snmpDomains", "1.3.6.1.6.1" },
            { "snmpProxys", "1.3.6.1.6.2" }, { "snmpModules", "1.3.6.1.6.3" }, { "snmp", "1.3.6.1.2.1.11" }
        };

        private static readonly Dictionary<string, Type> BaseTypes = new Dictionary<string, Type>
        {
            { "INTEGER", typeof(SimpleType.Integer) }, { "Integer32", typeof(SimpleType.Integer) },
            { "Unsigned32", typeof(SimpleType.UInteger) }, { "Gauge32", typeof(SimpleType.Gauge) }, { "Gauge", typeof(SimpleType.Gauge) },
            { "Counter32", typeof(SimpleType.Counter) }, { "Counter", typeof(SimpleType.Counter) }, { "Counter64", typeof(SimpleType.Counter64) },
            { "TimeTicks", typeof(SimpleType.TimeTicks) }, { "IpAddress", typeof(SimpleType.IPAddress) }, { "NetworkAddress", typeof(SimpleType.IPAddress) },
            { "OBJECT IDENTIFIER", typeof(SimpleType.ObjectId) }, { "OCTET STRING", typeof(SimpleType.OctetString) },
            { "BITS", typeof(SimpleType.OctetString) }, { "Opaque", typeof(SimpleType.OctetString) }
        };

        // Textual conventions of SNMPv2-TC and other common modules, for modules that are not parsed.
        private static readonly Dictionary<string, string> KnownConventions = new Dictionary<string, string>
        {
            { "DisplayString", "OCTET STRING" }, { "PhysAddress", "OCTET STRING" }, { "MacAddress", "OCTET STRING" },
            { "DateAndTime", "OCTET STRING" }, { "SnmpAdminString", "OCTET STRING" }, { "OwnerString", "OCTET STRING" },
            { "TruthValue", "INTEGER" }, { "RowStatus", "INTEGER" }, { "StorageType", "INTEGER" }, { "TimeInterval", "INTEGER" },
            { "TestAndIncr", "INTEGER" }, { "InterfaceIndex", "INTEGER" }, { "InterfaceIndexOrZero", "INTEGER" },
            { "TimeStamp", "TimeTicks" }, { "AutonomousType", "OBJECT IDENTIFIER" }, { "VariablePointer", "OBJECT IDENTIFIER" },
            { "RowPointer", "OBJECT IDENTIFIER" }, { "InstancePointer", "OBJECT IDENTIFIER" }, { "TAddress", "OCTET STRING" },
            { "TDomain", "OBJECT IDENTIFIER" }
        };

        private static readonly HashSet<string> ClauseWords = new HashSet<string>
        {
            "SYNTAX", "UNITS", "ACCESS", "MAX-ACCESS", "MIN-ACCESS", "STATUS", "DESCRIPTION", "REFERENCE", "INDEX", "AUGMENTS",
            "DEFVAL", "OBJECTS", "NOTIFICATIONS", "ENTERPRISE", "VARIABLES", "LAST-UPDATED", "ORGANIZATION", "CONTACT-INFO",
            "REVISION", "DISPLAY-HINT", "MODULE", "MANDATORY-GROUPS", "GROUP", "OBJECT", "WRITE-SYNTAX", "PRODUCT-RELEASE",
            "SUPPORTS", "INCLUDES", "VARIATION", "CREATION-REQUIRES"
        };

        public MibNodes() { }

        protected MibNodes(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        /// <summary>The v1 traps of the parsed modules by name (after GenerateNodes).</summary>
        public Dictionary<string, MibTrap> Traps { get; } = new Dictionary<string, MibTrap>();

        /// <summary>The nodes by OID (after GenerateNodes).</summary>
        public Dictionary<string, MibNode> MibNodesByOid { get; } = new Dictionary<string, MibNode>();

        #region parsing
        /// <summary>Reads the modules of a MIB text; GenerateNodes makes their nodes.</summary>
        public void Parse(Stream stream)
        {
            if (_Definitions == null) { _Definitions = new List<Definition>(); _Types = new Dictionary<string, string>(); _Sequences = new HashSet<string>(); }
            string text;
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
                text = reader.ReadToEnd();
            List<string> tokens = Tokenize(text);
            int i = 0;
            while (i < tokens.Count)
            {
                int def = tokens.IndexOf("DEFINITIONS", i);
                if (def < 1) break;
                string module = tokens[def - 1];
                i = def + 1;
                while (i < tokens.Count && tokens[i] != "BEGIN") i++;
                i++;
                i = ParseModuleBody(tokens, i, module);
            }
        }

        private int ParseModuleBody(List<string> t, int i, string module)
        {
            while (i < t.Count && t[i] != "END")
            {
                string word = t[i];
                if (word == "IMPORTS" || word == "EXPORTS")
                {
                    while (i < t.Count && t[i] != ";") i++;
                    i++;
                    continue;
                }
                if (i + 1 >= t.Count) break;
                string next = t[i + 1];
                if (next == "MACRO")
                {
                    i = SkipPast(t, i + 2, "END");
                    continue;
                }
                if (next == "OBJECT" && i + 3 < t.Count && t[i + 2] == "IDENTIFIER" && t[i + 3] == "::=")
                {
                    Definition d = new Definition { Name = word, Module = module, Macro = "OBJECT IDENTIFIER" };
                    i = ReadOidValue(t, i + 4, d.OidValue);
                    _Definitions.Add(d);
                    continue;
                }
                if (next == "::=")
                {
                    i += 2;
                    if (i < t.Count && t[i] == "TEXTUAL-CONVENTION")
                    {
                        i++;
                        while (i < t.Count && t[i] != "SYNTAX" && t[i] != "END") i = SkipValue(t, i);
                        if (i < t.Count && t[i] == "SYNTAX") { string syntax; i = ReadType(t, i + 1, out syntax); _Types[word] = syntax; }
                    }
                    else
                    {
                        string syntax;
                        i = ReadType(t, i, out syntax);
                        if (syntax.StartsWith("SEQUENCE") && !syntax.StartsWith("SEQUENCE OF")) _Sequences.Add(word);
                        else _Types[word] = syntax;
                    }
                    continue;
                }
                if (IsMacroName(next))
                {
                    Definition d = new Definition { Name = word, Module = module, Macro = next };
                    i += 2;
                    while (i < t.Count && t[i] != "::=" && t[i] != "END")
                    {
                        string clause = t[i];
                        if (ClauseWords.Contains(clause))
                        {
                            string value;
                            if (clause == "SYNTAX" || clause == "WRITE-SYNTAX") i = ReadType(t, i + 1, out value);
                            else i = ReadClauseValue(t, i + 1, out value);
                            if (clause == "OBJECT" || clause == "GROUP" || clause == "MODULE") { d.Clauses.Remove("SYNTAX"); continue; }
                            d.Clauses[clause] = value;
                        }
                        else
                        {
                            i = SkipValue(t, i);
                        }
                    }
                    if (i < t.Count && t[i] == "::=")
                    {
                        if (next == "TRAP-TYPE") { d.OidValue.Add(t[i + 1]); i += 2; }
                        else i = ReadOidValue(t, i + 1, d.OidValue);
                    }
                    _Definitions.Add(d);
                    continue;
                }
                i++;
            }
            return i + 1;
        }

        private static bool IsMacroName(string word)
        {
            return word.Length > 0 && char.IsUpper(word[0]) && word.ToUpperInvariant() == word && word.Any(char.IsLetter)
                && (word.Contains("-") || word == "OBJECT");
        }

        private static int SkipPast(List<string> t, int i, string word)
        {
            while (i < t.Count && t[i] != word) i++;
            return i + 1;
        }

        /// <summary>Skips one token or one bracketed group.</summary>
        private static int SkipValue(List<string> t, int i)
        {
            string open = t[i];
            string close = open == "{" ? "}" : open == "(" ? ")" : open == "[" ? "]" : null;
            if (close == null) return i + 1;
            int depth = 0;
            do
            {
                if (t[i] == open) depth++;
                else if (t[i] == close) depth--;
                i++;
            } while (i < t.Count && depth > 0);
            return i;
        }

        private static int ReadClauseValue(List<string> t, int i, out string value)
        {
            int end = SkipValue(t, i);
            value = Join(t, i, end);
            if (value.StartsWith("\"")) value = value.Trim('"');
            return end;
        }

        /// <summary>A type: SEQUENCE OF x, SEQUENCE {...}, CHOICE {...}, [tag] IMPLICIT type, OBJECT IDENTIFIER,
        /// OCTET STRING, BITS {..}, INTEGER {..}, or a name; then an optional constraint (...).</summary>
        private static int ReadType(List<string> t, int i, out string syntax)
        {
            int start = i;
            if (t[i] == "[") { i = SkipValue(t, i); if (t[i] == "IMPLICIT" || t[i] == "EXPLICIT") i++; start = i; }
            if (t[i] == "SEQUENCE" && t[i + 1] == "OF") i += 3;
            else if ((t[i] == "SEQUENCE" || t[i] == "CHOICE") && t[i + 1] == "{") i = SkipValue(t, i + 1);
            else if ((t[i] == "OBJECT" && t[i + 1] == "IDENTIFIER") || (t[i] == "OCTET" && t[i + 1] == "STRING")) i += 2;
            else i++;
            if (i < t.Count && t[i] == "{") i = SkipValue(t, i);
            if (i < t.Count && t[i] == "(") i = SkipValue(t, i);
            syntax = Join(t, start, i);
            return i;
        }

        private static int ReadOidValue(List<string> t, int i, List<string> parts)
        {
            if (t[i] != "{") { parts.Add(t[i]); return i + 1; }
            i++;
            while (i < t.Count && t[i] != "}")
            {
                if (t[i] == "(" && i + 2 < t.Count) { parts[parts.Count - 1] = t[i + 1]; i += 3; continue; }
                parts.Add(t[i]);
                i++;
            }
            return i + 1;
        }

        private static string Join(List<string> t, int from, int to)
        {
            StringBuilder sb = new StringBuilder();
            for (int k = from; k < to; k++)
            {
                string token = t[k];
                if (sb.Length > 0 && token != ")" && token != "," && token != ".." && !sb.ToString().EndsWith("(") && !sb.ToString().EndsWith("..")
                    && !(token == "(" && char.IsLetterOrDigit(sb[sb.Length - 1]) && !IsWordBeforeParen(t, k)))
                    sb.Append(' ');
                sb.Append(token);
            }
            return sb.ToString();
        }

        private static bool IsWordBeforeParen(List<string> t, int k)
        {
            return k > 0 && (t[k - 1] == "SIZE" || char.IsUpper(t[k - 1][0]));
        }

        private static List<string> Tokenize(string text)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < text.Length && text[i + 1] == '-')
                {
                    i += 2;
                    while (i < text.Length && text[i] != '\n' && !(text[i] == '-' && i + 1 < text.Length && text[i + 1] == '-')) i++;
                    if (i < text.Length && text[i] == '-') i += 2;
                    continue;
                }
                if (c == '"')
                {
                    int end = text.IndexOf('"', i + 1);
                    if (end < 0) end = text.Length - 1;
                    tokens.Add(text.Substring(i, end - i + 1));
                    i = end + 1;
                    continue;
                }
                if (c == ':' && i + 2 < text.Length && text[i + 1] == ':' && text[i + 2] == '=') { tokens.Add("::="); i += 3; continue; }
                if (c == '.' && i + 1 < text.Length && text[i + 1] == '.') { tokens.Add(".."); i += 2; continue; }
                if (char.IsLetterOrDigit(c) || c == '_' || c == '\'')
                {
                    int start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '\''
                        || (text[i] == '-' && !(i + 1 < text.Length && text[i + 1] == '-'))))
                        i++;
                    tokens.Add(text.Substring(start, i - start));
                    continue;
                }
                tokens.Add(c.ToString());
                i++;
            }
            return tokens;
        }
        #endregion

        #region nodes
        /// <summary>Forgets the parsed module texts.</summary>
        protected void ClearDefinitions()
        {
            _Definitions = new List<Definition>();
            _Types = new Dictionary<string, string>();
            _Sequences = new HashSet<string>();
        }

        /// <summary>Makes the nodes and traps of all parsed modules.</summary>
        public virtual void GenerateNodes()
        {
            if (_Definitions == null) return;
            Dictionary<string, string> oids = new Dictionary<string, string>(Roots);
            foreach (MibNode known in Values)
                oids[known.Name] = known.Oid;
            Dictionary<string, Definition> byName = new Dictionary<string, Definition>();
            foreach (Definition d in _Definitions)
                byName[d.Name] = d;

            foreach (Definition d in _Definitions)
            {
                if (d.Macro == "TRAP-TYPE")
                {
                    string enterprise;
                    d.Clauses.TryGetValue("ENTERPRISE", out enterprise);
                    string enterpriseOid = Resolve(enterprise, oids, byName, new HashSet<string>()) ?? enterprise;
                    int number = int.Parse(d.OidValue[0]);
                    bool generic = enterpriseOid == Roots["snmp"] && number <= 5;
                    Traps[d.Name] = new MibTrap
                    {
                        Name = d.Name, Module = d.Module, Description = Clause(d, "DESCRIPTION"), Enterprise = enterpriseOid,
                        GenericTrap = generic ? number : 6, SpecificTrap = generic ? 0 : number, Variables = Clause(d, "VARIABLES")
                    };
                    continue;
                }
                string oid = Resolve(d.Name, oids, byName, new HashSet<string>());
                if (oid == null)
                    throw new InvalidOperationException("The OID of " + d.Name + " (" + d.Module + ") cannot be resolved.");
            }

            foreach (Definition d in _Definitions)
            {
                if (d.Macro == "TRAP-TYPE") continue;
                MibNode node = new MibNode { Name = d.Name, Module = d.Module, Oid = oids[d.Name], Description = Clause(d, "DESCRIPTION") };
                string syntax = Clause(d, "SYNTAX");
                node.ComposedSyntax = syntax ?? string.Empty;
                node.Units = Clause(d, "UNITS");
                node.DefVal = Clause(d, "DEFVAL");
                node.Index = Clause(d, "INDEX");
                node.Augments = Clause(d, "AUGMENTS");
                node.Objects = Clause(d, "OBJECTS") ?? Clause(d, "VARIABLES");
                node.Notifications = Clause(d, "NOTIFICATIONS");
                node.Access = ParseAccess(Clause(d, "MAX-ACCESS") ?? Clause(d, "ACCESS"));
                node.Status = ParseStatus(Clause(d, "STATUS"));
                switch (d.Macro)
                {
                    case "OBJECT-TYPE":
                        string constraint;
                        node.ValueType = ValueTypeOf(syntax, out constraint);
                        node.Syntax = node.ValueType.Name + (string.IsNullOrEmpty(constraint) ? "" : " " + constraint);
                        if (syntax != null && syntax.StartsWith("SEQUENCE OF")) node.Usage = Usage.Table;
                        else if (syntax != null && _Sequences.Contains(syntax) || node.Index != null || node.Augments != null) node.Usage = Usage.TableRow;
                        else node.Usage = Usage.Node;
                        break;
                    case "NOTIFICATION-TYPE":
                        node.Usage = Usage.Notification;
                        break;
                    case "OBJECT-GROUP":
                    case "NOTIFICATION-GROUP":
                        node.Usage = Usage.Group;
                        break;
                    default:
                        node.Usage = Usage.Object;
                        break;
                }
                this[node.Name] = node;
            }
            // columns of a row; the columns named in its INDEX are index columns
            foreach (MibNode node in Values.ToList())
            {
                if (node.Usage != Usage.Node) continue;
                string parentOid = node.Oid.Substring(0, node.Oid.LastIndexOf('.'));
                MibNode row = Values.FirstOrDefault(n => n.Oid == parentOid && n.Usage == Usage.TableRow);
                if (row == null) continue;
                string index = row.Index ?? string.Empty;
                bool isIndex = index.Trim('{', '}', ' ').Split(',').Select(s => s.Trim().Replace("IMPLIED ", "")).Contains(node.Name);
                node.Usage = isIndex ? Usage.TableIndex : Usage.TableColumn;
            }
            MibNodesByOid.Clear();
            foreach (MibNode node in Values)
                MibNodesByOid[node.Oid] = node;
        }

        private static string Clause(Definition d, string key)
        {
            string value;
            return d.Clauses.TryGetValue(key, out value) ? value : null;
        }

        private string Resolve(string name, Dictionary<string, string> oids, Dictionary<string, Definition> byName, HashSet<string> visiting)
        {
            if (name == null) return null;
            string oid;
            if (oids.TryGetValue(name, out oid)) return oid;
            Definition d;
            if (!byName.TryGetValue(name, out d) || !visiting.Add(name)) return null;
            List<string> arcs = new List<string>();
            foreach (string part in d.OidValue)
            {
                uint number;
                if (uint.TryParse(part, out number)) arcs.Add(part);
                else if (arcs.Count == 0)
                {
                    string parent = Resolve(part, oids, byName, visiting);
                    if (parent == null) return null;
                    arcs.Add(parent);
                }
            }
            oid = string.Join(".", arcs);
            oids[name] = oid;
            return oid;
        }

        /// <summary>The value class of a syntax, through the type assignments; the constraint of the syntax.</summary>
        private Type ValueTypeOf(string syntax, out string constraint)
        {
            constraint = null;
            for (int depth = 0; depth < 20 && syntax != null; depth++)
            {
                int paren = syntax.IndexOf('(');
                int brace = syntax.IndexOf('{');
                int cut = new[] { paren, brace }.Where(p => p >= 0).DefaultIfEmpty(syntax.Length).Min();
                if (constraint == null && paren >= 0) constraint = syntax.Substring(paren);
                string baseName = syntax.Substring(0, cut).Trim();
                Type type;
                if (BaseTypes.TryGetValue(baseName, out type)) return type;
                string next;
                if (_Types != null && _Types.TryGetValue(baseName, out next)) { syntax = next; continue; }
                if (KnownConventions.TryGetValue(baseName, out next)) { syntax = next; continue; }
                break;
            }
            return typeof(SimpleType.OctetString);
        }

        private static Access ParseAccess(string text)
        {
            switch (text)
            {
                case "read-only": return Access.Read;
                case "read-write": return Access.ReadWrite;
                case "read-create": return Access.ReadCreate;
                case "write-only": return Access.WriteOnly;
                case "not-accessible": return Access.NotAccessible;
                case "accessible-for-notify": return Access.NotifyOnly;
                default: return Access.Uninitialized;
            }
        }

        private static Status ParseStatus(string text)
        {
            Status status;
            return Enum.TryParse(text ?? "current", out status) ? status : Status.current;
        }
        #endregion
    }
}
