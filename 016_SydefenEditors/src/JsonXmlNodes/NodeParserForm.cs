/*
 * Loads a JSON, JSON-P or XML document, shows its nodes in a tree list, and returns the checked
 * rows as a JsonXmlNodesChannelList. The document comes from a local file, a text dialog or a web
 * request. Setting EditValue copies the request settings and existing channels into a working
 * list, fills the controls and rebuilds the tree from the cached response. ReadUrl fetches new
 * content and rebuilds the same way. Both paths turn XML into JSON, strip a JSON-P wrapper, parse
 * into a TreeView, match its nodes to stored channels by tree path, then copy it into the tree
 * list. Reading EditValue gathers the checked rows back into a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.Utils.JsonTools;
using Sydefen.Definitions.ChannelBasis;
using Sydefen.Definitions.Logging;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions;
using Sydefen.Resources;
using Sydefen.Definitions.JsonXmlNodes;



namespace Sydefen.Editors.JsonXmlNodes
{
    public partial class NodeParserForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Names the name validator must not hand out. GenerateChannelName counts a match here as
        /// one more occurrence of the name. EditValue replaces the contents on set and copies them
        /// into a fresh list on get.
        /// </summary>
        private Definitions.Common.StringList _UnallowedNames = new Definitions.Common.StringList();
        /// <summary>
        /// Working copy of the list passed to EditValue: request settings, the cached raw response
        /// and the existing channels keyed by ID text. Tree rows find their channel by comparing
        /// tree paths with channel.TreePath. Export writes this list, not the rows currently
        /// checked in the tree.
        /// </summary>
        private JsonXmlNodesChannelList _JsonXmlNodesChannelEntryList = new JsonXmlNodesChannelList();
        /// <summary>
        /// After EditValue is set, one more than the largest channel key seen so far. Keys "3" and
        /// "7" give 8. The setter only raises it and never resets it, so a later Import keeps a
        /// higher value from earlier. GetNodeDada takes IDs from here for new rows.
        /// </summary>
        private int _NextEntryID = 0;
        /// <summary>
        /// Shared tally for CheckName, which only adds to it. GenerateChannelName sets it to zero
        /// before each count and reads it afterwards.
        /// </summary>
        private int _NameCounter;
        
        public NodeParserForm()
        {
            // Init clears and refills item lists of controls created here, so it must run second.
            this.InitializeComponent();
            this.Init();
        }

        /// <summary>
        /// Fills the drop-down lists. The authentication and request type combos hold enum values,
        /// which FillResultList and ReadUrl cast straight back. The response format combo holds
        /// display strings, which must go through GetQueryTypeFromString.
        /// </summary>
        private void Init()
        {
            this.cmbEditAuthentication.Properties.Items.Clear();
            this.cmbEditAuthentication.Properties.Items.Add(Sydefen.Definitions.AuthenticationTypes.None);
            this.cmbEditAuthentication.Properties.Items.Add(Sydefen.Definitions.AuthenticationTypes.BasicAuthentication);

            this.cmbEditRequestType.Properties.Items.Clear();
            this.cmbEditRequestType.Properties.Items.Add(WebRequestTypes.GET);
            this.cmbEditRequestType.Properties.Items.Add(WebRequestTypes.POST);
            this.cmbEditRequestType.Properties.Items.Add(WebRequestTypes.PUT);

            this.cmbEditResponseFormat.Properties.Items.Clear();
            this.cmbEditResponseFormat.Properties.Items.Add(GetQueryTypeString(Sydefen.Definitions.QueryFormat.JSON));
            this.cmbEditResponseFormat.Properties.Items.Add(GetQueryTypeString(Sydefen.Definitions.QueryFormat.JSONP));
            this.cmbEditResponseFormat.Properties.Items.Add(GetQueryTypeString(Sydefen.Definitions.QueryFormat.XML));

            // The seven data types offered per row. BuildTreeList maps every parsed value onto one
            // of these same type names, so the cell's value is always one of the listed choices.
            this.repositoryItemCmbEditDataType.Items.Add((TypeSurrogate.Create(typeof(bool).FullName)));
            this.repositoryItemCmbEditDataType.Items.Add((TypeSurrogate.Create(typeof(int).FullName)));
            this.repositoryItemCmbEditDataType.Items.Add((TypeSurrogate.Create(typeof(uint).FullName)));
            this.repositoryItemCmbEditDataType.Items.Add((TypeSurrogate.Create(typeof(string).FullName)));
            this.repositoryItemCmbEditDataType.Items.Add((TypeSurrogate.Create(typeof(double).FullName)));
            this.repositoryItemCmbEditDataType.Items.Add((TypeSurrogate.Create(typeof(DateTime).FullName)));
            this.repositoryItemCmbEditDataType.Items.Add((TypeSurrogate.Create(typeof(object).FullName)));
        }

        /// <summary>
        /// Turns a format into the text shown in the response format combo. Any format other than
        /// these three gives "n.a.", which is not one of the combo items.
        /// </summary>
        private string GetQueryTypeString(Definitions.QueryFormat queryFormat)
        {
            if (queryFormat == Sydefen.Definitions.QueryFormat.JSON)
            {
                return "JSON";
            }
            else if (queryFormat == Sydefen.Definitions.QueryFormat.JSONP)
            {
                return "JSON-P";
            }
            else if (queryFormat == Sydefen.Definitions.QueryFormat.XML)
            {
                return "XML";
            }
            return "n.a.";
        }

        /// <summary>
        /// Inverse of GetQueryTypeString, so both must use the same strings. Any other text,
        /// including a null SelectedItem, gives NOT_DEFINED.
        /// </summary>
        private Definitions.QueryFormat GetQueryTypeFromString(string queryFormat)
        {
            if (queryFormat == "JSON")
            {
                return Sydefen.Definitions.QueryFormat.JSON;
            }
            else if (queryFormat == "JSON-P")
            {
                return Sydefen.Definitions.QueryFormat.JSONP;
            }
            else if (queryFormat == "XML")
            {
                return Sydefen.Definitions.QueryFormat.XML;
            }
            return Sydefen.Definitions.QueryFormat.NOT_DEFINED;
        }

        public JsonXmlNodesChannelList EditValue
        {
            get
            {
                // Builds a new list from the current controls and tree rows on each read. Rows
                // without an ID get new ones, but the row's ID cell keeps -1, so each read numbers
                // such rows again.
                JsonXmlNodesChannelList result = FillResultList();
                // A fresh StringList is used so the caller never holds the form's own
                // _UnallowedNames.
                result.UnallowedNames = new Definitions.Common.StringList();
                if (this._UnallowedNames != null)
                {
                    result.UnallowedNames.AddRange(this._UnallowedNames);
                }
                return (result);
            }
            set
            {
                // Order matters here. Settings are copied first, then the channels are added, and
                // only then is the tree rebuilt. FillTreeList reads the cached response, the
                // format and the channel list.
                this._JsonXmlNodesChannelEntryList.Clear();
                _JsonXmlNodesChannelEntryList.Url = value.Url;
                this._JsonXmlNodesChannelEntryList.Timeout = value.Timeout;
                _JsonXmlNodesChannelEntryList.Type = value.Type;
                _JsonXmlNodesChannelEntryList.RequestType = value.RequestType;
                _JsonXmlNodesChannelEntryList.Body = value.Body;
                _JsonXmlNodesChannelEntryList.LastRequestResponse = value.LastRequestResponse;
                _JsonXmlNodesChannelEntryList.Format = value.Format;
                _JsonXmlNodesChannelEntryList.Authentication = value.Authentication;
                _JsonXmlNodesChannelEntryList.User = value.User;
                _JsonXmlNodesChannelEntryList.Password = value.Password;
                _JsonXmlNodesChannelEntryList.Headers = value.Headers;
                _JsonXmlNodesChannelEntryList.Cookies = value.Cookies;
                this.textEditUrl.EditValue = _JsonXmlNodesChannelEntryList.Url;
                this.textEditBody.Text = _JsonXmlNodesChannelEntryList.Body;
                this.memoEdit_Cookies.Text = _JsonXmlNodesChannelEntryList.Cookies;
                this.memoEdit_Headers.Text = _JsonXmlNodesChannelEntryList.Headers;

                // If assigning the timeout throws, the error is ignored and the spin edit keeps
                // its previous value.
                try
                {
                    this.spinEditTimeout.EditValue = _JsonXmlNodesChannelEntryList.Timeout;
                }
                catch
                {
                }

                // If Type matches none of the three cases, no radio button is changed by this
                // setter.
                if (_JsonXmlNodesChannelEntryList.Type == RequestType.File)
                {
                    this.radioButton_LocaleFile.Checked = true;
                }
                else if (_JsonXmlNodesChannelEntryList.Type == RequestType.WebRequest)
                {
                    this.radioButton_WebRequest.Checked = true;
                }
                else if (_JsonXmlNodesChannelEntryList.Type == RequestType.Text)
                {
                    this.radioButton_Textbox.Checked = true;
                }

                this.cmbEditRequestType.SelectedItem = _JsonXmlNodesChannelEntryList.RequestType;
                this.cmbEditResponseFormat.SelectedItem = GetQueryTypeString(_JsonXmlNodesChannelEntryList.Format);
                this.cmbEditAuthentication.SelectedItem = _JsonXmlNodesChannelEntryList.Authentication;
                this.textEditUser.Text = _JsonXmlNodesChannelEntryList.User;
                this.textEditPassword.Text = _JsonXmlNodesChannelEntryList.Password;

                // Selects the request type a second time, but only when it is one of the items
                // Init added.
                if (this.cmbEditRequestType.Properties.Items.Contains(_JsonXmlNodesChannelEntryList.RequestType))
                {
                    this.cmbEditRequestType.SelectedItem = _JsonXmlNodesChannelEntryList.RequestType;
                }

                // Each key must be an integer in text form. A key like "12" adds the entry and
                // raises _NextEntryID to at least 12. A non-numeric key makes Convert.ToInt32
                // throw after its entry was added, and the exception leaves the setter.
                foreach (string key in value.Keys)
                {
                    this._JsonXmlNodesChannelEntryList.Add(key, value[key]);
                    int id = Convert.ToInt32(key);
                    if (id > _NextEntryID)
                    {
                        _NextEntryID = id;
                    }
                }

                // Runs before the increment. Rows named "root" plus an ID during this rebuild
                // therefore use the highest existing ID, not the next free one.
                this.FillTreeList();
                this._NextEntryID++;

                // Replaced after the tree is built. Tree building does not read this list.
                this._UnallowedNames.Clear();
                if (value.UnallowedNames != null)
                {
                    this._UnallowedNames.AddRange(value.UnallowedNames);
                }
            }
        }

        private JsonXmlNodesChannelList FillResultList()
        {
            JsonXmlNodesChannelList result = new JsonXmlNodesChannelList();

            // Format comes from the working list, which cmbEditResponseFormat_SelectedIndexChanged
            // keeps in step with the combo.
            result.Format = _JsonXmlNodesChannelEntryList.Format;
            result.Url = this.textEditUrl.Text;
            // If no radio button is checked, Type keeps the default of a new list.
            if (this.radioButton_LocaleFile.Checked)
            {
                result.Type = RequestType.File;
            }
            else if (this.radioButton_WebRequest.Checked)
            {
                result.Type = RequestType.WebRequest;
            }
            else if (this.radioButton_Textbox.Checked)
            {
                result.Type = RequestType.Text;
            }
            result.Body = this.textEditBody.Text;
            result.LastRequestResponse = _JsonXmlNodesChannelEntryList.LastRequestResponse;

            // The decimal is cast to int, which drops any fraction.
            result.Timeout = (int)spinEditTimeout.Value;
            // Needs an authentication item to be selected. Unboxing a null SelectedItem to the
            // enum throws, and the exception leaves the EditValue getter.
            result.Authentication = (AuthenticationTypes)this.cmbEditAuthentication.SelectedItem;
            result.User = this.textEditUser.Text;
            result.Password = this.textEditPassword.Text;
            result.Headers = this.memoEdit_Headers.Text;
            result.Cookies = this.memoEdit_Cookies.Text;

            // Unlike the authentication cast, a failure here is only logged, and RequestType keeps
            // its default.
            try
            {
                result.RequestType = (WebRequestTypes)this.cmbEditRequestType.SelectedItem;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            // Walks only the top-level rows. GetNodeDada then recurses into every level below
            // them.
            foreach (TreeListNode treeListNode in this.treeList1.Nodes)
            {
                this.GetNodeDada(treeListNode, result);
            }
            
            return (result);
        }

        /// <summary>
        /// Recurses into the children before the row itself. Channels from deeper rows are
        /// therefore added before their parent's channel.
        /// </summary>
        void GetNodeDada(TreeListNode node, JsonXmlNodesChannelList result)
        {
            foreach (TreeListNode subNode in node.Nodes)
            {
                this.GetNodeDada(subNode, result);
            }
            

            // Every row built by BuildTreeList holds a bool here. Unchecked rows produce no
            // channel, but their children were already visited.
            if ((bool)node.GetValue(tcSelectValue.AbsoluteIndex))
            {
                JsonXmlNodesChannel entry = new JsonXmlNodesChannel();
                // The name, tree path and type come straight from the row cells. TreePath is the
                // TreeView FullPath that BuildTreeList stored.
                entry.Name = (string)node.GetValue(this.tcName.AbsoluteIndex);
                entry.TreePath = (string)node.GetValue(this.tcTreeListPath.AbsoluteIndex);
                entry.SpTypeSending = (TypeSurrogate)node.GetValue(this.tcDataType.AbsoluteIndex);
                entry.ID = (int)node.GetValue(this.tcID.AbsoluteIndex);
                entry.SPID = (SharedPropertyID)node.GetValue(this.tcSPID.AbsoluteIndex);
                // -1 is the value BuildTreeList gives rows that matched no existing channel. Such
                // rows get the next free ID, and the counter moves on.
                if (entry.ID == -1)
                {
                    entry.ID = _NextEntryID++;
                }
                result.AddCandidate(entry);
            }
        }


        private void btnRequest_Click(object sender, EventArgs e)
        {
            ReadUrl();
        }

        /// <summary>
        /// Rebuilds the tree from the cached response without making a request. The EditValue
        /// setter uses this after loading a saved list. An exception, for example from a null
        /// response or malformed XML, is logged. If it happens before ClearNodes, the previous rows
        /// stay.
        /// </summary>
        private void FillTreeList()
        {
            JsonParser JsonParser = new JsonParser();
            TreeView treeView = new TreeView();

            try
            {
                string jsonToParse = _JsonXmlNodesChannelEntryList.LastRequestResponse;


                if (_JsonXmlNodesChannelEntryList.Format == Sydefen.Definitions.QueryFormat.XML)
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // With no resolver, loading the XML fetches no external DTDs or entities.
                    doc.XmlResolver = null;
                    doc.LoadXml(jsonToParse);
                    // Turns the XML into JSON text, so the single JSON parser below handles all
                    // three formats.
                    jsonToParse = Newtonsoft.Json.JsonConvert.SerializeXmlNode(doc);
                }
                else if (_JsonXmlNodesChannelEntryList.Format == Sydefen.Definitions.QueryFormat.JSONP)
                {
                    // Keeps the text between the first "(" and the last ")". For cb({"a":1});
                    // startIdx is 2, then 3; endIdx is 10, giving the 7 characters {"a":1}. If a
                    // parenthesis is missing or ")" comes first, the text is parsed unchanged.
                    int startIdx = jsonToParse.IndexOf('(');
                    int endIdx = jsonToParse.LastIndexOf(')');
                    if (startIdx < endIdx && startIdx >= 0)
                    {
                        startIdx += 1;
                        jsonToParse = jsonToParse.Substring(startIdx, endIdx - startIdx);
                    }
                }
                // The TreeView is only a parse target. SyncNodeSelection must run before
                // BuildTreeList, because BuildTreeList reads each node's Checked flag and the
                // pruned channel list.
                JsonParser.ParseJSON_DoubleValueKeyAware(jsonToParse, ref treeView);
                SyncNodeSelection(treeView);
                this.treeList1.ClearNodes();
                BuildTreeList(treeView.Nodes, null);
                this.treeList1.ExpandAll();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Loads new content from the source chosen by the radio buttons, caches the raw text and
        /// rebuilds the tree. Any exception, including one from reading the file or parsing, is
        /// logged. The tree is left unchanged when the failure comes before ClearNodes.
        /// </summary>
        private void ReadUrl()
        {
            JsonParser JsonParser = new JsonParser();
            string jsonToParse = "";
            string body = "";
            TreeView treeView = new TreeView();

            try
            {
                if(this.radioButton_LocaleFile.Checked)
                {
                    // The URL box holds a file path in this mode.
                    jsonToParse = System.IO.File.ReadAllText((string)this.textEditUrl.EditValue);
                }
                else if (this.radioButton_Textbox.Checked)
                {
                    InputTextForm inputTextForm = new InputTextForm();
                    if (inputTextForm.ShowDialog() == DialogResult.OK)
                    {
                        // If the input dialog is cancelled, the tree and the cached response are kept.
                        jsonToParse = inputTextForm.memoEdit_Text.Text;
                    }
                    else
                    {
                        // Returning here skips the cache update and the rebuild.
                        return;
                    }
                }
                else if(this.radioButton_WebRequest.Checked)
                {
                    // A GET request never sends the body text, even when the box is not empty.
                    if((WebRequestTypes)this.cmbEditRequestType.SelectedItem != WebRequestTypes.GET)
                    {
                        body = this.textEditBody.Text;
                    }

                    Sydefen.Definitions.Authentication authentication = new Authentication();
                    authentication.AuthenticationType = (AuthenticationTypes)this.cmbEditAuthentication.SelectedItem;
                    authentication.User = this.textEditUser.Text;
                    authentication.Password = this.textEditPassword.Text;

                    string result;
                    
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    string allheader = this.memoEdit_Headers.Text;
                    // Splitting on the characters of NewLine splits on '\r' and '\n' separately. A
                    // "\r\n" line break therefore leaves empty entries, which the check below
                    // skips.
                    var rows = allheader.Split(Environment.NewLine.ToArray());
                    foreach (var row in rows)
                    {
                        if(string.IsNullOrEmpty(row))
                        {
                            continue;
                        }
                        // Only lines with exactly one '=' are used. "Accept=application/json"
                        // gives the key Accept. "a=b=c" and lines without '=' are dropped. A
                        // repeated name makes Add throw, and the outer catch logs it, so nothing
                        // is requested.
                        var splittedRow = row.Split('=');
                        if (splittedRow.Length == 2)
                        {
                            headers.Add(splittedRow[0], splittedRow[1]);
                        }
                    }

                    Dictionary<string, string> cookies = new Dictionary<string, string>();
                    string allcookies = this.memoEdit_Cookies.Text;
                    rows = allcookies.Split(Environment.NewLine.ToArray());
                    foreach (var row in rows)
                    {
                        if (string.IsNullOrEmpty(row))
                        {
                            continue;
                        }
                        var splittedRow = row.Split('=');
                        if (splittedRow.Length == 2)
                        {
                            cookies.Add(splittedRow[0], splittedRow[1]);
                        }
                    }

                    // The timeout box holds seconds, from 1 to 60. A value of 30 is passed as
                    // 30000 milliseconds. On failure, the message shows the error and any response
                    // text, and the method returns before the cache changes.
                    if (!Utils.NetworkAndWebClasses.WebRequests.Request((string)this.textEditUrl.EditValue, 
                        authentication, headers, body, (int)spinEditTimeout.Value * 1000, 
                        (Sydefen.Definitions.WebRequestTypes)this.cmbEditRequestType.SelectedItem,
                        this._JsonXmlNodesChannelEntryList.Format, out jsonToParse, out result
                        , false, cookies: cookies))
                    {
                        Utils.MsgBoxes.Error("Error requesting the url.\r\n Error: " +
                            result + " \r\n Response: " + jsonToParse);
                        return;
                    }
                    else
                    {
                        // A successful response is written to the trace at error level.
                        SimpleTrace.Error("JsonParser Import response: " + jsonToParse);
                    }
                }

                // The raw text is cached before any conversion. FillTreeList can then convert it
                // again with the format stored alongside it. If no source radio is checked, an
                // empty string is cached and parsed.
                _JsonXmlNodesChannelEntryList.LastRequestResponse = jsonToParse;

                // Uses the same XML and JSON-P handling as FillTreeList.
                if (_JsonXmlNodesChannelEntryList.Format == Sydefen.Definitions.QueryFormat.XML)
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(jsonToParse);
                    jsonToParse = Newtonsoft.Json.JsonConvert.SerializeXmlNode(doc);
                }
                else if(_JsonXmlNodesChannelEntryList.Format == Sydefen.Definitions.QueryFormat.JSONP)
                {
                    int startIdx = jsonToParse.IndexOf('(');
                    int endIdx = jsonToParse.LastIndexOf(')');
                    if (startIdx < endIdx && startIdx >=0)
                    {
                        startIdx += 1;
                        jsonToParse = jsonToParse.Substring(startIdx, endIdx-startIdx);
                    }
                }

                JsonParser.ParseJSON_DoubleValueKeyAware(jsonToParse, ref treeView);
                SyncNodeSelection(treeView);
                this.treeList1.ClearNodes();
                BuildTreeList(treeView.Nodes, null);
                this.treeList1.ExpandAll();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Appends one tree list row per TreeView node, depth-first in the TreeView's order, and
        /// recurses with the new row as parent.
        /// </summary>
        private void BuildTreeList(TreeNodeCollection nodes, TreeListNode parentNode)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                TypeSurrogate ts = null;
                string strValue = string.Empty;
                // Nodes without a tag get an empty value and no data type.
                if (nodes[i].Tag != null)
                {
                    if (((JsonNodeTag)nodes[i].Tag).Value != null)
                    {
                        Type valueType = ((JsonNodeTag)nodes[i].Tag).Value.GetType();

                        ts = ((JsonNodeTag)nodes[i].Tag).IsValueTag ? TypeSurrogate.Create(valueType.ToString()) : null; 
                        // Maps the runtime type of the parsed value onto the seven combo choices.
                        // Every signed integer width becomes Int32, every unsigned width becomes
                        // UInt32, and Single and Double become Double. Any other type becomes
                        // Object. An Int64 value therefore shows as System.Int32.
                        if (valueType == typeof(System.Int16))
                        {
                            ts = TypeSurrogate.Create(typeof(int).FullName);
                        }
                        else if (valueType == typeof(System.Int32))
                        {
                            ts = TypeSurrogate.Create(typeof(int).FullName);
                        }
                        else if (valueType == typeof(System.Int64))
                        {
                            ts = TypeSurrogate.Create(typeof(int).FullName);
                        }
                        else if (valueType == typeof(System.UInt16))
                        {
                            ts = TypeSurrogate.Create(typeof(uint).FullName);
                        }
                        else if (valueType == typeof(System.UInt32))
                        {
                            ts = TypeSurrogate.Create(typeof(uint).FullName);
                        }
                        else if (valueType == typeof(System.UInt64))
                        {
                            ts = TypeSurrogate.Create(typeof(uint).FullName);
                        }
                        else if (valueType == typeof(System.Boolean))
                        {
                            ts = TypeSurrogate.Create(typeof(bool).FullName);
                        }
                        else if (valueType == typeof(System.Single))
                        {
                            ts = TypeSurrogate.Create(typeof(double).FullName);
                        }
                        else if (valueType == typeof(System.Double))
                        {
                            ts = TypeSurrogate.Create(typeof(double).FullName);
                        }
                        else if (valueType == typeof(System.String))
                        {
                            ts = TypeSurrogate.Create(typeof(string).FullName);
                        }
                        else
                        {
                            ts = TypeSurrogate.Create(typeof(object).FullName);
                        }
                    }
                    strValue = ((JsonNodeTag)nodes[i].Tag).ValueAsString;
                }

                // The default name is the node's TreeView path. A node with an empty path is named
                // "root" plus the current _NextEntryID.
                string eintrName = nodes[i].FullPath;
                if (string.IsNullOrEmpty(eintrName))
                {
                    eintrName = "root" + _NextEntryID.ToString();
                }
                int ID = -1;

                bool inUse = false;
                Sydefen.Definitions.IDs.SharedPropertyID SPID = new SharedPropertyID();
                bool selectValue = nodes[i].Checked;
                // A stored channel on the same path overrides the name, ID, in-use flag, shared
                // property ID and type, and forces the row to be checked.
                JsonXmlNodesChannel jsonXmlNodesChannel = FindNodeChannel(nodes[i]);
                if(jsonXmlNodesChannel != null)
                {
                    eintrName = jsonXmlNodesChannel.Name;
                    ID = jsonXmlNodesChannel.ID;
                    inUse = jsonXmlNodesChannel.GetInUse();
                    SPID = jsonXmlNodesChannel.SPID;
                    ts = jsonXmlNodesChannel.SpTypeSending;
                    selectValue = true;
                }

                // AppendNode takes the values by column position. The order must match the
                // designer's columns: Name, Value, SelectValue, DataType, Tag, ID, SPID, InUse,
                // TreeListPath.
                object[] Osl = new object[9] { eintrName, strValue, selectValue, ts, nodes[i].Tag, ID, SPID, inUse, nodes[i].FullPath};
                TreeListNode t = this.treeList1.AppendNode(Osl, parentNode);

                if (nodes[i].Nodes.Count > 0)
                {
                    this.BuildTreeList(nodes[i].Nodes, t);
                }
            }
        }

        /// <summary>
        /// Linear scan that compares the node's FullPath with each channel's TreePath. It returns
        /// the first match in enumeration order, or null.
        /// </summary>
        private JsonXmlNodesChannel FindNodeChannel(TreeNode treeNode)
        {
            JsonXmlNodesChannel foundChannel = null;
            foreach (JsonXmlNodesChannel channel in _JsonXmlNodesChannelEntryList.Values)
            {
                if(channel.TreePath == treeNode.FullPath)
                {
                    foundChannel = channel;
                    break; 
                }
            }
            return foundChannel;
        }

        private void SyncNodeSelection(TreeView treeView)
        {
            // The order matters. Nodes are checked first, then channels whose path no longer
            // appears in the new document are removed. BuildTreeList then sees only the channels
            // that survived.
            this.UpdateNodeSelection(treeView);
            this.ClearUnavailableChannels(treeView);
        }

        private void UpdateNodeSelection(TreeView treeView)
        {
            foreach (TreeNode treenode in treeView.Nodes)
            {
                CheckSelectedNodes(treenode);
            }
        }

        private void ClearUnavailableChannels(TreeView treeView)
        {
            // Matches are collected first and removed in a second loop, so the Values enumeration
            // is not changed while it runs.
            List<JsonXmlNodesChannel> removeAbleChannls = new List<JsonXmlNodesChannel>();
            foreach (JsonXmlNodesChannel channel in _JsonXmlNodesChannelEntryList.Values)
            {
                bool match = false;
                foreach (TreeNode treenode in treeView.Nodes)
                {
                    if(NodeExisting(treenode, channel.TreePath))
                    {
                        match = true;
                        break;
                    }
                }

                if(!match)
                {
                    removeAbleChannls.Add(channel);
                }
            }

            foreach (JsonXmlNodesChannel channel in removeAbleChannls)
            {
                _JsonXmlNodesChannelEntryList.RemoveCandidate(channel);
            }
        }
        /// <summary>
        /// Searches the node and its whole subtree for a HelperFunctions.GetTreePath result equal
        /// to pathToMatch. Children are searched before the node itself.
        /// </summary>
        private bool NodeExisting(TreeNode node, string pathToMatch)
        {
            bool match = false;
            foreach (TreeNode treenode in node.Nodes)
            {
                if (NodeExisting(treenode, pathToMatch))
                {
                    match = true;
                    break;
                }
            }

            if (pathToMatch == HelperFunctions.GetTreePath(node))
            {
                match = true;
            }
            return match;
        }

        /// <summary>
        /// Walks the subtree children-first. It sets Checked on each node whose path equals some
        /// channel's TreePath and never clears a check. The return only ends the channel loop for
        /// this node.
        /// </summary>
        private void CheckSelectedNodes(TreeNode node)
        {
            foreach (TreeNode treenode in node.Nodes)
            {
                CheckSelectedNodes(treenode);
            }

            foreach (JsonXmlNodesChannel channel in _JsonXmlNodesChannelEntryList.Values)
            {
                if(HelperFunctions.GetTreePath(node) == channel.TreePath)
                {
                    node.Checked = true;
                    return;
                }
            }
        }

        private void treeList1_CustomNodeCellEditForEditing(object sender, GetCustomNodeCellEditEventArgs e)
        {
            try
            {
                // Only rows whose tag marks a value get the check editor here. A null tag makes
                // IsValueTag throw, and the exception is logged.
                if (e.Column.FieldName == "tcSelectValue" && ((JsonNodeTag)e.Node.GetValue(tcTag.AbsoluteIndex)).IsValueTag)
                {
                    e.RepositoryItem = this.treeList1.RepositoryItems["repositoryItemCheckEditSelectValue"];
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListNode node = this.treeList1.FocusedNode;
            int colIdx = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            try
            {
                // The value column is display only, so its editor never opens.
                if (colIdx == this.tcValue.AbsoluteIndex)
                {
                    e.Cancel = true;
                }

                // The data type can be changed only on value rows that are not in use.
                if (colIdx == this.tcDataType.AbsoluteIndex)
                {
                    if(!((JsonNodeTag)node.GetValue(this.tcTag.AbsoluteIndex)).IsValueTag)
                    {
                        e.Cancel = true;
                    }

                    bool nodeIsValue = (JsonNodeTag)node.GetValue(this.tcTag.AbsoluteIndex) != null &&
                        ((JsonNodeTag)node.GetValue(this.tcTag.AbsoluteIndex)).IsValueTag;
                    if (((bool)node.GetValue(this.tcInUse.AbsoluteIndex)) && nodeIsValue)
                    {
                        e.Cancel = true;
                    }
                }
                else if (colIdx == this.tcSelectValue.AbsoluteIndex)
                {
                }
                else if (colIdx == this.tcName.AbsoluteIndex)
                {
                    // Names can be edited only on rows whose tag exists and marks a value.
                    if(node.GetValue(tcTag.AbsoluteIndex) == null)
                    {
                        e.Cancel = true;
                    }
                    else if (!((JsonNodeTag)node.GetValue(this.tcTag.AbsoluteIndex)).IsValueTag)
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        // The designer wires the data type cell editor to this handler; the chosen type is read
        // from the tree when the form closes.
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting the form's DialogResult closes it when it is shown as a modal dialog.
            DialogResult = DialogResult.Cancel;
        }

        private void textEditUrl_EditValueChanged(object sender, EventArgs e)
        {
            // Shows the full URL or path as a tooltip.
            this.textEditUrl.ToolTip = (string)this.textEditUrl.EditValue;
        }

        private void repositoryItemTextEditName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Replaces the typed name with one no row or unallowed entry already uses. An
                // empty name is built from InvisibleRes.OUTPUT_NAME instead.
                string name = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = GenerateChannelName(name, InvisibleRes.OUTPUT_NAME, _UnallowedNames);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private string GenerateChannelName(string Name, string StandardName, Sydefen.Definitions.Common.StringList UnallowedNames)
        {
            string NewName = string.Empty;
            _NameCounter = 0;

            // An empty name tries the standard name with a three-digit suffix, starting at the
            // number of rows already named exactly the standard name. It counts up until no row
            // and no unallowed entry matches. With "Out": no rows named "Out" gives suffix 0.
            // "Out000" and "Out001" are taken, so "Out002" is returned.
            if (Name == string.Empty)
            {
                CheckName(this.treeList1.Nodes, StandardName);
                int suffix = _NameCounter;
                do
                {
                    NewName = StandardName + suffix.ToString("000");
                    _NameCounter = 0;
                    CheckName(this.treeList1.Nodes, NewName);
                    if (UnallowedNames.Contains(NewName))
                    {
                        _NameCounter++;
                    }
                    suffix++;
                } while (_NameCounter > 0);

            }
            else
            {
                CheckName(this.treeList1.Nodes, Name);
                if (UnallowedNames.Contains(Name))
                {
                    _NameCounter++;
                }
                // A name is kept as typed when no row has it yet; otherwise it gets the count of
                // rows with that name as a three-digit suffix. Example: "Temp" found once becomes
                // "Temp001". A name in UnallowedNames counts as one more occurrence.
                NewName = (_NameCounter > 0) ? Name + _NameCounter.ToString("000") : Name;
            }
            return NewName;
        }

        /// <summary>
        /// Counts rows at any depth whose name cell exactly matches Name (case-sensitive). It adds
        /// to _NameCounter instead of returning a count, so the caller must reset the counter
        /// first.
        /// </summary>
        private void CheckName(TreeListNodes nodes, string Name)
        {
            for (int cnt = 0; cnt < nodes.Count; cnt++)
            {
                if ((string)nodes[cnt].GetValue(tcName.AbsoluteIndex) == Name)
                {
                    _NameCounter++;
                }

                if (nodes[cnt].Nodes.Count > 0)
                {
                    CheckName(nodes[cnt].Nodes, Name);
                }
            }
        }

        private void Export(string filename, JsonXmlNodesChannelList channelList)
        {
            // Opening the file is outside the try, so an error there reaches the click handler.
            // The file is created or overwritten before serializing, so a logged serialization
            // error can leave it partly written. The writer is closed in every case.
            System.IO.TextWriter tw = new System.IO.StreamWriter(filename);
            try
            {
                System.Xml.Serialization.XmlSerializer writer =
                    new System.Xml.Serialization.XmlSerializer(this._JsonXmlNodesChannelEntryList.GetType());
                writer.Serialize(tw, channelList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("JSON/XML Node Editor: Error exporting channels" + ex.ToString());
            }
            finally
            {
                tw.Close();
            }
        }

        private void Import(string filename)
        {
            JsonXmlNodesChannelList result = new JsonXmlNodesChannelList();
            System.IO.TextReader tr = new System.IO.StreamReader(filename);

            try
            {
                // Takes the serializer from the shared provider. Assigning EditValue then resets
                // the form to the imported list. A deserialization failure is logged and leaves
                // the form as it was.
                System.Xml.Serialization.XmlSerializer s = Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(typeof(JsonXmlNodesChannelList));
                result = (JsonXmlNodesChannelList)s.Deserialize(tr);
                this.EditValue = result;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("JSON/XML Node Editor: Error importing channels" + ex.ToString());
            }
            finally
            {
                tr.Close();
            }
        }


        private void bBtntemImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.Import(dlg.FileName);
            }
        }

        private void bBtnItemExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "XML (*.xml)|*.xml| (*.*)|*.*";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Nothing is written, and no message is shown, when the working list holds no
                // channels.
                if (this._JsonXmlNodesChannelEntryList.Count > 0)
                {
                    this.Export(dlg.FileName, this._JsonXmlNodesChannelEntryList);
                }
            }
        }

        private void cmbEditResponseFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The working list's Format is what ReadUrl, FillTreeList and FillResultList use.
            // Changing the combo does not parse the cached response again.
            _JsonXmlNodesChannelEntryList.Format = GetQueryTypeFromString((string)cmbEditResponseFormat.SelectedItem);
        }

        private void radioButton_LocaleFile_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio handlers use the same expression, because switching in the radio group
            // raises CheckedChanged on the button that loses its check too. Choosing the text box
            // option after one of these two therefore disables the request settings group.
            this.groupBox1.Enabled = this.radioButton_WebRequest.Checked;
        }

        private void radioButton_WebRequest_CheckedChanged(object sender, EventArgs e)
        {
            this.groupBox1.Enabled = this.radioButton_WebRequest.Checked;
        }

        private void repositoryItemCheckEditSelected_EditValueChanged(object sender, EventArgs e)
        {
            // Applies to the focused row. The editor's state is written into the cell right away,
            // and the same value goes to every row below it.
            TreeListNode node = this.treeList1.FocusedNode;
            CheckEdit checkEdit = (CheckEdit)sender;
            node.SetValue(tcSelectValue.AbsoluteIndex, checkEdit.Checked);
            SelectAllSubnodes(node, checkEdit.Checked);
        }

        /// <summary>
        /// Sets the select cell on every descendant at any depth. The base row itself is left to
        /// the caller.
        /// </summary>
        void SelectAllSubnodes(TreeListNode baseNode, bool select)
        {
            for (int i = 0; i < baseNode.Nodes.Count; i++)
            {
                TreeListNode node = baseNode.Nodes[i];
                node.SetValue(tcSelectValue.AbsoluteIndex, select);

                if (node.Nodes.Count > 0)
                {
                    this.SelectAllSubnodes(node, select);
                }
            }
        }
    }
}
