using System;
using System.Drawing;
using System.Windows.Forms;
using SELDATRO.Editor;
using LorviTor;
using Definitions;

namespace RenlaNor
{
	/// <summary>
	/// The dialog the element parameter editors share: the name and number rows at the top, OK and
	/// Cancel below the editor's own rows, a fixed dialog centred on its owner. The rows stand 28
	/// pixels apart, row 0 being the name; a row has its label at the left and its control at the
	/// right.
	/// </summary>
	public abstract class ParameterEditorForm : Form, IParameterEditor
	{
		private const int RowHeight = 28;
		private System.ComponentModel.Container components = null;
		protected Label labelName;
		protected TextBox textBoxName;
		protected Label labelNumber;
		protected Label labelCurrentNumber;
		protected Button buttonOk;
		protected Button buttonCancel;

		protected ParameterEditorForm()
		{
			InitializeComponent();
			// This must follow InitializeComponent, which sets FixedDialog.
			this.FormBorderStyle = UIFramework.GetFormBorderStyleFixedWindows();
			this.ControlBox = UIFramework.GetControlBoxSetting();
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
			this.labelName = CreateRowLabel("labelName", "Name:", 0);
			this.textBoxName = PlaceInRow(new TextBox(), "textBoxName", 0, 220, 20, 0);
			this.labelNumber = CreateRowLabel("labelNumber", "Number:", 1);
			this.labelCurrentNumber = new Label();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			// 
			// labelCurrentNumber
			// 
			this.labelCurrentNumber.BorderStyle = BorderStyle.Fixed3D;
			this.labelCurrentNumber.Location = new Point(150, 40);
			this.labelCurrentNumber.Name = "labelCurrentNumber";
			this.labelCurrentNumber.Size = new Size(80, 20);
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.TabIndex = 20;
			this.buttonOk.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 21;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// ParameterEditorForm
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}
		#endregion

		#region IParameterEditor Members

		public abstract DialogResult ShowFor(IElement theElement, LayoutGraphic layoutGraphic);

		public string Description
		{
			get { return Text; }
		}

		#endregion

		/// <summary>
		/// Adds the editor's own controls in the given order and then the name rows and the buttons,
		/// puts OK and Cancel at buttonsTop and sizes the dialog to end below them.
		/// </summary>
		protected void AddControls(int buttonsTop, params Control[] parameterControls)
		{
			this.SuspendLayout();
			this.buttonOk.Location = new Point(214, buttonsTop);
			this.buttonCancel.Location = new Point(295, buttonsTop);
			this.ClientSize = new Size(384, buttonsTop + 35);
			this.Controls.AddRange(parameterControls);
			this.Controls.Add(this.labelCurrentNumber);
			this.Controls.Add(this.labelNumber);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		protected static Label CreateRowLabel(string name, string text, int row)
		{
			Label label = new Label();
			label.Location = new Point(12, 15 + RowHeight * row);
			label.Name = name;
			label.Size = new Size(130, 20);
			label.Text = text;
			return label;
		}

		/// <summary>
		/// Puts the control at the right of the row, at its place in the tab order.
		/// </summary>
		protected static T PlaceInRow<T>(T control, string name, int row, int width, int height, int tabIndex) where T : Control
		{
			control.Location = new Point(150, 12 + RowHeight * row);
			control.Name = name;
			control.Size = new Size(width, height);
			control.TabIndex = tabIndex;
			return control;
		}

		/// <summary>
		/// A drop-down list over the width of the row.
		/// </summary>
		protected static ComboBox CreateRowComboBox(string name, int row, int tabIndex)
		{
			ComboBox comboBox = new ComboBox();
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			return PlaceInRow(comboBox, name, row, 220, 21, tabIndex);
		}

		/// <summary>
		/// Lists the supported data types the element can take and selects its present one. The
		/// present type is listed even when it cannot be set, so the list can show it.
		/// </summary>
		protected static void FillDataTypes(ComboBox comboBox, TypeCode present, Predicate<TypeCode> canSetDataType, bool isChangeAllowed)
		{
			comboBox.Items.Clear();
			foreach (TypeCode dataType in ParameterDefinitions.SupportedDataTypes)
			{
				if (canSetDataType(dataType) || dataType == present)
				{
					int index = comboBox.Items.Add(new DataTypeComboBoxItem(dataType));
					if (present == dataType)
						comboBox.SelectedIndex = index;
				}
			}
			comboBox.Enabled = isChangeAllowed;
		}

		protected static TypeCode GetSelectedDataType(ComboBox comboBox)
		{
			return (comboBox.SelectedItem as DataTypeComboBoxItem).DataType;
		}

		/// <summary>
		/// Lists the values of the enumeration T that isListed lets through (all without it) under
		/// the names getName gives, and selects the present one.
		/// </summary>
		protected static void FillValues<T>(ComboBox comboBox, T present, Converter<T, string> getName, Predicate<T> isListed = null)
		{
			comboBox.Items.Clear();
			foreach (T value in Enum.GetValues(typeof(T)))
			{
				if (isListed == null || isListed(value))
				{
					int index = comboBox.Items.Add(new ValueComboBoxItem<T>(value, getName));
					if (present.Equals(value))
						comboBox.SelectedIndex = index;
				}
			}
		}

		protected static T GetSelectedValue<T>(ComboBox comboBox)
		{
			return (comboBox.SelectedItem as ValueComboBoxItem<T>).Value;
		}

		/// <summary>
		/// Tells that another element has the name, proposes a unique variant of it and keeps the
		/// dialog open.
		/// </summary>
		protected void RejectName(IElement element)
		{
			MessageBox.Show(this, String.Format(UserMessages.MessageNameNotUnique, textBoxName.Text), this.Text);
			textBoxName.Text = NameManager.MakeNameUnique(element, textBoxName.Text);
			textBoxName.Focus();
			DialogResult = DialogResult.None;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
