/*
 * Provides property-grid editing support for folder-watch FTP settings: an integer range limited
 * to 1–168, a dialog that tests an FTP/SFTP connection, and a button editor for a channel list.
 * ConnectionTestForm does all its network work in its constructor. It picks a client type from the
 * connection's flags, then connects, ensures the subfolder exists and lists it, writing each
 * step's outcome to the memo and stopping at the first failure. The channel-list descriptor opens
 * a modal form from a plus button. On OK it writes the result either through the grid's active
 * editor or straight into the focused cell, and its change handler posts the editor right away.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.CSharp.RuntimeBinder;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.FolderWatchFtp;
using Sydefen.Definitions.FtpServer;
using Sydefen.Utils;
using Sydefen.Utils.DBManager;
using Sydefen.Utils.FTP;
using Sydefen.Utils.IotClient;
using Sydefen.Utils.CYTEZA;
using Sydefen.Utils.MQTT;
using Sydefen.Utils.TinyDataBase;
using SydefenSELDATRO;

namespace Sydefen.Editors.Ftp
{
    public class EditorDescriptorUIntRangeMaxValueUpdateInterval : EditorDescriptorIntRange
    {
        /// <summary>
        /// The bounds are set before calling the base so they are already in place when the base
        /// initialization runs.
        /// </summary>
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 168;

            base.Initialize(AType, value, data);
        }
    }

    public class ConnectionTestForm : XtraForm
    {
        private FolderWatchFtpConnection ServerConnection;
        private IContainer components;
        private SimpleButton button_Cancel;
        private ListBoxControl listBoxControl1;
        private MemoEdit memoEdit1;
        private LabelControl labelControl1;
        private LabelControl labelControl2;

        /// <summary>
        /// The test runs synchronously during construction, so the caller is blocked until every
        /// network call finishes, and the form opens already showing the results.
        /// </summary>
        public ConnectionTestForm(FolderWatchFtpConnection serverConnection)
        {
            InitializeComponent();
            ServerConnection = serverConnection;

            ClientType type;

            // SFTP takes precedence over the encryption flags: UseSftp true with UseEncryption
            // true still yields Sftp. Otherwise no encryption gives Ftp, explicit encryption gives
            // Ftpes, and implicit gives Ftps.
            if (serverConnection.UseSftp)
            {
                type = ClientType.Sftp;
            }
            else
            {
                if (!serverConnection.UseEncryption)
                {
                    type = ClientType.Ftp;
                }
                else
                {
                    if (serverConnection.EncryptionExplicit)
                    {
                        type = ClientType.Ftpes;
                    }
                    else
                    {
                        type = ClientType.Ftps;
                    }
                }
            }

            try
            {
                // The catch below reports exceptions from this constructor and from every later
                // client call, although its text mentions only client creation.
                FtpClient client = new FtpClient(type,
                    serverConnection.Server,
                                                 (int)serverConnection.Port,
                                                 serverConnection.UserName,
                                                 serverConnection.Password,
                                                 serverConnection.AcceptAnyCert);

                string Message;

                // Each step runs only after the previous one succeeded; on failure the message for
                // that step is appended and nothing further is attempted.
                if (client.ConnectAndCheckConnection(serverConnection.SubFolder,
                                                     out Message))
                {
                    memoEdit1.Text += "Connection to target succeed." + Environment.NewLine;

                    bool PathExisted = false;

                    if (client.MakeDirectoryIfNotExists(serverConnection.SubFolder,
                                                     true,
                                                     out PathExisted,
                                                     out Message))
                    {
                        memoEdit1.Text += "directory exists or successfully created: \r\n->" + serverConnection.SubFolder + Environment.NewLine;

                        List<string> Content = null;

                        if (client.ListDirectory(serverConnection.SubFolder,
                                                         out Content,
                                                         out Message))
                        {
                            memoEdit1.Text += "Successfully get directory content." + Environment.NewLine;

                            // Entries appear in the list box in the order the client returned
                            // them.
                            foreach (string item in Content)
                            {
                                listBoxControl1.Items.Add(item);
                            }
                        }
                        else
                        {
                            memoEdit1.Text += "Error listing directory: " + Message + Environment.NewLine;
                        }
                    }
                    else
                    {
                        memoEdit1.Text += "Error creating directory " + "\r\n->" + serverConnection.SubFolder + Environment.NewLine;
                    }
                }
                else
                {
                    memoEdit1.Text += "Error connecting to target: " + Message + Environment.NewLine;
                }
            }
            catch (Exception exp)
            {
                memoEdit1.Text += "Exception creating ftp client object: " + exp.Message + Environment.NewLine;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectionTestForm));
            button_Cancel = new SimpleButton();
            listBoxControl1 = new ListBoxControl();
            memoEdit1 = new MemoEdit();
            labelControl1 = new LabelControl();
            labelControl2 = new LabelControl();
            ((ISupportInitialize)listBoxControl1).BeginInit();
            ((ISupportInitialize)memoEdit1.Properties).BeginInit();
            SuspendLayout();
            // 
            // button_Cancel
            // 
            resources.ApplyResources(button_Cancel, "button_Cancel");
            button_Cancel.DialogResult = DialogResult.Cancel;
            button_Cancel.Name = "button_Cancel";
            // 
            // listBoxControl1
            // 
            resources.ApplyResources(listBoxControl1, "listBoxControl1");
            listBoxControl1.Name = "listBoxControl1";
            // 
            // memoEdit1
            // 
            resources.ApplyResources(memoEdit1, "memoEdit1");
            memoEdit1.Name = "memoEdit1";
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // ConnectionTestForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(labelControl2);
            Controls.Add(labelControl1);
            Controls.Add(memoEdit1);
            Controls.Add(listBoxControl1);
            Controls.Add(button_Cancel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "ConnectionTestForm";
            ((ISupportInitialize)listBoxControl1).EndInit();
            ((ISupportInitialize)memoEdit1.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    public class FolderWatchFtpChannelListEditorDescriptor : EditorDescriptor
    {
        public FolderWatchFtpChannelListEditorDescriptor() { }

        /// <summary>
        /// The base is initialized first so the flags and editor set here are not overwritten by
        /// it.
        /// </summary>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Plus);

            // With text editing disabled, the plus button is the only way to change the value.
            editor.TextEditStyle = TextEditStyles.DisableTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(button);

            editor.ButtonClick += ButtonPressed;

            Editor = editor;

            // Both handlers are removed again in Dispose.
            Editor.EditValueChanged += EditValueChanged;
        }

        /// <summary>
        /// Reads the current list from the editor, opens the form at its remembered position and
        /// writes the result only on OK. The position is saved whatever the dialog result.
        /// </summary>
        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            FolderWatchFtpChannelList value = ((BaseEdit)sender).EditValue as FolderWatchFtpChannelList;

            FolderWatchFtpChannelListEditorForm form = new FolderWatchFtpChannelListEditorForm();
            ReadUcPosition(form);

            form.EditValue = value;

            if (form.ShowDialog() == DialogResult.OK)
            {
                SetEditValue((BaseEdit)sender,
                    form.EditValue);
            }

            WriteUcPosition(form);

            form.Dispose();
            // Forces a full collection after the form is disposed.
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// When the grid has an active editor, the value goes through that editor so
        /// EditValueChanged posts it. Otherwise it is written directly into the focused row and
        /// record. If the container is not a VGridControl, grid is null, the exception is traced as
        /// an error, and the value is not stored.
        /// </summary>
        void SetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl grid = EditorContainer as VGridControl;

                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow,
                        grid.FocusedRecord,
                        value);
                }
            }
            catch (Exception exp)
            {
                SimpleTrace.Error(exp.ToString());
            }
        }

        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The dynamic cast resolves PostEditor at run time on whatever the container is. A
                // container without that method throws a binder exception, which is logged as a
                // warning rather than propagated.
                if (((dynamic)EditorContainer != null) &&
                    ImmediateChange)
                {
                    ((dynamic)EditorContainer).PostEditor();
                }
            }
            catch (Exception exp)
            {
                SimpleTrace.Warning(exp.ToString());
            }
        }

        /// <summary>
        /// Same flow as ButtonPressed, but the value comes in as a parameter, the form position is
        /// neither read nor saved, and the result is stored through the base SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            FolderWatchFtpChannelList value = PropertyValue as FolderWatchFtpChannelList;

            FolderWatchFtpChannelListEditorForm form = new FolderWatchFtpChannelListEditorForm();
            form.EditValue = value;

            if (form.ShowDialog() == DialogResult.OK)
            {
                base.SetEditValue(form.EditValue);
            }

            form.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // Unhooks the handlers attached in Initialize so the repository item no longer calls
            // into this descriptor.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }

            base.Dispose();
        }
    }
}
