/*
 * Fills the components window's navigation bar with one entry per active component type, then adds
 * entries for macro and ScadaComp files found on disk. Create builds the presenter, attaches a
 * ComponentsUserControl view and then calls Configure, which clears the bar and rebuilds it
 * between BeginUpdate and EndUpdate. Type entries are grouped by GroupID after sorting, and each
 * carries its type info in Tag. File entries carry a MakroComponentInfo or ScadaCompInfo instead.
 * _ImageIndex is shared by the type loop and the macro items, and Configure resets it to zero on
 * every rebuild.
 */
using Sydefen.Editor.Definitions.ApplicationItemInfos;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.Definitions.EditorItemProvider;
using System.Collections.Generic;
using Sydefen.Editor.Definitions.ItemInfos;
using Sydefen.Editor.UI.ApplicationWindow;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions.AppPropPack;
using Sydefen.ComponentProvider.TypeInfo;
using DevExpress.XtraNavBar;
using System;
using Sydefen.Editor.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Editor.UI.ComponentWindow;
using DevExpress.Utils;
using Sydefen.UI.Resources;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.WcfService;
using DevExpress.XtraEditors;
using PropertyPacket.WcfService.Facade;
using System.Reflection;
using System.IO;
using System.Xml;
using Sydefen.Definitions.MakroPanel;

namespace Sydefen.Editor.UI.ComponentWindow
{
    public class ComponentsPresenter : IComponentsPresenter
    {
        #region IUserInterfacePresenter Members

        /// <summary>
        /// Initialize must run before Configure, because Configure reads the navigation bar from
        /// the view stored by Initialize.
        /// </summary>
        public static IComponentsPresenter Create()
        {
            ComponentsPresenter pr = new ComponentsPresenter();
            IComponentsPresenter Window = pr;
            IComponentsView wind = new ComponentsUserControl();
            Window.Initialize(wind);
            pr.WindowID = UIDefinitions.COMPONENTS_WINDOW_GUID;
            pr.WindowTitle = UIElementTitle.COMPONENTS_WINDOW_TITLE;
            Window.Configure(EditorItemsProvider.Singleton);
            return Window;
        }

        public void Initialize(IComponentsView view)
        {
            _View = view;
        }

        public void Configure(IEditorItemsProvider eip)
        {
            NavBarControl navbarctrl = _View.GetNavBarControl();
            navbarctrl.BeginUpdate();
            // Restarts image numbering, so the indices CreateGroupItem hands out start at 0 for
            // the rebuilt list.
            _ImageIndex = 0;
            navbarctrl.Groups.Clear();
            CreateGroupsAndItems(navbarctrl, eip);
            navbarctrl.EndUpdate();
        }

        /// <summary>
        /// Builds the bar in three passes: component types sorted by group and order, then an
        /// optional "Makros" group, then an optional "ScadaComps" group.
        /// </summary>
        public void CreateGroupsAndItems(NavBarControl navbarctrl, IEditorItemsProvider eip)
        {
            ImageCollection imgcoll = (ImageCollection)navbarctrl.SmallImages;
            System.Collections.IEnumerator ide = eip.GetComponentTypeList();
            ComponentTypeInfoList ctil = eip.GetComponentTypeInfoList();

            // Sorting matters because a new group is opened whenever GroupID differs from the
            // previous active type. For active types with GroupIDs 3, 3 and 5 this gives two
            // groups, while an order of 3, 5, 3 would give a second group with the first group's
            // name.
            ctil.Sort(new ItemInfoComparerByGroupAndOrder());

            NavBarGroup bgc = null;
            // Starting from the undefined group ID means the first active type always opens a
            // group, also when it is itself in the undefined group, because bgc is still null then.
            byte lastgid = eip.GetUndefinedGroupIdentifier();
            foreach (Sydefen.Component.Definitions.TypeInfo.IComponentTypeInfo ctp in ctil)
            {
                if (ctp.Active)
                {
                    if (bgc == null || lastgid != ctp.GroupID)
                    {
                        bgc = new NavBarGroup(eip.GetGroup(ctp.GroupID).Name);
                        bgc.Expanded = true;
                        navbarctrl.Groups.Add(bgc);
                        lastgid = ctp.GroupID;
                    }
                    // Each active type adds exactly one image and one item, so the image appended
                    // here and the index CreateGroupItem assigns advance together. For three
                    // active types the items get indices 0, 1 and 2.
                    if (ctp.Image16X16 != null)
                    {
                        imgcoll.Images.Add(ctp.Image16X16);
                        NavBarItem gi = CreateGroupItem(ctp.ComponentTypeVisibleName, ctp);
                        gi.CanDrag = false;
                        bgc.ItemLinks.Add(gi);
                    }
                    else
                    {
                        // An active type without a 16x16 image stops the whole build with this
                        // exception. Inactive types are skipped before this check, so their images
                        // are never needed.
                        throw new ArgumentNullException("Image16x16 is null for type: " + ctp.ComponentTypeName);
                    }
                }
            }
            
            // circumvent listing it as a component type
            string[] makroFiles = GetMakroFiles();
            // GetMakroFiles returns null when the folder is missing or the lookup fails, so both
            // null and an empty array mean no "Makros" group is added.
            if (makroFiles != null && makroFiles.Length > 0)
            {
                bgc = new NavBarGroup("Makros");
                bgc.Expanded = true;
                navbarctrl.Groups.Add(bgc);

                foreach (string makroFile in makroFiles)
                {
                    NavBarItem makroNavBarItem = CreateMakroBarItemFromFile(makroFile);
                    // A null item means the macro file could not be read or parsed; that file is
                    // left out and the remaining files are still listed.
                    if (makroNavBarItem != null)
                    {
                        makroNavBarItem.CanDrag = false;
                        bgc.ItemLinks.Add(makroNavBarItem);
                    }
                }
            }

            // circumvent listing it as a component type
            string[] scadacompFiles = GetScadaCompFiles();
            // The same null-or-empty rule applies here. Every ScadaComp file yields an item,
            // because CreateScadaCompItemFromFile never reads the file's content.
            if (scadacompFiles != null && scadacompFiles.Length > 0)
            {
                bgc = new NavBarGroup("ScadaComps");
                bgc.Expanded = true;
                navbarctrl.Groups.Add(bgc);

                foreach (string scadacompFile in scadacompFiles)
                {
                    var scadacompNavBarItem = CreateScadaCompItemFromFile(scadacompFile);
                    scadacompNavBarItem.CanDrag = false;
                    bgc.ItemLinks.Add(scadacompNavBarItem);
                }
            }
        }

    /// <summary>
    /// Lists *.ScadaComp files from the configured ScadaComp path, falling back to the personal
    /// default path when the configured value is null or empty. Returns null if the folder does not
    /// exist or if an exception is raised and logged.
    /// </summary>
    private string[] GetScadaCompFiles()
    {
                    string[] files = null;
                    try
                    {
                        string makropath = string.IsNullOrEmpty(Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetScadaCompPath()) ?
                            Sydefen.Definitions.Paths.PathDef.CompanyPersonalScadaCompPath
                            : Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetScadaCompPath();
                        if (Directory.Exists(makropath))
                        {
                            return Directory.GetFiles(makropath, "*.ScadaComp");
                        }
                    }
                    catch (Exception ex)
                    {
                        Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
                    }

                    return files;
                }

        private NavBarItem CreateScadaCompItemFromFile(string FileName)
        {
            // The item name is the file name without extension, so "Pump.ScadaComp" gives "Pump".
            // No image index is set on this item.
            string makroName = Path.GetFileNameWithoutExtension(FileName);

            NavBarItem navBarItem = new NavBarItem(makroName);
            ScadaCompInfo info = new ScadaCompInfo();
            info.Name = Path.GetFileNameWithoutExtension(FileName);
            info.FileName = FileName;
            navBarItem.Tag =  info;

            return navBarItem;
        }

        /// <summary>
        /// Looks up *.SydeFenMakro files in the folder given by the "UserInterface/MakroPath"
        /// setting. A null, empty or non-string value falls back to the personal default macro
        /// path. Returns null when the folder is missing or an exception is logged.
        /// </summary>
        private string[] GetMakroFiles()
        {
            string[] files = null;
            try
            {
                string makropath = string.IsNullOrEmpty(Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetConfigValue("UserInterface/MakroPath") as string) ?
                    Sydefen.Definitions.Paths.PathDef.CompanyPersonalMakroPath
                    : Sydefen.Utils.Settings.EditorConfigSettingsManager.Singleton.GetConfigValue("UserInterface/MakroPath") as string;
                if (Directory.Exists(makropath))
                {
                    return Directory.GetFiles(makropath, "*.SydeFenMakro");
                }
            }
            catch (Exception ex) 
            {
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }

            return files;
        }
        
        /// <summary>
        /// Returns an item tagged with the parsed macro info, or null when GetMakroInfoFromFile
        /// failed.
        /// </summary>
        private NavBarItem CreateMakroBarItemFromFile(string makroFile)
        {
            NavBarItem makroNavBarItem = null;

            MakroComponentInfo makroCmpInstance = GetMakroInfoFromFile(makroFile);
            if (makroCmpInstance != null)
            {
                makroNavBarItem = new NavBarItem(makroCmpInstance.Name);
                makroNavBarItem.SmallImageIndex = _ImageIndex;
                makroNavBarItem.Tag = makroCmpInstance;
            }

            return makroNavBarItem;
        }

        /// <summary>
        /// Reads the macro's display name and content GUID from the file's XML. A missing name node
        /// leaves Name at its default. A missing ContentGuid node or an unparsable GUID throws, is
        /// logged here, and makes the method return null.
        /// </summary>
        private MakroComponentInfo GetMakroInfoFromFile(string makroFile)
        {
            MakroComponentInfo makroComp = new MakroComponentInfo();
            
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities that the file
                // references.
                doc.XmlResolver = null;
                doc.Load(makroFile);
                XmlNode makroXmlCmpPacket = doc.SelectSingleNode("CPACKS");
                // The "//" prefix searches the whole document, not only the nodes below CPACKS. If
                // the CPACKS root is missing, this call throws and the file is skipped.
                XmlNode nameXmlNode = makroXmlCmpPacket.SelectSingleNode("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.MakroPanel.MakroPanelComponent']/EPROPLIST/EP[@Name='Name']");
                if (nameXmlNode != null)
                {
                    makroComp.Name = nameXmlNode.InnerText;
                }
                XmlNode contentNode = makroXmlCmpPacket.SelectSingleNode("//ComponentPacket[@ViewModelType='Sydefen.ComponentProvider.ViewModelVisible.MakroPanel.MakroPanelViewModel']/EPROPLIST/EP[@Name='ContentGuid']");
                string contentGuid = contentNode.InnerText;
                makroComp.MakroGuid = Guid.Parse(contentGuid);
                makroComp.FileName = makroFile;
            }
            catch (Exception ex)
            {
                makroComp = null;
                Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
            }

            return makroComp;
        }

        /// <summary>
        /// Gives the item the current image index and then advances it, so the next active type
        /// points at the next image added.
        /// </summary>
        private NavBarItem CreateGroupItem(string sName, Sydefen.Component.Definitions.TypeInfo.IComponentTypeInfo ctp)
        {
            NavBarItem ni = new NavBarItem(sName);
            ni.SmallImageIndex = _ImageIndex;
            ni.Tag = ctp;
            NavBarItem ret = ni;
            _ImageIndex++;
            return ret;
        }

        public void Uninitialize()
        {
        }

        public Guid WindowID
        {
            get;
            set;
        }

        public string WindowTitle
        {
            get;
            set;
        }

        private IComponentsView _View;

        public IUserControlView UserControlView
        {
            get { return _View; }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        #region IComponentsPresenter Members

        /// <summary>
        /// Passes the simulation switch straight to the view.
        /// </summary>
        public void ToggleSimulationMode(bool bSimulationActive)
        {
            _View.ToggleSimulationMode(bSimulationActive);
        }
        #endregion

        private int _ImageIndex;
    }
}
