/*
 * Keeps a property grid view in step with the component model for one page, one component or a set
 * of components. The presenter remembers what is shown: one ID in _PageOrComponentID, or a list in
 * _Components. The Show methods build the grid from a row bag fetched from ComponentModelFacade,
 * directly for one item or on a thread-pool worker for several. When the user edits a cell, the
 * presenter validates the value against the model and writes the validated value back to the view.
 * It raises OnTriggerCommand with a property command and then refreshes dependent properties.
 * TriggerCommandWithError lets the command side report refused changes and page commands back into
 * the grid.
 */
using System;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Definitions.Commands;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Property;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.UI.Commands;
using System.Collections.Generic;
using Sydefen.Editors;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.ComponentModel.Facade;
using System.ComponentModel;
using System.Threading;
using Sydefen.Editor.UI.ComponentPropertiesWindow;

namespace Sydefen.Editor.UI.ComponentPropertiesWindow
{
    /// <summary>
    /// Presenter half of the properties window; the view raises edits through
    /// OnNotifyPropertyValueChanged and receives values, errors and groups through
    /// IComponentPropertiesView.
    /// </summary>
    public class ComponentPropertiesPresenter : IComponentPropertiesPresenter
    {
        /// <summary>
        /// Resolves an editor for each property row while the grid is built; released in Dispose.
        /// </summary>
        private EditorCreator _EditCreator = new EditorCreator();
        /// <summary>
        /// The single page or component being shown; the edit handler takes the multi-component
        /// path whenever IsEmpty reports true for it.
        /// </summary>
        private PPCID _PageOrComponentID = new PPCID(0, 0, 0);
        /// <summary>
        /// The selected components while several are shown at once; each single-item Show method
        /// clears it.
        /// </summary>
        private PPCIDList _Components = new PPCIDList();
        private IComponentPropertiesView _View = null;
        //ID des Windows im DockManager
        private Guid _WindowID;
        private string _WindowTitle;
        /// <summary>
        /// Factory that pairs a new presenter with its user control and gives it the fixed window
        /// ID and title the dock manager uses.
        /// </summary>
        static public IComponentPropertiesPresenter Create()
        {
            ComponentPropertiesPresenter temp = new ComponentPropertiesPresenter();
            temp.Initialize(new ComponentPropertiesUserControl());
            temp.WindowID = UIDefinitions.COMPONENT_PROPERTIES_WINDOW_GUID;
            temp.WindowTitle = Sydefen.UI.Resources.UIElementTitle.COMPONENT_PROPERTIES_WINDOW_TITLE;
            return temp;
        }

        /// <summary>
        /// Must run before any Show or edit call, because every other member uses _View without a
        /// null check; Uninitialize detaches the same handler.
        /// </summary>
        public void Initialize(IComponentPropertiesView view)
        {
            _View = view;
            _View.OnNotifyPropertyValueChanged += new ValueChangedDelegate(_View_OnNotifyPropertyValueChanged);
        }

        /// <summary>
        /// Raised with the command that records an edit; if no handler is attached, the edit still
        /// reaches the view and only a warning is traced.
        /// </summary>
        public event TriggerCommandDelegate OnTriggerCommand;

        /// <summary>
        /// Builds the short ID list used in the macro command's description, stopping after five
        /// entries: three IDs give "(a, b, c)", seven give "(a, b, c, d, e, ...)", exactly five
        /// give "(a, b, c, d, e...)", and an empty list gives "()".
        /// </summary>
        private string GetIDList(PPCIDList lst)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int MaxCount = 5;
            int count = 1; // 1 based
            sb.Append("(");
            foreach (PPCID id in lst)
            {
                sb.Append(id.ToString());
                if (count != lst.Count)
                {
                    sb.Append(", ");
                }

                // Checked after the separator is appended, which is why a list longer than five
                // shows ", ..." but a list of exactly five shows "..." with no comma.
                if (count == MaxCount)
                {
                    sb.Append("...");
                    break;
                }
                count++;
            }
            sb.Append(")");

            return sb.ToString();
        }
        //Diese Methode wird aufgerufen wenn die View aus irgendeinem Grund eine Eigenschaftsänderung erfährt
        private void _View_OnNotifyPropertyValueChanged(PropertyDescription pd, Object Value)
        {
            // Keeps the value exactly as the view sent it, so the model's validated result can be
            // compared with it afterwards.
            object oldValue = Value;

            // The multi-selection methods assign new PPCID() and then fill _Components before this
            // branch is reached; otherwise the single-ID branch below handles the edit.
            if (_PageOrComponentID.IsEmpty())
            {
                // Properties of multiple components are edited 
                MacroCommand cmdRoot = new MacroCommand(string.Format("Edit property '{0}' of components {1}.", pd.DisplayName, GetIDList(_Components)));
                // Value is reassigned inside the loop, so the validated result for one component
                // becomes the input validated for the next one.
                foreach (PPCID id in _Components)
                {
                    // in der View geändert, also Change Value in den komponenten
                    Value = ComponentModelFacade.Singleton.ValidatePropertyValue(id, pd.InternalName, Value);
                    // Compares object references, so the view is rewritten only when validation
                    // returned a different object than the one the view sent.
                    if (oldValue != Value)
                    {
                        ChangePropertyValue(pd.InternalName, Value);
                    }

                    // Befehl für den CommandManager
                    PropertyChangeCommand cmd = new PropertyChangeCommand(id, pd.InternalName, Value);
                    // All per-component commands go into one macro, so a single command covers the
                    // edit of the whole selection, e.g. "Edit property 'X' of components (a, b)".
                    cmdRoot.Add(cmd);
                }

                //Befehl absetzen, damit in anderen Fenstern / Komponenten eine Aktion ausgelöst wird, die von der Änderung dieser Eigenschaft abhängt
                if (OnTriggerCommand != null)
                {
                    // Fired once for the whole macro, after every component has been validated,
                    // and before dependent properties are refreshed.
                    OnTriggerCommand(EditorCommandSender.COMPONENT_PROPERTIES_WINDOW, cmdRoot);
                }
                else
                {
                    SimpleTrace.Warning("Event OnTriggerCommand is not connected");
                }

                // die Componente melden, damit sie handeln kann
                foreach (PPCID id in _Components)
                {
                    // Each component's dependent values are written into the same grid by property
                    // name, so for a shared dependent property the last component in the list sets
                    // what is shown.
                    UpdateDependentProperties(id, pd);
                }
            }
            else
            {
                // in der View geändert, also Change Value in den komponenten
                Value = ComponentModelFacade.Singleton.ValidatePropertyValue(_PageOrComponentID, pd.InternalName, Value);
                // Same reference comparison as in the multi path: the cell is only overwritten
                // when the model substituted a different object.
                if (oldValue != Value)
                {
                    ChangePropertyValue(pd.InternalName, Value);
                }

                //Befehl absetzen, damit in anderen Fenstern / Komponenten eine Aktion ausgelöst wird, die von der Änderung dieser Eigenschaft abhängt
                if (OnTriggerCommand != null)
                {
                    // The command is only built when a handler exists, so nothing is recorded for
                    // the edit if the event is unconnected.
                    PropertyChangeCommand cmd = new PropertyChangeCommand(_PageOrComponentID, pd.InternalName, Value);
                    OnTriggerCommand(EditorCommandSender.COMPONENT_PROPERTIES_WINDOW, cmd);
                }
                else
                {
                    SimpleTrace.Warning("Event OnTriggerCommand is not connected");
                }

                // die Componente melden, damit sie handeln kann
                UpdateDependentPropertiesWithReload(_PageOrComponentID, pd);
            }
        }

        /// <summary>
        /// Re-reads each property listed as dependent on pd from the model and pushes value and
        /// read-only state to the view; skips pd itself and any dependent whose model value is
        /// null.
        /// </summary>
        private void UpdateDependentProperties(PPCID id, PropertyDescription pd)
        {
            if (pd.DependentPropertiesList != null)
            {
                for (int i = 0; i < pd.DependentPropertiesList.Count; i++)
                {
                    // Excludes the edited property itself, so the value just validated is not
                    // overwritten by a second read.
                    if (pd.InternalName != pd.DependentPropertiesList[i])
                    {
                        ushort flags = 0;
                        object val = ComponentModelFacade.Singleton.GetPropertyValueAndFlags(id, pd.DependentPropertiesList[i], ref flags);
                        // A null result leaves the cell unchanged rather than blanking it.
                        if (val != null)
                        {
                            ChangePropertyValueWithFlags(pd.DependentPropertiesList[i], val, flags);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-item variant that can rebuild the whole grid instead of updating individual
        /// cells.
        /// </summary>
        private void UpdateDependentPropertiesWithReload(PPCID id, PropertyDescription pd)
        {
            if (pd.DependentPropertiesList != null)
            {
                // A dependent list containing only "Reload" means the property set itself may have
                // changed; ShowProperties re-fetches and redraws every row for the ID.
                if (IsReload(pd.DependentPropertiesList))
                {
                    ShowProperties(id);
                }
                else
                {
                    for (int i = 0; i < pd.DependentPropertiesList.Count; i++)
                    {
                        if (pd.InternalName != pd.DependentPropertiesList[i])
                        {
                            ushort flags = 0;
                            object val = ComponentModelFacade.Singleton.GetPropertyValueAndFlags(id, pd.DependentPropertiesList[i], ref flags);
                            if (val != null)
                            {
                                ChangePropertyValueWithFlags(pd.DependentPropertiesList[i], val, flags);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only for a list with exactly one entry equal to "Reload"; for example, ["Reload",
        /// "Width"] gives false and is handled as ordinary property names.
        /// </summary>
        private bool IsReload(List<string> DependentPropertiesList)
        {
            bool Result = false;

            if (DependentPropertiesList.Count == 1)
            {
                Result = (DependentPropertiesList[0] == "Reload");
            }

            return Result;
        }
        /// <summary>
        /// Ändert den Wert der gewünschten Property. Falls die Properties im View nicht 
        /// vorhanden ist, geschieht nichts.
        /// </summary>
        /// <param name="sPropertyName">Name der Eigenschaft.</param>
        /// <param name="Value">Wert der Eigenschaft.</param>
        /// <param name="Flags">Flags der Eigenschaft.</param>
        public void ChangePropertyValueWithFlags(string sPropertyName, object Value, ushort Flags)
        {
            // Of the model's flag bits only the read-only bit reaches the view.
            _View.UpdatePropertyValue(sPropertyName, Value, PropertyFlags.IsReadOnly(Flags));
        }

        /// <summary>
        /// Ändert den Wert der gewünschten Property. Falls die Properties im View nicht 
        /// vorhanden ist, geschieht nichts.
        /// </summary>
        /// <param name="sPropertyName">Name der Eigenschaft.</param>
        /// <param name="Value">Wert der Eigenschaft.</param>
        public void ChangePropertyValue(string sPropertyName, object Value)
        {
            _View.UpdatePropertyValue(sPropertyName, Value);
        }

        /// <summary>
        /// Removing a freshly created delegate works because delegate equality compares target and
        /// method, so this detaches the handler added in Initialize.
        /// </summary>
        public void Uninitialize()
        {
            if (_View != null)
            {
                _View.OnNotifyPropertyValueChanged -= new ValueChangedDelegate(_View_OnNotifyPropertyValueChanged);
            }
        }

        public Guid WindowID
        {
            get
            {
                return _WindowID;
            }
            set
            {
                _WindowID = value;
            }
        }

        public string WindowTitle
        {
            get
            {
                return _WindowTitle;
            }
            set
            {
                _WindowTitle = value;
            }
        }

        public IUserControlView UserControlView
        {
            get { return _View; }
        }

        public void Clear()
        {
            // Resets to the same ID the field starts with, so a later edit or
            // UpdateComponentProperties acts as if nothing was ever shown.
            _PageOrComponentID = new PPCID(0, 0, 0);
            _Components.Clear();
            _View.Clear();
        }

        /// <summary>
        /// Dispatches on the ID kind; both targets also clear the component list and set the
        /// current ID.
        /// </summary>
        public void ShowProperties(PPCID PageOrComponentID)
        {
            _Components.Clear();
            if (PageOrComponentID.IsPage())
            {
                ShowPageProperties(PageOrComponentID);
            }
            else
            {
                ShowComponentProperties(PageOrComponentID);
            }
        }

        /// <summary>
        /// Replaces the current selection with the page and rebuilds the grid synchronously on the
        /// calling thread.
        /// </summary>
        public void ShowPageProperties(PPCID PageID)
        {
            _Components.Clear();
            _PageOrComponentID = PageID;

            UIPropertyRowsBag uprb = ComponentModelFacade.Singleton.GetPageUIProperties(_PageOrComponentID);
            ShowPropertyRowsBag(ref uprb);
        }

        /// <summary>
        /// Same as the page variant but fetches component rows; also used to reload after a
        /// "Reload" dependency and when undoing a delete.
        /// </summary>
        public void ShowComponentProperties(PPCID ComponentID)
        {
            _PageOrComponentID = ComponentID;
            _Components.Clear();

            UIPropertyRowsBag uprb = ComponentModelFacade.Singleton.GetComponentUIProperties(ComponentID);
            ShowPropertyRowsBag(ref uprb);
        }

        /// <summary>
        /// Re-fetches rows for the current single page or component; in multi-component mode
        /// IsEmpty is true and nothing is refreshed.
        /// </summary>
        public void UpdateComponentProperties()
        {
            if (!_PageOrComponentID.IsEmpty())
            {
                if (_PageOrComponentID.IsPage())
                {
                    ShowPageProperties(_PageOrComponentID);
                }
                else
                {
                    ShowComponentProperties(_PageOrComponentID);
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from the bag: one group per category in the bag's key order, then the
        /// properties of that category in list order, each with an editor descriptor attached
        /// before it is added.
        /// </summary>
        private void ShowPropertyRowsBag(ref UIPropertyRowsBag uprb)
        {
            try
            {
                // BeginUpdate comes before Clear here, so clearing and refilling happen inside one
                // batched update; the finally block always closes it with EndUpdate.
                _View.BeginUpdate();
                _View.Clear();
                // Alle Eigenschaften
                OrderedHashtable<PropertyDescriptionSortInfo> sortInfo = uprb.GetSortInfo();
                // Category order and row order come from the bag's sort info, not from the order
                // of the property descriptions.
                foreach (string category in sortInfo.GetKeyOrder())
                {
                    int categoryID = _View.AddGroup(category);

                    List<PropertyDescriptionSortInfo> values = sortInfo.GetList(category);
                    foreach (PropertyDescriptionSortInfo psi in values)
                    {
                        // Sort entries without a matching description are skipped silently.
                        PropertyDescription pd = uprb.GetPropertyDescription(psi.InternalName);
                        if (pd != null)
                        {
                            // Editor ID vom Projekt für diese Property lesen
                            EditorDescriptor edit = _EditCreator.GetEditorDescriptor(
                                ComponentModelFacade.Singleton.GetEditorDescriptorHelper(uprb.SydefenID, pd.PropertyType), pd);
                            // The descriptor is stored on the PropertyDescription itself, which is
                            // where GetPropertyDescriptior later reads it back from.
                            if (edit != null)
                            {
                                pd.EditorDesc = edit;
                                _View.AddProperty(categoryID, pd, PropertyFlags.IsReadOnly(pd.Flags));
                            }
                            else
                            {
                                // Stops building the grid at the first property without an editor;
                                // groups and rows added so far stay visible and the exception is
                                // only traced.
                                throw new Exception(string.Format("Editor for property {0} and type {1} not available: ", pd.DisplayName, pd.PropertyType));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure during the build is traced and swallowed, so callers never see an
                // exception from showing properties.
                SimpleTrace.Error(e.ToString());
            }
            finally
            {
                // Runs on success and failure alike, so the view is never left inside an open
                // update and the bag is always disposed.
                _View.EndUpdate();
                uprb.Dispose();
                // Because the bag is passed by ref, this also clears the caller's variable, so the
                // disposed bag cannot be reused.
                uprb = null;
            }
        }

        public void Dispose()
        {
            if (_EditCreator != null) _EditCreator.Dispose();
        }

        /// <summary>
        /// Called back with the outcome of a command; for a refused property change it shows the
        /// error text, and for page commands it adjusts the grid to the created or deleted
        /// component.
        /// </summary>
        public bool TriggerCommandWithError(IEditorCommand pcmd, bool Undo, bool bError, string ErrorMessage)
        {
            // Never set to true in this method, so the return value is false for every command
            // type.
            bool Push = false;
            if (pcmd is IPropertyCommand)
            {
                if (pcmd is PropertyChangeCommand)
                {
                    PropertyChangeCommand propChangeCmd = ((PropertyChangeCommand)pcmd);

                    // On undo only the error text is shown; on a normal run the value the model
                    // kept is re-read and written to the cell first, then the error is shown.
                    if (Undo)
                    {
                        if (bError)
                        {
                            _View.ShowPropertyError(propChangeCmd.PropertyName, ErrorMessage);
                        }
                    }
                    else
                    {
                        if (bError)
                        {
                            // The grid shows the value the component kept, not the one it refused.
                            ushort flags = 0;
                            ChangePropertyValue(propChangeCmd.PropertyName, ComponentModelFacade.Singleton.GetPropertyValueAndFlags(propChangeCmd.ID, propChangeCmd.PropertyName, ref flags));
                            _View.ShowPropertyError(propChangeCmd.PropertyName, ErrorMessage);
                        }
                    }
                }
            }
            else if (pcmd is IPageCommand)
            {
                // Two independent checks rather than else-if, so a command matching both types
                // would run both handlers.
                if (pcmd is CreateEditorComponentCommand)
                {
                    ExecuteCreateEditorComponentCommand(pcmd as CreateEditorComponentCommand, Undo);
                }
                if (pcmd is DeleteComponentCommand)
                {
                    ExecuteDeleteComponentCommand(pcmd as DeleteComponentCommand, Undo);
                }
            }

            return Push;
        }

        /// <summary>
        /// Creating shows the new component; undoing the creation clears the grid since that
        /// component no longer exists.
        /// </summary>
        private void ExecuteCreateEditorComponentCommand(CreateEditorComponentCommand cmd, bool Undo)
        {
            if (Undo)
            {
                Clear();
            }
            else
            {
                ShowComponentProperties(cmd.ID);
            }
        }

        /// <summary>
        /// Mirror of the create handler: deleting clears the grid, and undoing the delete shows the
        /// restored component again.
        /// </summary>
        private void ExecuteDeleteComponentCommand(DeleteComponentCommand cmd, bool Undo)
        {
            if (Undo)
            {
                ShowComponentProperties(cmd.ID);
            }
            else
            {
                Clear();
            }
        }

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            _View.ToggleSimulationMode(bSimulationActive);
        }

        /// <summary>
        /// Shows only the first of the given components; an empty list leaves the grid as it is.
        /// </summary>
        public void ShowCreateMakroComponentsProperties(PPCIDList comps)
        {
            if (comps.Count > 0)
            {
                ShowComponentProperties(comps[0]);
            };
        }

        /// <summary>
        /// Zero components change nothing, one is shown synchronously, and two or more switch to
        /// multi-component mode with a background fetch of the merged rows.
        /// </summary>
        public void ShowComponentsProperties(PPCIDList comps)
        {
            if (comps.Count > 0)
            {
                // _Components is filled before the worker is queued, and the same list instance is
                // handed to the retriever.
                if (comps.Count > 1)
                {
                    _PageOrComponentID = new PPCID();
                    _Components.Clear();
                    _Components.AddRange(comps);
                    // CreateOperation captures the caller's synchronization context; it is passed
                    // with the ShowMergedPropertyRowsBag callback and the caller's culture so the
                    // worker can deliver its result through it.
                    AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(null);
                    SydefenComponentListPropertiesRetrieverThread rt = new SydefenComponentListPropertiesRetrieverThread(_Components,
                        new UIPropertyRowsBagCallback(ShowMergedPropertyRowsBag), asyncOp, Thread.CurrentThread.CurrentCulture);
                    // Returns at once; the grid keeps its old rows until the merged bag arrives
                    // through the callback.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(rt.ThreadProc));
                }
                else
                {
                    ShowComponentProperties(comps[0]);
                }
            }
        }

        /// <summary>
        /// Adds one component to the current selection and fetches the merged rows in the
        /// background, turning a single-component view into a multi-component one.
        /// </summary>
        public void ShowAdditionalComponentProperties(PPCID compID)
        {
            // Moves the single shown component into the list first, so it stays part of the
            // selection after the ID is emptied.
            if (_PageOrComponentID.IsComponent())
            {
                _Components.Add(_PageOrComponentID);
            }
            _PageOrComponentID = new PPCID();
            // Prevents adding the same component twice when it is selected again.
            if (!_Components.Contains(compID))
            {
                _Components.Add(compID);
            }

            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(null);
            SydefenComponentListPropertiesRetrieverThread rt = new SydefenComponentListPropertiesRetrieverThread(_Components,
                new UIPropertyRowsBagCallback(ShowMergedPropertyRowsBag), asyncOp, Thread.CurrentThread.CurrentCulture);
            ThreadPool.QueueUserWorkItem(new WaitCallback(rt.ThreadProc));
        }


        /// <summary>
        /// Removes the component and re-fetches merged rows for those that remain, even if one or
        /// none is left.
        /// </summary>
        public void HideAdditionalComponentProperties(PPCID compID)
        {
            _PageOrComponentID = new PPCID();
            // Removal of an ID that is not in the list leaves the list unchanged, and the fetch is
            // still queued.
            _Components.Remove(compID);
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(null);
            SydefenComponentListPropertiesRetrieverThread rt = new SydefenComponentListPropertiesRetrieverThread(_Components,
                new UIPropertyRowsBagCallback(ShowMergedPropertyRowsBag), asyncOp, Thread.CurrentThread.CurrentCulture);
            ThreadPool.QueueUserWorkItem(new WaitCallback(rt.ThreadProc));
        }

        /// <summary>
        /// Callback for the background retriever; builds the grid like ShowPropertyRowsBag, but
        /// tolerates a bag without sort info and looks up editors by project ID.
        /// </summary>
        private void ShowMergedPropertyRowsBag(ref UIPropertyRowsBag uprb)
        {
            try
            {
                // Unlike the single-item build, Clear runs before BeginUpdate, so the emptied grid
                // is not part of the batched update.
                _View.Clear();
                _View.BeginUpdate();
                OrderedHashtable<PropertyDescriptionSortInfo> sortInfo = uprb.GetSortInfo();
                // A null sort info leaves the grid empty but still goes through the finally block,
                // which ends the update and disposes the bag.
                if (sortInfo != null)
                {
                    foreach (string category in sortInfo.GetKeyOrder())
                    {
                        int categoryID = _View.AddGroup(category);

                        List<PropertyDescriptionSortInfo> values = sortInfo.GetList(category);
                        foreach (PropertyDescriptionSortInfo psi in values)
                        {
                            PropertyDescription pd = uprb.GetPropertyDescription(psi.InternalName);
                            if (pd != null)
                            {
                                // Editor ID vom Projekt für diese Property lesen
                                EditorDescriptor edit = _EditCreator.GetEditorDescriptor(
                                    ComponentModelFacade.Singleton.GetEditorDescriptorHelper(uprb.SydefenID.ToProjID(), pd.PropertyType), pd);
                                if (edit != null)
                                {
                                    pd.EditorDesc = edit;
                                    _View.AddProperty(categoryID, pd, PropertyFlags.IsReadOnly(pd.Flags));
                                }
                                else
                                {
                                    throw new Exception(string.Format("Editor for property {0} and type {1} not available: ", pd.DisplayName, pd.PropertyType));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            finally
            {
                _View.EndUpdate();
                uprb.Dispose();
                uprb = null;
            }
        }


        /// <summary>
        /// Asks the view for the description matching a channel value and returns the editor
        /// descriptor attached when the grid was built, or null.
        /// </summary>
        public EditorDescriptor GetPropertyDescriptior(ref object value)
        {
            EditorDescriptor descriptor = null;
            // Passed by ref, so the view can replace value and the caller gets the replacement
            // back.
            PropertyDescription pDesc = _View.GetChannelPropertyDescripton(ref value);
            if (pDesc != null)
            {
                descriptor = pDesc.EditorDesc;
            }
            return descriptor;
        }

    }


}
