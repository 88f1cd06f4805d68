// Stand-in for the browsing dialogs of the OPC toolkit (OpcLabs.*.Forms.Browsing). Browsing needs a server, which
// this stand-in cannot reach, so each dialog asks for the value to be typed (computer name, server class, endpoint
// URL, item id or node id) and returns it as the toolkit's dialogs return a chosen one.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OpcLabs.BaseLib.Forms
{
    /// <summary>A dialog with one text box and OK/Cancel.</summary>
    public class TextEntryDialog : Form
    {
        private readonly TextBox _textBox = new TextBox();

        public TextEntryDialog(string title, string prompt)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 110);
            var label = new Label { Text = prompt, Location = new Point(12, 12), Size = new Size(396, 20) };
            _textBox.Location = new Point(12, 36);
            _textBox.Size = new Size(396, 20);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(252, 72), Size = new Size(75, 25) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 72), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { label, _textBox, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string EnteredText
        {
            get { return _textBox.Text.Trim(); }
            set { _textBox.Text = value ?? ""; }
        }
    }
}

namespace OpcLabs.BaseLib.Forms.Browsing.Specialized
{
    /// <summary>Chooses a computer on the network: its name is typed.</summary>
    public class ComputerBrowserDialog : OpcLabs.BaseLib.Forms.TextEntryDialog
    {
        public ComputerBrowserDialog() : base("Computer", "Name or address of the computer:") { }
        public string SelectedName { get { return EnteredText; } set { EnteredText = value; } }
    }
}

namespace OpcLabs.EasyOpc.Forms.Browsing
{
    /// <summary>Chooses an OPC server on a computer: its server class (ProgID) is typed.</summary>
    public class OpcServerDialog : OpcLabs.BaseLib.Forms.TextEntryDialog
    {
        public OpcServerDialog() : base("OPC Server", "Server class (ProgID) of the OPC server:") { }
        public string Location { get; set; } = "";
        public string ServerClass { get { return EnteredText; } set { EnteredText = value; } }
    }
}

namespace OpcLabs.EasyOpc.DataAccess.Forms.Browsing
{
    using OpcLabs.BaseLib.Navigation;
    using OpcLabs.EasyOpc.DataAccess.AddressSpace;

    /// <summary>Chooses an OPC DA item: its item id is typed ("Channel.Device.Tag").</summary>
    public class DAItemDialog : OpcLabs.BaseLib.Forms.TextEntryDialog
    {
        public DAItemDialog() : base("OPC Item", "Item id:") { }

        public ServerDescriptor ServerDescriptor { get; set; } = new ServerDescriptor();

        public DANodeDescriptor NodeDescriptor
        {
            get { return new DANodeDescriptor(EnteredText); }
            set { EnteredText = value == null ? "" : value.ItemId; }
        }

        /// <summary>The typed item; its browse path is the item id split at '.' and '/'.</summary>
        public DANodeElement NodeElement
        {
            get
            {
                string id = EnteredText;
                var path = new BrowsePath();
                foreach (string part in id.Split(new[] { '.', '/' }, StringSplitOptions.RemoveEmptyEntries))
                    path.AppendBrowseName(part);
                string[] names = path.BrowseNames;
                return new DANodeElement { ItemId = id, Name = names.Length > 0 ? names[names.Length - 1] : id, BrowsePath = path, IsLeaf = true };
            }
        }
    }
}

namespace OpcLabs.EasyOpc.UA.Forms.Browsing
{
    using OpcLabs.EasyOpc.UA.AddressSpace;

    /// <summary>Chooses an OPC UA server endpoint: its URL is typed.</summary>
    public class UAHostAndEndpointDialog : OpcLabs.BaseLib.Forms.TextEntryDialog
    {
        private UAEndpointDescriptor _endpoint = new UAEndpointDescriptor("");

        public UAHostAndEndpointDialog() : base("OPC UA Endpoint", "Endpoint URL (opc.tcp://host:port):") { }

        public UAEndpointDescriptor EndpointDescriptor
        {
            get { return _endpoint; }
            set { _endpoint = value ?? new UAEndpointDescriptor(""); EnteredText = _endpoint.UrlString; }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                _endpoint.UrlString = EnteredText;
            base.OnFormClosing(e);
        }
    }

    /// <summary>Chooses a data node of an OPC UA server: its node id ("ns=2;s=Name") is typed.</summary>
    public class UADataDialog : OpcLabs.BaseLib.Forms.TextEntryDialog
    {
        public UADataDialog() : base("OPC UA Data Node", "Node id (e.g. ns=2;s=Machine.Temperature):") { }

        public UAEndpointDescriptor EndpointDescriptor { get; set; } = new UAEndpointDescriptor("");

        /// <summary>The typed node; its browse path is the identifier split at '.' and '/'.</summary>
        public UANodeDescriptor NodeDescriptor
        {
            get
            {
                var descriptor = new UANodeDescriptor(EnteredText) { BrowsePath = new UABrowsePath() };
                foreach (string part in Identifier(EnteredText).Split(new[] { '.', '/' }, StringSplitOptions.RemoveEmptyEntries))
                    descriptor.BrowsePath.Elements.Add(new UABrowsePathElement(part));
                return descriptor;
            }
            set { EnteredText = value == null ? "" : value.NodeId.ExpandedText; }
        }

        /// <summary>The typed node, taken to be a variable (only variables are data nodes).</summary>
        public UANodeElement NodeElement
        {
            get
            {
                UANodeDescriptor d = NodeDescriptor;
                string name = Identifier(EnteredText);
                return new UANodeElement { NodeId = d.NodeId, NodeClass = UANodeClass.Variable, DisplayName = name, BrowseName = name, BrowsePath = d.BrowsePath };
            }
        }

        private static string Identifier(string nodeId)
        {
            foreach (string part in nodeId.Split(';'))
                if (part.Length > 2 && part[1] == '=' && "sigb".IndexOf(part[0]) >= 0)
                    return part.Substring(2);
            return nodeId;
        }
    }
}
