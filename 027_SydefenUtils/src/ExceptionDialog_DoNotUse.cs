/*
 * Shows an exception in a modal dialog and lets the user copy a report to the clipboard. The
 * static Show builds a text from ExceptionToString, environment details and the loaded assembly
 * list. It puts that text into the read-only StackTrace box and the message into the header label,
 * then runs the dialog, disposes it and forces a full garbage collection. SetDetails toggles the
 * details panel and resizes the form. User-facing texts are static strings that InitStaticStrings
 * refreshes from a resource set once per type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Utils
{
    public class ExceptionDialog_DoNotUse : XtraForm
   {
        private System.Windows.Forms.Splitter splitter1;
      private SimpleButton ShowDetails;
      private SimpleButton SendReport;
      private SimpleButton Continue;
      private System.Windows.Forms.Panel DetailPanel;
      private System.Windows.Forms.Label ErrorMessage;
      private System.Windows.Forms.PictureBox pictureBox1;
      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.RichTextBox StackTrace;
      private System.Windows.Forms.GroupBox groupBox2;
      private System.Windows.Forms.RichTextBox ErrorDescription;
      private SimpleButton Cancel;
      private System.Windows.Forms.Panel ButtonPanel;
      private System.Windows.Forms.Panel MessagePanel;
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      /// <summary>
      /// Static field initializers run before this body, so the German defaults are in place before
      /// InitStaticStrings hands each field to ResXHelper.GetString.
      /// </summary>
      static ExceptionDialog_DoNotUse()
      {
         InitStaticStrings();
      }

      private static void InitStaticStrings()
      {
         // Each field is passed by ref under a key equal to its own name, so any value the helper
         // assigns replaces the default.
         System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("Sydefen.Resources.Sydefen.Shared.Tools", Sydefen.Resources.ResUtil.GetAssembly());
         Sydefen.Definitions.ResXHelper.GetString(resourceManager, "ELT_ExceptionDialog_ExceptionDialog_499_0_fehlerbeschreibungnn", ref ELT_ExceptionDialog_ExceptionDialog_499_0_fehlerbeschreibungnn);
         Sydefen.Definitions.ResXHelper.GetString(resourceManager, "ELT_ExceptionDialog_ExceptionDialog_486_0_details_ausblenden", ref ELT_ExceptionDialog_ExceptionDialog_486_0_details_ausblenden);
         Sydefen.Definitions.ResXHelper.GetString(resourceManager, "ELT_ExceptionDialog_ExceptionDialog_488_0_details_einblenden", ref ELT_ExceptionDialog_ExceptionDialog_488_0_details_einblenden);
         Sydefen.Definitions.ResXHelper.GetString(resourceManager, "ERR_CouldntSendEmail", ref ERR_CouldntSendEmail);
         Sydefen.Definitions.ResXHelper.GetString(resourceManager, "ELT_ExceptionDialog_ExceptionDialog_496_0_automatischer_fehlerreport", ref ELT_ExceptionDialog_ExceptionDialog_496_0_automatischer_fehlerreport);
         Sydefen.Definitions.ResXHelper.GetString(resourceManager, "ELT_ExceptionDialog_ExceptionDialog_521_0_email_erfolgreich_versendet", ref ELT_ExceptionDialog_ExceptionDialog_521_0_email_erfolgreich_versendet);
         Sydefen.Definitions.ResXHelper.GetString(resourceManager, "ELT_ExceptionDialog_ExceptionDialog_502_0_fehlermeldung_", ref ELT_ExceptionDialog_ExceptionDialog_502_0_fehlermeldung_);
         Sydefen.Definitions.ResXHelper.GetString(resourceManager, "ELT_ExceptionDialog_ExceptionDialog_503_0_text_in_clipboard", ref ELT_ExceptionDialog_ExceptionDialog_503_0_text_in_clipboard);
      }

      public ExceptionDialog_DoNotUse()
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();

         // This call must follow InitializeComponent, since SetDetails reads panel heights and
         // sets the button text. The dialog starts collapsed.
         SetDetails( false );
      }
      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            if (components != null) 
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialog_DoNotUse));
          this.ButtonPanel = new System.Windows.Forms.Panel();
          this.Cancel = new DevExpress.XtraEditors.SimpleButton();
          this.Continue = new DevExpress.XtraEditors.SimpleButton();
          this.SendReport = new DevExpress.XtraEditors.SimpleButton();
          this.ShowDetails = new DevExpress.XtraEditors.SimpleButton();
          this.DetailPanel = new System.Windows.Forms.Panel();
          this.splitter1 = new System.Windows.Forms.Splitter();
          this.groupBox2 = new System.Windows.Forms.GroupBox();
          this.ErrorDescription = new System.Windows.Forms.RichTextBox();
          this.groupBox1 = new System.Windows.Forms.GroupBox();
          this.StackTrace = new System.Windows.Forms.RichTextBox();
          this.MessagePanel = new System.Windows.Forms.Panel();
          this.ErrorMessage = new System.Windows.Forms.Label();
          this.pictureBox1 = new System.Windows.Forms.PictureBox();
          this.ButtonPanel.SuspendLayout();
          this.DetailPanel.SuspendLayout();
          this.groupBox2.SuspendLayout();
          this.groupBox1.SuspendLayout();
          this.MessagePanel.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
          this.SuspendLayout();
          //
          // ButtonPanel
          //
          this.ButtonPanel.Controls.Add(this.Cancel);
          this.ButtonPanel.Controls.Add(this.Continue);
          this.ButtonPanel.Controls.Add(this.SendReport);
          this.ButtonPanel.Controls.Add(this.ShowDetails);
          resources.ApplyResources(this.ButtonPanel, "ButtonPanel");
          this.ButtonPanel.Name = "ButtonPanel";
          //
          // Cancel
          //
          resources.ApplyResources(this.Cancel, "Cancel");
          this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.Cancel.Image = ((System.Drawing.Image)(resources.GetObject("Cancel.Image")));
          this.Cancel.Name = "Cancel";
          //
          // Continue
          //
          resources.ApplyResources(this.Continue, "Continue");
          this.Continue.Image = ((System.Drawing.Image)(resources.GetObject("Continue.Image")));
          this.Continue.Name = "Continue";
          this.Continue.Click += new System.EventHandler(this.Continue_Click);
          //
          // SendReport
          //
          resources.ApplyResources(this.SendReport, "SendReport");
          this.SendReport.Image = ((System.Drawing.Image)(resources.GetObject("SendReport.Image")));
          this.SendReport.Name = "SendReport";
          this.SendReport.Click += new System.EventHandler(this.SendReport_Click);
          //
          // ShowDetails
          //
          resources.ApplyResources(this.ShowDetails, "ShowDetails");
          this.ShowDetails.Image = ((System.Drawing.Image)(resources.GetObject("ShowDetails.Image")));
          this.ShowDetails.Name = "ShowDetails";
          this.ShowDetails.Click += new System.EventHandler(this.ShowDetails_Click);
          //
          // DetailPanel
          //
          this.DetailPanel.Controls.Add(this.splitter1);
          this.DetailPanel.Controls.Add(this.groupBox2);
          this.DetailPanel.Controls.Add(this.groupBox1);
          resources.ApplyResources(this.DetailPanel, "DetailPanel");
          this.DetailPanel.Name = "DetailPanel";
          //
          // splitter1
          //
          resources.ApplyResources(this.splitter1, "splitter1");
          this.splitter1.Name = "splitter1";
          this.splitter1.TabStop = false;
          //
          // groupBox2
          //
          this.groupBox2.Controls.Add(this.ErrorDescription);
          resources.ApplyResources(this.groupBox2, "groupBox2");
          this.groupBox2.Name = "groupBox2";
          this.groupBox2.TabStop = false;
          //
          // ErrorDescription
          //
          resources.ApplyResources(this.ErrorDescription, "ErrorDescription");
          this.ErrorDescription.Name = "ErrorDescription";
          //
          // groupBox1
          //
          this.groupBox1.Controls.Add(this.StackTrace);
          resources.ApplyResources(this.groupBox1, "groupBox1");
          this.groupBox1.Name = "groupBox1";
          this.groupBox1.TabStop = false;
          //
          // StackTrace
          //
          this.StackTrace.BackColor = System.Drawing.SystemColors.Control;
          this.StackTrace.BorderStyle = System.Windows.Forms.BorderStyle.None;
          resources.ApplyResources(this.StackTrace, "StackTrace");
          this.StackTrace.Name = "StackTrace";
          this.StackTrace.ReadOnly = true;
          //
          // MessagePanel
          //
          this.MessagePanel.Controls.Add(this.ErrorMessage);
          this.MessagePanel.Controls.Add(this.pictureBox1);
          resources.ApplyResources(this.MessagePanel, "MessagePanel");
          this.MessagePanel.Name = "MessagePanel";
          //
          // ErrorMessage
          //
          resources.ApplyResources(this.ErrorMessage, "ErrorMessage");
          this.ErrorMessage.Name = "ErrorMessage";
          //
          // pictureBox1
          //
          resources.ApplyResources(this.pictureBox1, "pictureBox1");
          this.pictureBox1.Name = "pictureBox1";
          this.pictureBox1.TabStop = false;
          //
          // ExceptionDialog
          //
          this.AcceptButton = this.Continue;
          resources.ApplyResources(this, "$this");
          this.CancelButton = this.Cancel;
          this.ControlBox = false;
          this.Controls.Add(this.DetailPanel);
          this.Controls.Add(this.ButtonPanel);
          this.Controls.Add(this.MessagePanel);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "ExceptionDialog";
          this.ButtonPanel.ResumeLayout(false);
          this.DetailPanel.ResumeLayout(false);
          this.groupBox2.ResumeLayout(false);
          this.groupBox1.ResumeLayout(false);
          this.MessagePanel.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
          this.ResumeLayout(false);
      }
      #endregion

      public static string ExceptionToString(Exception e)
      {
            // Each section gets a dashed header. TargetSite may be null and the ?. turns it into
            // an empty part, as concatenation does with any other null property here.
            string Message = "\n\n----------- Message\n" + e.Message
                + "\n\n----------- ExceptionTyp\n" + e.GetType().ToString()
                + "\n\n----------- TargetSite\n" + e.TargetSite?.ToString()
                + "\n\n----------- Source\n" + e.Source
                + "\n\n----------- HelpLink\n" + e.HelpLink
                + "\n\n----------- StackTrace\n" + e.StackTrace;

            // Recursion appends one block per inner exception, so a chain of three exceptions
            // yields three sections in outer-to-inner order.
            if (e.InnerException != null)
            {
                Message += "\n\n-------------------------------------------"
                    + "\n----------- InnerException\n\n"
                    + ExceptionToString(e.InnerException);
            }
            return Message;
      }

      public static DialogResult Show( Exception e )
      {
         ExceptionDialog_DoNotUse dlg = new ExceptionDialog_DoNotUse();
         // The header label shows only the outer message; inner messages appear only in the
         // details text.
         dlg.ErrorMessage.Text = e.Message;

         string Message = ExceptionToString(e);
         Message += "\n\n-----------------------------------------"
                    + "\n-----------------------------------------";
         // Environment.Version is the version of the runtime, not of the application.
         Message += "\n----------- Informationen:"
                 + "\nUsername: " + Environment.UserName
                 + "\nDomain: " + Environment.UserDomainName
                 + "\nMachineName: " + Environment.MachineName
                 + "\nVersion: " + Environment.Version?.ToString()
                 + "\nOSVersion: " + Environment.OSVersion?.ToString()
                 + "\nCurrentDirectory: " + Environment.CurrentDirectory
                 + "\nCommandLine: " + Environment.CommandLine
                 + "\n";

         Message += "\n----------- Assemblies:\n";
         System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
         // One line per assembly loaded in the current AppDomain at the moment of the call,
         // written as the assembly's full name.
         foreach( System.Reflection.Assembly assembly in assemblies )
         {
            Message += assembly.ToString() + "\n";
         }

         dlg.StackTrace.Text = Message;
         // Blocks until the dialog closes. Continue or Enter gives OK, and Cancel or Esc gives
         // Cancel.
         DialogResult dr = dlg.ShowDialog();
         // Disposed explicitly because a form shown with ShowDialog is not disposed when it
         // closes.
         dlg.Dispose();

         //GarbageCollection erzwingen. 
         //Bei Programmierfehlern werden .NetWindows Objekte nicht ge-disposed. (z.B. WinDrawObjektShapes)
         GC.Collect(GC.MaxGeneration);

         return dr;
      }

      private void ShowDetails_Click(object sender, EventArgs e)
      {
         // DetailPanel.Visible is the only record of the current state.
         SetDetails( !DetailPanel.Visible );
      }

      private static string ELT_ExceptionDialog_ExceptionDialog_499_0_fehlerbeschreibungnn = "Fehlerbeschreibung:\n\n";
private static string ELT_ExceptionDialog_ExceptionDialog_486_0_details_ausblenden = @"Details ausblenden";
private static string ELT_ExceptionDialog_ExceptionDialog_488_0_details_einblenden = @"Details einblenden";
private static string ERR_CouldntSendEmail = @"Email konnte nicht gesendet werden, der Text wurde in die Zwischenablage kopiert. Bitte erstellen sie manuell eine E-Mail an reports@helpdesk.example und fügen die Fehlermeldung mit Strg+V ein.";
private static string ELT_ExceptionDialog_ExceptionDialog_496_0_automatischer_fehlerreport = @"Automatischer Fehlerreport";
private static string ELT_ExceptionDialog_ExceptionDialog_521_0_email_erfolgreich_versendet = @"Email erfolgreich versendet.";
private static string ELT_ExceptionDialog_ExceptionDialog_502_0_fehlermeldung_ = @"Fehlermeldung: ";
private static string ELT_ExceptionDialog_ExceptionDialog_503_0_text_in_clipboard = @"Der Text wurde in die Zwischenablage kopiert. Bitte erstellen Sie eine E-Mail an support@helpdesk.example und fügen die Fehlermeldung mit Strg+V ein.";

      private void SetDetails( bool on )
      {
         DetailPanel.Visible = on;

            // Height minus ClientSize.Height is the title bar plus border. E.g. a message panel of
            // 60, a button panel of 40 and a frame of 30 give 150, or 350 with details open.
            int NewHeight = this.MessagePanel.Height + ButtonPanel.Height + Height - ClientSize.Height + 20;
            if (on)
            {
                NewHeight += 200;
            }
         Height = NewHeight;

         if( on )
         {
            // The button label names the action that the next click performs.
            ShowDetails.Text = ELT_ExceptionDialog_ExceptionDialog_486_0_details_ausblenden;
         }
         else
         {
            ShowDetails.Text = ELT_ExceptionDialog_ExceptionDialog_488_0_details_einblenden;
         }
      }

      /// <summary>
      /// Joins the user's description, the message and the details text into one block and copies
      /// it to the clipboard. Nothing is sent; the message box tells the user to mail it by hand.
      /// </summary>
      private void SendReport_Click(object sender, EventArgs e)
      {
         String ToAddress = "support@helpdesk.example";
            String Subject = ELT_ExceptionDialog_ExceptionDialog_496_0_automatischer_fehlerreport;
            string Body = "";
         // The recipient is written as the first line of the body so it travels with the clipboard
         // text.
         Body += "<" + ToAddress + ">\r\n";
         Body +=  ELT_ExceptionDialog_ExceptionDialog_499_0_fehlerbeschreibungnn;
         Body +=  ErrorDescription.Text;
         Body += "\n\n-----------------------\n\n";
         Body +=  ELT_ExceptionDialog_ExceptionDialog_502_0_fehlermeldung_ + ErrorMessage.Text;
         Body += "\n\n-----------------------\n\n";
         Body += "\n\nStackTrace:\n\n";
         Body += StackTrace.Text;

         // Passing true keeps the data on the clipboard after the application exits.
         System.Windows.Forms.Clipboard.SetDataObject( Body, true );
         MessageBox.Show( ELT_ExceptionDialog_ExceptionDialog_503_0_text_in_clipboard );
      }

      private void Continue_Click(object sender, EventArgs e)
      {
         // Setting DialogResult on a modal form closes it, and the value becomes ShowDialog's
         // return value.
         this.DialogResult = DialogResult.OK;
      }
   }
}
