/*
 * Edits one comparator element's parameters in a modal Windows Forms dialog, with a controller
 * between the controls and the element. ShowFor builds the controller first and then opens the
 * dialog, so the Load handler and every event handler can rely on it. Load copies name, number,
 * negated output, comparator type and data type from the controller into the controls, and each
 * later change is written straight back to the controller. OK writes the name and calls Commit
 * only when the name is unique, while Cancel closes without Commit.
 */
namespace RenlaNor
{
	public class ComparatorParameterEditor
		: System.Windows.Forms.Form
		, SELDATRO.Editor.IParameterEditor
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ComboBox _comboBoxTypes;
		private System.Windows.Forms.CheckBox checkBoxOut;

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelCurrentNumber;
		private System.Windows.Forms.ComboBox comboBoxDataType;
		private System.Windows.Forms.Label labelDataType;
		private System.Windows.Forms.Label labelFunctionType;
		private System.Windows.Forms.Label labelNumber;
		/// <summary>
		/// Null until ShowFor runs. Load and all change handlers use it without a check, so the
		/// form must be opened through ShowFor and not through ShowDialog alone.
		/// </summary>
		private NorneRel.ComparatorParameterController _controller;


		/// <summary>
		/// Der Standardkonstruktor
		/// </summary>
		public ComparatorParameterEditor()
		{
			// Must run first, because the two assignments below override the border style and
			// control box state that the designer code sets.
			InitializeComponent();
			
			//
			// Die Fensterzierleisten (Window Border) sind fest.
			// Die Fensterzierleisten werden durch den Eigenschaften FormBorderStyle angegeben und dessen Wert ist ein Mitglied der FormBorderStyle-Auszählung.
			// Bei der Wahl von FormBorderStyleFixedToolWindow erhält man scheinbar eine Titelzeile.
			//
			FormBorderStyle = UIFramework.GetFormBorderStyleFixedWindows();

			//
			// Leiste mit den Systemschaltflächen in der Titelleiste deaktivieren. Das erzwingt die Benutzung der Schaltflächen im Dialog
			//
			ControlBox = UIFramework.GetControlBoxSetting();
		}
		
		/// <summary>
		/// Nutzung der verwendeten Ressourcen bereinigen, 
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen, sonst false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung - der Inhalt der 
		/// Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ComparatorParameterEditor));
			this._comboBoxTypes = new System.Windows.Forms.ComboBox();
			this.checkBoxOut = new System.Windows.Forms.CheckBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.labelCurrentNumber = new System.Windows.Forms.Label();
			this.labelNumber = new System.Windows.Forms.Label();
			this.comboBoxDataType = new System.Windows.Forms.ComboBox();
			this.labelDataType = new System.Windows.Forms.Label();
			this.labelFunctionType = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _comboBoxTypes
			// 
			this._comboBoxTypes.AccessibleDescription = resources.GetString("_comboBoxTypes.AccessibleDescription");
			this._comboBoxTypes.AccessibleName = resources.GetString("_comboBoxTypes.AccessibleName");
			this._comboBoxTypes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_comboBoxTypes.Anchor")));
			this._comboBoxTypes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_comboBoxTypes.BackgroundImage")));
			this._comboBoxTypes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_comboBoxTypes.Dock")));
			this._comboBoxTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboBoxTypes.Enabled = ((bool)(resources.GetObject("_comboBoxTypes.Enabled")));
			this._comboBoxTypes.Font = ((System.Drawing.Font)(resources.GetObject("_comboBoxTypes.Font")));
			this._comboBoxTypes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_comboBoxTypes.ImeMode")));
			this._comboBoxTypes.IntegralHeight = ((bool)(resources.GetObject("_comboBoxTypes.IntegralHeight")));
			this._comboBoxTypes.ItemHeight = ((int)(resources.GetObject("_comboBoxTypes.ItemHeight")));
			this._comboBoxTypes.Location = ((System.Drawing.Point)(resources.GetObject("_comboBoxTypes.Location")));
			this._comboBoxTypes.MaxDropDownItems = ((int)(resources.GetObject("_comboBoxTypes.MaxDropDownItems")));
			this._comboBoxTypes.MaxLength = ((int)(resources.GetObject("_comboBoxTypes.MaxLength")));
			this._comboBoxTypes.Name = "_comboBoxTypes";
			this._comboBoxTypes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_comboBoxTypes.RightToLeft")));
			this._comboBoxTypes.Size = ((System.Drawing.Size)(resources.GetObject("_comboBoxTypes.Size")));
			this._comboBoxTypes.TabIndex = ((int)(resources.GetObject("_comboBoxTypes.TabIndex")));
			this._comboBoxTypes.Text = resources.GetString("_comboBoxTypes.Text");
			this._comboBoxTypes.Visible = ((bool)(resources.GetObject("_comboBoxTypes.Visible")));
			this._comboBoxTypes.SelectedIndexChanged += new System.EventHandler(this._comboBoxTypes_SelectedIndexChanged);
			// 
			// checkBoxOut
			// 
			this.checkBoxOut.AccessibleDescription = resources.GetString("checkBoxOut.AccessibleDescription");
			this.checkBoxOut.AccessibleName = resources.GetString("checkBoxOut.AccessibleName");
			this.checkBoxOut.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxOut.Anchor")));
			this.checkBoxOut.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxOut.Appearance")));
			this.checkBoxOut.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxOut.BackgroundImage")));
			this.checkBoxOut.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxOut.CheckAlign")));
			this.checkBoxOut.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxOut.Dock")));
			this.checkBoxOut.Enabled = ((bool)(resources.GetObject("checkBoxOut.Enabled")));
			this.checkBoxOut.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxOut.FlatStyle")));
			this.checkBoxOut.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxOut.Font")));
			this.checkBoxOut.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxOut.Image")));
			this.checkBoxOut.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxOut.ImageAlign")));
			this.checkBoxOut.ImageIndex = ((int)(resources.GetObject("checkBoxOut.ImageIndex")));
			this.checkBoxOut.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxOut.ImeMode")));
			this.checkBoxOut.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxOut.Location")));
			this.checkBoxOut.Name = "checkBoxOut";
			this.checkBoxOut.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxOut.RightToLeft")));
			this.checkBoxOut.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxOut.Size")));
			this.checkBoxOut.TabIndex = ((int)(resources.GetObject("checkBoxOut.TabIndex")));
			this.checkBoxOut.Text = resources.GetString("checkBoxOut.Text");
			this.checkBoxOut.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxOut.TextAlign")));
			this.checkBoxOut.Visible = ((bool)(resources.GetObject("checkBoxOut.Visible")));
			this.checkBoxOut.CheckedChanged += new System.EventHandler(this.checkBoxOut_CheckedChanged);
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = resources.GetString("buttonCancel.AccessibleDescription");
			this.buttonCancel.AccessibleName = resources.GetString("buttonCancel.AccessibleName");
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
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.AccessibleDescription = resources.GetString("buttonOk.AccessibleDescription");
			this.buttonOk.AccessibleName = resources.GetString("buttonOk.AccessibleName");
			this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonOk.Anchor")));
			this.buttonOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOk.BackgroundImage")));
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonOk.Dock")));
			this.buttonOk.Enabled = ((bool)(resources.GetObject("buttonOk.Enabled")));
			this.buttonOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonOk.FlatStyle")));
			this.buttonOk.Font = ((System.Drawing.Font)(resources.GetObject("buttonOk.Font")));
			this.buttonOk.Image = ((System.Drawing.Image)(resources.GetObject("buttonOk.Image")));
			this.buttonOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOk.ImageAlign")));
			this.buttonOk.ImageIndex = ((int)(resources.GetObject("buttonOk.ImageIndex")));
			this.buttonOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonOk.ImeMode")));
			this.buttonOk.Location = ((System.Drawing.Point)(resources.GetObject("buttonOk.Location")));
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonOk.RightToLeft")));
			this.buttonOk.Size = ((System.Drawing.Size)(resources.GetObject("buttonOk.Size")));
			this.buttonOk.TabIndex = ((int)(resources.GetObject("buttonOk.TabIndex")));
			this.buttonOk.Text = resources.GetString("buttonOk.Text");
			this.buttonOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOk.TextAlign")));
			this.buttonOk.Visible = ((bool)(resources.GetObject("buttonOk.Visible")));
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// textBoxName
			// 
			this.textBoxName.AccessibleDescription = resources.GetString("textBoxName.AccessibleDescription");
			this.textBoxName.AccessibleName = resources.GetString("textBoxName.AccessibleName");
			this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxName.Anchor")));
			this.textBoxName.AutoSize = ((bool)(resources.GetObject("textBoxName.AutoSize")));
			this.textBoxName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxName.BackgroundImage")));
			this.textBoxName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxName.Dock")));
			this.textBoxName.Enabled = ((bool)(resources.GetObject("textBoxName.Enabled")));
			this.textBoxName.Font = ((System.Drawing.Font)(resources.GetObject("textBoxName.Font")));
			this.textBoxName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxName.ImeMode")));
			this.textBoxName.Location = ((System.Drawing.Point)(resources.GetObject("textBoxName.Location")));
			this.textBoxName.MaxLength = ((int)(resources.GetObject("textBoxName.MaxLength")));
			this.textBoxName.Multiline = ((bool)(resources.GetObject("textBoxName.Multiline")));
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.PasswordChar = ((char)(resources.GetObject("textBoxName.PasswordChar")));
			this.textBoxName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxName.RightToLeft")));
			this.textBoxName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxName.ScrollBars")));
			this.textBoxName.Size = ((System.Drawing.Size)(resources.GetObject("textBoxName.Size")));
			this.textBoxName.TabIndex = ((int)(resources.GetObject("textBoxName.TabIndex")));
			this.textBoxName.Text = resources.GetString("textBoxName.Text");
			this.textBoxName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxName.TextAlign")));
			this.textBoxName.Visible = ((bool)(resources.GetObject("textBoxName.Visible")));
			this.textBoxName.WordWrap = ((bool)(resources.GetObject("textBoxName.WordWrap")));
			// 
			// labelName
			// 
			this.labelName.AccessibleDescription = resources.GetString("labelName.AccessibleDescription");
			this.labelName.AccessibleName = resources.GetString("labelName.AccessibleName");
			this.labelName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelName.Anchor")));
			this.labelName.AutoSize = ((bool)(resources.GetObject("labelName.AutoSize")));
			this.labelName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelName.Dock")));
			this.labelName.Enabled = ((bool)(resources.GetObject("labelName.Enabled")));
			this.labelName.Font = ((System.Drawing.Font)(resources.GetObject("labelName.Font")));
			this.labelName.Image = ((System.Drawing.Image)(resources.GetObject("labelName.Image")));
			this.labelName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelName.ImageAlign")));
			this.labelName.ImageIndex = ((int)(resources.GetObject("labelName.ImageIndex")));
			this.labelName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelName.ImeMode")));
			this.labelName.Location = ((System.Drawing.Point)(resources.GetObject("labelName.Location")));
			this.labelName.Name = "labelName";
			this.labelName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelName.RightToLeft")));
			this.labelName.Size = ((System.Drawing.Size)(resources.GetObject("labelName.Size")));
			this.labelName.TabIndex = ((int)(resources.GetObject("labelName.TabIndex")));
			this.labelName.Text = resources.GetString("labelName.Text");
			this.labelName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelName.TextAlign")));
			this.labelName.Visible = ((bool)(resources.GetObject("labelName.Visible")));
			// 
			// labelCurrentNumber
			// 
			this.labelCurrentNumber.AccessibleDescription = resources.GetString("labelCurrentNumber.AccessibleDescription");
			this.labelCurrentNumber.AccessibleName = resources.GetString("labelCurrentNumber.AccessibleName");
			this.labelCurrentNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelCurrentNumber.Anchor")));
			this.labelCurrentNumber.AutoSize = ((bool)(resources.GetObject("labelCurrentNumber.AutoSize")));
			this.labelCurrentNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelCurrentNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelCurrentNumber.Dock")));
			this.labelCurrentNumber.Enabled = ((bool)(resources.GetObject("labelCurrentNumber.Enabled")));
			this.labelCurrentNumber.Font = ((System.Drawing.Font)(resources.GetObject("labelCurrentNumber.Font")));
			this.labelCurrentNumber.Image = ((System.Drawing.Image)(resources.GetObject("labelCurrentNumber.Image")));
			this.labelCurrentNumber.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelCurrentNumber.ImageAlign")));
			this.labelCurrentNumber.ImageIndex = ((int)(resources.GetObject("labelCurrentNumber.ImageIndex")));
			this.labelCurrentNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelCurrentNumber.ImeMode")));
			this.labelCurrentNumber.Location = ((System.Drawing.Point)(resources.GetObject("labelCurrentNumber.Location")));
			this.labelCurrentNumber.Name = "labelCurrentNumber";
			this.labelCurrentNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelCurrentNumber.RightToLeft")));
			this.labelCurrentNumber.Size = ((System.Drawing.Size)(resources.GetObject("labelCurrentNumber.Size")));
			this.labelCurrentNumber.TabIndex = ((int)(resources.GetObject("labelCurrentNumber.TabIndex")));
			this.labelCurrentNumber.Text = resources.GetString("labelCurrentNumber.Text");
			this.labelCurrentNumber.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelCurrentNumber.TextAlign")));
			this.labelCurrentNumber.Visible = ((bool)(resources.GetObject("labelCurrentNumber.Visible")));
			// 
			// labelNumber
			// 
			this.labelNumber.AccessibleDescription = resources.GetString("labelNumber.AccessibleDescription");
			this.labelNumber.AccessibleName = resources.GetString("labelNumber.AccessibleName");
			this.labelNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelNumber.Anchor")));
			this.labelNumber.AutoSize = ((bool)(resources.GetObject("labelNumber.AutoSize")));
			this.labelNumber.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelNumber.Dock")));
			this.labelNumber.Enabled = ((bool)(resources.GetObject("labelNumber.Enabled")));
			this.labelNumber.Font = ((System.Drawing.Font)(resources.GetObject("labelNumber.Font")));
			this.labelNumber.Image = ((System.Drawing.Image)(resources.GetObject("labelNumber.Image")));
			this.labelNumber.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelNumber.ImageAlign")));
			this.labelNumber.ImageIndex = ((int)(resources.GetObject("labelNumber.ImageIndex")));
			this.labelNumber.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelNumber.ImeMode")));
			this.labelNumber.Location = ((System.Drawing.Point)(resources.GetObject("labelNumber.Location")));
			this.labelNumber.Name = "labelNumber";
			this.labelNumber.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelNumber.RightToLeft")));
			this.labelNumber.Size = ((System.Drawing.Size)(resources.GetObject("labelNumber.Size")));
			this.labelNumber.TabIndex = ((int)(resources.GetObject("labelNumber.TabIndex")));
			this.labelNumber.Text = resources.GetString("labelNumber.Text");
			this.labelNumber.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelNumber.TextAlign")));
			this.labelNumber.Visible = ((bool)(resources.GetObject("labelNumber.Visible")));
			// 
			// comboBoxDataType
			// 
			this.comboBoxDataType.AccessibleDescription = resources.GetString("comboBoxDataType.AccessibleDescription");
			this.comboBoxDataType.AccessibleName = resources.GetString("comboBoxDataType.AccessibleName");
			this.comboBoxDataType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxDataType.Anchor")));
			this.comboBoxDataType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxDataType.BackgroundImage")));
			this.comboBoxDataType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxDataType.Dock")));
			this.comboBoxDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDataType.Enabled = ((bool)(resources.GetObject("comboBoxDataType.Enabled")));
			this.comboBoxDataType.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxDataType.Font")));
			this.comboBoxDataType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxDataType.ImeMode")));
			this.comboBoxDataType.IntegralHeight = ((bool)(resources.GetObject("comboBoxDataType.IntegralHeight")));
			this.comboBoxDataType.ItemHeight = ((int)(resources.GetObject("comboBoxDataType.ItemHeight")));
			this.comboBoxDataType.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxDataType.Location")));
			this.comboBoxDataType.MaxDropDownItems = ((int)(resources.GetObject("comboBoxDataType.MaxDropDownItems")));
			this.comboBoxDataType.MaxLength = ((int)(resources.GetObject("comboBoxDataType.MaxLength")));
			this.comboBoxDataType.Name = "comboBoxDataType";
			this.comboBoxDataType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxDataType.RightToLeft")));
			this.comboBoxDataType.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxDataType.Size")));
			this.comboBoxDataType.TabIndex = ((int)(resources.GetObject("comboBoxDataType.TabIndex")));
			this.comboBoxDataType.Text = resources.GetString("comboBoxDataType.Text");
			this.comboBoxDataType.Visible = ((bool)(resources.GetObject("comboBoxDataType.Visible")));
			this.comboBoxDataType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataType_SelectedIndexChanged);
			// 
			// labelDataType
			// 
			this.labelDataType.AccessibleDescription = resources.GetString("labelDataType.AccessibleDescription");
			this.labelDataType.AccessibleName = resources.GetString("labelDataType.AccessibleName");
			this.labelDataType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDataType.Anchor")));
			this.labelDataType.AutoSize = ((bool)(resources.GetObject("labelDataType.AutoSize")));
			this.labelDataType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDataType.Dock")));
			this.labelDataType.Enabled = ((bool)(resources.GetObject("labelDataType.Enabled")));
			this.labelDataType.Font = ((System.Drawing.Font)(resources.GetObject("labelDataType.Font")));
			this.labelDataType.Image = ((System.Drawing.Image)(resources.GetObject("labelDataType.Image")));
			this.labelDataType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDataType.ImageAlign")));
			this.labelDataType.ImageIndex = ((int)(resources.GetObject("labelDataType.ImageIndex")));
			this.labelDataType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDataType.ImeMode")));
			this.labelDataType.Location = ((System.Drawing.Point)(resources.GetObject("labelDataType.Location")));
			this.labelDataType.Name = "labelDataType";
			this.labelDataType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDataType.RightToLeft")));
			this.labelDataType.Size = ((System.Drawing.Size)(resources.GetObject("labelDataType.Size")));
			this.labelDataType.TabIndex = ((int)(resources.GetObject("labelDataType.TabIndex")));
			this.labelDataType.Text = resources.GetString("labelDataType.Text");
			this.labelDataType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDataType.TextAlign")));
			this.labelDataType.Visible = ((bool)(resources.GetObject("labelDataType.Visible")));
			// 
			// labelFunctionType
			// 
			this.labelFunctionType.AccessibleDescription = resources.GetString("labelFunctionType.AccessibleDescription");
			this.labelFunctionType.AccessibleName = resources.GetString("labelFunctionType.AccessibleName");
			this.labelFunctionType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFunctionType.Anchor")));
			this.labelFunctionType.AutoSize = ((bool)(resources.GetObject("labelFunctionType.AutoSize")));
			this.labelFunctionType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFunctionType.Dock")));
			this.labelFunctionType.Enabled = ((bool)(resources.GetObject("labelFunctionType.Enabled")));
			this.labelFunctionType.Font = ((System.Drawing.Font)(resources.GetObject("labelFunctionType.Font")));
			this.labelFunctionType.Image = ((System.Drawing.Image)(resources.GetObject("labelFunctionType.Image")));
			this.labelFunctionType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFunctionType.ImageAlign")));
			this.labelFunctionType.ImageIndex = ((int)(resources.GetObject("labelFunctionType.ImageIndex")));
			this.labelFunctionType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFunctionType.ImeMode")));
			this.labelFunctionType.Location = ((System.Drawing.Point)(resources.GetObject("labelFunctionType.Location")));
			this.labelFunctionType.Name = "labelFunctionType";
			this.labelFunctionType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFunctionType.RightToLeft")));
			this.labelFunctionType.Size = ((System.Drawing.Size)(resources.GetObject("labelFunctionType.Size")));
			this.labelFunctionType.TabIndex = ((int)(resources.GetObject("labelFunctionType.TabIndex")));
			this.labelFunctionType.Text = resources.GetString("labelFunctionType.Text");
			this.labelFunctionType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFunctionType.TextAlign")));
			this.labelFunctionType.Visible = ((bool)(resources.GetObject("labelFunctionType.Visible")));
			// 
			// ComparatorParameterEditor
			// 
			this.AcceptButton = this.buttonOk;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.buttonCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.labelFunctionType);
			this.Controls.Add(this.comboBoxDataType);
			this.Controls.Add(this.labelDataType);
			this.Controls.Add(this.labelCurrentNumber);
			this.Controls.Add(this.labelNumber);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this._comboBoxTypes);
			this.Controls.Add(this.checkBoxOut);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "ComparatorParameterEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.ComparatorParameterEditor_Load);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Den Parameter anzeigen
		/// </summary>
		public System.Windows.Forms.DialogResult ShowFor (LorviTor.IElement theElement, SELDATRO.Editor.LayoutGraphic layoutGraphic)
		{
			// Einen Parameter-Controller erzeugen.
			_controller = new NorneRel.ComparatorParameterController(theElement);

			// Und den Dialog anzeigen
			return ShowDialog();
		}


		/// <summary>
		/// Geben Sie eine kurze Beschreibung des Editors
		/// an.
		/// </summary>
		public string Description
		{
			get
			{
				// Returns the window caption, which InitializeComponent loads from the resources.
				return Text;
			}
		}


		private void ComparatorParameterEditor_Load(object sender, System.EventArgs e)
		{
			//
			// Die max. zulässige Anzahl Eingaben im Editor auf die max. länge des Namens einschränken
			textBoxName.MaxLength = _controller.MaxNameLength;
			textBoxName.Text = _controller.Name;
			labelCurrentNumber.Text = _controller.Number.ToString();

			//
			// Ausgang negiert
			checkBoxOut.Checked = _controller.OutputNegated;

			//
			// Die ComparatorTypen in die Combobox eintragen
			_comboBoxTypes.Items.Clear();
			int indexCombobox;
			// Lists every value of the enum and selects the one equal to the controller's current
			// type. That selection fires the change handler, which writes the same type back to
			// the controller.
			foreach(Definitions.ParameterDefinitions.Comparator.ComparatorTypes comparatorType in System.Enum.GetValues(typeof(Definitions.ParameterDefinitions.Comparator.ComparatorTypes)))
			{
				indexCombobox = _comboBoxTypes.Items.Add(new TypeComboBoxItem(comparatorType));
				if(_controller.ComparatorType == comparatorType)
				{
					_comboBoxTypes.SelectedIndex = indexCombobox;
				}
			}

			//
			// Den DataTypen in die Combobox eintragen
			comboBoxDataType.Items.Clear();
			int indexComboboxDataType;
			// Only data types the controller accepts are listed. If the controller's current type
			// is not among them, no entry is selected.
			foreach(System.TypeCode typeCode in Definitions.ParameterDefinitions.SupportedDataTypes)
			{
				//
				// Wird der Typ-Code unterstützt?
				if(_controller.CanSetDataType(typeCode))
				{
					indexComboboxDataType = comboBoxDataType.Items.Add(new DataTypeComboBoxItem(typeCode));
					if(_controller.DataType == typeCode)
					{
						comboBoxDataType.SelectedIndex = indexComboboxDataType;
					}
				}
			}

			//
			// Datentypen-Änderung gestattet?
			comboBoxDataType.Enabled = _controller.IsDataTypeChangeAllowed;
		}


		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// Checks the name exactly as typed against this logic element.
			if(SELDATRO.Editor.NameManager.IsNameUnique(_controller.LogicElement, textBoxName.Text))
			{
				//
				// Daten schreiben.
				_controller.Name = textBoxName.Text;
				// Name is set before Commit so that the commit includes it along with the values
				// the change handlers already stored.
				_controller.Commit();

				//
				// Rückgabewert
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(this, System.String.Format(UserMessages.MessageNameNotUnique, textBoxName.Text), Text);
				//
				// Der Name ist bereits im Benutzung --> Einen neuen, eindeutigen Namen erzeugen. Bestehender Name wird nach Möglichkeit beibehalten.
				textBoxName.Text = SELDATRO.Editor.NameManager.MakeNameUnique(_controller.LogicElement, textBoxName.Text);
				// buttonOk carries DialogResult.OK, so the form result is already OK when this
				// handler runs. Resetting it to None below keeps the dialog open so the user can
				// accept or edit the proposed name.
				textBoxName.Focus();

				//
				// Rückgabewert
				DialogResult = System.Windows.Forms.DialogResult.None;
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Commit is not called, although values the change handlers already wrote remain in
			// the controller.
			Close();
		}


		/// <summary>
		/// Wraps an enum value so the combo box shows the readable name from ToString, while the
		/// handler can still read the enum back.
		/// </summary>
		private class TypeComboBoxItem
		{
			private Definitions.ParameterDefinitions.Comparator.ComparatorTypes _type;

			internal TypeComboBoxItem(Definitions.ParameterDefinitions.Comparator.ComparatorTypes type)
			{
				_type = type;
			}

			public override string ToString()
			{
				return Definitions.ParameterDefinitions.Comparator.GetComparatorTypeName(_type);
			}

			public Definitions.ParameterDefinitions.Comparator.ComparatorTypes ComparatorType
			{
				get
				{
					return _type;
				}
			}
		}

		private void checkBoxOut_CheckedChanged(object sender, System.EventArgs e)
		{
			_controller.OutputNegated = checkBoxOut.Checked;
		}

		private void _comboBoxTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The cast holds because Load fills this box only with TypeComboBoxItem objects.
			TypeComboBoxItem item = (TypeComboBoxItem)_comboBoxTypes.SelectedItem;
			_controller.ComparatorType = item.ComparatorType;
		}

		private void comboBoxDataType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DataTypeComboBoxItem item = (DataTypeComboBoxItem)comboBoxDataType.SelectedItem;
			_controller.DataType = item.DataType;
		}
	}
}
