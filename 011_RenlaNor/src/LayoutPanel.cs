/*
 * A Windows Forms user control for editing one logic layout: a toolbox of element templates, an
 * edit panel showing a shared LayoutGraphic, a toolbar and a status bar. The constructor wires
 * these together, and InitializeComponent must run before panel2 and panelToolbox receive their
 * DeferredConstructor calls. Toolbar clicks go to the import, export, undo/redo, delete, print,
 * raster, parameter editor, sort and simulation actions, and then the button states are refreshed.
 * The button states are also refreshed whenever the graphic raises Invalidated. Status messages
 * arrive through OnNewInformation and are blanked by a 3-second timer, and size and raster
 * settings can be read from or written to a registry key the caller supplies.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using CircuitCalculator;

using GarroNix;
using LorviTor;
using LorviTor.SELDATROUndoInterfaces;
using NorneRel;

namespace RenlaNor
{
	/// <summary>
	/// the screen for a layout, which is almost complete application
	/// </summary>
	public class LayoutPanel : UserControl, SELDATRO.Editor.UserInformation.IListener
	{

#region member variables and constructors


	/// <summary>
	/// Toolbox whose items are dragged onto panel2; it is usable only after its DeferredConstructor
	/// has received a resource manager and the template mapping.
	/// </summary>
	private SELDATRO.Editor.Toolbox panelToolbox;
	/// <summary>
	/// Edit surface that draws _graphic and owns the raster flag; the designer creates it empty, so
	/// the constructor supplies the graphic later.
	/// </summary>
	private SELDATRO.Editor.EditPanel panel2;
	/// <summary>
	/// Clears the status bar text on every tick; created inside the components container in
	/// InitializeComponent.
	/// </summary>
	private System.Windows.Forms.Timer timer1;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.StatusBar statusBar;
	private System.Windows.Forms.ToolBar toolBar;
	private System.Windows.Forms.ImageList imageListToolbar;
	private System.Windows.Forms.ToolBarButton toolBarButtonImport;
	private System.Windows.Forms.ToolBarButton toolBarButtonExport;
	private System.Windows.Forms.ToolBarButton toolBarButtonSperator1;
	private System.Windows.Forms.ToolBarButton toolBarButtonUndo;
	private System.Windows.Forms.ToolBarButton toolBarButtonRedo;
	private System.Windows.Forms.ToolBarButton toolBarButtonSeperator2;
	private System.Windows.Forms.ToolBarButton toolBarButtonDeleteSelected;
	private System.Windows.Forms.ToolBarButton toolBarButtonDeleteAll;
	private System.Windows.Forms.ToolBarButton toolBarButtonSeperator3;
	private System.Windows.Forms.ToolBarButton toolBarButtonPrint;
	private System.Windows.Forms.ToolBarButton toolBarButtonSeperator4;
	private System.Windows.Forms.ToolBarButton toolBarButtonGrid;
	private System.Windows.Forms.ToolBarButton toolBarButtonParameterDialog;
	private System.Windows.Forms.ToolBarButton toolBarButtonSortElements;
	private System.Windows.Forms.ToolBarButton toolBarButtonSeperator5;
	private System.Windows.Forms.ToolBarButton toolBarButtonSimulation;

    /// <summary>
    /// Layout graphic shared with panel2; almost every method reads its undo manager, selection or
    /// element lists, so it is only set through the parameterised constructor.
    /// </summary>
    private SELDATRO.Editor.LayoutGraphic _graphic;

    /// <summary>
    /// constructor to satisfy visual studio's form designer
    /// </summary>
    public LayoutPanel()
    {

    }


    /// <summary>
    /// create a new layout screen where elements can be logically connected
    /// and simulated afterwards
    /// </summary>
    public LayoutPanel(
        SELDATRO.Editor.LayoutGraphic graphic,
        SELDATRO.Editor.Interfaces.IContextMenuAssembler contextMenuAssembler,
        string pathToTemplatesFile
        )
    {
        // The handler calls UpdateToolBarButtonStates, which touches toolbar buttons that only
        // exist after InitializeComponent on the next line.
        _graphic = graphic;
        _graphic.Invalidated += new SELDATRO.Editor.LayoutGraphic.InvalidatedHandler(_graphic_Invalidated);

        // Creates panel2, panelToolbox, the timer and the buttons; every later step in this
        // constructor dereferences them.
        InitializeComponent();

        UIFramework.Startup(pathToTemplatesFile, true);

        this.Disposed += new EventHandler(LayoutForm_Disposed);

        // panel2 gets the graphic and context menu assembler here because the designer built it
        // with no arguments; this must come before resizing and before double-clicks can arrive.
        this.panel2.DeferredConstructor(graphic, contextMenuAssembler);
        this.panel2.DoubleClicked += new SELDATRO.Editor.EditPanel.DoubleClickHandler(panel2_DoubleClicked);

        // Fits the view to the elements already present in the supplied graphic.
        this.panel2.ResizeToFitAllElementsVisible();

	    // The toolbox receives its resources before MapTemplatesToCategory, which adds items to
	    // it.
	    this.panelToolbox.DeferredConstructor(new System.Resources.ResourceManager(typeof(ToolboxItems)));

        // Registers 21 template ids, each converted to a string, all under the single "Components"
        // category and each with its image from ToolbarImages; they are resolved against
        // LogicRegistry.BuildingBlocks.
        panelToolbox.MapTemplatesToCategory(
            LorviTor.LogicRegistry.BuildingBlocks,
			new SELDATRO.Editor.Toolbox.TemplateToCategory[]
			{
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdText.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdText)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdInput.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdInput)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdOutput.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdOutput)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdOr2Input.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdOr2Input)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdAnd2Input.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdAnd2Input)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdXor2Input.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdXor2Input)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdGate.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdGate)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdComparator.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdComparator)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdArithmeticOperation.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdArithmeticOperation)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdConverter.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdConverter)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdDelay.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdDelay)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdTimer.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdTimer)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdFilter.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdFilter)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdActivator.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdActivator)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdInverter.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdInverter)),
			new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdSwitch.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdSwitch)),
            new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdMinMaxFinder.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdMinMaxFinder)),
            new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdCounter.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdCounter)),
            new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdRsFlipFlop.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdRsFlipFlop)),
            new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdPidController.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdPidController)),
            new SELDATRO.Editor.Toolbox.TemplateToCategory(Definitions.TemplateDefinitions.TemplateIdOscillator.ToString(),"Components",(System.Drawing.Image)ToolbarImages.GetImageForTemplate(Definitions.TemplateDefinitions.TemplateIdOscillator))
			}
             );

        // Sets the item spacing to zero in every category created by the mapping above.
        foreach (OutlookBar.OutlookBarCategory category in this.panelToolbox.Categories)
        {
            category.ItemDistance = 0;
        }




        this.statusBar.SizingGrip = false;

        //register information output for the user
        SELDATRO.Editor.UserInformation.UserRelevantInformation.Instance.Register(this);
        // The timer is never restarted when a message arrives, so a message lasts between almost 0
        // and 3 seconds: text set 2.5 s after a tick disappears 0.5 s later.
        this.timer1.Interval = 3000;
        timer1.Tick += new EventHandler(timer1_Tick);
        timer1.Start();

        // Undo and Redo are drop-down buttons; this handler fills their menus just before they
        // open.
        toolBar.ButtonDropDown += new ToolBarButtonClickEventHandler(toolBar_ButtonDropDown);

        // Sets the initial enabled and pushed states from the freshly loaded graphic.
        UpdateToolBarButtonStates();
    }
    #endregion

#region statusbar

    /// <summary>
    /// Converts the dragged toolbox item into an element template; an item that yields null starts
    /// no drag.
    /// </summary>
    private void panelToolbox_CategoryItemDrag(OutlookBar.OutlookBar sender, OutlookBar.CategoryItemDragEventArgs dragArgs)
    {
        IElementTemplate elementTemplate = this.panelToolbox.GetElementTemplateFromItem(dragArgs.CategoryItem);
        if (elementTemplate != null)
        {
            this.panel2.StartTemplateDragDrop(elementTemplate,DragDropEffects.All);
            // Repaints the edit panel once the template drag has started.
            this.panel2.Refresh();
        }

    }


#endregion

#region persistence
    /// <summary>
    /// Walks HKEY_CURRENT_USER\Software, then CompanyName, then ProductName, creating the last two
    /// if absent. Any exception is logged and turns into a null result.
    /// </summary>
    private Microsoft.Win32.RegistryKey ProductRegistryKey
    {
        get
        {
            try
            {
                // Open CURRENT_USER\Software
                Microsoft.Win32.RegistryKey hCurrentUser = Microsoft.Win32.Registry.CurrentUser;
                // Opened writable because CreateSubKey below may need to add the company key under
                // it.
                Microsoft.Win32.RegistryKey hSoftware = hCurrentUser.OpenSubKey("Software", true);
                if (hSoftware == null)
                    throw new Exception("CURRENT_USER\\Software key could not be opened for writing");

                // Open CompanyName registry key
                Microsoft.Win32.RegistryKey hCompany = hSoftware.OpenSubKey(this.CompanyName, true);
                // A missing company key is created rather than treated as an error.
                if (hCompany == null)
                    hCompany = hSoftware.CreateSubKey(this.CompanyName);

                // Open ProductName registry key
                Microsoft.Win32.RegistryKey hKey = hCompany.OpenSubKey(this.ProductName, true);
                // The product key is created the same way, so the first run yields an empty key.
                if (hKey == null)
                    hKey = hCompany.CreateSubKey(this.ProductName);

                return hKey;
            }
            catch (Exception e)
            {
                LoggingFramework.LogService.Log.LogException(e);
                LoggingFramework.LogService.Log.LogError("could not open registry key for settings");
                // Returning null is harmless for InitializeSizeFromRegistry and
                // PersistSizeInRegistry, which do nothing when given a null key.
                return null;
            }
        }
    }

    /// <summary>
    /// Missing values fall back to the current ones, so an empty key changes nothing. Each value is
    /// cast to int, so values must be stored as integers, and any non-zero RasterEnabled switches
    /// the raster on.
    /// </summary>
    public void InitializeSizeFromRegistry(Microsoft.Win32.RegistryKey key) 
    {
        if(key!=null)
        {
            this.Width = (int)key.GetValue("Width",this.Width);
            this.Height = (int)key.GetValue("Height",this.Height);
            this.panel2.RasterEnabled = ((int)key.GetValue("RasterEnabled", this.panel2.RasterEnabled ? 1 : 0)) != 0 ;
        }
    }

    /// <summary>
    /// Stores RasterEnabled as 1 or 0 so that InitializeSizeFromRegistry can read it back with its
    /// int cast.
    /// </summary>
    public void PersistSizeInRegistry(Microsoft.Win32.RegistryKey key)
    {
        if(key !=null)
        {
            key.SetValue("Width",this.Width);
            key.SetValue("Height",this.Height);
            key.SetValue("RasterEnabled",this.panel2.RasterEnabled?1:0);
        }
    }


#endregion

#region events executed when the element creator parameter dialog is needed

    /// <summary>
    /// Only graphical elements react; any other clicked object is ignored. The parameter editor is
    /// looked up by the element's template id, and templates without a registered editor do
    /// nothing.
    /// </summary>
    private void panel2_DoubleClicked(object hasBeenClicked) 
    {
        if (hasBeenClicked is SELDATRO.Editor.GraphicalElement)
        {
            IElement logicElement = (hasBeenClicked as SELDATRO.Editor.GraphicalElement).LogicElement;
            if (SELDATRO.Editor.ParameterEditorRegistry.Singleton.HasEditorForElementTemplate(logicElement.TemplateId))
            {
                SELDATRO.Editor.IParameterEditor paramEditor = SELDATRO.Editor.ParameterEditorRegistry.Singleton.GetEditorForElementTemplate(logicElement.TemplateId);
                _graphic.ShowParameterEditorFor(paramEditor, logicElement);
            }
        }
    }

    /// <summary>
    /// Any redraw of the graphic can change the undo lists, the selection or emptiness, so the
    /// buttons are recomputed each time.
    /// </summary>
    private void _graphic_Invalidated(object sender, EventArgs args)
    {
        this.UpdateToolBarButtonStates();
    }
#endregion

#region statusbar updates from Information framework

    /// <summary>
    /// Callback from UserRelevantInformation, registered in the constructor; it takes the same lock
    /// as timer1_Tick so setting and clearing the text do not interleave.
    /// </summary>
    public void OnNewInformation(string info)
    {
        lock (this)
        {
            this.statusBar.Text = info;
        }
    }

    /// <summary>
    /// Clears on every tick regardless of when the text was set.
    /// </summary>
    private void timer1_Tick(object sender, EventArgs e)
    {
        lock (this)
        {
            statusBar.Text = "";
        }
    }

    private void LayoutForm_Disposed(object sender, EventArgs e)
    {
    }
#endregion

    #region Dispose

    /// <summary>
    /// Disposes the components container, the timer and panel2 only for an explicit dispose;
    /// base.Dispose sits in finally so it runs even if one of these throws.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();

                this.timer1.Stop();
                this.timer1.Dispose();

                this.panel2.Dispose();
                
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }


#endregion

    #region Import/Export and paint
    /// <summary>
    /// Does nothing when the dialog is cancelled; otherwise the graphic writes the whole layout to
    /// the chosen file.
    /// </summary>
    public void ExportLayout()
    {
        SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
        dlg.Filter = UserMessages.ConfigFileFilterString;
        if (dlg.ShowDialog() == DialogResult.OK)
        {
            _graphic.SaveLayoutToFile(dlg.FileName);
        }
    }

    /// <summary>
    /// Runs in two steps: choose a file, then let SelectiveImportDialog pick elements and a mode.
    /// An overwriting import replaces the layout. Otherwise the chosen elements are cloned into the
    /// current layout and become the only selection.
    /// </summary>
    public void ImportLayout()
    {
        OpenFileDialog dlgResult = new System.Windows.Forms.OpenFileDialog();
        dlgResult.Filter = UserMessages.ConfigFileFilterString;

        if (dlgResult.ShowDialog() == DialogResult.OK)
        {
            using (SelectiveImportDialog dlg = new SelectiveImportDialog(dlgResult.FileName,_graphic))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (dlg.OverwritingImport == true)
                    {
                        PerformOverwritingImport(dlgResult.FileName,dlg.SelectedElements);
                    }
                    else
                    {
                        // Clears the old selection first so that only the clones are selected
                        // afterwards.
                        _graphic.DeselectAllElements();

                        // Clones with a zero offset, and the returned collection holds the new
                        // graphical elements.
                        ICollection clonedElements = _graphic.CloneGraphicalElements(dlg.SelectedElements,new Point(0,0));
                        foreach (SELDATRO.Editor.GraphicalElement e in clonedElements)
                        {
                            _graphic.SelectElement(e,true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads the file over the current layout, deletes every element the user did not select, and
    /// then clears the undo history so the load and these deletions leave no undo steps.
    /// </summary>
    private void PerformOverwritingImport(string filename,ICollection elements)
    {
        _graphic.LoadLayoutFromFile(filename);

        // Elements are gathered first and deleted afterwards, because deleting inside the foreach
        // would change the collection being enumerated.
        Queue deleteQueue = new Queue();

        foreach (SELDATRO.Editor.GraphicalElement e in _graphic.GraphicElements)
        {
            if (this.MustDeleteThisAfterOverwritingImport(e, elements))
            {
                deleteQueue.Enqueue(e);
            }
        }

        while (deleteQueue.Count > 0)
        {
            _graphic.DeleteElement((deleteQueue.Dequeue() as SELDATRO.Editor.GraphicalElement).LogicElement);
        }

        _graphic.LogicLayout.UndoManager.Clear();
    }

    /// <summary>
    /// Keeps an element if any imported element has the same logic id. Example: the file holds ids
    /// 1, 2 and 3 and the selection is {1, 3}, so only element 2 returns true and is deleted.
    /// </summary>
    private bool MustDeleteThisAfterOverwritingImport(SELDATRO.Editor.GraphicalElement graphicElement,ICollection elements)
    {
        foreach (SELDATRO.Editor.GraphicalElement importedElement in elements)
        {
            if (importedElement.LogicElement.GetId() == graphicElement.LogicElement.GetId())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Deletes every element through the graphic without asking, using the same collect-then-delete
    /// order as PerformOverwritingImport.
    /// </summary>
    private void ClearLayoutUnconfirmed()
    {
        Queue deleteQueue = new Queue();

        foreach (SELDATRO.Editor.GraphicalElement e in _graphic.GraphicElements)
        {
            deleteQueue.Enqueue(e);
        }

        while (deleteQueue.Count > 0)
        {
            this._graphic.DeleteElement((deleteQueue.Dequeue() as SELDATRO.Editor.GraphicalElement).LogicElement);
        }
    }



    /// <summary>
    /// Flips the raster flag and refreshes the Grid toggle button so its pushed state matches.
    /// </summary>
    public void ToggleRaster()
    {
        this.panel2.RasterEnabled = this.panel2.RasterEnabled?false:true;
        this.UpdateToolBarButtonStates();
    }


    /// <summary>
    /// Zero margins and landscape are set before the dialog opens, so the dialog starts from them;
    /// the PrintDocument is disposed when printing ends or is cancelled.
    /// </summary>
    private void PrintLayout()
    {
        PrintDialog dlg = new PrintDialog();

        using (PrintDocument doc = new PrintDocument())
        {
            dlg.Document = doc;

            doc.PrinterSettings.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
            doc.DefaultPageSettings.Landscape = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                 
                SELDATRO.Editor.GraphicsPrinter printer = new SELDATRO.Editor.GraphicsPrinter(doc,this._graphic);
                printer.Print();
            }
        }
    }



    #endregion

    #region Toolbar

    /// <summary>
    /// Compares the clicked button against each field in turn; separators and unknown buttons fall
    /// through to the state refresh.
    /// </summary>
    private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
        if (e.Button == this.toolBarButtonImport)
        {
            this.ImportLayout();
        }
        else if (e.Button == this.toolBarButtonExport)
        {
            this.ExportLayout();
        }
        else if (e.Button == this.toolBarButtonUndo)
        {        
            // Undoes to the last entry in UndoMarkers; with an empty list the index would be -1,
            // so this depends on UpdateToolBarButtonStates disabling Undo when the list is empty.
            _graphic.LogicLayout.UndoManager.UndoTo(_graphic.LogicLayout.UndoManager.UndoMarkers[_graphic.LogicLayout.UndoManager.UndoMarkers.Count - 1] as IUndoMarker);
        }
        else if (e.Button == this.toolBarButtonRedo)
        {
            // Same pattern for redo: the last RedoMarkers entry, with the button disabled while
            // the list is empty.
            _graphic.LogicLayout.UndoManager.RedoTo(_graphic.LogicLayout.UndoManager.RedoMarkers[_graphic.LogicLayout.UndoManager.RedoMarkers.Count-1] as IRedoMarker);
        }
        else if (e.Button == this.toolBarButtonDeleteSelected)
        {
            DeleteSelectedItems();
        }
        else if (e.Button == this.toolBarButtonDeleteAll)
        {
            // Delete All goes through panel2.ClearLayout rather than ClearLayoutUnconfirmed.
            this.panel2.ClearLayout();
        }
        else if (e.Button == this.toolBarButtonPrint)
        {
            this.PrintLayout();
        }
        else if (e.Button == this.toolBarButtonGrid)
        {
            this.ToggleRaster();
        }
        else if (e.Button == this.toolBarButtonParameterDialog)
        {
            OpenParameterEditorForSelectedElement();
        }
        else if (e.Button == this.toolBarButtonSortElements)
        {
            this.SortElements();
        }
        else if (e.Button == this.toolBarButtonSimulation)
        {
            this.StartSimulation();
        }

        // Runs after every click, because each action may change the undo lists, the selection or
        // the element count.
        this.UpdateToolBarButtonStates();
    }

    /// <summary>
    /// Forces a redraw only when the sort dialog returns OK.
    /// </summary>
    public void SortElements()
    {
        SortElementsForm form = new SortElementsForm(_graphic);
        if (form.ShowDialog() == DialogResult.OK)
        {
            _graphic.EnforceRedraw();
            this.panel2.Refresh();
        }
    }

    public void DeleteSelectedItems()
    {
        this.panel2.DeleteSelectedItems();
    }


    /// <summary>
    /// Acts only when exactly one element is selected, which matches the rule that enables the
    /// toolbar button; the editor lookup is the same as on double-click.
    /// </summary>
    public void OpenParameterEditorForSelectedElement()
    {
        ArrayList selectedElements = _graphic.GetSelectedElements();
        if (selectedElements.Count == 1)
        {
            IElement logicElement =  (selectedElements[0] as SELDATRO.Editor.GraphicalElement).LogicElement;
            if (SELDATRO.Editor.ParameterEditorRegistry.Singleton.HasEditorForElementTemplate(logicElement.TemplateId))
            {
                SELDATRO.Editor.IParameterEditor paramEditor = SELDATRO.Editor.ParameterEditorRegistry.Singleton.GetEditorForElementTemplate(logicElement.TemplateId);
                _graphic.ShowParameterEditorFor(paramEditor,logicElement);
            }
        }
    }

    /// <summary>
    /// Recomputes all toolbar states from the graphic. Undo and redo follow their marker counts,
    /// Grid mirrors the raster flag, and Delete Selected needs any selected element or link.
    /// </summary>
    private void UpdateToolBarButtonStates()
    {
        this.toolBarButtonRedo.Enabled = _graphic.LogicLayout.UndoManager.RedoMarkers.Count>0;
        this.toolBarButtonUndo.Enabled = _graphic.LogicLayout.UndoManager.UndoMarkers.Count>0;
        this.toolBarButtonGrid.Pushed = this.panel2.RasterEnabled;

        int numElements = _graphic.SelectedElements.Count;
        int numLinks = _graphic.SelectedLinks.Count;

        // The parameter dialog needs exactly one selected element; links are not counted here.
        this.toolBarButtonParameterDialog.Enabled = numElements == 1;

        if (numElements > 0 || numLinks > 0)
        {
            this.toolBarButtonDeleteSelected.Enabled = true;
        }
        else
        {
            this.toolBarButtonDeleteSelected.Enabled = false;
        }

        // Delete All, Export and Sort are disabled for an empty layout, meaning no elements and no
        // links.
        this.toolBarButtonDeleteAll.Enabled = !this.IsLayoutEmpty;
        this.toolBarButtonExport.Enabled = !this.IsLayoutEmpty;
        this.toolBarButtonSortElements.Enabled = !this.IsLayoutEmpty;
    }



    /// <summary>
    /// Undoes back to the marker carried by the chosen menu item, which may span several steps;
    /// other senders are ignored.
    /// </summary>
    private void OnUndoClicked(object sender, EventArgs args)
    {
        if (sender is LayoutPanel.UndoMenuItem)
        {
            _graphic.LogicLayout.UndoManager.UndoTo((sender as LayoutPanel.UndoMenuItem).UndoMarker);
        }
    }

    /// <summary>
    /// Redo counterpart: redoes forward to the marker stored in the chosen RedoMenuItem.
    /// </summary>
    private void OnRedoClicked(object sender, EventArgs args)
    {
        if (sender is LayoutPanel.RedoMenuItem)
        {
            _graphic.LogicLayout.UndoManager.RedoTo((sender as LayoutPanel.RedoMenuItem).RedoMarker);
        }
    }

    /// <summary>
    /// Rebuilds the menu from scratch each time, one item per marker in the order GetRedoMarkers
    /// returns them.
    /// </summary>
    public void FillInRedoMenuItems(Menu menu)
    {
        menu.MenuItems.Clear();
        foreach (IRedoMarker marker in _graphic.GetRedoMarkers())
        {
            menu.MenuItems.Add(new RedoMenuItem(marker, new EventHandler(OnRedoClicked)));
        }
    }

    /// <summary>
    /// Same rebuild for undo: old items are removed, then one UndoMenuItem is added per marker from
    /// GetUndoMarkers.
    /// </summary>
    public void FillInUndoMenuItems(Menu menu)
    {
        menu.MenuItems.Clear();
        foreach (IUndoMarker marker in _graphic.GetUndoMarkers())
        {
            menu.MenuItems.Add(new UndoMenuItem(marker, new EventHandler(OnUndoClicked)));
        }
    }

    /// <summary>
    /// Each drop-down menu is created once and then refilled on every opening, so it always lists
    /// the current history.
    /// </summary>
    private void toolBar_ButtonDropDown(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
    {
        if (e.Button == toolBarButtonRedo)
        {
            if (toolBarButtonRedo.DropDownMenu == null)
            {
                toolBarButtonRedo.DropDownMenu = new ContextMenu();
            }
            this.FillInRedoMenuItems(toolBarButtonRedo.DropDownMenu);
        }
        else if (e.Button == toolBarButtonUndo)
        {
            if (toolBarButtonUndo.DropDownMenu == null)
            {
                toolBarButtonUndo.DropDownMenu = new ContextMenu();
            }
            this.FillInUndoMenuItems(toolBarButtonUndo.DropDownMenu);
        }
    }

    /// <summary>
    /// True only when the graphic has neither elements nor links; a layout holding only links
    /// counts as not empty.
    /// </summary>
    public bool IsLayoutEmpty
    {
        get
        {
            if (_graphic.GraphicElements.Count == 0 &&
                _graphic.GraphicLinks.Count == 0 )
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Lets a host hide the toolbar; the buttons still exist and their states keep being updated.
    /// </summary>
    public bool ToolbarVisible
    {
        get
        {
            return this.toolBar.Visible;
        }
        set
        {
            this.toolBar.Visible = value;
        }
    }


    /// <summary>
    /// Read-only mirror of panel2's raster flag; ToggleRaster is the way to change it.
    /// </summary>
    public bool RasterEnabled
    {
        get
        {
            return this.panel2.RasterEnabled;
        }

    }
    #endregion

    #region Simulation
    
    /// <summary>
    /// Remembers the modified flag before the simulator runs and restores it in finally, so
    /// simulating does not leave the layout marked as changed. The engine is event driven only if
    /// the parent implements ISimulationParameters and asks for it.
    /// </summary>
    public void StartSimulation()
    {
        
        bool dirty = _graphic.Modified;
        
        try
        {
            bool useEventDrivenEngine = false;
            if (this.Parent is ISimulationParameters)
            {
                useEventDrivenEngine = (this.Parent as ISimulationParameters).UseEventDrivenExecutionEngine();
            }

            SimulatorForm dlg = new SimulatorForm(_graphic,useEventDrivenEngine);
            dlg.ShowDialog();

        }
        finally
        {
            // Runs even if the simulator throws, recording this layout as
            // LogicRegistry.LastLoadedLayout.
            LogicRegistry.LastLoadedLayout = _graphic.LogicLayout;
            _graphic.SetModified(dirty);

        }
        

    }

    #endregion

    /// <summary>
    /// Public entry to the same clearing that the Delete All button uses.
    /// </summary>
    public void ClearLayout()
    {
        this.panel2.ClearLayout();
    }


    /// <summary>
    /// Most properties, including Dock, come from the resource file. WinForms docks controls from
    /// the last added to the first, so the order of the Controls.Add calls decides which control
    /// claims edge space first. The timer and image list join the components container and are
    /// disposed with it.
    /// </summary>
    private void InitializeComponent()
    {
	  this.components = new System.ComponentModel.Container();
	  System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LayoutPanel));
	  this.timer1 = new System.Windows.Forms.Timer(this.components);
	  this.panel2 = new SELDATRO.Editor.EditPanel();
	  this.panelToolbox = new SELDATRO.Editor.Toolbox();
	  this.statusBar = new System.Windows.Forms.StatusBar();
	  this.toolBar = new System.Windows.Forms.ToolBar();
	  this.toolBarButtonImport = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonExport = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonSperator1 = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonPrint = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonSeperator3 = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonUndo = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonRedo = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonSeperator2 = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonDeleteSelected = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonDeleteAll = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonSeperator4 = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonGrid = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonParameterDialog = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonSortElements = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonSeperator5 = new System.Windows.Forms.ToolBarButton();
	  this.toolBarButtonSimulation = new System.Windows.Forms.ToolBarButton();
	  this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
	  this.SuspendLayout();
	  // 
	  // panel2
	  // 
	  this.panel2.AccessibleDescription = ((System.String)(resources.GetObject("panel2.AccessibleDescription")));
	  this.panel2.AccessibleName = ((System.String)(resources.GetObject("panel2.AccessibleName")));
	  this.panel2.AllowDrop = true;
	  this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel2.Anchor")));
	  this.panel2.AutoScroll = ((System.Boolean)(resources.GetObject("panel2.AutoScroll")));
	  this.panel2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel2.AutoScrollMargin")));
	  this.panel2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel2.AutoScrollMinSize")));
	  this.panel2.BackColor = System.Drawing.SystemColors.Control;
	  this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
	  this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.panel2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel2.Dock")));
	  this.panel2.Enabled = ((System.Boolean)(resources.GetObject("panel2.Enabled")));
	  this.panel2.Font = ((System.Drawing.Font)(resources.GetObject("panel2.Font")));
	  this.panel2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel2.ImeMode")));
	  this.panel2.Location = ((System.Drawing.Point)(resources.GetObject("panel2.Location")));
	  this.panel2.Name = "panel2";
	  this.panel2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel2.RightToLeft")));
	  this.panel2.Size = ((System.Drawing.Size)(resources.GetObject("panel2.Size")));
	  this.panel2.TabIndex = ((System.Int32)(resources.GetObject("panel2.TabIndex")));
	  this.panel2.Text = resources.GetString("panel2.Text");
	  this.panel2.Visible = ((System.Boolean)(resources.GetObject("panel2.Visible")));
	  // 
	  // panelToolbox
	  // 
	  this.panelToolbox.AccessibleDescription = ((System.String)(resources.GetObject("panelToolbox.AccessibleDescription")));
	  this.panelToolbox.AccessibleName = ((System.String)(resources.GetObject("panelToolbox.AccessibleName")));
	  this.panelToolbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelToolbox.Anchor")));
	  this.panelToolbox.AnimationSpeed = 20;
	  this.panelToolbox.AnimationType = OutlookBar.AnimationTypes.Linear;
	  this.panelToolbox.AutoScroll = ((System.Boolean)(resources.GetObject("panelToolbox.AutoScroll")));
	  this.panelToolbox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelToolbox.AutoScrollMargin")));
	  this.panelToolbox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelToolbox.AutoScrollMinSize")));
	  this.panelToolbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelToolbox.BackgroundImage")));
	  this.panelToolbox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	  this.panelToolbox.CategoryDragEnabled = false;
	  this.panelToolbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelToolbox.Dock")));
	  this.panelToolbox.Enabled = ((System.Boolean)(resources.GetObject("panelToolbox.Enabled")));
	  this.panelToolbox.Font = ((System.Drawing.Font)(resources.GetObject("panelToolbox.Font")));
	  this.panelToolbox.ImageList = null;
	  this.panelToolbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelToolbox.ImeMode")));
	  this.panelToolbox.Location = ((System.Drawing.Point)(resources.GetObject("panelToolbox.Location")));
	  this.panelToolbox.Name = "panelToolbox";
	  this.panelToolbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelToolbox.RightToLeft")));
	  this.panelToolbox.Size = ((System.Drawing.Size)(resources.GetObject("panelToolbox.Size")));
	  this.panelToolbox.TabIndex = ((System.Int32)(resources.GetObject("panelToolbox.TabIndex")));
	  this.panelToolbox.Text = resources.GetString("panelToolbox.Text");
	  this.panelToolbox.Visible = ((System.Boolean)(resources.GetObject("panelToolbox.Visible")));
	  this.panelToolbox.CategoryItemDrag += new OutlookBar.OutlookBar.CategoryItemDragHandler(this.panelToolbox_CategoryItemDrag);
	  // 
	  // statusBar
	  // 
	  this.statusBar.AccessibleDescription = ((System.String)(resources.GetObject("statusBar.AccessibleDescription")));
	  this.statusBar.AccessibleName = ((System.String)(resources.GetObject("statusBar.AccessibleName")));
	  this.statusBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("statusBar.Anchor")));
	  this.statusBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusBar.BackgroundImage")));
	  this.statusBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("statusBar.Dock")));
	  this.statusBar.Enabled = ((System.Boolean)(resources.GetObject("statusBar.Enabled")));
	  this.statusBar.Font = ((System.Drawing.Font)(resources.GetObject("statusBar.Font")));
	  this.statusBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("statusBar.ImeMode")));
	  this.statusBar.Location = ((System.Drawing.Point)(resources.GetObject("statusBar.Location")));
	  this.statusBar.Name = "statusBar";
	  this.statusBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("statusBar.RightToLeft")));
	  this.statusBar.Size = ((System.Drawing.Size)(resources.GetObject("statusBar.Size")));
	  this.statusBar.TabIndex = ((System.Int32)(resources.GetObject("statusBar.TabIndex")));
	  this.statusBar.Text = resources.GetString("statusBar.Text");
	  this.statusBar.Visible = ((System.Boolean)(resources.GetObject("statusBar.Visible")));
	  // 
	  // toolBar
	  // 
	  this.toolBar.AccessibleDescription = ((System.String)(resources.GetObject("toolBar.AccessibleDescription")));
	  this.toolBar.AccessibleName = ((System.String)(resources.GetObject("toolBar.AccessibleName")));
	  this.toolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBar.Anchor")));
	  this.toolBar.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBar.Appearance")));
	  this.toolBar.AutoSize = ((System.Boolean)(resources.GetObject("toolBar.AutoSize")));
	  this.toolBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBar.BackgroundImage")));
	  this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
									  this.toolBarButtonImport,
									  this.toolBarButtonExport,
									  this.toolBarButtonSperator1,
									  this.toolBarButtonPrint,
									  this.toolBarButtonSeperator3,
									  this.toolBarButtonUndo,
									  this.toolBarButtonRedo,
									  this.toolBarButtonSeperator2,
									  this.toolBarButtonDeleteSelected,
									  this.toolBarButtonDeleteAll,
									  this.toolBarButtonSeperator4,
									  this.toolBarButtonGrid,
									  this.toolBarButtonParameterDialog,
									  this.toolBarButtonSortElements,
									  this.toolBarButtonSeperator5,
									  this.toolBarButtonSimulation});
	  this.toolBar.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBar.ButtonSize")));
	  this.toolBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBar.Dock")));
	  this.toolBar.DropDownArrows = ((System.Boolean)(resources.GetObject("toolBar.DropDownArrows")));
	  this.toolBar.Enabled = ((System.Boolean)(resources.GetObject("toolBar.Enabled")));
	  this.toolBar.Font = ((System.Drawing.Font)(resources.GetObject("toolBar.Font")));
	  this.toolBar.ImageList = this.imageListToolbar;
	  this.toolBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBar.ImeMode")));
	  this.toolBar.Location = ((System.Drawing.Point)(resources.GetObject("toolBar.Location")));
	  this.toolBar.Name = "toolBar";
	  this.toolBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBar.RightToLeft")));
	  this.toolBar.ShowToolTips = ((System.Boolean)(resources.GetObject("toolBar.ShowToolTips")));
	  this.toolBar.Size = ((System.Drawing.Size)(resources.GetObject("toolBar.Size")));
	  this.toolBar.TabIndex = ((System.Int32)(resources.GetObject("toolBar.TabIndex")));
	  this.toolBar.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBar.TextAlign")));
	  this.toolBar.Visible = ((System.Boolean)(resources.GetObject("toolBar.Visible")));
	  this.toolBar.Wrappable = ((System.Boolean)(resources.GetObject("toolBar.Wrappable")));
	  this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
	  // 
	  // toolBarButtonImport
	  // 
	  this.toolBarButtonImport.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonImport.Enabled")));
	  this.toolBarButtonImport.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonImport.ImageIndex")));
	  this.toolBarButtonImport.Text = resources.GetString("toolBarButtonImport.Text");
	  this.toolBarButtonImport.ToolTipText = resources.GetString("toolBarButtonImport.ToolTipText");
	  this.toolBarButtonImport.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonImport.Visible")));
	  // 
	  // toolBarButtonExport
	  // 
	  this.toolBarButtonExport.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonExport.Enabled")));
	  this.toolBarButtonExport.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonExport.ImageIndex")));
	  this.toolBarButtonExport.Text = resources.GetString("toolBarButtonExport.Text");
	  this.toolBarButtonExport.ToolTipText = resources.GetString("toolBarButtonExport.ToolTipText");
	  this.toolBarButtonExport.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonExport.Visible")));
	  // 
	  // toolBarButtonSperator1
	  // 
	  this.toolBarButtonSperator1.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonSperator1.Enabled")));
	  this.toolBarButtonSperator1.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonSperator1.ImageIndex")));
	  this.toolBarButtonSperator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
	  this.toolBarButtonSperator1.Text = resources.GetString("toolBarButtonSperator1.Text");
	  this.toolBarButtonSperator1.ToolTipText = resources.GetString("toolBarButtonSperator1.ToolTipText");
	  this.toolBarButtonSperator1.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonSperator1.Visible")));
	  // 
	  // toolBarButtonPrint
	  // 
	  this.toolBarButtonPrint.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonPrint.Enabled")));
	  this.toolBarButtonPrint.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonPrint.ImageIndex")));
	  this.toolBarButtonPrint.Text = resources.GetString("toolBarButtonPrint.Text");
	  this.toolBarButtonPrint.ToolTipText = resources.GetString("toolBarButtonPrint.ToolTipText");
	  this.toolBarButtonPrint.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonPrint.Visible")));
	  // 
	  // toolBarButtonSeperator3
	  // 
	  this.toolBarButtonSeperator3.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonSeperator3.Enabled")));
	  this.toolBarButtonSeperator3.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonSeperator3.ImageIndex")));
	  this.toolBarButtonSeperator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
	  this.toolBarButtonSeperator3.Text = resources.GetString("toolBarButtonSeperator3.Text");
	  this.toolBarButtonSeperator3.ToolTipText = resources.GetString("toolBarButtonSeperator3.ToolTipText");
	  this.toolBarButtonSeperator3.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonSeperator3.Visible")));
	  // 
	  // toolBarButtonUndo
	  // 
	  this.toolBarButtonUndo.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonUndo.Enabled")));
	  this.toolBarButtonUndo.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonUndo.ImageIndex")));
	  this.toolBarButtonUndo.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
	  this.toolBarButtonUndo.Text = resources.GetString("toolBarButtonUndo.Text");
	  this.toolBarButtonUndo.ToolTipText = resources.GetString("toolBarButtonUndo.ToolTipText");
	  this.toolBarButtonUndo.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonUndo.Visible")));
	  // 
	  // toolBarButtonRedo
	  // 
	  this.toolBarButtonRedo.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonRedo.Enabled")));
	  this.toolBarButtonRedo.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonRedo.ImageIndex")));
	  this.toolBarButtonRedo.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
	  this.toolBarButtonRedo.Text = resources.GetString("toolBarButtonRedo.Text");
	  this.toolBarButtonRedo.ToolTipText = resources.GetString("toolBarButtonRedo.ToolTipText");
	  this.toolBarButtonRedo.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonRedo.Visible")));
	  // 
	  // toolBarButtonSeperator2
	  // 
	  this.toolBarButtonSeperator2.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonSeperator2.Enabled")));
	  this.toolBarButtonSeperator2.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonSeperator2.ImageIndex")));
	  this.toolBarButtonSeperator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
	  this.toolBarButtonSeperator2.Text = resources.GetString("toolBarButtonSeperator2.Text");
	  this.toolBarButtonSeperator2.ToolTipText = resources.GetString("toolBarButtonSeperator2.ToolTipText");
	  this.toolBarButtonSeperator2.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonSeperator2.Visible")));
	  // 
	  // toolBarButtonDeleteSelected
	  // 
	  this.toolBarButtonDeleteSelected.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonDeleteSelected.Enabled")));
	  this.toolBarButtonDeleteSelected.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonDeleteSelected.ImageIndex")));
	  this.toolBarButtonDeleteSelected.Text = resources.GetString("toolBarButtonDeleteSelected.Text");
	  this.toolBarButtonDeleteSelected.ToolTipText = resources.GetString("toolBarButtonDeleteSelected.ToolTipText");
	  this.toolBarButtonDeleteSelected.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonDeleteSelected.Visible")));
	  // 
	  // toolBarButtonDeleteAll
	  // 
	  this.toolBarButtonDeleteAll.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonDeleteAll.Enabled")));
	  this.toolBarButtonDeleteAll.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonDeleteAll.ImageIndex")));
	  this.toolBarButtonDeleteAll.Text = resources.GetString("toolBarButtonDeleteAll.Text");
	  this.toolBarButtonDeleteAll.ToolTipText = resources.GetString("toolBarButtonDeleteAll.ToolTipText");
	  this.toolBarButtonDeleteAll.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonDeleteAll.Visible")));
	  // 
	  // toolBarButtonSeperator4
	  // 
	  this.toolBarButtonSeperator4.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonSeperator4.Enabled")));
	  this.toolBarButtonSeperator4.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonSeperator4.ImageIndex")));
	  this.toolBarButtonSeperator4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
	  this.toolBarButtonSeperator4.Text = resources.GetString("toolBarButtonSeperator4.Text");
	  this.toolBarButtonSeperator4.ToolTipText = resources.GetString("toolBarButtonSeperator4.ToolTipText");
	  this.toolBarButtonSeperator4.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonSeperator4.Visible")));
	  // 
	  // toolBarButtonGrid
	  // 
	  this.toolBarButtonGrid.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonGrid.Enabled")));
	  this.toolBarButtonGrid.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonGrid.ImageIndex")));
	  this.toolBarButtonGrid.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
	  this.toolBarButtonGrid.Text = resources.GetString("toolBarButtonGrid.Text");
	  this.toolBarButtonGrid.ToolTipText = resources.GetString("toolBarButtonGrid.ToolTipText");
	  this.toolBarButtonGrid.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonGrid.Visible")));
	  // 
	  // toolBarButtonParameterDialog
	  // 
	  this.toolBarButtonParameterDialog.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonParameterDialog.Enabled")));
	  this.toolBarButtonParameterDialog.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonParameterDialog.ImageIndex")));
	  this.toolBarButtonParameterDialog.Text = resources.GetString("toolBarButtonParameterDialog.Text");
	  this.toolBarButtonParameterDialog.ToolTipText = resources.GetString("toolBarButtonParameterDialog.ToolTipText");
	  this.toolBarButtonParameterDialog.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonParameterDialog.Visible")));
	  // 
	  // toolBarButtonSortElements
	  // 
	  this.toolBarButtonSortElements.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonSortElements.Enabled")));
	  this.toolBarButtonSortElements.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonSortElements.ImageIndex")));
	  this.toolBarButtonSortElements.Text = resources.GetString("toolBarButtonSortElements.Text");
	  this.toolBarButtonSortElements.ToolTipText = resources.GetString("toolBarButtonSortElements.ToolTipText");
	  this.toolBarButtonSortElements.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonSortElements.Visible")));
	  // 
	  // toolBarButtonSeperator5
	  // 
	  this.toolBarButtonSeperator5.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonSeperator5.Enabled")));
	  this.toolBarButtonSeperator5.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonSeperator5.ImageIndex")));
	  this.toolBarButtonSeperator5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
	  this.toolBarButtonSeperator5.Text = resources.GetString("toolBarButtonSeperator5.Text");
	  this.toolBarButtonSeperator5.ToolTipText = resources.GetString("toolBarButtonSeperator5.ToolTipText");
	  this.toolBarButtonSeperator5.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonSeperator5.Visible")));
	  // 
	  // toolBarButtonSimulation
	  // 
	  this.toolBarButtonSimulation.Enabled = ((System.Boolean)(resources.GetObject("toolBarButtonSimulation.Enabled")));
	  this.toolBarButtonSimulation.ImageIndex = ((System.Int32)(resources.GetObject("toolBarButtonSimulation.ImageIndex")));
	  this.toolBarButtonSimulation.Text = resources.GetString("toolBarButtonSimulation.Text");
	  this.toolBarButtonSimulation.ToolTipText = resources.GetString("toolBarButtonSimulation.ToolTipText");
	  this.toolBarButtonSimulation.Visible = ((System.Boolean)(resources.GetObject("toolBarButtonSimulation.Visible")));
	  // 
	  // imageListToolbar
	  // 
	  this.imageListToolbar.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageListToolbar.ImageSize")));
	  this.imageListToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolbar.ImageStream")));
	  this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
	  // 
	  // LayoutPanel
	  // 
	  this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
	  this.AccessibleName = resources.GetString("$this.AccessibleName");
	  this.AutoScroll = ((System.Boolean)(resources.GetObject("$this.AutoScroll")));
	  this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
	  this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
	  this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
	  this.Controls.Add(this.panel2);
	  this.Controls.Add(this.panelToolbox);
	  this.Controls.Add(this.statusBar);
	  this.Controls.Add(this.toolBar);
	  this.Enabled = ((System.Boolean)(resources.GetObject("$this.Enabled")));
	  this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
	  this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
	  this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
	  this.Name = "LayoutPanel";
	  this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
	  this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
	  this.ResumeLayout(false);

    }


    /// <summary>
    /// Menu entry whose text is the undo marker's description; it keeps the marker so OnUndoClicked
    /// can undo back to it.
    /// </summary>
    public class UndoMenuItem : System.Windows.Forms.MenuItem
    {
        private IUndoMarker _marker;

        public UndoMenuItem(IUndoMarker marker,EventHandler onClick) : base(marker.Description,onClick) 
        {
            _marker = marker;
        }

        public IUndoMarker UndoMarker
        {
            get
            {
                return _marker;
            }
        }
    }

    /// <summary>
    /// Redo counterpart of UndoMenuItem; its stored marker is passed to RedoTo when clicked.
    /// </summary>
    public class RedoMenuItem : System.Windows.Forms.MenuItem
    {
        private IRedoMarker _marker;

        public RedoMenuItem(IRedoMarker marker,EventHandler onClick) : base(marker.Description,onClick) 
        {
            _marker = marker;
        }

        public IRedoMarker RedoMarker
        {
            get
            {
                return _marker;
            }
        }
    }



    /// <summary>
    /// Immutable holder for a dialog result, a layout and a base64 string of a layout; the
    /// constructor is internal, so only this assembly creates instances.
    /// </summary>
    public class EditorResult
    {
        private ILayout _layout;
        private DialogResult _result;
        private string _base64EncodedLayout;

        internal EditorResult(DialogResult result,string base64EncodedLayout,ILayout theLayout)
        {
            _layout = theLayout;
            _result = result;
            _base64EncodedLayout = base64EncodedLayout;
        }


        public ILayout Layout
        {
            get
            {
                return _layout;
            }
        }

        public DialogResult DialogResult
        {
            get
            {
                return _result;
            }
        }

        public string Base64EncodedLayout
        {
            get
            {
                return _base64EncodedLayout;
            }
        }
    }
	}
}
