using System;
using System.IO;
using NUnit.Framework;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Component.Tests
{
    /// <summary>
    /// Test helper: a new solution of one project and one page made by the component model,
    /// components placed on the page, set and joined by nets as the editor does it, the page
    /// saved and the solution loaded and started as the server console does it.
    /// </summary>
    public sealed class SolutionRun : IDisposable
    {
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "SolutionRun_" + Guid.NewGuid().ToString("N"));
        private readonly string _SolutionFile;
        private readonly ProjectInfo _Project = new ProjectInfo { Name = "Building" };

        public SolutionRun()
        {
            SolutionInfo si = new SolutionInfo { Name = "Plant", CurrentVersion = "1.0.0.0" };
            _Project.Pages.Add(new PageInfo { Name = "Page" });
            si.Projects.Add(_Project);
            _SolutionFile = ComponentModelFacade.Singleton.CreateSolution(_Folder, si);
            Assert.That(_SolutionFile, Is.Not.Null, "solution created");
        }

        /// <summary>
        /// Places a component of the type on the page and sets its properties (name, value, ...).
        /// </summary>
        public PPCID Add(IComponentTypeInfo cti, params object[] properties)
        {
            IComponentTypeInfo registered = ItemsProvider.Singleton.GetComponentTypeInfo(cti.ComponentTypeNamespace + "." + cti.ComponentTypeName);
            if (registered == null)
            {
                ItemsProvider.Singleton.RegisterComponentType(cti);
                registered = cti;
            }
            PPCID id = ComponentModelFacade.Singleton.AddNewComponentConglomerate(_Project.Pages[0].ID, registered);
            for (int i = 0; i < properties.Length; i += 2)
            {
                string reason;
                Assert.That(ComponentModelFacade.Singleton.TriggerPropertyValue(id, (string)properties[i], properties[i + 1], out reason), Is.True, reason);
            }
            return id;
        }

        public void Join(PPCID source, string sSource, PPCID destination, string sDestination)
        {
            ComponentModelFacade.Singleton.CreateNet(SP(source, sSource), SP(destination, sDestination));
        }

        /// <summary>
        /// Saves the page and loads the solution again.
        /// </summary>
        public void SaveAndLoad()
        {
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            Assert.That(cmf.SavePage(_Folder, _Project.Pages[0].ID, null), Is.True, "page saved");
            cmf.UnloadSolution(false);
            Assert.That(cmf.LoadSolution(_SolutionFile, null, new SolutionHandlingInfo()), Is.True, "solution loaded");
        }

        public void Start()
        {
            ComponentModelFacade.Singleton.Start(_Project.ID);
        }

        public static SydefenComponent Get(PPCID id)
        {
            return ComponentModelFacade.Singleton.GetComponent(id);
        }

        private static SharedPropertyPacketID SP(PPCID id, string sName)
        {
            return new SharedPropertyPacketID(id, Get(id).SharedProperties.GetSharedPropertyByInternalName(sName).SPID, 0, false);
        }

        public void Dispose()
        {
            ComponentModelFacade.Singleton.UnloadSolution(false);
            try
            {
                Directory.Delete(_Folder, true);
            }
            catch (IOException)
            {
                // Cleaned with the temp folder later.
            }
        }
    }
}
