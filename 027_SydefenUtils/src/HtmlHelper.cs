using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace Sydefen.Utils
{
    /// <summary>
    /// Plain text and links of an HTML text (the fault manager's detail texts and user log
    /// entries, which the editor keeps as HTML, in its mails).
    /// </summary>
    public static class HtmlHelper
    {
        /// <summary>
        /// The links of the document: for each a element with an href, its text and its href.
        /// </summary>
        public static List<string[]> DocumentLinksEx(string html)
        {
            List<string[]> links = new List<string[]>();
            if (string.IsNullOrEmpty(html))
            {
                return links;
            }
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            HtmlNodeCollection anchors = doc.DocumentNode.SelectNodes("//a[@href]");
            if (anchors != null)
            {
                foreach (HtmlNode a in anchors)
                {
                    links.Add(new string[] { WebUtility.HtmlDecode(a.InnerText), WebUtility.HtmlDecode(a.GetAttributeValue("href", string.Empty)) });
                }
            }
            return links;
        }

        /// <summary>
        /// The text of the document: line breaks for br and the ends of blocks, entities decoded,
        /// scripts and styles left out.
        /// </summary>
        public static string ConvertHtml(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return string.Empty;
            }
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            StringBuilder sb = new StringBuilder();
            AppendText(doc.DocumentNode, sb);
            return Regex.Replace(sb.ToString(), "(\r?\n){3,}", Environment.NewLine + Environment.NewLine).Trim();
        }

        /// <summary>
        /// A URL-encoded text (e.g. a file path of a link) decoded.
        /// </summary>
        public static string HtmlUrlDecode(string text)
        {
            return text == null ? null : WebUtility.UrlDecode(text);
        }

        private static void AppendText(HtmlNode node, StringBuilder sb)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Comment:
                    return;
                case HtmlNodeType.Text:
                    string text = ((HtmlTextNode)node).Text;
                    if (!HtmlNode.IsOverlappedClosingElement(text))
                    {
                        sb.Append(WebUtility.HtmlDecode(Regex.Replace(text, @"\s+", " ")));
                    }
                    return;
            }
            string name = node.Name.ToLowerInvariant();
            if (name == "script" || name == "style" || name == "head" || name == "title")
            {
                return;
            }
            if (name == "br")
            {
                sb.Append(Environment.NewLine);
                return;
            }
            foreach (HtmlNode child in node.ChildNodes)
            {
                AppendText(child, sb);
            }
            if (name == "p" || name == "div" || name == "li" || name == "tr" || name == "table" || (name.Length == 2 && name[0] == 'h' && char.IsDigit(name[1])))
            {
                sb.Append(Environment.NewLine);
            }
        }
    }
}
