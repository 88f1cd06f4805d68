using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SELDATRO.Editor;
using LorviTor;
using Definitions;

namespace RenlaNor
{
	/// <summary>
	/// Shows the elements of a layout file so that the user picks the ones to import, and whether
	/// they are added to the current layout or replace it.
	/// </summary>
	public class SelectiveImportDialog : Form
	{
		private System.ComponentModel.Container components = null;
		private Label labelElements;
		private CheckedListBox checkedListBoxElements;
		private RadioButton radioButtonAdd;
		private RadioButton radioButtonOverwrite;
		private Button buttonOk;
		private Button buttonCancel;
		/// <summary>
		/// The layout of the file, in a graphic of its own, so the current graphic is not touched.
		/// </summary>
		private LayoutGraphic _importGraphic;

		/// <summary>
		/// Reads the file at once. The registry keeps the current layout as the last loaded one,
		/// since the file's layout only serves as the source of the import.
		/// </summary>
		public SelectiveImportDialog(string fileName, LayoutGraphic graphic)
		{
			InitializeComponent();
			this.FormBorderStyle = UIFramework.GetFormBorderStyleFixedWindows();
			this.ControlBox = UIFramework.GetControlBoxSetting();

			ILayout currentLayout = LogicRegistry.LastLoadedLayout;
			try
			{
				_importGraphic = new LayoutGraphic((string)null, graphic.GraphicalElementContent);
				_importGraphic.LoadLayoutFromFile(fileName);
			}
			catch (Exception ex)
			{
				LoggingFramework.LogService.Log.LogException(ex);
				MessageBox.Show(UserMessages.ImportInconsistencies, this.Text);
				_importGraphic = null;
			}
			finally
			{
				LogicRegistry.LastLoadedLayout = currentLayout;
			}

			if (_importGraphic != null)
			{
				foreach (GraphicalElement element in _importGraphic.GraphicElements)
				{
					checkedListBoxElements.Items.Add(new ElementListItem(element), true);
				}
			}
			buttonOk.Enabled = _importGraphic != null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelElements = new Label();
			this.checkedListBoxElements = new CheckedListBox();
			this.radioButtonAdd = new RadioButton();
			this.radioButtonOverwrite = new RadioButton();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// labelElements
			// 
			this.labelElements.Location = new Point(12, 9);
			this.labelElements.Name = "labelElements";
			this.labelElements.Size = new Size(360, 20);
			this.labelElements.Text = "Elements to import:";
			// 
			// checkedListBoxElements
			// 
			this.checkedListBoxElements.CheckOnClick = true;
			this.checkedListBoxElements.Location = new Point(12, 32);
			this.checkedListBoxElements.Name = "checkedListBoxElements";
			this.checkedListBoxElements.Size = new Size(360, 214);
			this.checkedListBoxElements.TabIndex = 0;
			// 
			// radioButtonAdd
			// 
			this.radioButtonAdd.Checked = true;
			this.radioButtonAdd.Location = new Point(12, 254);
			this.radioButtonAdd.Name = "radioButtonAdd";
			this.radioButtonAdd.Size = new Size(360, 20);
			this.radioButtonAdd.TabIndex = 1;
			this.radioButtonAdd.Text = "Add the elements to the current layout";
			// 
			// radioButtonOverwrite
			// 
			this.radioButtonOverwrite.Location = new Point(12, 278);
			this.radioButtonOverwrite.Name = "radioButtonOverwrite";
			this.radioButtonOverwrite.Size = new Size(360, 20);
			this.radioButtonOverwrite.TabIndex = 2;
			this.radioButtonOverwrite.Text = "Replace the current layout";
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Location = new Point(216, 308);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.TabIndex = 3;
			this.buttonOk.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(297, 308);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// SelectiveImportDialog
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(384, 343);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.radioButtonOverwrite);
			this.Controls.Add(this.radioButtonAdd);
			this.Controls.Add(this.checkedListBoxElements);
			this.Controls.Add(this.labelElements);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectiveImportDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Import layout";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// True when the file replaces the current layout, false when the elements are added to it.
		/// </summary>
		public bool OverwritingImport
		{
			get { return radioButtonOverwrite.Checked; }
		}

		/// <summary>
		/// The graphical elements of the file that are checked.
		/// </summary>
		public ICollection SelectedElements
		{
			get
			{
				ArrayList selected = new ArrayList();
				foreach (ElementListItem item in checkedListBoxElements.CheckedItems)
				{
					selected.Add(item.Element);
				}
				return selected;
			}
		}

		/// <summary>
		/// ToString supplies the text the list displays: the name and the kind of the element.
		/// </summary>
		private class ElementListItem
		{
			private GraphicalElement _element;

			public ElementListItem(GraphicalElement element)
			{
				_element = element;
			}

			public GraphicalElement Element
			{
				get { return _element; }
			}

			public override string ToString()
			{
				return String.Format("{0} ({1})", _element.LogicElement.GetName(),
					TemplateDefinitions.GetLocalizedElementType(_element.LogicElement));
			}
		}
	}
}
