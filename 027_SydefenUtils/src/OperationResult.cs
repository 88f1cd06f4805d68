/*
 * Collects error, warning and info messages from an operation into counters and one formatted
 * message list, and shows them in a dialog. Components record entries with AddError, AddWarning
 * and AddInfo, and results from sub-operations merge in through Add. OperationResultForm.SetResult
 * copies the counters into labels and the messages into a list box. Reset clears everything for
 * reuse.
 */
using Sydefen.DataPackets;
using Sydefen.Definitions;
using System;
using System.Collections.Generic;

using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions.Common;

namespace Sydefen.Utils
{
    /// <summary>
    /// Allows result reporting from configuration components to main configuration 
    /// without GUI operation
    /// </summary>
    public class OperationResult
    {
        private Int32 _Errors = 0;
        private Int32 _Warnings = 0;
        private Int32 _Infos = 0;
        /// <summary>
        /// Messages returns this same list, not a copy, so changes made through it are not
        /// reflected in the counters.
        /// </summary>
        private StringList _Messages = new StringList();

        public OperationResult()
        {
        }

        public Int32 Errors
        {
            get { return _Errors; }
        }

        public Int32 Warnings
        {
            get { return _Warnings; }
        }

        public Int32 Infos
        {
            get { return _Infos; }
        }

        public StringList Messages
        {
            get { return _Messages; }
        }

        /// <summary>
        /// Counters are summed and messages appended in order; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public void Add(OperationResult ier)
        {
            _Messages.AddRange(ier._Messages);
            _Errors += ier.Errors;
            _Warnings += ier.Warnings;
            _Infos += ier.Infos;
        }

        public void AddError(string sMessage)
        {
            // Each Add method increments exactly one counter and adds exactly one formatted line.
            _Errors++;
            _Messages.Add(string.Format(UtilsRes.ADD_ERROR_MSG, sMessage));
        }

        public void AddWarning(string sMessage)
        {
            _Warnings++;
            _Messages.Add(string.Format(UtilsRes.ADD_WARNING_MSG, sMessage));
        }

        public void AddInfo(string sMessage)
        {
            _Infos++;
            _Messages.Add(string.Format(UtilsRes.ADD_INFO_MSG, sMessage));
        }
        public void Reset()
        {
            _Messages.Clear();
            _Errors = 0;
            _Warnings = 0;
            _Infos = 0;
        }
    }

    /// <summary>
    /// Shows the counters and messages of an operation result.
    /// </summary>
    public class OperationResultForm : XtraForm
    {
        /// <summary>
        /// InitializeComponent sets DialogResult.OK on this button, so clicking it closes the form
        /// when it is shown with ShowDialog.
        /// </summary>
        private SimpleButton button1;
        private LabelControl label1;
        private LabelControl label2;
        private LabelControl label3;
        private LabelControl lblErrors;
        private LabelControl lblWarnings;
        private LabelControl lblInfos;
        private ListBox lbMessages;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public OperationResultForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        /// <summary>
        /// Items are appended to the list box, not replaced, so calling this twice shows every
        /// message twice.
        /// </summary>
        public void SetResult(OperationResult or)
        {
            lblErrors.Text = or.Errors.ToString();
            lblWarnings.Text = or.Warnings.ToString();
            lblInfos.Text = or.Infos.ToString();

            for (Int32 i = 0; i < or.Messages.Count; i++)
            {
                // we want to suppress the info messages now!
                if (!or.Messages[i].StartsWith("Info"))
                    lbMessages.Items.Add(or.Messages[i]);
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OperationResultForm));
            this.button1 = new DevExpress.XtraEditors.SimpleButton();
            this.lbMessages = new System.Windows.Forms.ListBox();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.lblErrors = new DevExpress.XtraEditors.LabelControl();
            this.lblWarnings = new DevExpress.XtraEditors.LabelControl();
            this.lblInfos = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Name = "button1";
            // 
            // lbMessages
            // 
            resources.ApplyResources(this.lbMessages, "lbMessages");
            this.lbMessages.Name = "lbMessages";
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
            // lblErrors
            // 
            resources.ApplyResources(this.lblErrors, "lblErrors");
            this.lblErrors.Name = "lblErrors";
            // 
            // lblWarnings
            // 
            resources.ApplyResources(this.lblWarnings, "lblWarnings");
            this.lblWarnings.Name = "lblWarnings";
            // 
            // lblInfos
            // 
            resources.ApplyResources(this.lblInfos, "lblInfos");
            this.lblInfos.Name = "lblInfos";
            // 
            // OperationResultForm
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbMessages);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblWarnings);
            this.Controls.Add(this.lblInfos);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "OperationResultForm";
            this.ResumeLayout(false);

        }
		#endregion
    }
}
