/*
 * Shows an unhandled exception in a modal form and builds a plain-text report for it. The static
 * Show method builds the report from the exception chain, environment values and loaded
 * assemblies, stores it in the shared static _StackTrace, and then runs the dialog. The link
 * handlers and the send-report button all read that shared text: one copies it on a separate STA
 * thread, one toggles a text box that shows it, and the button opens a mailto URI with a report.
 * Handlers catch their own failures and pass them to SimpleTrace.Error instead of rethrowing.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using Sydefen.Definitions;
using Sydefen.Utils.ExceptionDialogExt;

namespace Sydefen.Utils.ExceptionDialogExt
{
    /// <summary>
    /// Zusammenfassung für ExceptionDialog.
    /// </summary>
    public class ExceptionDialog : XtraForm
    {

        #region Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Panel pnException;
        private LabelControl lbExceptionText;
        private Label lbLinerLabel;
        private Panel pnButtons;
        private LinkLabel llCopyClipboard;
        private LinkLabel llViewDetails;
        private Label lbActions;
        private DevExpress.XtraEditors.SimpleButton cmdOK;
        private DevExpress.XtraEditors.SimpleButton cmdSendReport;
        /// <summary>
        /// Hidden until details are toggled on; SetDetails fills it from _StackTrace each time it
        /// is toggled.
        /// </summary>
        private RichTextBox rtfStackContent;
        private LinkLabel llOnlineHelp;

        /// <summary>
        /// Static, so all instances share it: each call to Show overwrites the report that any
        /// other open dialog would copy, show or send.
        /// </summary>
        private static string _StackTrace;
        #endregion

        #region Construction

        public ExceptionDialog()
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Any exception from Close is logged and swallowed, so the click never propagates an
        /// error.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// e must not be null, because its type name and message are read right away. The result is
        /// whatever ShowDialog returns.
        /// </summary>
        public static DialogResult Show(Exception e)
        {
            DialogResult dr = DialogResult.OK;

            ExceptionDialog eDlg = new ExceptionDialog();
            eDlg.Text = e.GetType().Name + UtilsRes.WAS_UNHANDLED;
            eDlg.lbExceptionText.Text = e.Message;

            // The report is built in a fixed order: the exception chain first, then environment
            // values, then the assembly list.
            _StackTrace = ExceptionToString(e);
            _StackTrace += EnvironmentInformationsToString();
            _StackTrace += AssemblyListToString();

            // Blocks until the form closes. The form is disposed straight after, so no control may
            // be used once this returns.
            dr = eDlg.ShowDialog();
            eDlg.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);

            return dr;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Clipboard calls need a single-threaded apartment, so the copy runs on a new STA thread.
        /// Join blocks the caller until that thread finishes.
        /// </summary>
        private static void STACopyToClipboard(string StackTrace)
        {
            STACopyToClipboardClass stc = new STACopyToClipboardClass();
            stc.StackTrace = StackTrace;
            System.Threading.Thread staThread = new System.Threading.Thread(
                new System.Threading.ThreadStart(stc.CopyToClipboard));
            staThread.SetApartmentState(System.Threading.ApartmentState.STA);
            staThread.Start();
            staThread.Join();
        }

        /// <summary>
        /// The single link covers the whole label text and carries the inner exception's HelpLink
        /// as its link data; that value may be null.
        /// </summary>
        private static LinkLabel GenerateLinkLabelForInnerException(Exception innerException)
        {
            LinkLabel llInnerException = new LinkLabel();
            llInnerException.Text = "InnerException: " + innerException.Message;
            llInnerException.Links.Add(0, llInnerException.Text.Length, innerException.HelpLink);
            llInnerException.Dock = System.Windows.Forms.DockStyle.Fill;
            return llInnerException;
        }

        /// <summary>
        /// Lists one line per assembly loaded in the current AppDomain at the moment Show runs.
        /// </summary>
        static private string AssemblyListToString()
        {
            string sResult = Environment.NewLine + "----------- Assemblies:" + Environment.NewLine;
            System.Reflection.Assembly [] assArray = AppDomain.CurrentDomain.GetAssemblies();
            foreach(System.Reflection.Assembly ass in assArray)
            {
                sResult += ass.ToString() + Environment.NewLine;
            }

            return sResult;
        }
        /// <summary>
        /// Adds a separator line, then user name, domain, machine name, runtime version, OS version
        /// and current directory. The null-conditional calls turn a missing version into empty
        /// text.
        /// </summary>
        static private string EnvironmentInformationsToString()
        {
            string sResult = Environment.NewLine + "-----------------------------------------";

            sResult += Environment.NewLine + "----------- Informationen:" + Environment.NewLine
                + "Username: " + Environment.UserName + Environment.NewLine
                + "Domain: " + Environment.UserDomainName + Environment.NewLine
                + "MachineName: " + Environment.MachineName + Environment.NewLine
                + "Version: " + Environment.Version?.ToString() + Environment.NewLine
                + "OSVersion: " + Environment.OSVersion?.ToString() + Environment.NewLine
                + "CurrentDirectory: " + Environment.CurrentDirectory;

       
            return sResult;
        }

        /// <summary>
        /// Writes labelled sections for message, type, target site, source, help link and stack
        /// trace. Null members concatenate as empty text, so an exception that was never thrown
        /// gives an empty StackTrace section.
        /// </summary>
        static private string ExceptionToString(Exception e)
        {
            string sResult= Environment.NewLine + "----------- Message" + Environment.NewLine
                + e.Message +Environment.NewLine
                + "----------- ExceptionTyp" + Environment.NewLine
                + e.GetType().ToString() + Environment.NewLine
                + "----------- TargetSite" + Environment.NewLine
                + e.TargetSite?.ToString() + Environment.NewLine
                + "----------- Source" + Environment.NewLine
                + e.Source + Environment.NewLine
                + "----------- HelpLink" + Environment.NewLine
                + e.HelpLink + Environment.NewLine
                + "----------- StackTrace" + Environment.NewLine
                + e.StackTrace;

            // Recurses through the InnerException chain; each nested exception follows a long
            // separator, so a chain three deep gives three blocks.
            if (e.InnerException != null)
            {
                sResult += Environment.NewLine + "------------------------------------------------------ InnerException" + Environment.NewLine +
                    ExceptionToString(e.InnerException);
            }
            return sResult;
        }

        #endregion

        #region Event Handlers


        private void btnSendReport_Click(object sender, System.EventArgs e)
        {
            try
            {
                string sEmail = "support@vendor.example";
                string sSubject = "Automatischer Fehlerreport";
                string sBody = "";

                sBody = sBody + "<" + sEmail + ">" + Environment.NewLine;
                sBody += "ELT_ExceptionDialog_ExceptionDialog_499_0_fehlerbeschreibungnn";
                sBody += lbExceptionText.Text;
                sBody = sBody + Environment.NewLine + "-----------------------" + Environment.NewLine;
                sBody = sBody + "ELT_ExceptionDialog_ExceptionDialog_502_0_fehlermeldung" + lbExceptionText.Text;
                sBody = sBody + Environment.NewLine + "-----------------------" + Environment.NewLine;
                sBody = sBody + Environment.NewLine + "StackTrace:" + Environment.NewLine;

                // The shared report is appended after the fixed header built from the visible
                // message text.
                sBody += _StackTrace;

                // The whole body is also put on the clipboard before the mail client starts,
                // keeping it after exit and retrying up to 3 times, 100 ms apart.
                Clipboard.SetDataObject(sBody,true,3,100);
                // Subject and body are percent-encoded with Uri.EscapeDataString so that newlines
                // and separators survive inside the URI.
                System.Diagnostics.Process.Start("mailto: " + sEmail + "?subject=" + Uri.EscapeDataString(sSubject) + "&body=" + Uri.EscapeDataString(sBody));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void llCopyClipboard_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                STACopyToClipboard(_StackTrace);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void llOnlineHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("www.vendor.example");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void llViewDetails_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Toggles the details text box based on its current visibility.
                this.SetDetails(!this.rtfStackContent.Visible);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion

        private void SetDetails(bool on)
        {
            rtfStackContent.Visible = on;
            rtfStackContent.Text = _StackTrace;
            // delta is the text box height plus the button panel height plus the window's
            // non-client height plus 20. With a 200 text box, a 40 panel and a 30 border, delta is
            // 290. Both branches use this formula, so hiding undoes showing only while those
            // heights stay the same.
            int delta = this.rtfStackContent.Height + this.pnButtons.Height + (this.Height - this.ClientSize.Height) + 20;

            if (on)
            {
                this.Height += delta;
            }
            else
            {
                this.Height -= delta;
            }

        }


        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialog));
            this.pnException = new System.Windows.Forms.Panel();
            this.lbExceptionText = new DevExpress.XtraEditors.LabelControl();
            this.lbLinerLabel = new System.Windows.Forms.Label();
            this.pnButtons = new System.Windows.Forms.Panel();
            this.llOnlineHelp = new System.Windows.Forms.LinkLabel();
            this.llCopyClipboard = new System.Windows.Forms.LinkLabel();
            this.llViewDetails = new System.Windows.Forms.LinkLabel();
            this.lbActions = new System.Windows.Forms.Label();
            this.cmdOK = new DevExpress.XtraEditors.SimpleButton();
            this.cmdSendReport = new DevExpress.XtraEditors.SimpleButton();
            this.rtfStackContent = new System.Windows.Forms.RichTextBox();
            this.pnException.SuspendLayout();
            this.pnButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnException
            // 
            resources.ApplyResources(this.pnException, "pnException");
            this.pnException.Controls.Add(this.lbExceptionText);
            this.pnException.Name = "pnException";
            // 
            // lbExceptionText
            // 
            resources.ApplyResources(this.lbExceptionText, "lbExceptionText");
            this.lbExceptionText.Name = "lbExceptionText";
            // 
            // lbLinerLabel
            // 
            resources.ApplyResources(this.lbLinerLabel, "lbLinerLabel");
            this.lbLinerLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbLinerLabel.Name = "lbLinerLabel";
            // 
            // pnButtons
            // 
            resources.ApplyResources(this.pnButtons, "pnButtons");
            this.pnButtons.Controls.Add(this.llOnlineHelp);
            this.pnButtons.Controls.Add(this.llCopyClipboard);
            this.pnButtons.Controls.Add(this.llViewDetails);
            this.pnButtons.Controls.Add(this.lbActions);
            this.pnButtons.Name = "pnButtons";
            // 
            // llOnlineHelp
            // 
            resources.ApplyResources(this.llOnlineHelp, "llOnlineHelp");
            this.llOnlineHelp.Name = "llOnlineHelp";
            this.llOnlineHelp.TabStop = true;
            this.llOnlineHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llOnlineHelp_LinkClicked);
            // 
            // llCopyClipboard
            // 
            resources.ApplyResources(this.llCopyClipboard, "llCopyClipboard");
            this.llCopyClipboard.Name = "llCopyClipboard";
            this.llCopyClipboard.TabStop = true;
            this.llCopyClipboard.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llCopyClipboard_LinkClicked);
            // 
            // llViewDetails
            // 
            resources.ApplyResources(this.llViewDetails, "llViewDetails");
            this.llViewDetails.Name = "llViewDetails";
            this.llViewDetails.TabStop = true;
            this.llViewDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llViewDetails_LinkClicked);
            // 
            // lbActions
            // 
            resources.ApplyResources(this.lbActions, "lbActions");
            this.lbActions.Name = "lbActions";
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cmdSendReport
            // 
            resources.ApplyResources(this.cmdSendReport, "cmdSendReport");
            this.cmdSendReport.Name = "cmdSendReport";
            this.cmdSendReport.Click += new System.EventHandler(this.btnSendReport_Click);
            // 
            // rtfStackContent
            // 
            resources.ApplyResources(this.rtfStackContent, "rtfStackContent");
            this.rtfStackContent.Name = "rtfStackContent";
            // 
            // ExceptionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rtfStackContent);
            this.Controls.Add(this.cmdSendReport);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.pnException);
            this.Controls.Add(this.pnButtons);
            this.Controls.Add(this.lbLinerLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.HelpButton = true;
            this.LookAndFeel.SkinName = "The Bezier";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExceptionDialog";
            this.TopMost = true;
            this.pnException.ResumeLayout(false);
            this.pnButtons.ResumeLayout(false);
            this.pnButtons.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public class STACopyToClipboardClass
        {
            public string StackTrace;
            public void CopyToClipboard()
            {
                try
                {
                    // Copies with copy set to true and up to 3 retries 100 ms apart, for when
                    // another process holds the clipboard.
                    Clipboard.SetDataObject(_StackTrace, true, 3, 100);
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Cancels an abort of this worker thread so that it ends normally.
                    System.Threading.Thread.ResetAbort();
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

    }
}
