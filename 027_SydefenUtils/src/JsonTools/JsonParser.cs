using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Windows.Forms;

namespace Sydefen.Utils.JsonTools
{
    /// <summary>
    /// Fills a Windows Forms TreeView from JSON text. Each node's Tag is a JsonNodeTag.
    /// </summary>
    public class JsonParser
    {
        /// <summary>
        /// Duplicate keys in an object are merged into an array before the tree is built. Any
        /// exception is traced, and the tree stays cleared.
        /// </summary>
        public void ParseJSON_DoubleValueKeyAware(string jsonString, ref TreeView treeView, bool parseEachArrayElement = true)
        {
            try
            {
                treeView.Nodes.Clear();

                // create virtual root node for parsing
                System.Windows.Forms.TreeNode virtualRootNode = new System.Windows.Forms.TreeNode();
                virtualRootNode.Name = "root";
                virtualRootNode.Text = "root";

                using (StringReader stringReader = new StringReader(jsonString))
                using (JsonTextReader jtr = new JsonTextReader(stringReader))
                {
                    // A hand-driven reader loop is used so that both values of a repeated key
                    // survive.
                    JToken rootToken = DeserializeAndCombineDuplicates(jtr);
                    ParseJsonToken("", rootToken, virtualRootNode, parseEachArrayElement); // parse virtual root node
                }

                // add virtual root node if we have any nodes attached
                if (virtualRootNode.Nodes.Count > 0)
                {
                    // don't add virtual root if we only have one actual child node
                    // in this case add higher level child node instead
                    while (virtualRootNode.Nodes.Count == 1)
                    {
                        // get only child node
                        virtualRootNode = virtualRootNode.Nodes[0];
                    }

                    // add complete node structure under (visible) virtual root node
                    treeView.Nodes.Add(virtualRootNode);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Expects a top-level JSON object; any other root fails inside ParseJObject and is traced.
        /// Only one level of single child is skipped.
        /// </summary>
        public void ParseJSON(string jsonString, ref TreeView treeView, bool parseEachArrayElement = true)
        {
            try
            {
                treeView.Nodes.Clear();

                // create virtual root node for parsing
                System.Windows.Forms.TreeNode virtualRootNode = new System.Windows.Forms.TreeNode();
                virtualRootNode.Name = "root";
                virtualRootNode.Text = "root";

                ParseJObject(jsonString, virtualRootNode, parseEachArrayElement); // parse virtual root node

                // add virtual root node if we have any nodes attached
                if (virtualRootNode.Nodes.Count > 0)
                {
                    if (virtualRootNode.Nodes.Count == 1)
                    {
                        // don't add virtual root - add only actual child node
                        System.Windows.Forms.TreeNode childNode = virtualRootNode.Nodes[0];
                        treeView.Nodes.Add(childNode);
                    }
                    else
                    {
                        // add complete node structure under (visible) virtual root node
                        treeView.Nodes.Add(virtualRootNode);
                    }
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Handles JValue, JProperty, JArray and JObject. Any other token type adds nothing.
        /// </summary>
        private void ParseJsonToken(string name, JToken token, System.Windows.Forms.TreeNode node, bool parseEachArrayElement)
        {
            System.Windows.Forms.TreeNode newNode = new System.Windows.Forms.TreeNode();

            if (token is JValue)
            {
                newNode.Name = name;
                newNode.Text = name;

                // store value as tag to TreeNode
                JsonNodeTag nodeTag = new JsonNodeTag();
                nodeTag.IsValueTag = true;
                try
                {
                    // A value that cannot be converted leaves Value null, but ValueAsString is
                    // still set.
                    nodeTag.Value = token.ToObject(typeof(object));
                }
                catch 
                { 
                }
                nodeTag.ValueAsString = token.ToString();

                newNode.Tag = nodeTag;

                node.Nodes.Add(newNode);
                return;
            }
            else if (token is JProperty)
            {
                // Properties arrive here in first-element-only array mode, which passes the first
                // element's children.
                JProperty jProperty = (JProperty)token;
                newNode.Name = jProperty.Name;
                newNode.Text = token.Path;

                // create tag to store values
                JsonNodeTag nodeTag = new JsonNodeTag();
                nodeTag.IsValueTag = false;
                newNode.Tag = nodeTag;

                if (jProperty.HasValues)
                {
                    foreach (JToken propertyToken in jProperty.Values())
                    {
                        if (propertyToken.Type == JTokenType.Array || propertyToken.Type == JTokenType.Object || propertyToken.Type == JTokenType.Property)
                        {
                            ParseJsonToken(propertyToken.ToString(), propertyToken, newNode, parseEachArrayElement);
                        }
                        else
                        {
                            nodeTag.IsValueTag = true;
                            nodeTag.Value = propertyToken.ToObject(typeof(object));
                        }
                    }
                }
                node.Nodes.Add(newNode);
                return;
            }
            else if (token is JArray)
            {
                // The name comes from the owning property. An array nested directly in an array
                // gets an empty name.
                if (token.Parent is JProperty)
                {
                    JProperty property = (JProperty)token.Parent;
                    newNode.Name = property.Name;
                    newNode.Text = property.Name;
                }

                // create tag to store values
                JsonNodeTag nodeTag = new JsonNodeTag();
                nodeTag.IsValueTag = false;
                newNode.Tag = nodeTag;

                // Children are parsed from the array's text, so their Paths start at the array
                // rather than at the document root.
                ParseJArray(token.ToString(), newNode, parseEachArrayElement); // recursive
                node.Nodes.Add(newNode);
                return;
            }
            else if (token is JObject)
            {
                // Path brackets are dropped for the Name, so "['my key']" becomes "my key". Text
                // keeps the path.
                newNode.Name = token.Path.Replace("['", "").Replace("']", "");
                newNode.Text = token.Path;

                // create tag to store values
                JsonNodeTag nodeTag = new JsonNodeTag();
                nodeTag.IsValueTag = false;
                newNode.Tag = nodeTag;

                ParseJObject(token.ToString(), newNode, parseEachArrayElement); // recursive
                node.Nodes.Add(newNode);
                return;
            }
        }

        private void ParseJArray(string json, System.Windows.Forms.TreeNode node, bool parseEachElement)
        {
            // set array flag and initial element count attribute for tag
            ((JsonNodeTag)node.Tag).IsArray = true;

            // Full mode names the children by index 0, 1, 2 and stores the true element count.
            if (parseEachElement)
            {
                // parse each element listed in array... this might lead to a huge tree structure
                try
                {
                    JArray jArray = JArray.Parse(json);
                    int index = 0;
                    foreach (JToken arrayElement in jArray)
                    {
                        ParseJsonToken(index.ToString(), arrayElement, node, parseEachElement);
                        index++;
                    }

                    // store number of elements as tag attribute
                    ((JsonNodeTag)node.Tag).NumberOfElements = index;
                }
                catch (Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Error("Error parsing JArray: " + ex.Message);
                }
            }
            else
            {
                // parse first element listed in array... this might lead to a undetailed tree structure
                try
                {
                    // Summary mode builds children only from the first element of the array.
                    JArray jArray = JArray.Parse(json);
                    int arrayLength = jArray.Count;
                    if (arrayLength > 0)
                    {
                        JToken firstElementOfArray = jArray[0];
                        if (firstElementOfArray.HasValues)
                        {
                            foreach (JToken arrayElement in firstElementOfArray)
                            {
                                ParseJsonToken(arrayLength.ToString(), arrayElement, node, parseEachElement);
                            }
                        }
                    }

                    // store number of elements as tag attribute
                    if (arrayLength > 20)
                    {
                        arrayLength = 10; // dont draw to many children
                    }
                    ((JsonNodeTag)node.Tag).NumberOfElements = arrayLength;
                }
                catch (Exception ex)
                {
                    Sydefen.Definitions.SimpleTrace.Error("Error parsing JArray: " + ex.Message);
                }
            }
        }

        private void ParseJObject(string json, System.Windows.Forms.TreeNode node, bool parseEachArrayElement)
        {
            try
            {
                // On the duplicate-aware path, keys are already merged, so each key reaches
                // JObject.Parse once.
                System.Collections.Generic.IDictionary<string, JToken> jsonObject = JObject.Parse(json);
                foreach (var childObject in jsonObject)
                {
                    ParseJsonToken(childObject.Key, childObject.Value, node, parseEachArrayElement);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error("Error parsing JObject: " + ex.Message);
            }
        }

        /// <summary>
        /// On entry the reader is on the value's first token. On return it is on the value's last
        /// token (EndObject, EndArray or the primitive), and the caller's Read moves past it.
        /// </summary>
        public JToken DeserializeAndCombineDuplicates(JsonTextReader reader)
        {
            // move reader to first token
            if (reader.TokenType == JsonToken.None)
            {
                reader.Read();
            }

            if (reader.TokenType == JsonToken.StartObject)
            {
                reader.Read();
                JObject obj = new JObject();

                while (reader.TokenType != JsonToken.EndObject)
                {
                    // Inside an object the reader is on a PropertyName token here; its Value is
                    // the key.
                    string name = (string)reader.Value;
                    reader.Read();

                    JToken value = DeserializeAndCombineDuplicates(reader);

                    // {"a":1,"a":2} gives {"a":[1,2]}. A later array value is flattened in, so
                    // {"a":1,"a":[2,3]} gives {"a":[1,2,3]}. A first value that is already an
                    // array is treated like a merged one.
                    JToken existing = obj[name];
                    if (existing == null)
                    {
                        // add new property
                        obj.Add(new JProperty(name, value));
                    }
                    else if (existing.Type == JTokenType.Array)
                    {
                        // existing JSON key collect value in existing array
                        CombineWithArray((JArray)existing, value);
                    }
                    else
                    {
                        // existing property isn't currently an array - convert it and then add new value to array
                        JProperty prop = (JProperty)existing.Parent;
                        JArray array = new JArray();
                        // The property's value is replaced by the new array before the old value
                        // is added to it.
                        prop.Value = array;
                        array.Add(existing);
                        CombineWithArray(array, value);
                    }

                    reader.Read();
                }
                return obj;
            }
            else if (reader.TokenType == JsonToken.StartArray)
            {
                reader.Read();
                JArray array = new JArray();

                while (reader.TokenType != JsonToken.EndArray)
                {
                    array.Add(DeserializeAndCombineDuplicates(reader));
                    reader.Read();
                }

                return array;
            }

            // if we reach here we've got primitive property reference the primitive value
            return new JValue(reader.Value);
        }

        /// <summary>
        /// Array values are spread into the array item by item, never nested.
        /// </summary>
        private void CombineWithArray(JArray array, JToken value)
        {
            if (value.Type == JTokenType.Array)
            {
                // token is array - add each item to the existing array
                foreach (var item in value.Children())
                {
                    array.Add(item);
                }
            }
            else
            {
                array.Add(value);
            }
        }
    }
}
