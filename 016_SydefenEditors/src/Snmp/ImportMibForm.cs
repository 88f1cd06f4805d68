/*
 * Lets the user pick one or more MIB files, parses them into a single Dart.Snmp MibNodes set, and
 * turns each trap definition and each notification node into a trap-receiver channel tagged with
 * the device class name typed in the text box. The channel list lives in Channels, which EditValue
 * fills from a Clone() of the caller's list and returns afterwards. An import updates channels
 * with matching device and name in place. It stages unmatched ones with fresh IDs from
 * _NextEntryID and adds them to Channels only after both passes. Errors during node generation are
 * shown to the user in trimmed form and traced in full, while file or parse errors are only
 * traced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions.Snmp;
using Sydefen.Utils;
using Dart.Snmp;
using IDs = Sydefen.Definitions.IDs;
using SnmpTrapReceiver = Sydefen.Definitions.SnmpTrapReceiver;

namespace Sydefen.Editors.Snmp
{
    public class ImportMibForm : Form
    {
        private IContainer components;
        private TextEdit textEdit_NewDevice;
        private SimpleButton button_ImportNewDeviceMIB;
        private SimpleButton button_Cancel;
        private SimpleButton button_OK;
        private Label label1;

        /// <summary>
        /// Working list read back by the caller through EditValue; an import edits its channels in
        /// place and appends new ones to it.
        /// </summary>
        private SnmpTrapReceiverChannelList Channels = new SnmpTrapReceiverChannelList();

        /// <summary>
        /// Next ID for a newly imported channel; starts at 1 and is pushed past the highest ID
        /// found in any list assigned to EditValue, and it is never lowered.
        /// </summary>
        private int _NextEntryID = 1;

        public ImportMibForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter takes a Clone() of the given list, or an empty list on null, then scans IDs
        /// so new channels continue after them; for example, existing IDs 3 and 7 make _NextEntryID
        /// 8.
        /// </summary>
        public SnmpTrapReceiverChannelList EditValue
        {
            get { return Channels; }
            set
            {
                if (value != null)
                {
                    Channels = (SnmpTrapReceiverChannelList)value.Clone();
                }
                else
                {
                    Channels = new SnmpTrapReceiverChannelList();
                }

                foreach (SnmpTrapReceiverChannel channel in Channels.Values)
                {
                    if (channel.ID >= _NextEntryID) _NextEntryID = channel.ID + 1;
                }

            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {

        }

        private void button_ImportNewDeviceMIB_Click(object sender, EventArgs e)
        {
            ImportMib();
        }

        /// <summary>
        /// Nothing happens unless the file dialog returns OK; all chosen files are parsed first,
        /// and GenerateNodes runs once over the combined set before any channel is built.
        /// </summary>
        private void ImportMib()
        {
            System.IO.TextReader reader = null;
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Multiselect = true;
            SnmpTrapReceiverChannelList OriginalChannelList = new SnmpTrapReceiverChannelList();
            dlg.Filter = "MIB files |*.mib|All files (*.*)|*.*";
            dlg.DefaultExt = "mib";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    MibNodes Nodes = new MibNodes();

                    foreach (string filePath in dlg.FileNames)
                    {
                        System.IO.FileStream stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open,
                                                                System.IO.FileAccess.Read);
                        Nodes.Parse(stream);
                        
                    }


                    try
                    {
                        Nodes.GenerateNodes();

                        foreach (KeyValuePair<string, MibTrap> keyPair in Nodes.Traps)
                        {
                            SnmpTrapReceiverChannel NewChannel = new SnmpTrapReceiverChannel();
                            NewChannel.SetSPID(IDs.SharedPropertyID.Undefined);

                            // -1 marks a channel without an ID; it only gets a real one from
                            // _NextEntryID if no existing channel matches.
                            NewChannel.ID = -1;
                            NewChannel.Description = keyPair.Value.Description;
                            NewChannel.Name = keyPair.Value.Name;

                            NewChannel.Device = textEdit_NewDevice.Text;
                            NewChannel.Type = SnmpValueTypes.boolean;

                            NewChannel.V1EnterpriseOid = keyPair.Value.Enterprise;
                            // In SNMPv1 a generic-trap value of 6 means enterprise-specific, so
                            // the specific-trap number identifies it; e.g. GenericTrap 6 with
                            // SpecificTrap 12 gives V1Specific and V1TrapNumber 12, while
                            // GenericTrap 2 gives V1Standard and 2.
                            if (keyPair.Value.GenericTrap != 6)
                            {
                                NewChannel.TrapType = SnmpTrapReceiver.TrapTypes.V1Standard;
                                NewChannel.V1TrapNumber = keyPair.Value.GenericTrap;
                            }
                            else
                            {
                                NewChannel.TrapType = SnmpTrapReceiver.TrapTypes.V1Specific;
                                NewChannel.V1TrapNumber = keyPair.Value.SpecificTrap;
                            }

                            // Update existing entries
                            bool found = false;
                            foreach (SnmpTrapReceiverChannel Channel in Channels.Values)
                            {
                                // Matching uses only the device text and name, and the first match
                                // wins; a matched channel keeps its ID, Type and TrapType.
                                if (Channel.Device == NewChannel.Device && Channel.Name == NewChannel.Name)
                                {
                                    // Entry found, update it
                                    Channel.Description = NewChannel.Description;
                                    Channel.V1TrapNumber = NewChannel.V1TrapNumber;
                                    Channel.V1EnterpriseOid = NewChannel.V1EnterpriseOid;
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                // If not found in the existing entries, add it
                                NewChannel.ID = _NextEntryID++;
                                // The ID is taken before the channel is added, so an add that
                                // fails later still consumes a number.
                                OriginalChannelList.AddCandidate(NewChannel);
                            }
                        }

                        // Second pass covers v2/v3 notifications, picked from all generated nodes
                        // by their Notification usage rather than from Traps.
                        foreach (KeyValuePair<string, MibNode> keyPair in Nodes)
                        {
                            if (keyPair.Value.Usage == Usage.Notification)
                            {
                                SnmpTrapReceiverChannel NewChannel = new SnmpTrapReceiverChannel();
                                NewChannel.SetSPID(IDs.SharedPropertyID.Undefined);

                                NewChannel.ID = -1;
                                NewChannel.Description = keyPair.Value.Description;
                                NewChannel.Name = keyPair.Value.Name;

                                NewChannel.Device = textEdit_NewDevice.Text;
                                NewChannel.Type = SnmpValueTypes.boolean;
                                NewChannel.V23ObjectId = keyPair.Value.Oid;
                                NewChannel.TrapType = SnmpTrapReceiver.TrapTypes.V2V3Notification; 
                                // The comma list is not trimmed, and an empty string still yields
                                // one empty entry; e.g. "a,b" gives 2 values, "" gives 1.
                                string[] Objects = keyPair.Value.Objects.Split(',');
                                NewChannel.NumberOfValues = Objects.Length;
                                foreach (string str in Objects)  NewChannel.Objects.Add(str);

                                // Update existing entries
                                bool found = false;
                                foreach (SnmpTrapReceiverChannel Channel in Channels.Values)
                                {
                                    if (Channel.Device == NewChannel.Device && Channel.Name == NewChannel.Name)
                                    {
                                        // Entry found, update it
                                        Channel.Description = NewChannel.Description;
                                        Channel.V1TrapNumber = NewChannel.V1TrapNumber;

                                        Channel.V23ObjectId = NewChannel.V23ObjectId;
                                        Channel.NumberOfValues = NewChannel.NumberOfValues;
                                        // Copies the list so the existing channel does not share
                                        // the Objects list of the throwaway NewChannel.
                                        Channel.Objects=new List<string>(NewChannel.Objects);
                                        found = true;
                                        break;
                                    }
                                }

                                if (!found)
                                {

                                    // If not found in the existing entries, add it
                                    NewChannel.ID = _NextEntryID++;
                                    OriginalChannelList.AddCandidate(NewChannel);
                                }
                            }
                        }

                        // Now add the new channels
                        foreach (SnmpTrapReceiverChannel NewChannel in OriginalChannelList.Values)
                        {
                            // Adding only after both passes keeps Channels unchanged while it is
                            // enumerated above, and channels added by this import are not matched
                            // against each other; a channel whose add throws is dropped without
                            // notice.
                            try
                            {
                                Channels.AddCandidate(NewChannel);
                            }
                            catch (Exception exp) { }
                        }
                    }
                    catch (Exception exp)
                    {
                        string msg = Environment.NewLine + "Error generating MIB Nodes : " + exp.Message;
                        // The box text is cut before the first "Use" in the message, e.g. "... :
                        // Bad import. Use X" shows up to "Bad import. ", while the full text goes
                        // to the trace.
                        int index = msg.IndexOf("Use");
                        string msgShort = msg;
                        if (index >= 0 && index < msg.Length)
                        {
                            msgShort = msg.Substring(0, index);
                        }

                        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Editors.SnmpManager.SnmpManagerNodesEditorForm));
                        MsgBoxes.Error(msgShort);
                        // Appends every inner exception message so the trace holds the whole
                        // chain; channels already updated in place before the failure stay
                        // updated.
                        while (exp.InnerException != null)
                        {
                            msg += " : " + exp.InnerException.Message;
                            exp = exp.InnerException;
                        }
                        SimpleTrace.Error("SnmpManagerEditor: " + msg);
                    }
                }
                catch (Exception exp)
                {
                    // Reached by errors opening or parsing files, which happen before any channel
                    // is touched, so Channels is unchanged and the user sees no message.
                    SimpleTrace.Error("SNMP MIB Node Editor - Error importing channels: " + exp.Message);
                }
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

        /// <summary>
        /// Designer layout: the device text box starts as "newDeviceClass", OK and Cancel close the
        /// modal dialog through their DialogResult, and only Import runs an import.
        /// </summary>
        private void InitializeComponent()
        {
            this.textEdit_NewDevice = new DevExpress.XtraEditors.TextEdit();
            this.button_ImportNewDeviceMIB = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_NewDevice.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEdit_NewDevice
            // 
            this.textEdit_NewDevice.EditValue = "newDeviceClass";
            this.textEdit_NewDevice.Location = new System.Drawing.Point(157, 20);
            this.textEdit_NewDevice.Margin = new System.Windows.Forms.Padding(4);
            this.textEdit_NewDevice.Name = "textEdit_NewDevice";
            this.textEdit_NewDevice.Size = new System.Drawing.Size(171, 22);
            this.textEdit_NewDevice.TabIndex = 10;
            // 
            // button_ImportNewDeviceMIB
            // 
            this.button_ImportNewDeviceMIB.Location = new System.Drawing.Point(350, 12);
            this.button_ImportNewDeviceMIB.Name = "button_ImportNewDeviceMIB";
            this.button_ImportNewDeviceMIB.Size = new System.Drawing.Size(59, 30);
            this.button_ImportNewDeviceMIB.TabIndex = 14;
            this.button_ImportNewDeviceMIB.Text = "Import";
            this.button_ImportNewDeviceMIB.Click += new System.EventHandler(this.button_ImportNewDeviceMIB_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(334, 61);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 15;
            this.button_Cancel.Text = "Cancel";
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(253, 61);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 16;
            this.button_OK.Text = "OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 17);
            this.label1.TabIndex = 17;
            this.label1.Text = "Device Class Name";
            // 
            // ImportMibForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 99);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textEdit_NewDevice);
            this.Controls.Add(this.button_ImportNewDeviceMIB);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ImportMibForm";
            this.Text = "MIB Import";
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_NewDevice.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
