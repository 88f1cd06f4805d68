/*
 * Popup panel that edits an SNMP version and, for version 3, the user, passwords, engine ID, and
 * authentication and privacy protocols. The three version check edits share RadioGroupIndex 1, so
 * one is checked at a time, and each change enables the authentication group only while version 3
 * is checked. The owner loads a SnmpVersionAndSecurityInfo through the EditValue setter, which
 * fills the controls. It reads the object back through the getter, which writes the control state
 * into that same object. OK and Cancel close or cancel the popup of OwnerEdit, which the owner
 * must assign before either button is clicked.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Snmp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.SnmpCommon
{
   public class SnmpAgentVersionSetup_Usercontrol : UserControl
   {

      /// <summary>
      /// Popup editor hosting this panel; the OK and Cancel handlers dereference it without a null
      /// check.
      /// </summary>
      public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
      /// <summary>
      /// Strings collected by the OK handler; nothing in this class clears the list, so every click
      /// appends to it.
      /// </summary>
      List<string> _values;
      string _version;
      private System.ComponentModel.IContainer components;
      private DevExpress.XtraEditors.GroupControl groupBox1;
      private DevExpress.XtraEditors.CheckEdit radioButton_Version3;
      private DevExpress.XtraEditors.CheckEdit radioButton_Version2;
      private DevExpress.XtraEditors.CheckEdit radioButton_Version1;
      private DevExpress.XtraEditors.LabelControl label1;
      private DevExpress.XtraEditors.LabelControl label2;
      private DevExpress.XtraEditors.LabelControl label3;
      private DevExpress.XtraEditors.GroupControl groupBox_Authentication;
      private DevExpress.XtraEditors.TextEdit textBox_PrivPassword;
      private DevExpress.XtraEditors.TextEdit textBox_AuthPassword;
      private DevExpress.XtraEditors.TextEdit textBox_Username;
      private DevExpress.XtraEditors.LabelControl label5;
      private DevExpress.XtraEditors.LabelControl label4;
      private DevExpress.XtraEditors.SimpleButton button_OK;
      private DevExpress.XtraEditors.LabelControl label7;
      private DevExpress.XtraEditors.TextEdit textBox_EngineID;
      private DevExpress.XtraEditors.SimpleButton button_Cancel;
      private DevExpress.XtraEditors.ComboBoxEdit comboBox_PrivProtocol;
      private DevExpress.XtraEditors.ComboBoxEdit comboBox_AuthProtocol;
      private DevExpress.XtraEditors.LabelControl labelControl1;
      private DevExpress.XtraEditors.LabelControl labelControl6;
      private DevExpress.XtraEditors.LabelControl labelControl5;
      private DevExpress.XtraEditors.LabelControl labelControl4;
      private DevExpress.XtraEditors.LabelControl labelControl3;
      private DevExpress.XtraEditors.LabelControl labelControl2;
      /// <summary>
      /// Object shared with the owner: the setter stores the reference, and the getter updates and
      /// returns that same instance. The getter therefore needs a prior non-null assignment.
      /// </summary>
      private SnmpVersionAndSecurityInfo _VersionInfo;

      public SnmpAgentVersionSetup_Usercontrol()
      {
         InitializeComponent();

         _values = new List<string>();
         _version = "";

         // Starts disabled because no version is checked yet; radiobuttons_checkedChanged keeps it
         // in step afterwards.
         groupBox_Authentication.Enabled = false;
         radioButton_Version1.CheckedChanged += new EventHandler(this.radiobuttons_checkedChanged);
         radioButton_Version2.CheckedChanged += new EventHandler(this.radiobuttons_checkedChanged);
         radioButton_Version3.CheckedChanged += new EventHandler(this.radiobuttons_checkedChanged);

         // The items are the enum member names, so the getter's Enum.Parse and the setter's
         // IndexOf of ToString() work on the same spelling.
         var _AuthProt = Enum.GetNames(typeof(AuthenticationProtocol));
         foreach (string protocoll in _AuthProt)
         {
            comboBox_AuthProtocol.Properties.Items.Add(protocoll);
         }

         var _PrivProt = Enum.GetNames(typeof(PrivacyProtocol));
         foreach (string protocoll in _PrivProt)
         {
            comboBox_PrivProtocol.Properties.Items.Add(protocoll);
         }

      }

      public SnmpVersionAndSecurityInfo EditValue
      {
         get
         {
            // Only the version 3 branch copies credentials and protocols; for version 1 or 2 the
            // object keeps whatever those fields already held.
            if (radioButton_Version1.Checked)
            {
               _VersionInfo.Version = SnmpVersion.Ver1;
            }
            if (radioButton_Version2.Checked)
            {
               _VersionInfo.Version = SnmpVersion.Ver2;
            }
            if (radioButton_Version3.Checked)
            {
               _VersionInfo.Version = SnmpVersion.Ver3;

               // Enum.Parse throws if the combo text is empty or is not a member name, for example
               // when nothing was selected.
               _VersionInfo.AuthProt = (AuthenticationProtocol)Enum.Parse(typeof(AuthenticationProtocol), comboBox_AuthProtocol.Text);
               _VersionInfo.PrivProt = (PrivacyProtocol)Enum.Parse(typeof(PrivacyProtocol), comboBox_PrivProtocol.Text);

               _VersionInfo.User = textBox_Username.Text;
               _VersionInfo.AuthPass = textBox_AuthPassword.Text;
               _VersionInfo.PrivPass = textBox_PrivPassword.Text;
               _VersionInfo.EngineId = textBox_EngineID.Text;
            }
            return _VersionInfo;
         }
         set
         {

            // A null value is ignored, and the controls keep their contents.
            if (value != null)
            {
               _VersionInfo = value;
               // Checking a version button fires radiobuttons_checkedChanged, which enables or
               // disables the authentication group. A version outside these three cases leaves the
               // buttons as they were.
               switch (_VersionInfo.Version)
               {
                  case SnmpVersion.Ver1:
                     radioButton_Version1.Checked = true;
                     break;
                  case SnmpVersion.Ver2:
                     radioButton_Version2.Checked = true;
                     break;
                  case SnmpVersion.Ver3:
                     radioButton_Version3.Checked = true;
                     break;
               }

               if (_VersionInfo.AuthProt.Equals(""))
               {
                  //Do nothing
               }
               else
               {
                  // IndexOf yields -1 when the name is not among the items.
                  comboBox_AuthProtocol.SelectedIndex = comboBox_AuthProtocol.Properties.Items.IndexOf(_VersionInfo.AuthProt.ToString());
               }

               if (_VersionInfo.PrivProt.Equals(""))
               {
                  //Do nothing
               }
               else
               {
                  comboBox_PrivProtocol.SelectedIndex = comboBox_PrivProtocol.Properties.Items.IndexOf(_VersionInfo.PrivProt.ToString());
               }

               textBox_Username.Text = _VersionInfo.User;
               textBox_AuthPassword.Text = _VersionInfo.AuthPass;
               textBox_PrivPassword.Text = _VersionInfo.PrivPass;
               textBox_EngineID.Text = _VersionInfo.EngineId;
            }
         }
      }

      private void radiobuttons_checkedChanged(object sender, EventArgs e)
      {
         groupBox_Authentication.Enabled = radioButton_Version3.Checked;
      }

      private void button_OK_Click(object sender, EventArgs e)
      {
         // Appends a version tag, then the user, the authentication password and the privacy
         // password. Each protocol follows only if its combo has text, so one click adds four to
         // six entries.
         if (radioButton_Version1.Checked)
         {
            _values.Add("V1");
         }
         else if (radioButton_Version2.Checked)
         {
            _values.Add("V2");
         }
         else
         {
            _values.Add("V3");
         }

         _values.Add(textBox_Username.Text);
         _values.Add(textBox_AuthPassword.Text);
         _values.Add(textBox_PrivPassword.Text);

         if (!string.IsNullOrEmpty(comboBox_AuthProtocol.Text))
         {
            _values.Add(comboBox_AuthProtocol.SelectedItem.ToString());
         }
         if (!string.IsNullOrEmpty(comboBox_PrivProtocol.Text))
         {
            _values.Add(comboBox_PrivProtocol.SelectedItem.ToString());
         }
         OwnerEdit.ClosePopup();
      }

      private void button_Cancel_Click(object sender, EventArgs e)
      {
         OwnerEdit.CancelPopup();
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnmpAgentVersionSetup_Usercontrol));
         this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
         this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
         this.radioButton_Version3 = new DevExpress.XtraEditors.CheckEdit();
         this.radioButton_Version2 = new DevExpress.XtraEditors.CheckEdit();
         this.textBox_EngineID = new DevExpress.XtraEditors.TextEdit();
         this.radioButton_Version1 = new DevExpress.XtraEditors.CheckEdit();
         this.label1 = new DevExpress.XtraEditors.LabelControl();
         this.label2 = new DevExpress.XtraEditors.LabelControl();
         this.label3 = new DevExpress.XtraEditors.LabelControl();
         this.groupBox_Authentication = new DevExpress.XtraEditors.GroupControl();
         this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
         this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
         this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
         this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
         this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
         this.comboBox_PrivProtocol = new DevExpress.XtraEditors.ComboBoxEdit();
         this.comboBox_AuthProtocol = new DevExpress.XtraEditors.ComboBoxEdit();
         this.textBox_PrivPassword = new DevExpress.XtraEditors.TextEdit();
         this.textBox_AuthPassword = new DevExpress.XtraEditors.TextEdit();
         this.textBox_Username = new DevExpress.XtraEditors.TextEdit();
         this.label5 = new DevExpress.XtraEditors.LabelControl();
         this.label4 = new DevExpress.XtraEditors.LabelControl();
         this.button_OK = new DevExpress.XtraEditors.SimpleButton();
         this.label7 = new DevExpress.XtraEditors.LabelControl();
         this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
         ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
         this.groupBox1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.radioButton_Version3.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.radioButton_Version2.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.textBox_EngineID.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.radioButton_Version1.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.groupBox_Authentication)).BeginInit();
         this.groupBox_Authentication.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.comboBox_PrivProtocol.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.comboBox_AuthProtocol.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.textBox_PrivPassword.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.textBox_AuthPassword.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.textBox_Username.Properties)).BeginInit();
         this.SuspendLayout();
         // 
         // groupBox1
         // 
         this.groupBox1.Controls.Add(this.labelControl1);
         this.groupBox1.Controls.Add(this.radioButton_Version3);
         this.groupBox1.Controls.Add(this.radioButton_Version2);
         this.groupBox1.Controls.Add(this.textBox_EngineID);
         this.groupBox1.Controls.Add(this.radioButton_Version1);
         resources.ApplyResources(this.groupBox1, "groupBox1");
         this.groupBox1.Name = "groupBox1";
         // 
         // labelControl1
         // 
         resources.ApplyResources(this.labelControl1, "labelControl1");
         this.labelControl1.Name = "labelControl1";
         // 
         // radioButton_Version3
         // 
         resources.ApplyResources(this.radioButton_Version3, "radioButton_Version3");
         this.radioButton_Version3.Name = "radioButton_Version3";
         this.radioButton_Version3.Properties.Caption = resources.GetString("radioButton_Version3.Properties.Caption");
         this.radioButton_Version3.Properties.RadioGroupIndex = 1;
         this.radioButton_Version3.TabStop = false;
         // 
         // radioButton_Version2
         // 
         resources.ApplyResources(this.radioButton_Version2, "radioButton_Version2");
         this.radioButton_Version2.Name = "radioButton_Version2";
         this.radioButton_Version2.Properties.Caption = resources.GetString("radioButton_Version2.Properties.Caption");
         this.radioButton_Version2.Properties.RadioGroupIndex = 1;
         this.radioButton_Version2.TabStop = false;
         // 
         // textBox_EngineID
         // 
         resources.ApplyResources(this.textBox_EngineID, "textBox_EngineID");
         this.textBox_EngineID.Name = "textBox_EngineID";
         // 
         // radioButton_Version1
         // 
         resources.ApplyResources(this.radioButton_Version1, "radioButton_Version1");
         this.radioButton_Version1.Name = "radioButton_Version1";
         this.radioButton_Version1.Properties.Caption = resources.GetString("radioButton_Version1.Properties.Caption");
         this.radioButton_Version1.Properties.RadioGroupIndex = 1;
         this.radioButton_Version1.TabStop = false;
         // 
         // label1
         // 
         resources.ApplyResources(this.label1, "label1");
         this.label1.Name = "label1";
         // 
         // label2
         // 
         resources.ApplyResources(this.label2, "label2");
         this.label2.Name = "label2";
         // 
         // label3
         // 
         resources.ApplyResources(this.label3, "label3");
         this.label3.Name = "label3";
         // 
         // groupBox_Authentication
         // 
         this.groupBox_Authentication.Controls.Add(this.labelControl6);
         this.groupBox_Authentication.Controls.Add(this.labelControl5);
         this.groupBox_Authentication.Controls.Add(this.labelControl4);
         this.groupBox_Authentication.Controls.Add(this.labelControl3);
         this.groupBox_Authentication.Controls.Add(this.labelControl2);
         this.groupBox_Authentication.Controls.Add(this.comboBox_PrivProtocol);
         this.groupBox_Authentication.Controls.Add(this.comboBox_AuthProtocol);
         this.groupBox_Authentication.Controls.Add(this.textBox_PrivPassword);
         this.groupBox_Authentication.Controls.Add(this.textBox_AuthPassword);
         this.groupBox_Authentication.Controls.Add(this.textBox_Username);
         this.groupBox_Authentication.Controls.Add(this.label5);
         this.groupBox_Authentication.Controls.Add(this.label4);
         this.groupBox_Authentication.Controls.Add(this.label1);
         this.groupBox_Authentication.Controls.Add(this.label3);
         this.groupBox_Authentication.Controls.Add(this.label2);
         resources.ApplyResources(this.groupBox_Authentication, "groupBox_Authentication");
         this.groupBox_Authentication.Name = "groupBox_Authentication";
         // 
         // labelControl6
         // 
         resources.ApplyResources(this.labelControl6, "labelControl6");
         this.labelControl6.Name = "labelControl6";
         // 
         // labelControl5
         // 
         resources.ApplyResources(this.labelControl5, "labelControl5");
         this.labelControl5.Name = "labelControl5";
         // 
         // labelControl4
         // 
         resources.ApplyResources(this.labelControl4, "labelControl4");
         this.labelControl4.Name = "labelControl4";
         // 
         // labelControl3
         // 
         resources.ApplyResources(this.labelControl3, "labelControl3");
         this.labelControl3.Name = "labelControl3";
         // 
         // labelControl2
         // 
         resources.ApplyResources(this.labelControl2, "labelControl2");
         this.labelControl2.Name = "labelControl2";
         // 
         // comboBox_PrivProtocol
         // 
         resources.ApplyResources(this.comboBox_PrivProtocol, "comboBox_PrivProtocol");
         this.comboBox_PrivProtocol.Name = "comboBox_PrivProtocol";
         this.comboBox_PrivProtocol.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBox_PrivProtocol.Properties.Buttons"))))});
         // 
         // comboBox_AuthProtocol
         // 
         resources.ApplyResources(this.comboBox_AuthProtocol, "comboBox_AuthProtocol");
         this.comboBox_AuthProtocol.Name = "comboBox_AuthProtocol";
         this.comboBox_AuthProtocol.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBox_AuthProtocol.Properties.Buttons"))))});
         // 
         // textBox_PrivPassword
         // 
         resources.ApplyResources(this.textBox_PrivPassword, "textBox_PrivPassword");
         this.textBox_PrivPassword.Name = "textBox_PrivPassword";
         this.textBox_PrivPassword.Properties.PasswordChar = '*';
         // 
         // textBox_AuthPassword
         // 
         resources.ApplyResources(this.textBox_AuthPassword, "textBox_AuthPassword");
         this.textBox_AuthPassword.Name = "textBox_AuthPassword";
         this.textBox_AuthPassword.Properties.PasswordChar = '*';
         // 
         // textBox_Username
         // 
         resources.ApplyResources(this.textBox_Username, "textBox_Username");
         this.textBox_Username.Name = "textBox_Username";
         // 
         // label5
         // 
         resources.ApplyResources(this.label5, "label5");
         this.label5.Name = "label5";
         // 
         // label4
         // 
         resources.ApplyResources(this.label4, "label4");
         this.label4.Name = "label4";
         // 
         // button_OK
         // 
         this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
         resources.ApplyResources(this.button_OK, "button_OK");
         this.button_OK.Name = "button_OK";
         this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
         // 
         // label7
         // 
         resources.ApplyResources(this.label7, "label7");
         this.label7.Name = "label7";
         // 
         // button_Cancel
         // 
         resources.ApplyResources(this.button_Cancel, "button_Cancel");
         this.button_Cancel.Name = "button_Cancel";
         this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
         // 
         // SnmpAgentVersionSetup_Usercontrol
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.button_Cancel);
         this.Controls.Add(this.label7);
         this.Controls.Add(this.button_OK);
         this.Controls.Add(this.groupBox_Authentication);
         this.Controls.Add(this.groupBox1);
         this.Name = "SnmpAgentVersionSetup_Usercontrol";
         ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
         this.groupBox1.ResumeLayout(false);
         this.groupBox1.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.radioButton_Version3.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.radioButton_Version2.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.textBox_EngineID.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.radioButton_Version1.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.groupBox_Authentication)).EndInit();
         this.groupBox_Authentication.ResumeLayout(false);
         this.groupBox_Authentication.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.comboBox_PrivProtocol.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.comboBox_AuthProtocol.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.textBox_PrivPassword.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.textBox_AuthPassword.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.textBox_Username.Properties)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }



      #endregion

   }
}
