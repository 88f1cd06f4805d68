using System;
using System.IO;
using System.Xml.Linq;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Serialization;

namespace ComponentModel.Tests
{
    /// <summary>
    /// A new solution on disk as the editor's new-solution step leaves it: the solution file and
    /// the solution info with one project and one empty page; and the type infos registered as
    /// the programs' start registers them.
    /// </summary>
    internal static class TestSolution
    {
        public static readonly PPCID Project = new PPCID(1, 0, 0);
        public static readonly PPCID Page = new PPCID(1, 1, 0);

        public static string Create(string sFolder)
        {
            Directory.CreateDirectory(sFolder);
            string sSolutionFile = Path.Combine(sFolder, "Test.SydefenV3Solution");
            File.WriteAllText(sSolutionFile, string.Empty);
            new XDocument(new XElement("SLN",
                new XElement("SerV", SerializationVersion.Singleton.ActualVersion),
                new XElement("CurV", "1.0.0.0"),
                new XElement("ID", new XAttribute("ID", Guid.NewGuid().ToString())),
                new XElement("Name", "Test"),
                new XElement("PRJ",
                    new XElement("ID", Project.ToString()),
                    new XElement("Name", "Project"),
                    new XElement("MainPage", Page.ToString()),
                    new XElement("PAG",
                        new XElement("ID", Page.ToString()),
                        new XElement("Name", "Page"),
                        new XElement("IsMasterPage", "false"),
                        new XElement("MasterPageID", "0")))))
                .Save(Path.Combine(sFolder, "Solution.SydefenSolutionInfo"));
            return sSolutionFile;
        }

        public static IComponentTypeInfo Register(IComponentTypeInfo cti)
        {
            string sType = cti.ComponentTypeNamespace + "." + cti.ComponentTypeName;
            IComponentTypeInfo registered = ItemsProvider.Singleton.GetComponentTypeInfo(sType);
            if (registered == null)
            {
                ItemsProvider.Singleton.RegisterComponentType(cti);
                registered = cti;
            }
            return registered;
        }
    }
}
