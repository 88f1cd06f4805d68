using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Serialization;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The XML of a solution's files, as the solution conversion and the semantic checks read
    /// them: the solution info (SLN with SerV, CurV, ID, Name, the password hash PWD and the tree of PRJ, PAG and COMP
    /// elements, a project's languages as LCID elements), the components (COMPS/COMP) and view
    /// models (PRESS/PRES) of a page with one EP element a property (Name, Type, IXMLS; the value
    /// as XmlSerializer writes it), the nets of a project (NETS/NET).
    /// </summary>
    internal static class SolutionFiles
    {
        #region Names
        public const string SOLUTION_ROOT = "SLN";
        public const string COMPONENTS_ROOT = "COMPS";
        public const string COMPONENT = "COMP";
        public const string VIEWMODELS_ROOT = "PRESS";
        public const string VIEWMODEL = "PRES";
        public const string PROPERTY = "EP";
        public const string NETS_ROOT = "NETS";
        #endregion Names

        #region Solution info
        /// <summary>
        /// Reads the solution info; nSerV is the format version the files were written in.
        /// </summary>
        public static SolutionInfo ReadSolutionInfo(string sFile, out int nSerV, out Version version)
        {
            XElement sln = XDocument.Load(sFile).Root;
            nSerV = int.Parse(sln.Element("SerV").Value);
            version = ParseVersion((string)sln.Element("CurV"));

            SolutionInfo si = new SolutionInfo();
            XElement id = sln.Element("ID");
            si.ID = new SolutionID(new Guid(id.Attribute("ID").Value));
            si.Name = (string)sln.Element("Name") ?? string.Empty;
            si.CurrentVersion = (string)sln.Element("CurV") ?? string.Empty;
            si.PasswordHash = (string)sln.Element("PWD") ?? string.Empty;
            foreach (XElement prj in sln.Elements("PRJ"))
            {
                ProjectInfo pi = new ProjectInfo();
                pi.ID = PPCID.Parse(prj.Element("ID").Value);
                pi.Name = (string)prj.Element("Name") ?? string.Empty;
                pi.MainPage = prj.Element("MainPage") != null ? PPCID.Parse(prj.Element("MainPage").Value) : new PPCID();
                foreach (XElement lcid in prj.Elements("LCID"))
                {
                    pi.LCIDs.Add(int.Parse(lcid.Value));
                }
                foreach (XElement pag in prj.Elements("PAG"))
                {
                    pi.Pages.Add(ReadPageInfo(pag));
                }
                si.Projects.Add(pi);
            }
            return si;
        }

        private static PageInfo ReadPageInfo(XElement pag)
        {
            PageInfo page = new PageInfo();
            page.ID = PPCID.Parse(pag.Element("ID").Value);
            page.Name = (string)pag.Element("Name") ?? string.Empty;
            page.IsMasterPage = pag.Element("IsMasterPage") != null && XmlConvert.ToBoolean(pag.Element("IsMasterPage").Value);
            page.MasterPageID = pag.Element("MasterPageID") != null ? PPCID.Parse(pag.Element("MasterPageID").Value) : new PPCID();
            page.HorizontalResolution = pag.Element("HorizontalResolution") != null ? uint.Parse(pag.Element("HorizontalResolution").Value) : 0;
            page.VerticalResolution = pag.Element("VerticalResolution") != null ? uint.Parse(pag.Element("VerticalResolution").Value) : 0;
            foreach (XElement comp in pag.Elements(COMPONENT))
            {
                page.Components.Add(new ComponentInfo()
                {
                    ID = PPCID.Parse(comp.Element("ID").Value),
                    ParentID = comp.Element("PID") != null ? PPCID.Parse(comp.Element("PID").Value) : page.ID,
                    Name = (string)comp.Element("Name") ?? string.Empty,
                    Type = (string)comp.Element("Type") ?? string.Empty,
                    MakroContainerAutoID = comp.Element("MakroID") != null ? uint.Parse(comp.Element("MakroID").Value) : 0,
                    LayerID = comp.Element("LayerID") != null ? byte.Parse(comp.Element("LayerID").Value) : (byte)0
                });
            }
            foreach (XElement layer in pag.Elements("LAYER"))
            {
                page.Layers.Add(new LayerInfo()
                {
                    LayerID = byte.Parse(layer.Element("ID").Value),
                    Name = (string)layer.Element("Name") ?? string.Empty,
                    LayerState = layer.Element("State") != null ? byte.Parse(layer.Element("State").Value) : LayerInfo.STATE_VISIBLE
                });
            }
            foreach (XElement sub in pag.Elements("PAG"))
            {
                page.SubPages.Add(ReadPageInfo(sub));
            }
            return page;
        }

        public static void WriteSolutionInfo(string sFile, SolutionInfo si)
        {
            XElement sln = new XElement(SOLUTION_ROOT,
                new XElement("SerV", SerializationVersion.Singleton.ActualVersion),
                new XElement("CurV", SerializationVersion.Singleton.ThisVersion.ToString()),
                new XElement("SaveV"),
                new XElement("ID", new XAttribute("ID", si.ID.ID.ToString())),
                new XElement("Name", si.Name),
                string.IsNullOrEmpty(si.PasswordHash) ? null : new XElement("PWD", si.PasswordHash));
            foreach (ProjectInfo pi in si.Projects)
            {
                XElement prj = new XElement("PRJ",
                    new XElement("ID", pi.ID.ToString()),
                    new XElement("Name", pi.Name),
                    new XElement("MainPage", pi.MainPage.ToString()),
                    pi.LCIDs.Select(lcid => new XElement("LCID", lcid)));
                foreach (PageInfo page in pi.Pages)
                {
                    prj.Add(WritePageInfo(page));
                }
                sln.Add(prj);
            }
            new XDocument(sln).Save(sFile);
        }

        private static XElement WritePageInfo(PageInfo page)
        {
            XElement pag = new XElement("PAG",
                new XElement("ID", page.ID.ToString()),
                new XElement("Name", page.Name),
                new XElement("IsMasterPage", XmlConvert.ToString(page.IsMasterPage)),
                new XElement("MasterPageID", page.MasterPageID.ToString()),
                new XElement("HorizontalResolution", page.HorizontalResolution),
                new XElement("VerticalResolution", page.VerticalResolution));
            foreach (ComponentInfo ci in page.Components)
            {
                pag.Add(new XElement(COMPONENT,
                    new XElement("ID", ci.ID.ToString()),
                    new XElement("PID", ci.ParentID.ToString()),
                    new XElement("Name", ci.Name),
                    new XElement("Type", ci.Type),
                    new XElement("MakroID", ci.MakroContainerAutoID),
                    new XElement("LayerID", ci.LayerID)));
            }
            foreach (LayerInfo layer in page.Layers)
            {
                pag.Add(new XElement("LAYER",
                    new XElement("ID", layer.LayerID),
                    new XElement("Name", layer.Name),
                    new XElement("State", layer.LayerState)));
            }
            foreach (PageInfo sub in page.SubPages)
            {
                pag.Add(WritePageInfo(sub));
            }
            return pag;
        }

        private static Version ParseVersion(string sVersion)
        {
            Version version;
            return Version.TryParse(sVersion ?? string.Empty, out version) ? version : new Version(0, 0);
        }
        #endregion Solution info

        #region Properties
        /// <summary>
        /// One property as EP element: Name, Type (the value's type), IXMLS (the type writes its
        /// own XML) and the value as the XmlSerializer of the type writes it. A value that can't
        /// be written is left out (traced).
        /// </summary>
        public static XElement WriteProperty(string sName, Type registeredType, object value)
        {
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            try
            {
                XmlSerializer serializer = XmlSerializerProvider.Singleton.GetSerializer(type);
                XDocument doc = new XDocument();
                using (XmlWriter writer = doc.CreateWriter())
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add(string.Empty, string.Empty);
                    serializer.Serialize(writer, value, ns);
                }
                return new XElement(PROPERTY,
                    new XAttribute("Name", sName),
                    new XAttribute("Type", type.FullName),
                    new XAttribute("IXMLS", XmlConvert.ToString(typeof(IXmlSerializable).IsAssignableFrom(type))),
                    doc.Root);
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(string.Format("Property {0} ({1}) not saved: {2}", sName, type.FullName, ex.Message));
                return null;
            }
        }

        /// <summary>
        /// The value of an EP element; the type is the one registered for the property if its
        /// name matches the saved one, else the saved type found among the loaded assemblies.
        /// </summary>
        public static bool ReadProperty(XElement ep, Type registeredType, out object value)
        {
            value = null;
            string sType = (string)ep.Attribute("Type");
            XElement content = ep.Elements().FirstOrDefault();
            Type type = registeredType != null && registeredType.FullName == sType ? registeredType : FindType(sType);
            if (type == null || content == null)
            {
                SimpleTrace.Warning("Property not loaded, type unknown: " + (string)ep.Attribute("Name") + " (" + sType + ")");
                return false;
            }
            try
            {
                using (XmlReader reader = content.CreateReader())
                {
                    value = XmlSerializerProvider.Singleton.GetSerializer(type).Deserialize(reader);
                }
                return true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(string.Format("Property {0} ({1}) not loaded: {2}", (string)ep.Attribute("Name"), sType, ex.Message));
                return false;
            }
        }

        private static Type FindType(string sFullName)
        {
            if (string.IsNullOrEmpty(sFullName))
            {
                return null;
            }
            Type type = Type.GetType(sFullName);
            if (type != null)
            {
                return type;
            }
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(sFullName);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }
        #endregion Properties

        #region Nets
        public static List<SydefenNet> ReadNets(string sFile)
        {
            List<SydefenNet> nets = new List<SydefenNet>();
            if (!File.Exists(sFile))
            {
                return nets;
            }
            XmlSerializer serializer = XmlSerializerProvider.Singleton.GetSerializer(typeof(SydefenNet));
            foreach (XElement net in XDocument.Load(sFile).Root.Elements("NET"))
            {
                using (XmlReader reader = net.CreateReader())
                {
                    nets.Add((SydefenNet)serializer.Deserialize(reader));
                }
            }
            return nets;
        }

        public static void WriteNets(string sFile, List<SydefenNet> nets)
        {
            XElement root = new XElement(NETS_ROOT, new XAttribute("MaxNetId", nets.Count > 0 ? nets.Max(n => n.NETID) : 0));
            XmlSerializer serializer = XmlSerializerProvider.Singleton.GetSerializer(typeof(SydefenNet));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add(string.Empty, string.Empty);
            foreach (SydefenNet net in nets)
            {
                XDocument doc = new XDocument();
                using (XmlWriter writer = doc.CreateWriter())
                {
                    serializer.Serialize(writer, net, ns);
                }
                root.Add(doc.Root);
            }
            new XDocument(root).Save(sFile);
        }
        #endregion Nets
    }
}
