/*
 * Shows a modal dialog for editing a layout graphic and hands back the edited layout. StartEditor
 * writes the incoming layout text to a temporary file, loads it into a new LayoutGraphic, and
 * opens a LayoutForm whose LayoutPanel fills the content area. On OK it can run AutomaticSort,
 * saves the graphic to the same temporary file and reads the text back into an EditorResult. The
 * temporary file is removed on every path. The form asks before closing with unsaved changes under
 * Cancel, and stores the panel size under a per-user registry key on each close that is not
 * cancelled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using SELDATRO.Editor;
using RenlaNor;
using System.Reflection;
using LorviTor;
using Microsoft.Win32;
using LoggingFramework;
using SELDATRO.Editor.Interfaces;

namespace TeldeDor
{
    //! default form for editing the layout graphics
    public class LayoutForm : Form
    {
        private IContainer components;
        //! reference of the layout graphic on which we are working
        LayoutGraphic _graphic;

        /// <summary>
        /// Holds the outcome of one editor session and cannot be changed after construction; the
        /// internal constructor keeps creation inside this assembly. On Cancel, Base64EncodedLayout
        /// is null while Layout still refers to the graphic's logic layout.
        /// </summary>
        public class EditorResult
        {
            ILayout _layout;
            DialogResult _result;
            string _base64EncodedLayout;

            internal EditorResult(DialogResult result, string base64EncodedLayout, ILayout theLayout)
            {
                _layout = theLayout;
                _result = result;
                _base64EncodedLayout = base64EncodedLayout;
            }

            public ILayout Layout
            {
                get { return _layout; }
            }
            public DialogResult DialogResult
            {
                get { return _result; }
            }

            public string Base64EncodedLayout
            {
                get { return _base64EncodedLayout; }
            }

        }// end of class EditorResult ----------------------


        /*! static method for starting the editor
            \param xmlLayout base 64 encoded xml layout
            \return the save result with the modified layout encoded in base 64 format
        */
        //-----------------------------------------------------------------
        public static EditorResult StartEditor(string xmlLayout, bool useStandardElementSorting, bool SortAutomatic)
        {
            // GetTempFileName already creates an empty file, so this path exists from here on and
            // the finally block removes it whether or not anything was written to it.
            string afileName = Path.GetTempFileName();
            try
            {

                string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string templateFileName = Path.Combine(assemblyPath, "Templates.xml");

                // The finally block ends this session with Shutdown.
                UIFramework.Startup(templateFileName, true);

                LayoutGraphic graphic = new LayoutGraphic((string)null, new GraphicElementContent());

                // With null or empty input nothing is loaded, and the editor opens on an empty
                // graphic.
                if (xmlLayout != null && xmlLayout != "")
                {
                    using (StreamWriter writer = File.CreateText(afileName))
                    {
                        writer.Write(xmlLayout);
                    }
                    
                    // The layout text is written verbatim and loaded from the file path.
                    graphic.LoadLayoutFromFile(afileName);
                }


                LayoutForm form = new LayoutForm(graphic, new ContextMenuAssembler(graphic), xmlLayout);
                DialogResult res = form.ShowDialog();
                string base64EncodedLayout = null;

                // Only OK saves. After a Cancel, including answering No in LayoutForm_Closing, the
                // returned text stays null.
                if (res == DialogResult.OK)
                {
                    // perform save operation
                    if (File.Exists(afileName)) File.Delete(afileName);
                    // Sorting runs before saving, so the saved text carries the new element order.
                    if (SortAutomatic == true)
                    {
                        form.AutomaticSort();
                    }
                    graphic.SaveLayoutToFile(afileName);
                    // The whole saved file is read back as one string and becomes the returned
                    // layout text.
                    using (StreamReader reader = File.OpenText(afileName))
                    {
                        base64EncodedLayout = reader.ReadToEnd();
                    }
                }
                // The form is disposed here, but graphic is still used afterwards because its
                // LogicLayout goes into the result.
                form.Dispose();
                System.GC.Collect();

                return new EditorResult(res, base64EncodedLayout, graphic.LogicLayout);
            }
            finally
            {
                // Runs after success and after exceptions, so no temporary file is left behind.
                // Shutdown matches the Startup at the top of the method.
                if (afileName != null && File.Exists(afileName))
                    File.Delete(afileName);
                UIFramework.Shutdown();
            }
        }


        /// <summary>
        /// Reorders the elements of _graphic with InputsFirstFollowLinksSortStrategy and commits
        /// the new order. The factories are set on LogicRegistry before the sorter is built. Any
        /// exception is caught and discarded, so StartEditor goes on to save the graphic in
        /// whatever state it is in.
        /// </summary>
        private void AutomaticSort()
        {
            try
            {
                LorviTor.LogicRegistry.LogicComandFactory = new GarroNix.LogicComandFactory();
                LorviTor.LogicRegistry.LogicFactory = new GarroNix.LogicFactory();
                NorneRel.SortElementsController sorter = new NorneRel.SortElementsController(_graphic);
                NorneRel.Sorting.ISortingStrategy algorithm = new NorneRel.Sorting.InputsFirstFollowLinksSortStrategy();
                // The strategy is bound to the same graphic as the sorter before OrderByStrategy
                // runs. Commit then applies the result.
                algorithm.Layout = _graphic;
                sorter.OrderByStrategy(algorithm);
                sorter.Commit();

            }
            catch
            {
            }
        }

        #region ctor and dtor

        //! ctor
        //-----------------------------------------------------------------
        public LayoutForm(LayoutGraphic graphic, IContextMenuAssembler contextMenuAssembler, string base64EncodedLayout)
        {
            // Set first because the Closing handler and AutomaticSort read _graphic.
            _graphic = graphic;
            InitializeComponent();

            // Determine path to  template file relative to the location of the graphic component assembly
            string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string templateFileName = Path.Combine(assemblyPath, "Templates.xml");

            // Matched by the Shutdown in LayoutForm_Closed.
            UIFramework.Startup(templateFileName, true);
            
            this.Disposed += LayoutForm_Disposed;

            // Built after InitializeComponent because it goes into panelContent, which
            // InitializeComponent creates. Dock Fill makes it take the whole content area.
            _layoutPanel = new LayoutPanel(graphic, 
                new ContextMenuAssembler(graphic), templateFileName);
            
            _layoutPanel.Dock = DockStyle.Fill;

            panelContent.Controls.Add(_layoutPanel);

            // Restores the size that PersistSizeInRegistry stored. The key passed here is null
            // when ProductRegistryKey fails.
            _layoutPanel.InitializeSizeFromRegistry(ProductRegistryKey);
        }

        //-----------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Only components owned by the designer container are disposed here.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                // Placed in finally so the base form is released even if disposing components
                // throws.
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Windows Form Designer generated code

        //-----------------------------------------------------------------
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutForm));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // LayoutForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "LayoutForm";
            this.ShowInTaskbar = false;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LayoutForm_Closing);
            this.Closed += new System.EventHandler(this.LayoutForm_Closed);
            this.Load += new System.EventHandler(this.LayoutForm_Load);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Panel panelButtons;
        private Button buttonOK;
        private Button buttonCancel;
        private Panel panelContent;
        /// <summary>
        /// Created in the constructor, not by the designer code.
        /// </summary>
        private LayoutPanel _layoutPanel;
        #endregion

        #region events

        //-----------------------------------------------------------------
        private void LayoutForm_Load(object sender, EventArgs e)
        {
        }

        //-----------------------------------------------------------------
        private void LayoutForm_Closing(object sender, CancelEventArgs e)
        {
            // Closing is allowed by default; only the Cancel choice in the prompt below stops it.
            e.Cancel = false;
            // The prompt appears only when there are unsaved edits and the dialog would end as
            // Cancel. That covers the Cancel button, Esc and the window close box; an OK close
            // needs no question because it saves.
            if (_graphic.Modified && DialogResult == DialogResult.Cancel)
            {
                switch (MessageBox.Show(this, UserMessages.UserConfirmationCloseWithoutSaving,
                                        this.Text, MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.Yes:
                        // Changing the result to OK makes StartEditor save the edits.
                        this.DialogResult = DialogResult.OK;
                        break; // close and keep the changes
                    case DialogResult.No:
                        this.DialogResult = DialogResult.Cancel;
                        break; // close and discard the changes
                    case DialogResult.Cancel:
                        // None together with e.Cancel keeps the modal dialog open. The early
                        // return also skips storing the size.
                        this.DialogResult = DialogResult.None;
                        e.Cancel = true;
                        return; // don't close
                }
            }

            // Reached on every close that is not cancelled.
            _layoutPanel.PersistSizeInRegistry(ProductRegistryKey);
        }

        /// <summary>
        /// Returns HKCU\Software\CompanyName\ProductName opened for writing, creating the company
        /// and product subkeys when they are missing. CompanyName and ProductName come from the
        /// assembly's attributes. Any failure is logged and yields null.
        /// </summary>
        private RegistryKey ProductRegistryKey
        {
            get
            {
                try
                {
                    RegistryKey hklm = Registry.CurrentUser;
                    RegistryKey sofwtareKey = hklm.OpenSubKey("Software", true);
                    if (sofwtareKey == null)
                        throw new Exception("CURRENT_USER\\Software key could not be opened for writing");
                    RegistryKey companyKey = sofwtareKey.OpenSubKey(this.CompanyName, true);
                    if (companyKey == null)
                        companyKey = sofwtareKey.CreateSubKey(this.CompanyName);
                    RegistryKey productKey = companyKey.OpenSubKey(this.ProductName, true);
                    if (productKey == null)
                        productKey = companyKey.CreateSubKey(this.ProductName);

                    return productKey;
                }
                catch( Exception ex)
                {

                    LogService.Log.LogException(ex);
                    LogService.Log.LogError("could not open registry key for settings");
                    return null;
                }
            }
        }


        //-----------------------------------------------------------------
        private void panel2_DoubleClicked(object hasBeenClicked)
        {
            // Anything other than a GraphicalElement is ignored. For an element, the parameter
            // editor registered for its template id is looked up and shown through the graphic.
            if (hasBeenClicked is GraphicalElement)
            {
                IElement element = (hasBeenClicked as GraphicalElement).LogicElement;
                IParameterEditor editor = ParameterEditorRegistry.Singleton.GetEditorForElementTemplate(element.TemplateId);
                _graphic.ShowParameterEditorFor(editor, element);
            }
        }

        //-----------------------------------------------------------------
        private void LayoutForm_Disposed(object sender, EventArgs e)
        {
        }

        //-----------------------------------------------------------------
        private void LayoutForm_Closed(object sender, EventArgs e)
        {
            // Ends the UIFramework session started in the constructor.
            UIFramework.Shutdown();
        }
        #endregion
    }
}
