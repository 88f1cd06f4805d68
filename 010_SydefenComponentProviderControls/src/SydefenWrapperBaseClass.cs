using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentProvider.BasicControls.WPF;


namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public class SydefenWrapperBaseClass : ContentControl, IDisposable
    {

        #region Constructor
        
        public SydefenWrapperBaseClass()
            : base()
        {
            // The handlers are attached here for the whole lifetime of the control; Dispose
            // removes the right-button one.
            this.MouseRightButtonDown     += new MouseButtonEventHandler(SydefenWrapperBaseClass_MouseRightButtonDown);
            this.MouseDoubleClick         += new MouseButtonEventHandler(SydefenWrampperBaseClass_MouseDoubleClick);
        }

        #endregion Constructor

        /// <summary>
        /// While true, right-clicks open no menu. It is only read in this class, so derived classes
        /// are expected to set it.
        /// </summary>
        protected bool _InClientMode;

        /// <summary>
        /// Double clicks are forwarded whatever the mode or simulation state. Exceptions from
        /// subscribers are logged rather than rethrown.
        /// </summary>
        void SydefenWrampperBaseClass_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (OnComponentDoubleClick != null)
                {
                    OnComponentDoubleClick();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        void SydefenWrapperBaseClass_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Menus are offered only in editing use: neither in client mode nor while a
                // simulation runs. In those states the event is left unhandled.
                if (_InClientMode == false && IsSimulationOn == false)
                {

                    // The page-wrapper test runs first, so a sender matching both types gets the
                    // page menu. A component that is not selected also gets the page menu, which
                    // offers only the paste entries.
                    if (sender is SydefenEditorPageWrapperControl)
                    {
                        // PageContextMenu
                        CreatePageContextMenu();
                        e.Handled = true;
                    }
                    else if (sender is EditorWrapperControl)
                    {
                        // ComponentContextMenu
                        if (IsSelected == true)
                        {
                            CreateComponentContextMenu((sender as EditorWrapperControl).GetOriginalControl());
                        }
                        else
                        {
                            CreatePageContextMenu();
                        }
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// These start as empty menus. The first Create call discards them, and afterwards each
        /// field is null whenever no menu is open.
        /// </summary>
        private ContextMenu _PageContextMenu      = new ContextMenu();
        private ContextMenu _ComponentContextMenu = new ContextMenu();

        /// <summary>
        /// Rebuilds the page menu on every right-click, with two entries (paste and external
        /// paste), and opens it immediately.
        /// </summary>
        private void CreatePageContextMenu()
        {
            try
            {
                // Detaching the previous menu first keeps stale Click and Closed handlers from
                // piling up if a new right-click arrives before the old menu's Closed event.
                DisposePageContextMenu();
                _PageContextMenu = new ContextMenu();
                _PageContextMenu.Closed += new RoutedEventHandler(PageContextMenu_Closed);

                // Eintrag : Einfügen
                MenuItem itemPasteComponent = new MenuItem();
                itemPasteComponent.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_PASTE;
                itemPasteComponent.Icon = ControlsBaseWpfRes.PASTE_ICON;
                // The Tag string is the only link to PageContextMenuClicked, so it must match the
                // literals compared there exactly.
                itemPasteComponent.Tag = "Paste";
                itemPasteComponent.Click += new RoutedEventHandler(PageContextMenuClicked);
                _PageContextMenu.Items.Add(itemPasteComponent);

                // Eintrag : Einfügen (External)
                MenuItem itemPasteComponentExternal = new MenuItem();
                itemPasteComponentExternal.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_PASTE_EXTERNAL;
                itemPasteComponentExternal.Icon = ControlsBaseWpfRes.PASTE_ICON;
                itemPasteComponentExternal.Tag = "PasteExternal";
                itemPasteComponentExternal.Click += new RoutedEventHandler(PageContextMenuClicked);
                _PageContextMenu.Items.Add(itemPasteComponentExternal);


                _PageContextMenu.PlacementTarget = this;
                _PageContextMenu.IsOpen = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Closing the menu destroys it, so a menu exists only while it is open.
        /// </summary>
        private void PageContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                DisposePageContextMenu();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Removal with a freshly created delegate works because delegates compare equal when they
        /// have the same target and method. With the field set to null, a second call does nothing.
        /// </summary>
        private void DisposePageContextMenu()
        {
            if (_PageContextMenu != null)
            {
                // The typed foreach casts every item to MenuItem. This holds here because the page
                // menu never contains separators.
                foreach (MenuItem itemMenuItem in _PageContextMenu.Items)
                {
                    if (itemMenuItem != null)
                    {
                        itemMenuItem.Click -= new RoutedEventHandler(PageContextMenuClicked);
                    }
                }
                _PageContextMenu.Items.Clear();
                _PageContextMenu.Closed -= new RoutedEventHandler(PageContextMenu_Closed);
                _PageContextMenu = null;
            }
        }
        /// <summary>
        /// Both page entries raise events. Paste passes the mouse position in screen coordinates
        /// (taken from the Windows Forms cursor), not coordinates relative to this control. If no
        /// one has subscribed, the click does nothing.
        /// </summary>
        private void PageContextMenuClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                string clickedTag = Convert.ToString((sender as MenuItem).Tag);

                if (clickedTag == "Paste")
                {
                    if (OnPasteComponent != null)
                    {
                        OnPasteComponent(new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y));
                    }
                }
                if (clickedTag == "PasteExternal")
                {
                    if (OnPasteExternalComponent != null)
                    {
                        OnPasteExternalComponent();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        
        /// <summary>
        /// The menu always starts with six entries: copy, external copy, cut, paste, external paste
        /// and delete. A control implementing IHasEditModeControl then gets a block that either
        /// stops or starts edit mode, and a control implementing IImplementOnSave gets a block to
        /// save or finish without saving, or to start editing. A control implementing both
        /// interfaces gets both blocks.
        /// </summary>
        private void CreateComponentContextMenu(UserControl OriginalControl)
        {
            try
            {
                DisposeComponentContextMenu();
                _ComponentContextMenu = new ContextMenu();
                _ComponentContextMenu.Closed += new RoutedEventHandler(ComponentContextMenu_Closed);
                
                // Eintrag : Kopieren
                MenuItem itemCopy = new MenuItem();
                itemCopy.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_COPY;
                itemCopy.Icon = ControlsBaseWpfRes.COPY_ICON;
                itemCopy.Tag = "Copy";
                itemCopy.Click += new RoutedEventHandler(ComponentContextMenuClicked);
                _ComponentContextMenu.Items.Add(itemCopy);

                // Eintrag : Kopieren (External)
                MenuItem itemCopyExternal = new MenuItem();
                itemCopyExternal.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_COPY_EXTERNAL;
                itemCopyExternal.Icon = ControlsBaseWpfRes.COPY_ICON;
                itemCopyExternal.Tag = "CopyExternal";
                itemCopyExternal.Click += new RoutedEventHandler(ComponentContextMenuClicked);
                _ComponentContextMenu.Items.Add(itemCopyExternal);

                // Eintrag : Ausschneiden
                MenuItem itemCut = new MenuItem();
                itemCut.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_CUT;
                itemCut.Icon = ControlsBaseWpfRes.CUT_ICON;
                itemCut.Tag = "Cut";
                itemCut.Click += new RoutedEventHandler(ComponentContextMenuClicked);
                _ComponentContextMenu.Items.Add(itemCut);

                // Eintrag : Einfügen
                MenuItem itemPasteComponent = new MenuItem();
                itemPasteComponent.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_PASTE;
                itemPasteComponent.Icon = ControlsBaseWpfRes.PASTE_ICON;
                itemPasteComponent.Tag = "Paste";
                itemPasteComponent.Click += new RoutedEventHandler(ComponentContextMenuClicked);
                _ComponentContextMenu.Items.Add(itemPasteComponent);

                // Eintrag : Einfügen (External)
                MenuItem itemPasteComponentExternal = new MenuItem();
                itemPasteComponentExternal.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_PASTE_EXTERNAL;
                itemPasteComponentExternal.Icon = ControlsBaseWpfRes.PASTE_ICON;
                itemPasteComponentExternal.Tag = "PasteExternal";
                itemPasteComponentExternal.Click += new RoutedEventHandler(ComponentContextMenuClicked);
                _ComponentContextMenu.Items.Add(itemPasteComponentExternal);

                // Eintrag : Löschen
                MenuItem item = new MenuItem();
                item.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_DEL;
                item.Icon = ControlsBaseWpfRes.DELETE_ICON;
                item.Tag = "Delete";
                item.Click += new RoutedEventHandler(ComponentContextMenuClicked);
                _ComponentContextMenu.Items.Add(item);


                // wenn EditMode → Beende EditMode

                // Eintrag : Beende EditMode
                if (OriginalControl is IHasEditModeControl)
                {
                    // This block follows the wrapper's own IsEditMode field, which only derived
                    // classes change. While editing, the stop and clear-shape entries appear;
                    // otherwise only a start entry appears.
                    if (IsEditMode == true)
                    {
                        _ComponentContextMenu.Items.Add(new System.Windows.Controls.Separator());
                        _ComponentContextMenu.Items.Add(new System.Windows.Controls.Separator());

                        MenuItem itemStopEdit = new MenuItem();
                        itemStopEdit.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_STOP_EDITMODE;
                        itemStopEdit.Icon   = ControlsBaseWpfRes.STOP_EDIT_MODE;
                        itemStopEdit.Tag    = "StopEditmode";
                        itemStopEdit.Click  += new RoutedEventHandler(ComponentContextMenuClicked);
                        _ComponentContextMenu.Items.Add(itemStopEdit);

                        _ComponentContextMenu.Items.Add(new System.Windows.Controls.Separator());

                    // Eintrag : Zurücksetzen 
                        MenuItem itemClearLine = new MenuItem();
                        itemClearLine.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_CLEAR_SHAPE;
                        itemClearLine.Icon = ControlsBaseWpfRes.DELETE_ICON;
                        itemClearLine.Tag = "ClearShape";
                        itemClearLine.Click += new RoutedEventHandler(ComponentContextMenuClicked);
                        _ComponentContextMenu.Items.Add(itemClearLine);
                    } 
                    else
                    {
                        _ComponentContextMenu.Items.Add(new System.Windows.Controls.Separator());
                        _ComponentContextMenu.Items.Add(new System.Windows.Controls.Separator());

                        // Eintrag : Starte EditMode
                        MenuItem itemStartEdit = new MenuItem();
                        itemStartEdit.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_START_EDITMODE;
                        itemStartEdit.Icon = ControlsBaseWpfRes.START_EDIT_MODE;
                        itemStartEdit.Tag = "StartEditmode";
                        itemStartEdit.Click += new RoutedEventHandler(ComponentContextMenuClicked);
                        _ComponentContextMenu.Items.Add(itemStartEdit);
                    }
                }
                // wenn Makro → als Makro sichern
                if (OriginalControl is IImplementOnSave)
                {
                    _ComponentContextMenu.Items.Add(new System.Windows.Controls.Separator());
                    _ComponentContextMenu.Items.Add(new System.Windows.Controls.Separator());
                    // Unlike the block above, this choice reads EditMode from the wrapped control
                    // itself.
                    if (((IImplementOnSave)OriginalControl).EditMode == true)
                    {
                        // Eintrag : Beende Bearbeitung und Speicher
                        MenuItem itemStopEdit = new MenuItem();
                        itemStopEdit.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_FINISH_EDIT_SAVE;
                        itemStopEdit.Icon   = ControlsBaseWpfRes.SAVE_AS_ICON;
                        itemStopEdit.Tag    = "SaveAsMakro";
                        itemStopEdit.Click  += new RoutedEventHandler(ComponentContextMenuClicked);
                        _ComponentContextMenu.Items.Add(itemStopEdit); 
                        // Eintrag : Beende Bearbeitung ohne Speichern
                        MenuItem itemFinishNoSave = new MenuItem();
                        itemFinishNoSave.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_FINISH_EDIT_NOSAVE;
                        itemFinishNoSave.Icon   = ControlsBaseWpfRes.UNDO_ICON;
                        itemFinishNoSave.Tag    = "FinishWithoutSave";
                        itemFinishNoSave.Click  += new RoutedEventHandler(ComponentContextMenuClicked);
                        _ComponentContextMenu.Items.Add(itemFinishNoSave); 
                    }
                    else
                    {
                        // Eintrag : Starte EditMode
                        MenuItem itemStartEdit = new MenuItem();
                        itemStartEdit.Header = ControlsBaseWpfRes.CONTEXT_MENU_HEADER_START_EDITMODE;
                        itemStartEdit.Icon = ControlsBaseWpfRes.START_EDIT_MODE;
                        // This entry shares its caption with the edit-mode start entry above, but
                        // its different Tag sends it to OnSetEditMode(true) instead of to the
                        // toggle hook.
                        itemStartEdit.Tag = "SetEditMode";
                        itemStartEdit.Click += new RoutedEventHandler(ComponentContextMenuClicked);
                        _ComponentContextMenu.Items.Add(itemStartEdit);
                    }
                }



                _ComponentContextMenu.PlacementTarget = this;
                _ComponentContextMenu.IsOpen = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        private void ComponentContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                DisposeComponentContextMenu();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Unlike the page menu, this menu contains separators, so the indexed loop skips them
        /// rather than casting every item to MenuItem.
        /// </summary>
        private void DisposeComponentContextMenu()
        {
            if (_ComponentContextMenu != null)
            {                  
                for (int i = 0;i < _ComponentContextMenu.Items.Count;i++)
                {
                    if (_ComponentContextMenu.Items[i] != null && (_ComponentContextMenu.Items[i] is System.Windows.Controls.Separator) == false)
                    {
                        (_ComponentContextMenu.Items[i] as MenuItem).Click -= new RoutedEventHandler(ComponentContextMenuClicked);
                    }
                }
                _ComponentContextMenu.Items.Clear();
                _ComponentContextMenu.Closed -= new RoutedEventHandler(ComponentContextMenu_Closed);
                _ComponentContextMenu = null;
            }
        }
        /// <summary>
        /// Tags for copy, cut, paste, external copy and paste, and delete raise public events
        /// through null-conditional calls, so they do nothing when no one has subscribed. The
        /// remaining tags call the virtual hooks. Both StartEditmode and StopEditmode call the same
        /// toggle, because the menu offers only the one that matches the current IsEditMode. A tag
        /// matching no branch is ignored.
        /// </summary>
        private void ComponentContextMenuClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                string clickedTag = Convert.ToString((sender as MenuItem).Tag);

                if (clickedTag == "Copy")
                {
                    OnCopyComponent?.Invoke();
                    return;
                }
                else if (clickedTag.Equals("CopyExternal") == true)
                {
                    OnCopyExternalComponent?.Invoke();
                    return;
                }
                else if (clickedTag == "Cut")
                {
                    OnCutComponent?.Invoke();
                    return;
                }
                else if (clickedTag == "Paste")
                {
                    OnPasteComponent?.Invoke(new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y));
                    return;
                }
                else if (clickedTag == "PasteExternal")
                {
                    OnPasteExternalComponent?.Invoke();
                    return;
                }
                else if (clickedTag == "Delete")
                {
                    OnDeleteComponent?.Invoke();
                    return;
                }
                else if (clickedTag.Equals("ClearShape") == true)
                {
                    // Clear Shape
                    OnClearShape();
                    return;
                }
                else if (clickedTag.Equals("UndoShape") == true)
                {
                    // UndoShape
                    OnUndoShape();
                    return;
                }
                else if (clickedTag.Equals("StartEditmode") == true)
                {
                    // StartEditmode
                    OnComponentToggleEditMode();
                }
                else if (clickedTag.Equals("StopEditmode") == true)
                {
                    // StopEditmode
                    OnComponentToggleEditMode();
                }
                else if (clickedTag.Equals("SaveAsMakro") == true)
                {
                    // SaveAsMakro
                    OnComponentOnSave();
                }
                else if (clickedTag.Equals("SetEditMode") == true)
                {
                    // SetEditMode
                    OnSetEditMode(true);
                }
                else if (clickedTag.Equals("FinishWithoutSave") == true)
                {
                    // FinishWithoutSave
                    OnSetEditMode(false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        #region ContextMenuKlicks EditMode
        /// <summary>
        /// These hooks are empty here, so the edit-mode and save menu entries have an effect only
        /// when a derived class overrides them.
        /// </summary>
        protected virtual void OnUndoShape()
        {
        }
        protected virtual void OnClearShape()
        {
        }
        protected virtual void OnComponentToggleEditMode()
        {
        }
        protected virtual void OnComponentOnSave()
        {
        }
        protected virtual void OnSetEditMode(Boolean EditMode)
        {
        }
        #endregion ContextMenuKlicks EditMode



        #region IDisposable Members


        /// <summary>
        /// Detaches the right-button handler and drops the references to the data context, both
        /// menus and the rubberband adorner. It is virtual so derived wrappers can release their
        /// own resources as well.
        /// </summary>
        public virtual void Dispose()
        {
            this.MouseRightButtonDown     -= new MouseButtonEventHandler(SydefenWrapperBaseClass_MouseRightButtonDown);

            this.DataContext                = null; 
            _PageContextMenu                = null;
            _ComponentContextMenu           = null;
            _SelectionAdornerControl        = null;;

        }
        /// <summary>
        /// These events are how the wrapper reports to its host: selection changes from
        /// ClearPageSelection, SelectAdditionalComponent and rubberband drags, clipboard and delete
        /// actions from the menus, and double clicks.
        /// </summary>
        public event ClearPageSelectionDelegate OnClearPageSelection;

        public event ComponentSelectionDelegate OnSelectAdditionalComponent;

        public event NotifyRubberbandSelectionFinishedDelegateT OnRubberbandSelectionFinished;

        public event ContextMenuPasteActionDelegate OnPasteComponent;

        public event ContextMenuActionDelegate OnPasteExternalComponent;

        public event ContextMenuActionDelegate OnCopyComponent;

        public event ContextMenuActionDelegate OnCopyExternalComponent;

        public event ContextMenuActionDelegate OnCutComponent;

        public event ContextMenuActionDelegate OnDeleteComponent;

        public event ComponentDoubleClickDelegate OnComponentDoubleClick;

        #endregion IDisposable Members

        /// <summary>
        /// Decides which edit-mode entries the component menu shows. It is only read in this class.
        /// </summary>
        protected bool IsEditMode            = false;

        #region IsSelectedProperty

        /// <summary>
        /// Registered with EditorWrapperControl as owner type and with no explicit default, so it
        /// reads false until set. Every change goes through the static callback to the instance's
        /// virtual OnSelectedOnChanged. The right-click handler reads it to choose between the
        /// component menu and the page menu.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(EditorWrapperControl), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSelectedOnChangedDP)));
        public void Select()
        {
            IsSelected = true;
            this.Focus();  // Im Child gibt es auf Sender-Ebene eine Kontrolle bei hat.focus ob IsSelected == true. defacto dient der Focus dann nur der Selection
        }
        public void Deselect()
        {
            IsSelected = false;
        }

        /// <summary>
        /// Wraps the dependency property, so bindings, styles and SetValue calls all land in the
        /// same store.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                bool result = false;
                result = (bool)GetValue(IsSelectedProperty);
                return result;
            }
            set
            {

                SetValue(IsSelectedProperty, value);
            }
        }

        /// <summary>
        /// Static because dependency property callbacks are static. It casts the owner back and
        /// forwards to the instance hook, and any exception is logged.
        /// </summary>
        private static void OnSelectedOnChangedDP(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                EditorWrapperControl myObject = obj as EditorWrapperControl;

                myObject.OnSelectedOnChanged(args);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }

        protected virtual void OnSelectedOnChanged(DependencyPropertyChangedEventArgs args)
        {
        }
        #endregion IsSelectedProperty

        #region IsSimulationOn

        /// <summary>
        /// Registered like IsSelected with a false default. While true, it suppresses both context
        /// menus and rubberband drawing, and each change is forwarded to OnIsSimulationOnChanged.
        /// </summary>
        public static readonly DependencyProperty IsSimulationOnProperty = DependencyProperty.Register("IsSimulationOn", typeof(bool), typeof(EditorWrapperControl), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnIsSimulationOnChangedDP)));


        public bool IsSimulationOn
        {
            get
            {
                bool result = false;
                result = (bool)GetValue(IsSimulationOnProperty);
                return result;
            }
            set
            {
                SetValue(IsSimulationOnProperty, value);
            }

        }
        
        private static void OnIsSimulationOnChangedDP(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                EditorWrapperControl myObject = obj as EditorWrapperControl;

                myObject.OnIsSimulationOnChanged(args);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        protected virtual void OnIsSimulationOnChanged(DependencyPropertyChangedEventArgs args)
        {
        }

        #endregion

        /// <summary>
        /// Raises OnClearPageSelection for the given page. Exceptions from subscribers are logged
        /// and not passed on.
        /// </summary>
        protected void ClearPageSelection(PPCID PageID)
        {
            try
            {
                if (OnClearPageSelection != null)
                {
                    OnClearPageSelection(PageID);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }


        /// <summary>
        /// Expected to run on mouse down. For a control hosting a container, the start point is
        /// taken relative to the hosted container and also kept as the mouse-down point. For a
        /// page, the point is relative to the page, and the page's selection is cleared using the
        /// PPCID stored in its Tag. Any other ContentControl sender leaves both points as they were
        /// but is still focused and the event is marked handled.
        /// </summary>
        protected void SetStartPositionOfRubberbandSelection(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ContentControl selectedControl = sender as ContentControl;
                if (selectedControl != null)
                {
                    if (selectedControl.Content is SydefenContainerControl)
                    {
                        _SelectionStartPoint = e.GetPosition((selectedControl.Content as SydefenContainerControl));
                        _MouseDownStartPoint = _SelectionStartPoint;
                    }
                    else if (selectedControl is SydefenPageControl)
                    {
                        _SelectionStartPoint = e.GetPosition(selectedControl);
                        ClearPageSelection(((PPCID)selectedControl.Tag).ToPageID());
                    }

                    selectedControl.Focus();
                    e.Handled = true;
                }
                
            }
            catch (Exception ex)
            {
             SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// A null _SelectionStartPoint means no drag is pending. _MouseDownStartPoint is only
        /// written in this class and is kept for derived classes.
        /// </summary>
        protected Point? _SelectionStartPoint;
        protected Point? _MouseDownStartPoint;

        /// <summary>
        /// Expected to run on mouse move. Once the left button is released, the pending start point
        /// is discarded, so a later move cannot start a rubberband. An adorner is created only when
        /// a start point exists, the pointer has moved from it, and no simulation is running.
        /// </summary>
        protected void ShowSelectionRubberband(object sender, MouseEventArgs e)
        {
            try
            {
                ContentControl selectedControl = sender as ContentControl;
                if (selectedControl != null)
                {
                    Point? EndPoint = e.GetPosition(selectedControl);

                    // wenn die Maustaste noch nicht gedrückt ist , dann wird der letztere Wert , der evtl. bereits auf Komponenten-Ebene errechnet wurde gelöscht 
                    if (e.LeftButton != MouseButtonState.Pressed)
                    {
                        _SelectionStartPoint = null;
                    }

                    // Die Maus muss bewegt worden sein

                    if (_SelectionStartPoint != null && EndPoint != _SelectionStartPoint && IsSimulationOn == false)
                    {
                        if (selectedControl.Content is SydefenContainerControl)
                        {
                            // A container that supports saving allows rubberband selection only
                            // while its own EditMode is true.
                            if ((selectedControl.Content is IImplementOnSave) == true && (selectedControl.Content as IImplementOnSave).EditMode == false)
                            {
                                // Rubberband-Selektion nicht möglich , wenn Komponente nicht im Edit-Mode ist ! 
                                return;
                            }
                            
                            SydefenContainerControl selectedContainer = (selectedControl.Content as SydefenContainerControl);
                            // The adorner is drawn on the container's canvas, anchored at the
                            // stored start point, and hooked up so that its finish event comes
                            // back to this wrapper.
                            _SelectionAdornerControl = ControlDecoratorProvider.CreateAndShowRubberbandDecorator(selectedContainer.GetContainerCanvas(),
                                                                      _SelectionStartPoint);

                            AddEventHandlerToRubberbandDecorator();
                        }
                        else if (selectedControl is SydefenPageControl)
                        {
                            SydefenPageControl selectedContainer = selectedControl as SydefenPageControl;
                            _SelectionAdornerControl = ControlDecoratorProvider.CreateAndShowRubberbandDecorator(selectedContainer.GetPageCanvas(false),
                                _SelectionStartPoint);

                            AddEventHandlerToRubberbandDecorator();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Holds the adorner of the current drag. It is cleared by Dispose.
        /// </summary>
        private SelectionAdorner _SelectionAdornerControl;

        private void AddEventHandlerToRubberbandDecorator()
        {
            // In the designer no handler is attached. The remove method makes the same check, so
            // attaching and detaching stay paired.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            _SelectionAdornerControl.OnRubberbandSelectionFinished += new SelectionAdorner.RubberbandSelectionFinishedDelegate(_SelectionAdornerControl_OnRubberbandSelectionFinished);
        }

        private void RemoveEventHandlerFromRubberbandDecorator()
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            _SelectionAdornerControl.OnRubberbandSelectionFinished -= new SelectionAdorner.RubberbandSelectionFinishedDelegate(_SelectionAdornerControl_OnRubberbandSelectionFinished);
        }

        /// <summary>
        /// Forwards the adorner's selection to subscribers first, then unhooks this wrapper from
        /// the adorner and has the provider hide and destroy it.
        /// </summary>
        void _SelectionAdornerControl_OnRubberbandSelectionFinished(PPCIDList ComponentSelection)
        {
            try
            {
                RubberbandSelectionFinished(ComponentSelection);

                RemoveEventHandlerFromRubberbandDecorator();
                ControlDecoratorProvider.HideAndDestroyRubberbandDecorator(_SelectionAdornerControl);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// Has no catch of its own; exceptions from subscribers reach the try block of the adorner
        /// callback that calls it.
        /// </summary>
        private void RubberbandSelectionFinished(PPCIDList ComponentSelection)
        {
            if (OnRubberbandSelectionFinished != null)
            {
                OnRubberbandSelectionFinished(ComponentSelection);
            }
        }

        /// <summary>
        /// Raises OnSelectAdditionalComponent for the given component. Subscriber exceptions are
        /// logged.
        /// </summary>
        protected void SelectAdditionalComponent(PPCID comppageID)
        {
            try
            {
                if (OnSelectAdditionalComponent != null)
                {
                    OnSelectAdditionalComponent(comppageID);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
