/*
 * Keeps the editor page views open in the client, grouped by project. Each page ID is reduced with
 * ToProjID to a project ID, which keys a per-project dictionary of views keyed by the time they
 * were added. AddView, GetView, RemoveView and Contains all take this path and then search that
 * project's views for a matching PageID. A separate active page ID is set only by SetActiveView
 * and reset by Clear, and GetActiveView resolves it through GetView.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Client.Controls.WPF;
using Sydefen.Client.UI.Components;
using Sydefen.Definitions.IDs;



namespace Sydefen.Client.UI.Pages
{
    public class PageViewCollection
    {
        #region Private Members

        /// <summary>
        /// Maps a project ID to a Dictionary&lt;DateTime, IEditorPageView&gt;; because Hashtable is
        /// non-generic, every read casts the value back to that type.
        /// </summary>
        private readonly Hashtable _Projects = new Hashtable();

        /// <summary>
        /// Not checked against the stored views, so GetActiveView returns null when no stored view
        /// carries this ID.
        /// </summary>
        private PPCID _ActiveProjectPageID;

        #endregion Private Members




        public PPCID GetActivePageID()
        {
            return _ActiveProjectPageID;
        }

        public void Clear()
        {
            _Projects.Clear();
            // Resets the active ID to a default-constructed PPCID at the same time as every
            // project's views are dropped.
            _ActiveProjectPageID = new PPCID();
        }

        public void AddView(PPCID PageID, IEditorPageView epv)
        {
            Dictionary<System.DateTime, IEditorPageView> dictionary = null;
            // Pages of one project share one dictionary, so every lookup first reduces the page ID
            // to its project.
            PPCID proj = PageID.ToProjID();
            if (_Projects.ContainsKey(proj))
            {
                dictionary = (Dictionary<System.DateTime, IEditorPageView>)_Projects[proj];
            }
            else
            {
                dictionary = new Dictionary<System.DateTime, IEditorPageView>();
            }
            // The insertion time is the key; if Now equals a used key T, T+1 tick is tried, then
            // T+2, until a free key is found, so adding the same view twice stores it twice.
            System.DateTime key = System.DateTime.Now;
            while (dictionary.ContainsKey(key))
            {
                key = key.AddTicks(1);
            }
            dictionary.Add(key, epv);
            // Writing back is what registers a newly created dictionary; for an existing project
            // it stores the same instance again.
            _Projects[proj] = dictionary;
        }

        public IEditorPageView GetView(PPCID PageID)
        {
            IEditorPageView view = null;
            PPCID proj = PageID.ToProjID();
            if (_Projects.ContainsKey(proj))
            {
                Dictionary<System.DateTime, IEditorPageView> views = (Dictionary<System.DateTime, IEditorPageView>)_Projects[proj];
                // Returns the first match in the dictionary's enumeration order, or null when the
                // project or page is unknown.
                view = views.Values.FirstOrDefault(x => x.PageID == PageID);
            }
            return view;
        }

        public IEditorPageView RemoveView(PPCID PageID)
        {
            IEditorPageView currentEVC = null;
            PPCID proj = PageID.ToProjID();
            if (_Projects.ContainsKey(proj))
            {
                Dictionary<System.DateTime, IEditorPageView> views = (Dictionary<System.DateTime, IEditorPageView>)_Projects[proj];
                // Only the first matching entry is removed, so a page added twice is still found
                // by Contains after one RemoveView.
                List<System.DateTime> usedPageIDs = views.Where(x => x.Value.PageID == PageID).Select(pair => pair.Key).ToList();
                if (usedPageIDs.Count > 0)
                {
                    currentEVC = views[usedPageIDs[0]];
                    views.Remove(usedPageIDs[0]);
                }
            }
            return currentEVC;
        }

        public IEditorPageView GetActiveView()
        {
            return GetView(_ActiveProjectPageID);
        }

        public bool Contains(PPCID PageID)
        {
            bool retVal = false;
            PPCID proj = PageID.ToProjID();
            if (_Projects.ContainsKey(proj))
            {
                Dictionary<System.DateTime, IEditorPageView> views = (Dictionary<System.DateTime, IEditorPageView>)_Projects[proj];
                retVal = (views.Values.FirstOrDefault(x => x.PageID == PageID) != null);
            }
            return retVal;
        }

        public void SetActiveView(PPCID PageID)
        {
            _ActiveProjectPageID = PageID;
        }

        public int GetLoadedPagesCount()
        {
            int count = 0;
            // Sums entries over all projects, so a page added twice counts twice.
            foreach (var views in _Projects.Values)
            {
                count += ((Dictionary<System.DateTime, IEditorPageView>)views).Count();
            }
            return count;
        }

        private bool IsActiveServerPageIDValid()
        {
            return (!_ActiveProjectPageID.IsEmpty());
        }

        public bool IsActiveView(PPCID PageID)
        {
            bool retVal = false;
            if (PageID == _ActiveProjectPageID)
            {
                retVal = true;
            }
            return retVal;
        }

        public IEditorPageView GetOldestPageView()
        {
            IEditorPageView retVal = null;
            return retVal;
        }

        public List<PPCID> GetProjectIDs()
        {
            List<PPCID> projectIDs = new List<PPCID>();
            foreach (PPCID id in _Projects.Keys)
            {
                projectIDs.Add(id);
            }
            return projectIDs;
        }

        public List<PPCID> GetPageIDs(PPCID ProjectPPCID)
        {
            // Hashtable's indexer yields null for a missing key, so an unknown project gives an
            // empty list instead of an exception.
            Dictionary<System.DateTime, IEditorPageView> projects = (Dictionary<System.DateTime, IEditorPageView>)_Projects[ProjectPPCID];
            if (projects == null)
            {
                return new List<PPCID>();
            }
            return projects.Values.Select(x => x.PageID).ToList();
        }

        public IEditorPageView FindPageViewWhereComponentIsLocated(PPCID id)
        {
            IEditorPageView result = null;
            // Only pages of the component's own project are searched, in GetPageIDs order, and the
            // first page whose control collection contains the component is returned; null if none
            // does.
            List<PPCID> pageIDs = GetPageIDs(id.ToProjID());
            foreach (PPCID pageid in pageIDs)
            {
                IEditorPageView ievc = GetView(pageid);
                if (ievc != null)
                {
                    var collection = ievc.GetControlCollection(false);

                    if (ClientControlUtils.FindComponent(id, collection))
                    {
                        result = ievc;
                        break;
                    }
                }
            }
            return result;
        }

    }
}
