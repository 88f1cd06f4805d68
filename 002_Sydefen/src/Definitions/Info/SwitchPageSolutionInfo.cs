using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// The page a page switch goes to (SelectedPage), chosen from the pages of the solution
    /// (Projects). The page tree is filled from the running solution; only the chosen page's id is
    /// stored, as &lt;PPCID&gt;id&lt;/PPCID&gt;.
    /// </summary>
    [Serializable]
    public class SwitchPageSolutionInfo : ICloneable, IXmlSerializable
    {
        public SwitchPageInfo SelectedPage { get; set; }

        public List<SwitchPageProjectInfo> Projects { get; set; } = new List<SwitchPageProjectInfo>();

        /// <summary>
        /// Id of the chosen page, the empty id when none is chosen.
        /// </summary>
        public PPCID GetPageID()
        {
            return SelectedPage == null ? new PPCID() : SelectedPage.PageID;
        }

        /// <summary>
        /// Chooses the page with the given id from the page tree. A page that is not in the tree
        /// is still chosen by its id, without names.
        /// </summary>
        public void SetSelectedPageFromPageId(PPCID PageID)
        {
            foreach (SwitchPageProjectInfo project in Projects)
            {
                foreach (SwitchPageInfo page in project.Pages)
                {
                    SwitchPageInfo found = page.Find(PageID);
                    if (found != null)
                    {
                        SelectedPage = found;
                        SelectedPage.ProjectName = project.ProjectName;
                        return;
                    }
                }
            }
            SelectedPage = new SwitchPageInfo() { PageID = PageID };
        }

        /// <summary>
        /// true when no page is chosen.
        /// </summary>
        public bool IsEmpty()
        {
            return GetPageID().IsEmpty();
        }

        /// <summary>
        /// Chooses no page.
        /// </summary>
        public void SetNull()
        {
            SelectedPage = null;
        }

        public object Clone()
        {
            SwitchPageSolutionInfo result = (SwitchPageSolutionInfo)MemberwiseClone();
            result.SelectedPage = SelectedPage == null ? null : (SwitchPageInfo)SelectedPage.Clone();
            result.Projects = Projects.ConvertAll(p => (SwitchPageProjectInfo)p.Clone());
            return result;
        }

        #region IXmlSerializable

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            SelectedPage = null;
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
            {
                return;
            }
            reader.MoveToContent();
            while (reader.NodeType == XmlNodeType.Element)
            {
                if (reader.LocalName == "PPCID")
                {
                    PPCID id = PPCID.Parse(reader.ReadElementContentAsString());
                    if (!id.IsEmpty())
                    {
                        SelectedPage = new SwitchPageInfo() { PageID = id };
                    }
                }
                else
                {
                    reader.Skip();
                }
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("PPCID", GetPageID().ToString());
        }

        #endregion
    }
}
