/*
 * Shows a dialog for reordering the elements of a layout, either by applying one of two sorting
 * strategies picked from a combo box or by moving the selected element up, down, to the top or to
 * the bottom with buttons or Ctrl key shortcuts. Each move asks the controller built from the
 * layout whether it is allowed. It then changes the controller's order and makes the same change
 * to the list view, so both stay in the same order. On load and after a strategy sort, the list
 * view is rebuilt from the controller's OrderList. OK calls Commit on the controller; Cancel has
 * no handler, so nothing is committed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


using SELDATRO.Editor;

using NorneRel.Sorting;
using LorviTor;
using Definitions;


namespace RenlaNor {
    /// <summary>
    /// Summary description for SortElementsForm.
    /// </summary>
    public class SortElementsForm : System.Windows.Forms.Form {
        /// <summary>
        /// Combo box entry that wraps a strategy; the combo box shows ToString, so the strategy's
        /// Name is the visible text, and the selected entry is cast back to read Strategy.
        /// </summary>
        private class StrategyComboboxItem {
            private readonly ISortingStrategy _strategy;
            public ISortingStrategy Strategy {
                get {
                    return _strategy;
                }
            }

            public StrategyComboboxItem(ISortingStrategy strategy) {
                this._strategy = strategy;
            }

            public override string ToString() {
                return _strategy.Name;
            }
        }

        /// <summary>
        /// List row that keeps the element it displays, so a selected row maps straight back to the
        /// controller's element; the first column is the localized element type, the second its
        /// name.
        /// </summary>
        private class ElementListViewItem : ListViewItem {
            private IElement _element;
            
            public ElementListViewItem(IElement element) {
                _element = element;

                this.Text = TemplateDefinitions.GetLocalizedElementType(element);
                SubItems.Add(element.GetName());
            }

            public IElement Element {
                get {
                    return _element;
                }
            }
        }
        
        private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBoxStrategy;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxAvailableStrategies;
		private System.Windows.Forms.Button buttonOrder;
		private System.Windows.Forms.GroupBox groupBoxOrderView;
		private System.Windows.Forms.ListView listViewElements;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonMoveTop;
		private System.Windows.Forms.Button buttonUp;
		private System.Windows.Forms.Button buttonBottom;
		private System.Windows.Forms.Button buttonDown;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelSortDescription;

        /// <summary>
        /// Owns the working order of elements; it stays null when the form is built with a null
        /// layout, yet Load, the buttons and the keys all use it, so a layout is needed for the
        /// form to work.
        /// </summary>
        private NorneRel.SortElementsController _controller;

		public SortElementsForm(LayoutGraphic layout) {
			
			// Required designer variable:
			InitializeComponent();

            // Definition of form window:
            FormBorderStyle = UIFramework.GetFormBorderStyleSizableWindows();
            ControlBox      = UIFramework.GetControlBoxSetting();

            // Construction of the forms combokbox:
            FillInStrategies(layout);
            // Must run after FillInStrategies because it reads the selected combo item, which
            // would be null while the combo box is empty.
            UpdateSortStrategyDescription();

            if (layout != null) {
                _controller = new NorneRel.SortElementsController(layout);
            }
        }

        /// <summary>
        /// Both strategies get the same layout. Add returns the index of the new entry, and
        /// assigning it to SelectedIndex selects that entry, so after both adds the position
        /// strategy is the one selected. Each assignment also raises SelectedIndexChanged, which
        /// refreshes the description label.
        /// </summary>
        private void FillInStrategies(LayoutGraphic layout) {
            // Insert strategies here.
            ISortingStrategy strategy;
                
            // FollowInput Strategie:
            strategy = new InputsFirstFollowLinksSortStrategy();
            strategy.Layout = layout;
            this.comboBoxAvailableStrategies.SelectedIndex = this.comboBoxAvailableStrategies.Items.Add(new StrategyComboboxItem(strategy));

            // Sort by Position Strategie:
            strategy = new SortByPositionStrategy();
            strategy.Layout = layout;
            this.comboBoxAvailableStrategies.SelectedIndex = this.comboBoxAvailableStrategies.Items.Add(new StrategyComboboxItem(strategy));
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SortElementsForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxStrategy = new System.Windows.Forms.GroupBox();
			this.labelSortDescription = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonOrder = new System.Windows.Forms.Button();
			this.comboBoxAvailableStrategies = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxOrderView = new System.Windows.Forms.GroupBox();
			this.buttonBottom = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.buttonUp = new System.Windows.Forms.Button();
			this.buttonMoveTop = new System.Windows.Forms.Button();
			this.listViewElements = new System.Windows.Forms.ListView();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.groupBoxStrategy.SuspendLayout();
			this.groupBoxOrderView.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.AccessibleDescription = ((string)(resources.GetObject("buttonOK.AccessibleDescription")));
			this.buttonOK.AccessibleName = ((string)(resources.GetObject("buttonOK.AccessibleName")));
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonOK.Anchor")));
			this.buttonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOK.BackgroundImage")));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonOK.Dock")));
			this.buttonOK.Enabled = ((bool)(resources.GetObject("buttonOK.Enabled")));
			this.buttonOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonOK.FlatStyle")));
			this.buttonOK.Font = ((System.Drawing.Font)(resources.GetObject("buttonOK.Font")));
			this.buttonOK.Image = ((System.Drawing.Image)(resources.GetObject("buttonOK.Image")));
			this.buttonOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOK.ImageAlign")));
			this.buttonOK.ImageIndex = ((int)(resources.GetObject("buttonOK.ImageIndex")));
			this.buttonOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonOK.ImeMode")));
			this.buttonOK.Location = ((System.Drawing.Point)(resources.GetObject("buttonOK.Location")));
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonOK.RightToLeft")));
			this.buttonOK.Size = ((System.Drawing.Size)(resources.GetObject("buttonOK.Size")));
			this.buttonOK.TabIndex = ((int)(resources.GetObject("buttonOK.TabIndex")));
			this.buttonOK.Text = resources.GetString("buttonOK.Text");
			this.buttonOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOK.TextAlign")));
			this.buttonOK.Visible = ((bool)(resources.GetObject("buttonOK.Visible")));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = ((string)(resources.GetObject("buttonCancel.AccessibleDescription")));
			this.buttonCancel.AccessibleName = ((string)(resources.GetObject("buttonCancel.AccessibleName")));
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCancel.Anchor")));
			this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCancel.Dock")));
			this.buttonCancel.Enabled = ((bool)(resources.GetObject("buttonCancel.Enabled")));
			this.buttonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCancel.FlatStyle")));
			this.buttonCancel.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Font")));
			this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
			this.buttonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.ImageAlign")));
			this.buttonCancel.ImageIndex = ((int)(resources.GetObject("buttonCancel.ImageIndex")));
			this.buttonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCancel.ImeMode")));
			this.buttonCancel.Location = ((System.Drawing.Point)(resources.GetObject("buttonCancel.Location")));
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCancel.RightToLeft")));
			this.buttonCancel.Size = ((System.Drawing.Size)(resources.GetObject("buttonCancel.Size")));
			this.buttonCancel.TabIndex = ((int)(resources.GetObject("buttonCancel.TabIndex")));
			this.buttonCancel.Text = resources.GetString("buttonCancel.Text");
			this.buttonCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.TextAlign")));
			this.buttonCancel.Visible = ((bool)(resources.GetObject("buttonCancel.Visible")));
			// 
			// groupBoxStrategy
			// 
			this.groupBoxStrategy.AccessibleDescription = ((string)(resources.GetObject("groupBoxStrategy.AccessibleDescription")));
			this.groupBoxStrategy.AccessibleName = ((string)(resources.GetObject("groupBoxStrategy.AccessibleName")));
			this.groupBoxStrategy.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxStrategy.Anchor")));
			this.groupBoxStrategy.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxStrategy.BackgroundImage")));
			this.groupBoxStrategy.Controls.Add(this.labelSortDescription);
			this.groupBoxStrategy.Controls.Add(this.label2);
			this.groupBoxStrategy.Controls.Add(this.buttonOrder);
			this.groupBoxStrategy.Controls.Add(this.comboBoxAvailableStrategies);
			this.groupBoxStrategy.Controls.Add(this.label1);
			this.groupBoxStrategy.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxStrategy.Dock")));
			this.groupBoxStrategy.Enabled = ((bool)(resources.GetObject("groupBoxStrategy.Enabled")));
			this.groupBoxStrategy.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxStrategy.Font")));
			this.groupBoxStrategy.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxStrategy.ImeMode")));
			this.groupBoxStrategy.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxStrategy.Location")));
			this.groupBoxStrategy.Name = "groupBoxStrategy";
			this.groupBoxStrategy.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxStrategy.RightToLeft")));
			this.groupBoxStrategy.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxStrategy.Size")));
			this.groupBoxStrategy.TabIndex = ((int)(resources.GetObject("groupBoxStrategy.TabIndex")));
			this.groupBoxStrategy.TabStop = false;
			this.groupBoxStrategy.Text = resources.GetString("groupBoxStrategy.Text");
			this.groupBoxStrategy.Visible = ((bool)(resources.GetObject("groupBoxStrategy.Visible")));
			// 
			// labelSortDescription
			// 
			this.labelSortDescription.AccessibleDescription = ((string)(resources.GetObject("labelSortDescription.AccessibleDescription")));
			this.labelSortDescription.AccessibleName = ((string)(resources.GetObject("labelSortDescription.AccessibleName")));
			this.labelSortDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelSortDescription.Anchor")));
			this.labelSortDescription.AutoSize = ((bool)(resources.GetObject("labelSortDescription.AutoSize")));
			this.labelSortDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelSortDescription.Dock")));
			this.labelSortDescription.Enabled = ((bool)(resources.GetObject("labelSortDescription.Enabled")));
			this.labelSortDescription.Font = ((System.Drawing.Font)(resources.GetObject("labelSortDescription.Font")));
			this.labelSortDescription.Image = ((System.Drawing.Image)(resources.GetObject("labelSortDescription.Image")));
			this.labelSortDescription.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSortDescription.ImageAlign")));
			this.labelSortDescription.ImageIndex = ((int)(resources.GetObject("labelSortDescription.ImageIndex")));
			this.labelSortDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelSortDescription.ImeMode")));
			this.labelSortDescription.Location = ((System.Drawing.Point)(resources.GetObject("labelSortDescription.Location")));
			this.labelSortDescription.Name = "labelSortDescription";
			this.labelSortDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelSortDescription.RightToLeft")));
			this.labelSortDescription.Size = ((System.Drawing.Size)(resources.GetObject("labelSortDescription.Size")));
			this.labelSortDescription.TabIndex = ((int)(resources.GetObject("labelSortDescription.TabIndex")));
			this.labelSortDescription.Text = resources.GetString("labelSortDescription.Text");
			this.labelSortDescription.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSortDescription.TextAlign")));
			this.labelSortDescription.Visible = ((bool)(resources.GetObject("labelSortDescription.Visible")));
			// 
			// label2
			// 
			this.label2.AccessibleDescription = ((string)(resources.GetObject("label2.AccessibleDescription")));
			this.label2.AccessibleName = ((string)(resources.GetObject("label2.AccessibleName")));
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
			this.label2.Text = resources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
			this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
			// 
			// buttonOrder
			// 
			this.buttonOrder.AccessibleDescription = ((string)(resources.GetObject("buttonOrder.AccessibleDescription")));
			this.buttonOrder.AccessibleName = ((string)(resources.GetObject("buttonOrder.AccessibleName")));
			this.buttonOrder.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonOrder.Anchor")));
			this.buttonOrder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOrder.BackgroundImage")));
			this.buttonOrder.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonOrder.Dock")));
			this.buttonOrder.Enabled = ((bool)(resources.GetObject("buttonOrder.Enabled")));
			this.buttonOrder.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonOrder.FlatStyle")));
			this.buttonOrder.Font = ((System.Drawing.Font)(resources.GetObject("buttonOrder.Font")));
			this.buttonOrder.Image = ((System.Drawing.Image)(resources.GetObject("buttonOrder.Image")));
			this.buttonOrder.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOrder.ImageAlign")));
			this.buttonOrder.ImageIndex = ((int)(resources.GetObject("buttonOrder.ImageIndex")));
			this.buttonOrder.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonOrder.ImeMode")));
			this.buttonOrder.Location = ((System.Drawing.Point)(resources.GetObject("buttonOrder.Location")));
			this.buttonOrder.Name = "buttonOrder";
			this.buttonOrder.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonOrder.RightToLeft")));
			this.buttonOrder.Size = ((System.Drawing.Size)(resources.GetObject("buttonOrder.Size")));
			this.buttonOrder.TabIndex = ((int)(resources.GetObject("buttonOrder.TabIndex")));
			this.buttonOrder.Text = resources.GetString("buttonOrder.Text");
			this.buttonOrder.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOrder.TextAlign")));
			this.buttonOrder.Visible = ((bool)(resources.GetObject("buttonOrder.Visible")));
			this.buttonOrder.Click += new System.EventHandler(this.buttonOrder_Click);
			// 
			// comboBoxAvailableStrategies
			// 
			this.comboBoxAvailableStrategies.AccessibleDescription = ((string)(resources.GetObject("comboBoxAvailableStrategies.AccessibleDescription")));
			this.comboBoxAvailableStrategies.AccessibleName = ((string)(resources.GetObject("comboBoxAvailableStrategies.AccessibleName")));
			this.comboBoxAvailableStrategies.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxAvailableStrategies.Anchor")));
			this.comboBoxAvailableStrategies.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxAvailableStrategies.BackgroundImage")));
			this.comboBoxAvailableStrategies.DisplayMember = "Standardsortierung";
			this.comboBoxAvailableStrategies.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxAvailableStrategies.Dock")));
			this.comboBoxAvailableStrategies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAvailableStrategies.Enabled = ((bool)(resources.GetObject("comboBoxAvailableStrategies.Enabled")));
			this.comboBoxAvailableStrategies.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxAvailableStrategies.Font")));
			this.comboBoxAvailableStrategies.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxAvailableStrategies.ImeMode")));
			this.comboBoxAvailableStrategies.IntegralHeight = ((bool)(resources.GetObject("comboBoxAvailableStrategies.IntegralHeight")));
			this.comboBoxAvailableStrategies.ItemHeight = ((int)(resources.GetObject("comboBoxAvailableStrategies.ItemHeight")));
			this.comboBoxAvailableStrategies.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxAvailableStrategies.Location")));
			this.comboBoxAvailableStrategies.MaxDropDownItems = ((int)(resources.GetObject("comboBoxAvailableStrategies.MaxDropDownItems")));
			this.comboBoxAvailableStrategies.MaxLength = ((int)(resources.GetObject("comboBoxAvailableStrategies.MaxLength")));
			this.comboBoxAvailableStrategies.Name = "comboBoxAvailableStrategies";
			this.comboBoxAvailableStrategies.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxAvailableStrategies.RightToLeft")));
			this.comboBoxAvailableStrategies.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxAvailableStrategies.Size")));
			this.comboBoxAvailableStrategies.TabIndex = ((int)(resources.GetObject("comboBoxAvailableStrategies.TabIndex")));
			this.comboBoxAvailableStrategies.Text = resources.GetString("comboBoxAvailableStrategies.Text");
			this.comboBoxAvailableStrategies.ValueMember = "Standard sort algorithm";
			this.comboBoxAvailableStrategies.Visible = ((bool)(resources.GetObject("comboBoxAvailableStrategies.Visible")));
			this.comboBoxAvailableStrategies.SelectedIndexChanged += new System.EventHandler(this.comboBoxAvailableStrategies_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AccessibleDescription = ((string)(resources.GetObject("label1.AccessibleDescription")));
			this.label1.AccessibleName = ((string)(resources.GetObject("label1.AccessibleName")));
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// groupBoxOrderView
			// 
			this.groupBoxOrderView.AccessibleDescription = ((string)(resources.GetObject("groupBoxOrderView.AccessibleDescription")));
			this.groupBoxOrderView.AccessibleName = ((string)(resources.GetObject("groupBoxOrderView.AccessibleName")));
			this.groupBoxOrderView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxOrderView.Anchor")));
			this.groupBoxOrderView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxOrderView.BackgroundImage")));
			this.groupBoxOrderView.Controls.Add(this.buttonBottom);
			this.groupBoxOrderView.Controls.Add(this.buttonDown);
			this.groupBoxOrderView.Controls.Add(this.buttonUp);
			this.groupBoxOrderView.Controls.Add(this.buttonMoveTop);
			this.groupBoxOrderView.Controls.Add(this.listViewElements);
			this.groupBoxOrderView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxOrderView.Dock")));
			this.groupBoxOrderView.Enabled = ((bool)(resources.GetObject("groupBoxOrderView.Enabled")));
			this.groupBoxOrderView.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxOrderView.Font")));
			this.groupBoxOrderView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxOrderView.ImeMode")));
			this.groupBoxOrderView.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxOrderView.Location")));
			this.groupBoxOrderView.Name = "groupBoxOrderView";
			this.groupBoxOrderView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxOrderView.RightToLeft")));
			this.groupBoxOrderView.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxOrderView.Size")));
			this.groupBoxOrderView.TabIndex = ((int)(resources.GetObject("groupBoxOrderView.TabIndex")));
			this.groupBoxOrderView.TabStop = false;
			this.groupBoxOrderView.Text = resources.GetString("groupBoxOrderView.Text");
			this.groupBoxOrderView.Visible = ((bool)(resources.GetObject("groupBoxOrderView.Visible")));
			// 
			// buttonBottom
			// 
			this.buttonBottom.AccessibleDescription = ((string)(resources.GetObject("buttonBottom.AccessibleDescription")));
			this.buttonBottom.AccessibleName = ((string)(resources.GetObject("buttonBottom.AccessibleName")));
			this.buttonBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonBottom.Anchor")));
			this.buttonBottom.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonBottom.BackgroundImage")));
			this.buttonBottom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonBottom.Dock")));
			this.buttonBottom.Enabled = ((bool)(resources.GetObject("buttonBottom.Enabled")));
			this.buttonBottom.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonBottom.FlatStyle")));
			this.buttonBottom.Font = ((System.Drawing.Font)(resources.GetObject("buttonBottom.Font")));
			this.buttonBottom.Image = ((System.Drawing.Image)(resources.GetObject("buttonBottom.Image")));
			this.buttonBottom.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonBottom.ImageAlign")));
			this.buttonBottom.ImageIndex = ((int)(resources.GetObject("buttonBottom.ImageIndex")));
			this.buttonBottom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonBottom.ImeMode")));
			this.buttonBottom.Location = ((System.Drawing.Point)(resources.GetObject("buttonBottom.Location")));
			this.buttonBottom.Name = "buttonBottom";
			this.buttonBottom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonBottom.RightToLeft")));
			this.buttonBottom.Size = ((System.Drawing.Size)(resources.GetObject("buttonBottom.Size")));
			this.buttonBottom.TabIndex = ((int)(resources.GetObject("buttonBottom.TabIndex")));
			this.buttonBottom.Text = resources.GetString("buttonBottom.Text");
			this.buttonBottom.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonBottom.TextAlign")));
			this.buttonBottom.Visible = ((bool)(resources.GetObject("buttonBottom.Visible")));
			this.buttonBottom.Click += new System.EventHandler(this.buttonBottom_Click);
			// 
			// buttonDown
			// 
			this.buttonDown.AccessibleDescription = ((string)(resources.GetObject("buttonDown.AccessibleDescription")));
			this.buttonDown.AccessibleName = ((string)(resources.GetObject("buttonDown.AccessibleName")));
			this.buttonDown.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonDown.Anchor")));
			this.buttonDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonDown.BackgroundImage")));
			this.buttonDown.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonDown.Dock")));
			this.buttonDown.Enabled = ((bool)(resources.GetObject("buttonDown.Enabled")));
			this.buttonDown.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonDown.FlatStyle")));
			this.buttonDown.Font = ((System.Drawing.Font)(resources.GetObject("buttonDown.Font")));
			this.buttonDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonDown.Image")));
			this.buttonDown.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDown.ImageAlign")));
			this.buttonDown.ImageIndex = ((int)(resources.GetObject("buttonDown.ImageIndex")));
			this.buttonDown.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonDown.ImeMode")));
			this.buttonDown.Location = ((System.Drawing.Point)(resources.GetObject("buttonDown.Location")));
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonDown.RightToLeft")));
			this.buttonDown.Size = ((System.Drawing.Size)(resources.GetObject("buttonDown.Size")));
			this.buttonDown.TabIndex = ((int)(resources.GetObject("buttonDown.TabIndex")));
			this.buttonDown.Text = resources.GetString("buttonDown.Text");
			this.buttonDown.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDown.TextAlign")));
			this.buttonDown.Visible = ((bool)(resources.GetObject("buttonDown.Visible")));
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// buttonUp
			// 
			this.buttonUp.AccessibleDescription = ((string)(resources.GetObject("buttonUp.AccessibleDescription")));
			this.buttonUp.AccessibleName = ((string)(resources.GetObject("buttonUp.AccessibleName")));
			this.buttonUp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonUp.Anchor")));
			this.buttonUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonUp.BackgroundImage")));
			this.buttonUp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonUp.Dock")));
			this.buttonUp.Enabled = ((bool)(resources.GetObject("buttonUp.Enabled")));
			this.buttonUp.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonUp.FlatStyle")));
			this.buttonUp.Font = ((System.Drawing.Font)(resources.GetObject("buttonUp.Font")));
			this.buttonUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonUp.Image")));
			this.buttonUp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonUp.ImageAlign")));
			this.buttonUp.ImageIndex = ((int)(resources.GetObject("buttonUp.ImageIndex")));
			this.buttonUp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonUp.ImeMode")));
			this.buttonUp.Location = ((System.Drawing.Point)(resources.GetObject("buttonUp.Location")));
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonUp.RightToLeft")));
			this.buttonUp.Size = ((System.Drawing.Size)(resources.GetObject("buttonUp.Size")));
			this.buttonUp.TabIndex = ((int)(resources.GetObject("buttonUp.TabIndex")));
			this.buttonUp.Text = resources.GetString("buttonUp.Text");
			this.buttonUp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonUp.TextAlign")));
			this.buttonUp.Visible = ((bool)(resources.GetObject("buttonUp.Visible")));
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// buttonMoveTop
			// 
			this.buttonMoveTop.AccessibleDescription = ((string)(resources.GetObject("buttonMoveTop.AccessibleDescription")));
			this.buttonMoveTop.AccessibleName = ((string)(resources.GetObject("buttonMoveTop.AccessibleName")));
			this.buttonMoveTop.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonMoveTop.Anchor")));
			this.buttonMoveTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonMoveTop.BackgroundImage")));
			this.buttonMoveTop.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonMoveTop.Dock")));
			this.buttonMoveTop.Enabled = ((bool)(resources.GetObject("buttonMoveTop.Enabled")));
			this.buttonMoveTop.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonMoveTop.FlatStyle")));
			this.buttonMoveTop.Font = ((System.Drawing.Font)(resources.GetObject("buttonMoveTop.Font")));
			this.buttonMoveTop.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveTop.Image")));
			this.buttonMoveTop.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonMoveTop.ImageAlign")));
			this.buttonMoveTop.ImageIndex = ((int)(resources.GetObject("buttonMoveTop.ImageIndex")));
			this.buttonMoveTop.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonMoveTop.ImeMode")));
			this.buttonMoveTop.Location = ((System.Drawing.Point)(resources.GetObject("buttonMoveTop.Location")));
			this.buttonMoveTop.Name = "buttonMoveTop";
			this.buttonMoveTop.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonMoveTop.RightToLeft")));
			this.buttonMoveTop.Size = ((System.Drawing.Size)(resources.GetObject("buttonMoveTop.Size")));
			this.buttonMoveTop.TabIndex = ((int)(resources.GetObject("buttonMoveTop.TabIndex")));
			this.buttonMoveTop.Text = resources.GetString("buttonMoveTop.Text");
			this.buttonMoveTop.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonMoveTop.TextAlign")));
			this.buttonMoveTop.Visible = ((bool)(resources.GetObject("buttonMoveTop.Visible")));
			this.buttonMoveTop.Click += new System.EventHandler(this.buttonMoveTop_Click);
			// 
			// listViewElements
			// 
			this.listViewElements.AccessibleDescription = ((string)(resources.GetObject("listViewElements.AccessibleDescription")));
			this.listViewElements.AccessibleName = ((string)(resources.GetObject("listViewElements.AccessibleName")));
			this.listViewElements.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listViewElements.Alignment")));
			this.listViewElements.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewElements.Anchor")));
			this.listViewElements.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewElements.BackgroundImage")));
			this.listViewElements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.columnHeaderType,
																								this.columnHeaderName});
			this.listViewElements.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewElements.Dock")));
			this.listViewElements.Enabled = ((bool)(resources.GetObject("listViewElements.Enabled")));
			this.listViewElements.Font = ((System.Drawing.Font)(resources.GetObject("listViewElements.Font")));
			this.listViewElements.FullRowSelect = true;
			this.listViewElements.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewElements.HideSelection = false;
			this.listViewElements.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewElements.ImeMode")));
			this.listViewElements.LabelWrap = ((bool)(resources.GetObject("listViewElements.LabelWrap")));
			this.listViewElements.Location = ((System.Drawing.Point)(resources.GetObject("listViewElements.Location")));
			this.listViewElements.Name = "listViewElements";
			this.listViewElements.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewElements.RightToLeft")));
			this.listViewElements.Size = ((System.Drawing.Size)(resources.GetObject("listViewElements.Size")));
			this.listViewElements.TabIndex = ((int)(resources.GetObject("listViewElements.TabIndex")));
			this.listViewElements.Text = resources.GetString("listViewElements.Text");
			this.listViewElements.View = System.Windows.Forms.View.Details;
			this.listViewElements.Visible = ((bool)(resources.GetObject("listViewElements.Visible")));
			this.listViewElements.SelectedIndexChanged += new System.EventHandler(this.listViewElements_SelectedIndexChanged);
			// 
			// columnHeaderType
			// 
			this.columnHeaderType.Text = resources.GetString("columnHeaderType.Text");
			this.columnHeaderType.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderType.TextAlign")));
			this.columnHeaderType.Width = ((int)(resources.GetObject("columnHeaderType.Width")));
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = resources.GetString("columnHeaderName.Text");
			this.columnHeaderName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnHeaderName.TextAlign")));
			this.columnHeaderName.Width = ((int)(resources.GetObject("columnHeaderName.Width")));
			// 
			// SortElementsForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.buttonCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.groupBoxOrderView);
			this.Controls.Add(this.groupBoxStrategy);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "SortElementsForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SortElementsForm_KeyDown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SortElementsForm_KeyPress);
			this.Load += new System.EventHandler(this.SortElementsForm_Load);
			this.groupBoxStrategy.ResumeLayout(false);
			this.groupBoxOrderView.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void SortElementsForm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {

		}

		/// <summary>
		/// A move button is enabled only if the controller allows that move for the selected
		/// element; with no selection all four are disabled.
		/// </summary>
		private void UpdateButtons() {
			ElementListViewItem item = GetSelectedElement();

            if (item != null) {
                this.buttonBottom.Enabled = _controller.CanMoveBottom(item.Element);
                this.buttonDown.Enabled   = _controller.CanMoveDown(item.Element);
                this.buttonMoveTop.Enabled = _controller.CanMoveTop(item.Element);
                this.buttonUp.Enabled = _controller.CanMoveUp(item.Element);
            } else {
                this.buttonBottom.Enabled = false;
                this.buttonDown.Enabled   = false;
                this.buttonMoveTop.Enabled = false;
                this.buttonUp.Enabled = false;
            }
            
			
		}

		/// <summary>
		/// Returns the first selected row, or null when nothing is selected or the row is not an
		/// ElementListViewItem.
		/// </summary>
		private ElementListViewItem GetSelectedElement() {
            if (this.listViewElements.SelectedItems.Count > 0) {
                return this.listViewElements.SelectedItems[0] as ElementListViewItem;
            }

			return null;
		}

        /// <summary>
        /// Updates the controller first, then moves the row from index to index - 1; for example, a
        /// row at 3 goes to 2. Returns false when the controller refuses, which stops the PageUp
        /// loop.
        /// </summary>
        private bool MoveUp(ElementListViewItem listViewItem) {
            if (_controller.CanMoveUp(listViewItem.Element)) {
                // Move list Element:
                _controller.MoveUp(listViewItem.Element);
                // Move View Element:
                int index = listViewElements.Items.IndexOf(listViewItem);
                listViewElements.Items.RemoveAt(index);
                listViewElements.Items.Insert(index - 1, listViewItem);
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// After RemoveAt(index) the rows below shift up by one, so inserting at index + 1 puts the
        /// row just after its former successor; with the row at 1 of 5, its successor moves to 1
        /// and the row is reinserted at 2.
        /// </summary>
        private bool MoveDown(ElementListViewItem listViewItem) {
            if (_controller.CanMoveDown(listViewItem.Element)) {
                // Move list Element:
                _controller.MoveDown(listViewItem.Element);
                // Move View Element:
                int index = listViewElements.Items.IndexOf(listViewItem);
                listViewElements.Items.RemoveAt(index);
                listViewElements.Items.Insert(index + 1, listViewItem);
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Controller first, then the row is reinserted at position 0.
        /// </summary>
        private bool MoveTop(ElementListViewItem listViewItem) {
            if (_controller.CanMoveTop(listViewItem.Element)) {
                // Move list Element:
                _controller.MoveTop(listViewItem.Element);
                // Move View Element:
                int index = listViewElements.Items.IndexOf(listViewItem);
                listViewElements.Items.RemoveAt(index);
                listViewElements.Items.Insert(0, listViewItem);
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Count is read after the removal, so inserting at Count appends the row as the last item.
        /// </summary>
        private bool MoveBottom(ElementListViewItem listViewItem) {
            if (_controller.CanMoveBottom(listViewItem.Element)) {
                // Move list Element:
                _controller.MoveBottom(listViewItem.Element);
                // Move View Element:
                int index = listViewElements.Items.IndexOf(listViewItem);
                listViewElements.Items.RemoveAt(index);
                listViewElements.Items.Insert(listViewElements.Items.Count, listViewItem);
                return true;
            } else {
                return false;
            }
        }

		/// <summary>
		/// Acts only when Control is the sole modifier and focus can be moved to the list view. Up
		/// and Down move one place, PageUp and PageDown move up to a page of rows, Home and End
		/// move to the ends. Handled is set only for these keys, and nothing happens when no row is
		/// selected.
		/// </summary>
		private void SortElementsForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {

			if (listViewElements.Focus() && e.Modifiers == Keys.Control) {
                ElementListViewItem listItem = GetSelectedElement();

                if (listItem != null) {
                    switch (e.KeyCode) {
                        case Keys.Up:  
                            MoveUp(listItem);
                            e.Handled = true;
                            break;
                        case Keys.Down:
                            MoveDown(listItem);
                            e.Handled = true;
                            break;
                        case Keys.PageUp:
                            // Repeats single moves up to one page of rows and stops at the first
                            // refused move; with 10 visible rows and the element at index 4, it
                            // moves four times if the controller refuses at the top.
                            int pagesPerItem = GetItemsPerPage();
                            for (int i = 0; i < pagesPerItem; i++) {
                                if (!MoveUp(listItem)) {
                                    break;
                                }
                            }
                            e.Handled = true;
                            break;
                        case Keys.PageDown:
                            int pagesDown = GetItemsPerPage();
                            for (int i = 0; i < pagesDown; i++) {
                                if (!MoveDown(listItem)) {
                                    break;
                                }
                            }
                            e.Handled = true;
                            break;
                        case Keys.End:
                            MoveBottom(listItem);
                            e.Handled = true;
                            break;
                        case Keys.Home:
                            MoveTop(listItem);
                            e.Handled = true;
                            break;
                        default:
                            e.Handled = false;
                            break;
                    }
                }
			}
		}

        /// <summary>
        /// Integer division of the list's client height by the height of the first row; a 200-pixel
        /// area with 17-pixel rows gives 11. An empty list gives 0, so page moves do nothing.
        /// </summary>
        private int GetItemsPerPage() {
            if (listViewElements.Items.Count > 0) {
                return listViewElements.ClientSize.Height / listViewElements.GetItemRect(0).Height;
            }
            return 0;
        }

		/// <summary>
		/// Builds the rows from the controller's current order; nothing is selected afterwards, so
		/// UpdateButtons disables all four move buttons.
		/// </summary>
		private void SortElementsForm_Load(object sender, System.EventArgs e) {
            this.listViewElements.Items.Clear();

            foreach (IElement element in _controller.OrderList) {
                this.listViewElements.Items.Add(new ElementListViewItem(element));
            }

            UpdateButtons();
		}

        private void listViewElements_SelectedIndexChanged(object sender, System.EventArgs e) {
            UpdateButtons();
        }

		/// <summary>
		/// The button handlers act on the first selected row; the move methods check the controller
		/// again, so a refused move leaves both the controller and the view unchanged.
		/// </summary>
		private void buttonMoveTop_Click(object sender, System.EventArgs e) {
			ElementListViewItem item = GetSelectedElement();
            if (item != null) {
				MoveTop(item);
            }		
		}

		private void buttonUp_Click(object sender, System.EventArgs e) {
			ElementListViewItem item = GetSelectedElement();
            if (item != null) {
                MoveUp(item);
			}
		}

		private void buttonBottom_Click(object sender, System.EventArgs e) {
			ElementListViewItem item = GetSelectedElement();
            if (item != null) {
                MoveBottom(item);
            }
		}

		private void buttonDown_Click(object sender, System.EventArgs e) {
			ElementListViewItem item = GetSelectedElement();
            if (item != null) {
                MoveDown(item);
			}
		}

		/// <summary>
		/// Writes the edited order back through the controller before closing; the button also
		/// carries DialogResult.OK.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e) {
            _controller.Commit();
            this.Close();
		}

		/// <summary>
		/// Replaces the controller's order with the chosen strategy's order, then rebuilds the rows
		/// the same way Load does, which clears the selection.
		/// </summary>
		private void buttonOrder_Click(object sender, System.EventArgs e) {
            StrategyComboboxItem item = this.comboBoxAvailableStrategies.SelectedItem as StrategyComboboxItem;
            // Order list Element using the choosen strategy.
            _controller.OrderByStrategy(item.Strategy);

            // Update the list view:
            this.listViewElements.Items.Clear();

            foreach (IElement element in _controller.OrderList) {
                this.listViewElements.Items.Add(new ElementListViewItem(element));
            }

            UpdateButtons();
		}

        private void comboBoxAvailableStrategies_SelectedIndexChanged(object sender, System.EventArgs e) {
            UpdateSortStrategyDescription();
        }

        /// <summary>
        /// Shows the selected strategy's Description; a strategy must be selected, since the cast
        /// result is used directly.
        /// </summary>
        private void UpdateSortStrategyDescription() {
            this.labelSortDescription.Text = (comboBoxAvailableStrategies.SelectedItem as StrategyComboboxItem).Strategy.Description;
        }
    }
}
