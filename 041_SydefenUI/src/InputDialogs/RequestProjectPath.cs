/*
 * Dialog that asks for a project name and, once EnableSaveAsElements has been called, a project
 * folder. The OK button, Enter in the name box and the Cancel button all end in CloseDialog. It
 * sets DialogResult to OK and copies both text boxes into the stored values, or sets it to Cancel
 * when the name is empty or Cancel was pressed. Callers set ProjectName and ProjectPath before
 * showing the dialog and read them afterwards.
 */
using System;
using System.Windows.Forms;
using System.Resources;

using Sydefen.Definitions;
using Sydefen.Resources;
using Sydefen.Components.Resources;

using Sydefen.Utils.Paths;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
	/// Dialog to request a project name and a project directory.
	/// </summary>
	public class RequestProjectPath : DevExpress.XtraEditors.XtraForm
	{
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.TextEdit tbProjName;
        private DevExpress.XtraEditors.LabelControl lblProjectDir;
        private DevExpress.XtraEditors.TextEdit txtProjectDir;
        private DevExpress.XtraEditors.SimpleButton btnGetProjectDir;

        private string _ProjectPath = string.Empty;

        public string projName;
        private bool _Canceled;
        private System.ComponentModel.Container components;

        public RequestProjectPath()
        {
            InitializeComponent();
            // The folder controls start disabled, so by default only the name can be edited.
            lblProjectDir.Enabled = false;
            txtProjectDir.Enabled = false;
            this.btnGetProjectDir.Enabled = false;
        }
        /// <summary>
        /// Enables the elements for selecting the project directory.
        /// </summary>
        public void EnableSaveAsElements()
        {
            lblProjectDir.Enabled = true;
            txtProjectDir.Enabled = true;
            this.btnGetProjectDir.Enabled = true;
        }        

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null) 
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RequestProjectPath));
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.tbProjName = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.lblProjectDir = new DevExpress.XtraEditors.LabelControl();
            this.txtProjectDir = new DevExpress.XtraEditors.TextEdit();
            this.btnGetProjectDir = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.tbProjName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectDir.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton1
            // 
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // simpleButton2
            // 
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // tbProjName
            // 
            resources.ApplyResources(this.tbProjName, "tbProjName");
            this.tbProjName.Name = "tbProjName";
            this.tbProjName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbProjName_KeyDown);
            this.tbProjName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbProjName_KeyPress);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblProjectDir
            // 
            resources.ApplyResources(this.lblProjectDir, "lblProjectDir");
            this.lblProjectDir.Name = "lblProjectDir";
            // 
            // txtProjectDir
            // 
            resources.ApplyResources(this.txtProjectDir, "txtProjectDir");
            this.txtProjectDir.Name = "txtProjectDir";
            // 
            // btnGetProjectDir
            // 
            resources.ApplyResources(this.btnGetProjectDir, "btnGetProjectDir");
            this.btnGetProjectDir.Name = "btnGetProjectDir";
            this.btnGetProjectDir.Click += new System.EventHandler(this.btnGetProjectDir_Click);
            // 
            // RequestProjectPath
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.simpleButton2;
            this.ControlBox = false;
            this.Controls.Add(this.btnGetProjectDir);
            this.Controls.Add(this.txtProjectDir);
            this.Controls.Add(this.lblProjectDir);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbProjName);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.simpleButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "RequestProjectPath";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.tbProjName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectDir.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Setting the property also fills the text box; the value is read back from the box only
        /// when the dialog closes with OK.
        /// </summary>
        public string ProjectName
        {
            get
            {
                return projName;
            }
            set
            {
                projName = value;
                this.tbProjName.Text = projName;
            }
        }
        /// <summary>
        /// The project path.
        /// </summary>
        public string ProjectPath
        {
            get
            {
                return _ProjectPath;
            }
            set
            {
                _ProjectPath = value;
                this.txtProjectDir.Text = _ProjectPath;
            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            CloseDialog();
        }

        private void CloseDialog()
        {
            // An empty name is handled like Cancel, so the dialog never returns OK with a blank
            // name.
            if ((null == tbProjName.Text) || ("" == tbProjName.Text))
            {
                _Canceled = true;
            }

            // _Canceled is never cleared, so once Cancel has been pressed this instance always
            // closes with Cancel.
            if (!_Canceled)
            {
                projName = tbProjName.Text;
                _ProjectPath = txtProjectDir.Text;

				DialogResult = DialogResult.OK;
			}
			else
			{
				DialogResult = DialogResult.Cancel;
			}
            Close();
        }

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            _Canceled = true;
            CloseDialog();
        }

        private void tbProjName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Characters the helper reports as special for directory names are swallowed by
            // marking the key press handled, so they never reach the text box.
            bool b = PathFunctions.IsSpecialCharacterForDirectoryName(e.KeyChar);
            if (b)
            {
                e.Handled = true;
            }
        }

        private void tbProjName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Keys.Enter and Keys.Return share one value. Because KeyData is compared exactly,
            // Enter pressed with a modifier key does not close the dialog.
            if ((e.KeyData == System.Windows.Forms.Keys.Enter) ||
                (e.KeyData == System.Windows.Forms.Keys.Return))
            {
                CloseDialog();
            }
        }

        private void btnGetProjectDir_Click(object sender, EventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                // The browser opens at the current path, and a chosen folder goes back through
                // ProjectPath so the text box shows it too.
                folderBrowserDialog.SelectedPath = this.ProjectPath;
                if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.ProjectPath = folderBrowserDialog.SelectedPath;
                }
                folderBrowserDialog.Dispose();
            }
        }
    }
}
