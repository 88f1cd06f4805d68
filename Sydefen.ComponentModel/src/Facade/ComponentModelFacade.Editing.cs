using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The components as the editor's commands change them: deleted and restored, copied to the
    /// clipboard and pasted, exported to and imported from files, moved to another page or
    /// container. A component with its view model and its info is a conglomerate; its saved form
    /// (CONGLOMERATE) holds the info, the COMP and PRES elements as the page files hold them and
    /// the nets its shared properties are on. Each change marks the pages modified.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Constants
        private const string CONGLOMERATES_ROOT = "SydefenComponents";
        private const string CONGLOMERATE = "CONGLOMERATE";
        private const string SP_NET = "SPNET";
        #endregion Constants

        #region Infos
        /// <summary>
        /// The info of a component (its entry in the solution tree); null if it is not loaded.
        /// </summary>
        public ComponentInfo GetComponentInfo(PPCID ID)
        {
            PageInfo page = GetPageInfo(ID);
            if (page == null)
            {
                return null;
            }
            lock (_Lock)
            {
                return page.Components.Find(c => c.ID == ID);
            }
        }

        /// <summary>
        /// The component and every component below it (a container's content), the component
        /// first.
        /// </summary>
        public ComponentInfoList GetComponentInfoChildList(PPCID ID)
        {
            ComponentInfoList result = new ComponentInfoList();
            PageInfo page = GetPageInfo(ID);
            if (page == null)
            {
                return result;
            }
            lock (_Lock)
            {
                foreach (PPCID id in WithChildren(page.Components, new PPCIDList { ID }))
                {
                    result.Add(page.Components.Find(c => c.ID == id));
                }
            }
            return result;
        }

        /// <summary>
        /// The view models of a page with these IDs, in the order of the list.
        /// </summary>
        public SydefenComponentViewModelList GetViewModels(PPCID PageID, PPCIDList IDs)
        {
            SydefenComponentViewModelList result = new SydefenComponentViewModelList();
            SydefenPage page = GetLoadedPage(PageID);
            if (page != null && IDs != null)
            {
                lock (_Lock)
                {
                    foreach (PPCID id in IDs)
                    {
                        SydefenComponentViewModel vm = page.PageViewModel.ViewModels[id] as SydefenComponentViewModel;
                        if (vm != null)
                        {
                            result.Add(vm);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// true if the component's view model holds other components (panel, macro panel).
        /// </summary>
        public bool IsComponentContainer(PPCID ID)
        {
            return GetViewModel(ID) is IViewModelContainer;
        }

        /// <summary>
        /// true if components may be placed into the parent: a loaded page, or a loaded container
        /// component.
        /// </summary>
        public bool IsAllowed(PPCID ParentID)
        {
            if (ParentID.IsPage())
            {
                return GetLoadedPage(ParentID) != null;
            }
            return ParentID.IsComponent() && IsComponentContainer(ParentID);
        }
        #endregion Infos

        #region Deleting and restoring
        /// <summary>
        /// Deletes a component with what lies in it: its shared properties leave their nets, it is
        /// turned off and disposed, its view model and info are removed.
        /// </summary>
        public void DeleteComponentConglomerate(PPCID ID)
        {
            DeleteComponents(new PPCIDList { ID });
        }

        /// <summary>
        /// Deletes the components (each with what lies in it).
        /// </summary>
        public void DeleteComponents(PPCIDList IDs)
        {
            if (IDs == null)
            {
                return;
            }
            foreach (PPCID id in IDs)
            {
                SydefenPage page = GetLoadedPage(id);
                if (page == null)
                {
                    continue;
                }
                PPCIDList all;
                lock (_Lock)
                {
                    all = WithChildren(page.Info.Components, new PPCIDList { id });
                }
                all.Reverse();
                foreach (PPCID del in all)
                {
                    RemoveConglomerate(page, del, true);
                }
            }
        }

        /// <summary>
        /// Takes a component, its view model and its info off the page; bDispose: the component
        /// leaves its nets and is turned off and disposed (deleted), else it is kept for another
        /// page (moved).
        /// </summary>
        private void RemoveConglomerate(SydefenPage page, PPCID ID, bool bDispose)
        {
            SydefenComponent component;
            SydefenComponentViewModel vm;
            ComponentInfo ci;
            lock (_Lock)
            {
                ci = page.Info.Components.Find(c => c.ID == ID);
                if (ci == null)
                {
                    return;
                }
                page.Info.Components.Remove(ci);
                page.Components.TryGetValue(ID, out component);
                page.Components.Remove(ID);
                vm = page.PageViewModel.ViewModels[ID] as SydefenComponentViewModel;
                page.PageViewModel.ViewModels.Remove(ID);
            }
            RemoveFromContainer(ci.ParentID, ID);
            SetPageModified(page.ID, true);
            if (!bDispose)
            {
                return;
            }
            if (component != null)
            {
                foreach (SharedProperty sp in component.SharedProperties)
                {
                    RemoveFromNet(sp);
                }
                if (_Running)
                {
                    Call(component, "TurnOff", component.TurnOff);
                }
                Call(component, "Dispose", component.Dispose);
            }
            if (vm != null)
            {
                SydefenVisibleComponentViewModel vvm = vm as SydefenVisibleComponentViewModel;
                if (_Running && vvm != null)
                {
                    InvokeOnViews(vvm.TurnOff);
                }
                InvokeOnViews(vm.Dispose);
            }
        }

        /// <summary>
        /// The saved form of the components (each with what lies in it): the text DeleteComponents'
        /// undo (RestoreFromString), the clipboard and the export files hold.
        /// </summary>
        public string SerializeToString(PPCIDList IDs)
        {
            XElement root = new XElement(CONGLOMERATES_ROOT);
            HashSet<PPCID> done = new HashSet<PPCID>();
            foreach (PPCID id in IDs ?? new PPCIDList())
            {
                SydefenPage page = GetLoadedPage(id);
                SydefenProject project = GetActiveProjectObject(id);
                if (page == null)
                {
                    continue;
                }
                lock (_Lock)
                {
                    foreach (PPCID member in WithChildren(page.Info.Components, new PPCIDList { id }))
                    {
                        ComponentInfo ci = page.Info.Components.Find(c => c.ID == member);
                        if (ci != null && done.Add(member))
                        {
                            root.Add(WriteConglomerate(project, page, ci));
                        }
                    }
                }
            }
            return root.ToString();
        }

        /// <summary>
        /// Puts components deleted by DeleteComponents back (same IDs, names, properties, nets).
        /// </summary>
        public void RestoreFromString(string sXml)
        {
            if (string.IsNullOrEmpty(sXml))
            {
                return;
            }
            foreach (XElement cong in XElement.Parse(sXml).Elements(CONGLOMERATE))
            {
                ComponentInfo ci = ReadComponentInfo(cong);
                SydefenProject project = GetActiveProjectObject(ci.ID);
                SydefenPage page = GetLoadedPage(ci.ID);
                if (project == null || page == null)
                {
                    continue;
                }
                InsertConglomerate(project, page, ci, cong, true);
            }
        }
        #endregion Deleting and restoring

        #region Clipboard, export and import
        /// <summary>
        /// Puts the components (each with what lies in it) on the clipboard as text.
        /// </summary>
        public void CopyToClipboard(PPCIDList IDs, bool IsCut, bool IsPageCopy)
        {
            System.Windows.Forms.Clipboard.SetText(SerializeToString(IDs));
        }

        /// <summary>
        /// Puts the components on the clipboard for another solution (ImportComponents without a
        /// file takes them from there).
        /// </summary>
        public void ExportExternalComponents(PPCIDList IDs)
        {
            CopyToClipboard(IDs, false, false);
        }

        /// <summary>
        /// Writes the components to a components file.
        /// </summary>
        public void ExportComponents(string sFile, PPCIDList IDs)
        {
            File.WriteAllText(sFile, SerializeToString(IDs));
        }

        /// <summary>
        /// Pastes the components of a components file below ParentID; without a file those on the
        /// clipboard (ExportExternalComponents). Returns the IDs of the copies.
        /// </summary>
        public PPCIDList ImportComponents(PPCID ParentID, PasteInfo pi, string sFile, out bool bPasteFromOnePageToAnother)
        {
            string sText = sFile != null ? File.ReadAllText(sFile)
                : System.Windows.Forms.Clipboard.ContainsText() ? System.Windows.Forms.Clipboard.GetText() : string.Empty;
            return PasteFromString(ParentID, pi, sText, false, out bPasteFromOnePageToAnother);
        }

        /// <summary>
        /// Pastes a macro (a file ExportMakro wrote) below ParentID; its components get a new macro
        /// container ID. Returns the IDs of the copies.
        /// </summary>
        public PPCIDList ImportMakro(PPCID ParentID, string sFile, PasteInfo pi)
        {
            XElement makro = XDocument.Load(sFile).Root;
            Dictionary<PPCID, ComponentInfo> infos = new Dictionary<PPCID, ComponentInfo>();
            XElement root = new XElement(CONGLOMERATES_ROOT);
            XElement press = makro.Element(SolutionFiles.VIEWMODELS_ROOT);
            foreach (XElement comp in makro.Element(SolutionFiles.COMPONENTS_ROOT).Elements(SolutionFiles.COMPONENT))
            {
                PPCID id = ReadIDProperty(comp, EP_ID);
                XElement pres = press != null ? press.Elements(SolutionFiles.VIEWMODEL).FirstOrDefault(p => ReadIDProperty(p, EP_ID) == id) : null;
                IComponentTypeInfo cti = ItemsProvider.Singleton.GetComponentTypeInfo((string)comp.Attribute("Type"));
                XElement cong = new XElement(CONGLOMERATE,
                    new XAttribute("ID", id.ToString()),
                    new XAttribute("Parent", pres != null ? ReadIDProperty(pres, EP_PARENT).ToString() : (string)comp.Element("PID")),
                    new XAttribute("Name", ReadStringProperty(comp, EP_NAME)),
                    new XAttribute("Type", cti != null ? cti.ComponentTypeName : (string)comp.Attribute("Type")),
                    new XAttribute("Makro", 1),
                    new XAttribute("Layer", 0),
                    comp);
                if (pres != null)
                {
                    cong.Add(pres);
                }
                root.Add(cong);
            }
            bool bOtherPage;
            return PasteFromString(ParentID, pi, root.ToString(), false, out bOtherPage);
        }

        /// <summary>
        /// Pastes the components of a text SerializeToString wrote below ParentID: each gets a new
        /// ID of the project and, unless bKeepNames, a new name; their properties are kept. What
        /// lay in a copied container lies in its copy. Nets (pi.NetCopyOptions): NoChange, the
        /// copies join the nets of the originals; else the copies get new nets joined as the
        /// originals were among themselves. pi.nX/nY (not -1) place the copies there. Returns the
        /// IDs of the copies (empty for a text of another kind); bPasteFromOnePageToAnother: the
        /// originals lay on another page.
        /// </summary>
        public PPCIDList PasteFromString(PPCID ParentID, PasteInfo pi, string sText, bool bKeepNames, out bool bPasteFromOnePageToAnother)
        {
            bPasteFromOnePageToAnother = false;
            PPCIDList result = new PPCIDList();
            SydefenProject project = GetActiveProjectObject(ParentID);
            SydefenPage page = GetLoadedPage(ParentID);
            XElement root = TryParse(sText);
            if (project == null || page == null || root == null || root.Name != CONGLOMERATES_ROOT)
            {
                return result;
            }
            pi = pi ?? new PasteInfo();

            List<XElement> congs = root.Elements(CONGLOMERATE).ToList();
            Dictionary<PPCID, PPCID> newIDs = new Dictionary<PPCID, PPCID>();
            Dictionary<uint, uint> newMakroIDs = new Dictionary<uint, uint>();
            uint nNext = GetNextComponentNumber(project);
            uint nNextMakro = GetNextMakroContainerID(project);
            foreach (XElement cong in congs)
            {
                PPCID oldID = PPCID.Parse((string)cong.Attribute("ID"));
                newIDs[oldID] = new PPCID(ParentID.ProjID, ParentID.PageID, nNext++);
                bPasteFromOnePageToAnother |= oldID.ToPageID() != ParentID.ToPageID();
            }

            Dictionary<uint, uint> newNets = new Dictionary<uint, uint>();
            List<ComponentInfo> roots = new List<ComponentInfo>();
            foreach (XElement cong in congs)
            {
                ComponentInfo ci = ReadComponentInfo(cong);
                PPCID oldID = ci.ID;
                ci.ID = newIDs[oldID];
                PPCID parent;
                if (newIDs.TryGetValue(ci.ParentID, out parent))
                {
                    ci.ParentID = parent;
                }
                else
                {
                    ci.ParentID = ParentID;
                    roots.Add(ci);
                }
                if (ci.MakroContainerAutoID != 0 || pi.IsMakroImport)
                {
                    uint nOldMakro = ci.MakroContainerAutoID;
                    uint nNewMakro;
                    if (!newMakroIDs.TryGetValue(nOldMakro, out nNewMakro))
                    {
                        nNewMakro = nNextMakro++;
                        newMakroIDs[nOldMakro] = nNewMakro;
                    }
                    ci.MakroContainerAutoID = nNewMakro;
                }
                if (!bKeepNames)
                {
                    IComponentTypeInfo cti = GetTypeInfoOfInfo(ci);
                    if (cti != null)
                    {
                        ci.Name = GetNewComponentName(project, cti);
                    }
                }

                XElement copy = new XElement(cong);
                copy.Elements(SP_NET).Remove();
                if (pi.NetCopyOptions == NetCopyOptions.NoChange && oldID.ToProjID() == ParentID.ToProjID())
                {
                    copy.Add(cong.Elements(SP_NET));
                }
                else
                {
                    foreach (XElement spnet in cong.Elements(SP_NET))
                    {
                        uint nOldNet = (uint)spnet.Attribute("NET");
                        if (!IsNetAmong(spnet, congs, oldID))
                        {
                            continue;
                        }
                        uint nNewNet;
                        if (!newNets.TryGetValue(nOldNet, out nNewNet))
                        {
                            nNewNet = AddEmptyNet(project);
                            newNets[nOldNet] = nNewNet;
                        }
                        copy.Add(new XElement(SP_NET, new XAttribute("Name", (string)spnet.Attribute("Name")), new XAttribute("NET", nNewNet)));
                    }
                }
                if (InsertConglomerate(project, page, ci, copy, false))
                {
                    result.Add(ci.ID);
                }
            }
            if (pi.nX >= 0 && pi.nY >= 0)
            {
                PlaceAt(roots, pi.nX, pi.nY);
            }
            return result;
        }

        /// <summary>
        /// true if another of the copied components is on the net too (the net is copied).
        /// </summary>
        private static bool IsNetAmong(XElement spnet, List<XElement> congs, PPCID oldID)
        {
            string sNet = (string)spnet.Attribute("NET");
            return congs.Any(c => PPCID.Parse((string)c.Attribute("ID")) != oldID && c.Elements(SP_NET).Any(n => (string)n.Attribute("NET") == sNet));
        }

        /// <summary>
        /// Moves the copied view models so that their top left corner lies at X, Y.
        /// </summary>
        private void PlaceAt(List<ComponentInfo> roots, int X, int Y)
        {
            List<SydefenComponentViewModel> vms = roots.Select(ci => GetViewModel(ci.ID)).Where(vm => vm != null && vm.GetStoredPropertyType("X") != null).ToList();
            if (vms.Count == 0)
            {
                return;
            }
            int nMinX = vms.Min(vm => vm.X);
            int nMinY = vms.Min(vm => vm.Y);
            foreach (SydefenComponentViewModel vm in vms)
            {
                vm.X = vm.X - nMinX + X;
                vm.Y = vm.Y - nMinY + Y;
            }
        }
        #endregion Clipboard, export and import

        #region Moving
        /// <summary>
        /// Moves a component (with what lies in it) from OldParentID to NewParentID, a page or a
        /// container of the same project. On another page the components get IDs of that page (the
        /// component numbers are kept); NewIDsToOldIDs receives the new ID of each with its old
        /// one. Returns the component's new ID.
        /// </summary>
        public PPCID MoveComponentTo(PPCID ID, PPCID OldParentID, PPCID NewParentID, Hashtable NewIDsToOldIDs)
        {
            SydefenProject project = GetActiveProjectObject(ID);
            SydefenPage oldPage = GetLoadedPage(ID);
            SydefenPage newPage = GetLoadedPage(NewParentID);
            if (project == null || oldPage == null || newPage == null || NewParentID.ToProjID() != ID.ToProjID())
            {
                throw new ArgumentException("Component " + ID + " can't be moved to " + NewParentID);
            }

            PPCIDList all;
            lock (_Lock)
            {
                all = WithChildren(oldPage.Info.Components, new PPCIDList { ID });
            }
            Dictionary<PPCID, PPCID> newIDs = all.ToDictionary(id => id, id => new PPCID(NewParentID.ProjID, NewParentID.PageID, id.CompID));
            foreach (PPCID oldID in all)
            {
                SydefenComponent component;
                SydefenComponentViewModel vm;
                ComponentInfo ci;
                lock (_Lock)
                {
                    ci = oldPage.Info.Components.Find(c => c.ID == oldID);
                    oldPage.Components.TryGetValue(oldID, out component);
                    vm = oldPage.PageViewModel.ViewModels[oldID] as SydefenComponentViewModel;
                }
                if (ci == null)
                {
                    continue;
                }
                RemoveConglomerate(oldPage, oldID, false);

                PPCID newID = newIDs[oldID];
                ci.ID = newID;
                ci.ParentID = oldID == ID ? NewParentID : newIDs[ci.ParentID];
                if (component != null)
                {
                    component.ID = newID;
                }
                if (vm != null)
                {
                    vm.ID = newID;
                    vm.Parent = ci.ParentID;
                    vm.IsMasterPageComponent = newPage.Info.IsMasterPage;
                }
                lock (_Lock)
                {
                    newPage.Info.Components.Add(ci);
                    if (component != null)
                    {
                        newPage.Components[newID] = component;
                    }
                    if (vm != null)
                    {
                        newPage.PageViewModel.ViewModels[newID] = vm;
                    }
                    foreach (SydefenNet net in project.Nets)
                    {
                        foreach (NetworkSharedPropertyInfo member in net.SPs.Where(m => m.ComponentID == oldID))
                        {
                            member.ComponentID = newID;
                        }
                    }
                }
                AddToContainer(ci.ParentID, newID);
                if (NewIDsToOldIDs != null)
                {
                    NewIDsToOldIDs[newID] = oldID;
                }
            }
            SetPageModified(NewParentID, true);
            return newIDs[ID];
        }

        /// <summary>
        /// Undoes MoveComponentTo: the component NewID goes back from NewParentID to OldParentID and
        /// the moved components get their old IDs again (NewIDsToOldIDs as MoveComponentTo filled
        /// it).
        /// </summary>
        public void MoveComponentBack(PPCID NewID, PPCID OldID, PPCID NewParentID, PPCID OldParentID, Hashtable NewIDsToOldIDs)
        {
            Hashtable back = new Hashtable();
            MoveComponentTo(NewID, NewParentID, OldParentID, back);
            if (NewIDsToOldIDs != null)
            {
                foreach (DictionaryEntry entry in back)
                {
                    if (NewIDsToOldIDs.ContainsKey(entry.Value) && !entry.Key.Equals(NewIDsToOldIDs[entry.Value]))
                    {
                        SimpleTrace.Warning("Component moved back under another ID: " + entry.Key);
                    }
                }
            }
        }
        #endregion Moving

        #region Helpers
        /// <summary>
        /// The IDs with every component that lies in one of them, parents before their content.
        /// </summary>
        private static PPCIDList WithChildren(ComponentInfoList components, PPCIDList IDs)
        {
            PPCIDList result = new PPCIDList();
            foreach (PPCID id in IDs)
            {
                if (result.Contains(id) || !components.Exists(c => c.ID == id))
                {
                    continue;
                }
                result.Add(id);
                PPCIDList children = new PPCIDList(components.Where(c => c.ParentID == id).Select(c => c.ID));
                result.AddRange(WithChildren(components, children).Where(c => !result.Contains(c)).ToList());
            }
            return result;
        }

        private XElement WriteConglomerate(SydefenProject project, SydefenPage page, ComponentInfo ci)
        {
            XElement comps = new XElement(SolutionFiles.COMPONENTS_ROOT);
            XElement press = new XElement(SolutionFiles.VIEWMODELS_ROOT);
            AddComponentElements(page, ci, comps, press);
            XElement cong = new XElement(CONGLOMERATE,
                new XAttribute("ID", ci.ID.ToString()),
                new XAttribute("Parent", ci.ParentID.ToString()),
                new XAttribute("Name", ci.Name),
                new XAttribute("Type", ci.Type),
                new XAttribute("Makro", ci.MakroContainerAutoID),
                new XAttribute("Layer", ci.LayerID),
                comps.Elements(), press.Elements());
            SydefenComponent component;
            if (page.Components.TryGetValue(ci.ID, out component))
            {
                foreach (SharedProperty sp in component.SharedProperties)
                {
                    if (sp.NETID != 0)
                    {
                        cong.Add(new XElement(SP_NET, new XAttribute("Name", sp.Name), new XAttribute("NET", sp.NETID)));
                    }
                }
            }
            return cong;
        }

        private static ComponentInfo ReadComponentInfo(XElement cong)
        {
            return new ComponentInfo()
            {
                ID = PPCID.Parse((string)cong.Attribute("ID")),
                ParentID = PPCID.Parse((string)cong.Attribute("Parent")),
                Name = (string)cong.Attribute("Name") ?? string.Empty,
                Type = (string)cong.Attribute("Type") ?? string.Empty,
                MakroContainerAutoID = (uint?)cong.Attribute("Makro") ?? 0,
                LayerID = (byte)((int?)cong.Attribute("Layer") ?? 0)
            };
        }

        /// <summary>
        /// Creates the component and view model of a saved conglomerate with its info, gives them
        /// their saved properties and puts the shared properties on their nets (bRestore: nets of
        /// the same ID come back when they were removed). false if its type is unknown.
        /// </summary>
        private bool InsertConglomerate(SydefenProject project, SydefenPage page, ComponentInfo ci, XElement cong, bool bRestore)
        {
            IComponentTypeInfo cti = GetTypeInfoOfInfo(ci);
            if (cti == null)
            {
                SimpleTrace.Error("Component not pasted, type unknown: " + ci.Type);
                return false;
            }
            SydefenComponent component = AppFunctions.IsClient() ? null : CreateComponent(cti);
            SydefenComponentViewModel vm = CreateViewModel(cti);
            XElement comp = cong.Element(SolutionFiles.COMPONENT);
            XElement pres = cong.Element(SolutionFiles.VIEWMODEL);
            if (component != null)
            {
                SetUpComponent(project, component, ci);
                component.InitStaticProperties();
                if (comp != null)
                {
                    LoadProperties(comp, component.GetStoredPropertyType, component.SetValue);
                }
                component.InitDynamicProperties();
            }
            if (vm != null)
            {
                SetUpViewModel(vm, ci);
                vm.InitStaticProperties();
                if (pres != null)
                {
                    LoadProperties(pres, vm.GetStoredPropertyType, vm.SetValue);
                }
                vm.IsMasterPageComponent = page.Info.IsMasterPage;
            }

            lock (_Lock)
            {
                page.Info.Components.Add(ci);
                if (component != null)
                {
                    page.Components[ci.ID] = component;
                }
                if (vm != null)
                {
                    page.PageViewModel.ViewModels[ci.ID] = vm;
                }
            }
            AddToContainer(ci.ParentID, ci.ID);

            if (component != null)
            {
                foreach (XElement spnet in cong.Elements(SP_NET))
                {
                    SharedProperty sp = component.SharedProperties.GetSharedPropertyByInternalName((string)spnet.Attribute("Name"));
                    uint nNet = (uint)spnet.Attribute("NET");
                    SydefenNet net;
                    lock (_Lock)
                    {
                        net = project.Nets.Find(n => n.NETID == nNet);
                        if (net == null && bRestore)
                        {
                            net = new SydefenNet() { NETID = nNet, Name = CommonDef.GetNetName(nNet) };
                            project.Nets.Add(net);
                        }
                    }
                    if (sp != null && net != null)
                    {
                        AddToNet(new SharedPropertyPacketID(ci.ID, sp.SPID, 0, false), net);
                    }
                }
                Call(component, "AfterLoad", component.AfterLoad);
            }
            if (vm != null)
            {
                vm.AfterLoad();
            }
            SetPageModified(page.ID, true);
            TurnOnIfRunning(ci.ID, component, vm);
            return true;
        }

        /// <summary>
        /// The type info of a component info's type (a component type name, or "Namespace.Name").
        /// </summary>
        private static IComponentTypeInfo GetTypeInfoOfInfo(ComponentInfo ci)
        {
            return ItemsProvider.Singleton.GetComponentTypeInfoByComponentTypeName(ci.Type) ?? GetTypeInfo(ci.Type);
        }

        /// <summary>
        /// A container parent holds the component (its view model's Container).
        /// </summary>
        private void AddToContainer(PPCID ParentID, PPCID ID)
        {
            IViewModelContainer container = ParentID.IsComponent() ? GetViewModel(ParentID) as IViewModelContainer : null;
            if (container != null && container.Container != null && !container.Container.IDs.Contains(ID))
            {
                container.Container.IDs.Add(ID);
            }
        }

        private void RemoveFromContainer(PPCID ParentID, PPCID ID)
        {
            IViewModelContainer container = ParentID.IsComponent() ? GetViewModel(ParentID) as IViewModelContainer : null;
            if (container != null && container.Container != null)
            {
                container.Container.IDs.Remove(ID);
            }
        }

        /// <summary>
        /// A new net of the project without members; returns its ID.
        /// </summary>
        private uint AddEmptyNet(SydefenProject project)
        {
            lock (_Lock)
            {
                uint nID = project.Nets.Count > 0 ? project.Nets.Max(n => n.NETID) + 1 : 1;
                project.Nets.Add(new SydefenNet() { NETID = nID, Name = CommonDef.GetNetName(nID) });
                return nID;
            }
        }

        private uint GetNextMakroContainerID(SydefenProject project)
        {
            uint nMax = 0;
            lock (_Lock)
            {
                foreach (SydefenPage page in project.Pages.Values)
                {
                    foreach (ComponentInfo ci in page.Info.Components)
                    {
                        nMax = Math.Max(nMax, ci.MakroContainerAutoID);
                    }
                }
            }
            return nMax + 1;
        }

        private static PPCID ReadIDProperty(XElement element, string sName)
        {
            XElement ep = element.Elements(SolutionFiles.PROPERTY).FirstOrDefault(e => (string)e.Attribute("Name") == sName);
            XElement value = ep != null ? ep.Elements().FirstOrDefault() : null;
            return value != null ? PPCID.Parse(value.Value) : new PPCID();
        }

        private static string ReadStringProperty(XElement element, string sName)
        {
            XElement ep = element.Elements(SolutionFiles.PROPERTY).FirstOrDefault(e => (string)e.Attribute("Name") == sName);
            XElement value = ep != null ? ep.Elements().FirstOrDefault() : null;
            return value != null ? value.Value : string.Empty;
        }

        private static XElement TryParse(string sText)
        {
            try
            {
                return string.IsNullOrEmpty(sText) ? null : XElement.Parse(sText);
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
        #endregion Helpers
    }
}
