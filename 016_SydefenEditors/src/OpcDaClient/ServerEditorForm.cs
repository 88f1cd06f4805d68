/*
 * Lets the user edit the location and server class of an OPC DA server connection in a modal
 * dialog. The caller assigns EditValue, which copies the value into a working object and into the
 * two text boxes. The OK button writes the text boxes back into that copy and closes the dialog
 * with DialogResult.OK, after which the caller reads EditValue. Two browse buttons open OPC
 * library dialogs to pick a computer and, for that computer, a server class; they fill only the
 * text boxes.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.OpcDaClient;
using Sydefen.Drawing;
using Sydefen.Resources;
using Sydefen.Utils;
using OpcLabs.BaseLib.Forms.Browsing.Specialized;
using OpcLabs.EasyOpc.Forms.Browsing;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sydefen.Editors.OpcDaClient
{
  public class ServerEditorForm : Form
  {
    /// <summary>
    /// This working copy belongs to the dialog and stays null until EditValue is assigned, so
    /// EditValue must be set before the OK button is clicked.
    /// </summary>
    private ServerConnection ServerConnection;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.SimpleButton button_BrowseServerClass;
    private DevExpress.XtraEditors.SimpleButton button_BrowseLocation;
    private DevExpress.XtraEditors.LabelControl label2;
    private DevExpress.XtraEditors.LabelControl label1;
    private DevExpress.XtraEditors.TextEdit textBox_ServerClass;
    private DevExpress.XtraEditors.TextEdit textBox_Location;
    private DevExpress.XtraEditors.SimpleButton button_OK;
    private DevExpress.XtraEditors.SimpleButton button_Cancel;

    /// <summary>
    /// The getter returns the working copy itself, which takes the text box values only on OK;
    /// after Cancel it still holds the values it was given.
    /// </summary>
    public ServerConnection EditValue
    {
      get { return this.ServerConnection; }
      set
      {
        // Cloning keeps edits away from the caller's object until it reads EditValue back; null is
        // replaced by a new empty connection so the text boxes always have a source.
        if (value != null)
        {
          this.ServerConnection = (ServerConnection)value.Clone();
        }
        else
        {
          this.ServerConnection = new ServerConnection();
        }
        FillControl();
      }
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    public ServerEditorForm()
    {
      InitializeComponent();
    }


    /// <summary>
    /// Editorwerte in Controls übernehmen
    /// </summary>
    private void FillControl()
    {
      textBox_Location.Text = ServerConnection.Location;
      textBox_ServerClass.Text = ServerConnection.ServerClass;
    }

    /// <summary>
    /// Controlwerte in Editor übernehmen
    /// </summary>
    private void button_OK_Click(object sender, EventArgs e)
    {
      // This runs from the Click handler before ShowDialog returns, so the copy is up to date when
      // the caller checks for OK.
      ServerConnection.Location = this.textBox_Location.Text;
      ServerConnection.ServerClass = this.textBox_ServerClass.Text;
    }


    /// <summary>
    /// Doing nothing
    /// </summary>
    private void button_Cancel_Click(object sender, EventArgs e)
    { 
    }

    /// <summary>
    /// Dialog öffnen
    /// </summary>
    private void button_BrowseLocation_Click(object sender, EventArgs e)
    {
      try
      {
        // Creating or showing the browser can throw; the catch logs the message and shows an error
        // box telling the user to check the error log.
        var dialog = new ComputerBrowserDialog();
        if (dialog.ShowDialog() == DialogResult.OK)
        {
          textBox_Location.Text = dialog.SelectedName;
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("OPC DA ServerEditorDialog Exception: " + ex.Message);
        MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
      }
    }


    /// <summary>
    /// Dialog öffnen
    /// </summary>
    private void button_BrowseServerClass_Click(object sender, EventArgs e)
    {
      try
      {
        var dialog = new OpcServerDialog();

        // The server list is browsed on whatever computer name is currently in the location box,
        // even one not yet confirmed with OK; an empty box is passed unchanged.
        dialog.Location = textBox_Location.Text;

        if (dialog.ShowDialog() == DialogResult.OK)
        {
          textBox_ServerClass.Text = dialog.ServerClass;
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("OPC DA ServerEditorDialog Exception: " + ex.Message);
        MsgBoxes.Error("OPC Error: " + UserMessages.CHECK_OPC_SDK_INSTALLED + "\r\nCheck Error Log for details.");
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components holds designer-created components and may be null, while the controls
      // themselves are released by the base call.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerEditorForm));
      this.button_BrowseServerClass = new DevExpress.XtraEditors.SimpleButton();
      this.button_BrowseLocation = new DevExpress.XtraEditors.SimpleButton();
      this.label2 = new DevExpress.XtraEditors.LabelControl();
      this.label1 = new DevExpress.XtraEditors.LabelControl();
      this.textBox_ServerClass = new DevExpress.XtraEditors.TextEdit();
      this.textBox_Location = new DevExpress.XtraEditors.TextEdit();
      this.button_OK = new DevExpress.XtraEditors.SimpleButton();
      this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.textBox_ServerClass.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBox_Location.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // button_BrowseServerClass
      // 
      resources.ApplyResources(this.button_BrowseServerClass, "button_BrowseServerClass");
      this.button_BrowseServerClass.Name = "button_BrowseServerClass";
      this.button_BrowseServerClass.Click += new System.EventHandler(this.button_BrowseServerClass_Click);
      // 
      // button_BrowseLocation
      // 
      resources.ApplyResources(this.button_BrowseLocation, "button_BrowseLocation");
      this.button_BrowseLocation.Name = "button_BrowseLocation";
      this.button_BrowseLocation.Click += new System.EventHandler(this.button_BrowseLocation_Click);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // textBox_ServerClass
      // 
      resources.ApplyResources(this.textBox_ServerClass, "textBox_ServerClass");
      this.textBox_ServerClass.Name = "textBox_ServerClass";
      // 
      // textBox_Location
      // 
      resources.ApplyResources(this.textBox_Location, "textBox_Location");
      this.textBox_Location.Name = "textBox_Location";
      // 
      // button_OK
      // 
      resources.ApplyResources(this.button_OK, "button_OK");
      this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.button_OK.Name = "button_OK";
      this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
      // 
      // button_Cancel
      // 
      resources.ApplyResources(this.button_Cancel, "button_Cancel");
      this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button_Cancel.Name = "button_Cancel";
      this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
      // 
      // ServerEditorForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.button_BrowseServerClass);
      this.Controls.Add(this.button_BrowseLocation);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.textBox_ServerClass);
      this.Controls.Add(this.textBox_Location);
      this.Controls.Add(this.button_OK);
      this.Controls.Add(this.button_Cancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Name = "ServerEditorForm";
      ((System.ComponentModel.ISupportInitialize)(this.textBox_ServerClass.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBox_Location.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
