/*
 * A user control that shows three colour lists on separate tabs (custom, web and system) below a
 * toolbar holding a capture-colour check button. The constructor builds the designer layout, then
 * places each ColorListView into its tab page, docked to fill. The presenter feeds each list
 * through the Initialize methods, which hand the hashtable and read-only flag to the matching
 * list. ToggleSimulationMode disables the whole control while a simulation runs.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using Sydefen.UI.ComponentProvider;
using Sydefen.UI.ColorListView;
using Sydefen.UI.Resources;
using Sydefen.Utils;
using Sydefen.Utils.ColorTools;
using Sydefen.Definitions;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.UI.CustomizedDevExpress;
using Sydefen.Editor.UI.Properties;

namespace Sydefen.Editor.UI.ColorsWindow
{
    public class ColorsUserControl : NonTransparentXtraUserControl, IColorsView
    {
        #region private members

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarButtonItem bbCaptureColor;
        private DevExpress.XtraBars.Bar bar3;

        private IContainer components = null;

        /// <summary>
        /// The three lists are created by field initializers, which run before the constructor
        /// body, so they already exist when the tab pages receive them.
        /// </summary>
        private ColorListView _CustomColors = new ColorListView();
        private ColorListView _WebColors = new ColorListView();
        private ColorListView _SystemColors = new ColorListView();

        #endregion
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtpWebColors;
        private DevExpress.XtraTab.XtraTabPage xtpCustomColors;
        private DevExpress.XtraTab.XtraTabPage xtpSystemColors;

        public ColorsUserControl()
        {
            InitializeComponent();

            // This must follow InitializeComponent, which creates the tab pages. Adding the lists
            // earlier would hit null pages.
            xtpCustomColors.Controls.Add(_CustomColors);
            // Fill docking makes each list take up the whole client area of its tab.
            _CustomColors.Dock = System.Windows.Forms.DockStyle.Fill;

            xtpWebColors.Controls.Add(_WebColors);
            _WebColors.Dock = System.Windows.Forms.DockStyle.Fill;

            xtpSystemColors.Controls.Add(_SystemColors);
            _SystemColors.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        #region IColorsView Members

        public void InitializeCustomColors(Hashtable htCustomColors, bool bReadOnly)
        {
            // The list itself handles rendering and whether edits are allowed; this method only
            // forwards the table and flag.
            _CustomColors.Initialize(htCustomColors, bReadOnly);
        }

        public void InitializeWebColors(Hashtable htWebColors, bool bReadOnly)
        {
            _WebColors.Initialize(htWebColors, bReadOnly);
        }

        public void InitializeSystemColors(Hashtable htSystemColors, bool bReadOnly)
        {
            _SystemColors.Initialize(htSystemColors, bReadOnly);
        }

        #endregion

        #region IUserControlView Members

        public DevExpress.XtraEditors.XtraUserControl UControl
        {
            get
            {
                // Returns this instance, so the host gets the control itself as its embeddable
                // XtraUserControl.
                return this;
            }
        }

        /// <summary>
        /// Does nothing, so every UI update command sent to this view is ignored.
        /// </summary>
        public void UpdateUI(UIUpdateCommand uuc, object Value)
        {
        }

        #endregion
        #region Clean up

        protected override void Dispose(bool disposing)
        {
            // components owns the bar manager created in InitializeComponent, and disposing the
            // container also disposes the components added to it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorsUserControl));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.bbCaptureColor = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtpCustomColors = new DevExpress.XtraTab.XtraTabPage();
            this.xtpWebColors = new DevExpress.XtraTab.XtraTabPage();
            this.xtpSystemColors = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbCaptureColor});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 1;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbCaptureColor)});
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // bbCaptureColor
            // 
            this.bbCaptureColor.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbCaptureColor, "bbCaptureColor");
            this.bbCaptureColor.Glyph = global::Sydefen.Editor.UI.Properties.Resources.Pipette_Add_16;
            this.bbCaptureColor.Id = 0;
            this.bbCaptureColor.Name = "bbCaptureColor";
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            this.bar3.Visible = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtpCustomColors;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtpCustomColors,
            this.xtpWebColors,
            this.xtpSystemColors});
            // 
            // xtpCustomColors
            // 
            this.xtpCustomColors.Name = "xtpCustomColors";
            resources.ApplyResources(this.xtpCustomColors, "xtpCustomColors");
            // 
            // xtpWebColors
            // 
            this.xtpWebColors.Name = "xtpWebColors";
            resources.ApplyResources(this.xtpWebColors, "xtpWebColors");
            // 
            // xtpSystemColors
            // 
            this.xtpSystemColors.Name = "xtpSystemColors";
            resources.ApplyResources(this.xtpSystemColors, "xtpSystemColors");
            // 
            // ColorsUserControl
            // 
            this.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("ColorsUserControl.Appearance.BackColor")));
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ColorsUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region IColorsView Members

        /// <summary>
        /// Disabling a control also disables all of its children, so the lists and toolbar take no
        /// input while the simulation is active. Passing false re-enables them.
        /// </summary>
        public void ToggleSimulationMode(bool bSimulationActive)
        {
            // alle componenten schreibgeschuetzt schalten
            this.Enabled = !bSimulationActive;
        }

        #endregion
    }
}
