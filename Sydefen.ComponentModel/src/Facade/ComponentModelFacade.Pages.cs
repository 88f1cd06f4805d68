using System.Collections.Generic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The pages as the editor's commands change them: their modified state and the start page of
    /// their project.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Modified state
        /// <summary>
        /// Marks a loaded page changed (or not); a changed page is offered for saving when it is
        /// closed. Saving the page clears the mark.
        /// </summary>
        public void SetPageModified(PPCID PageID, bool bModified)
        {
            SydefenPage page = GetLoadedPage(PageID);
            if (page != null)
            {
                page.Modified = bModified;
            }
        }

        /// <summary>
        /// true if the loaded page was changed since it was loaded or last saved.
        /// </summary>
        public bool IsPageModified(PPCID PageID)
        {
            SydefenPage page = GetLoadedPage(PageID);
            return page != null && page.Modified;
        }
        #endregion Modified state

        #region Start page
        /// <summary>
        /// Makes the page the start page of its project (the page a client shows first). The
        /// solution info is written when the page is saved, so the page is marked modified.
        /// </summary>
        public void SetStartPage(PPCID PageID)
        {
            SydefenProject project = GetActiveProjectObject(PageID);
            if (project == null)
            {
                return;
            }
            lock (_Lock)
            {
                project.Info.MainPage = PageID.ToPageID();
            }
            SetPageModified(PageID, true);
        }
        #endregion Start page

        #region Page tree
        /// <summary>
        /// Moves a page (with its sub pages) from below OldParentID to below NewParentID (a page,
        /// or the project for the top level) in the page tree of its project; the page keeps its
        /// ID, which is returned. A move into another project is refused (empty ID returned).
        /// </summary>
        public PPCID MovePageTo(PPCID PageID, PPCID OldParentID, PPCID NewParentID)
        {
            SydefenProject project = GetActiveProjectObject(PageID);
            if (project == null || NewParentID.ToProjID() != PageID.ToProjID() || NewParentID == PageID)
            {
                return new PPCID();
            }
            PageInfo page = GetPageInfo(PageID);
            List<PageInfo> oldList = GetSubPageList(project, OldParentID);
            List<PageInfo> newList = GetSubPageList(project, NewParentID);
            if (page == null || oldList == null || newList == null)
            {
                return new PPCID();
            }
            lock (_Lock)
            {
                oldList.Remove(page);
                newList.Add(page);
            }
            SetPageModified(PageID, true);
            return PageID;
        }

        private List<PageInfo> GetSubPageList(SydefenProject project, PPCID ParentID)
        {
            if (ParentID.IsProject())
            {
                return project.Info.Pages;
            }
            PageInfo parent = GetPageInfo(ParentID);
            return parent != null ? parent.SubPages : null;
        }
        #endregion Page tree
    }
}
