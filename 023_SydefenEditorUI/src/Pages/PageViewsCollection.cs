using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.ComponentProvider.ControlsBase.WPF;
using Sydefen.ComponentProvider.ControlsBase.WPF.SydefenPage;


namespace Sydefen.Editor.UI.Pages
{
    /// <summary>
    /// Verwaltet die Menge der Viewelemente (PageViews) aller Projektseiten. 
    /// Die IDs der PageViews sind gleichzeitig die IDs der Projektseiten auf dem Server und werden vom Client dazu verwendet, das dazugehörige ViewElement zu identifizieren.
    /// Diese Klasse bildet eine zweistufige Hierarchie ab: Projekt-ID und Seiten-ID.
    /// Die Projekt-ID wird aus der Seiten-ID ermittelt. Die Hashtabelle _Projects enthält die Projekt-IDs als Schlüssel.
    /// Für jeden ersten id-Wert wird eine eigene Hashtable angelegt, in der die pageViews gespeichert werden.
    /// </summary>	
    public class PageViewsCollection
    {
        private readonly Hashtable _Projects  = new Hashtable();  // Je Projekt-ID eine Hashtable mit den PageViews der Projektseiten.  	
        private PPCID _ActiveProjectPageID;       // Die ID der aktiven Seite. Über diese ID wird auch die Projekt-ID ermittelt 
        private readonly List<PPCID> _UsedOrder = new List<PPCID>();  // Die aktivierten Seiten, die zuletzt benutzte am Ende.

        public PPCID GetActivePageID()
        {
            return _ActiveProjectPageID;
        }
        
        
        public void Clear()
        {
            _Projects.Clear();
            _UsedOrder.Clear();
            // The active ID is reset together with the tables so it never points at a view that is
            // no longer stored.
            _ActiveProjectPageID = default(PPCID);
        }


        /// <summary>
        /// Fügt einer Projektseite eine UI- PageView (epv)-View hinzu. Die ID der Page ist immer die gleiche wie die ID der Projektseite.
        /// </summary>
        /// <param name="PageID">ID der einzufügenden UI-PageView Seite. Die ID der Page ist die Identität der ComponentDef- oder der Project-Seite.</param>
        /// <param name="epv">Einzufügende UI-PageView Seite</param>
        public void AddView(PPCID PageID, IEditorPageView epv)
        {
          AccessTimeHashtable <PPCID, IEditorPageView> ht = null;
          // Views are grouped by the project part of the page ID, so every lookup must derive the
          // same project ID with ToProjID before touching the inner table.
          PPCID ID = PageID.ToProjID();

          if (_Projects.ContainsKey(ID) == true)
          {
             ht = (AccessTimeHashtable<PPCID, IEditorPageView>)_Projects[ID];
          }
          else
          {
             ht = new AccessTimeHashtable <PPCID, IEditorPageView>();
          }

          // Hashtable-style Add is expected to throw on a duplicate page ID, so callers check
          // Contains first when a view may already be registered.
          ht.Add(PageID, epv);
          // Storing the table back is needed only for a new project table; for an existing one it
          // is the same reference and the assignment has no effect.
          _Projects[ID] = ht;
        }



        /// <summary>
        /// Liefert die UI- PageView Seite, die unter der übergebenen ID (PageID) gespeichert ist. Die ID der Page ist immer die gleiche wie die ID der DB-Seite.
        /// </summary>
        /// <param name="PageID">ID der Seite, deren "View" geliefert werden soll.</param>
        public  IEditorPageView GetView(PPCID PageID)
        {
          IEditorPageView ps = null;
          PPCID ID = PageID.ToProjID();

          if (_Projects.ContainsKey(ID) == true)
          {
             AccessTimeHashtable<PPCID, IEditorPageView> ht    = (AccessTimeHashtable<PPCID, IEditorPageView>)_Projects[ID];
             if (ht.ContainsKey(PageID) == true)
             {
               ps = ht.Get(PageID);
             }
          }

          return ps;
       }



        /// <summary>
        /// Entfernt den UI-PageView zur übergebenen ID.
        /// </summary>
        /// <param name="PageID">Die ID des zu entfernenden UI- PageView Seite. Die ID der Page ist die Identität der ComponentDef- oder der Project-Seite.</param>
        /// <returns>Der  UI- PageView der umittelbar entfernt wurde, null wenn der Eintrag nicht vorhanden ist.</returns>
        public IEditorPageView RemoveView(PPCID PageID)
        {
          // Removing the active page through this method does not reset _ActiveProjectPageID; only
          // RemoveActiveView does that.
          IEditorPageView ps = null;
          PPCID ID = PageID.ToProjID();

          if (_Projects.ContainsKey(ID) == true)
          {
             AccessTimeHashtable<PPCID, IEditorPageView> ht    = (AccessTimeHashtable<PPCID, IEditorPageView>)_Projects[ID];
             if (ht.ContainsKey(PageID) == true)
             {
              // The project's inner table is left in _Projects even when it becomes empty, so
              // GetProjectIDs can still list a project with no loaded pages.
              ps = ht.Remove(PageID);
             }
          }

          return ps;
        }



        /// <summary>
        /// Liefert die UI-PageView zur aktiven PageID aller Seiten.
        /// </summary>
        public IEditorPageView GetActiveView()
        {
          return GetView(_ActiveProjectPageID);
        }

    

        /// <summary>
        /// Überprüft, ob die UI-PageView Seite mit der ID schon vorhanden ist.
        /// </summary>
        public bool Contains(PPCID PageID)
        {
          bool iscontained = false;
          PPCID ID = PageID.ToProjID();

          if (_Projects.ContainsKey(ID) == true)
          {
              AccessTimeHashtable<PPCID, IEditorPageView> ht = (AccessTimeHashtable<PPCID, IEditorPageView>)_Projects[ID];
              if (ht.ContainsKey(PageID) == true)
              {
                iscontained = true;
              }
          }
          
          return iscontained;
        }



        /// <summary>
        /// Setzt die PageID auf die aktuell aktive PageID.
        /// </summary>
        public void SetActiveView(PPCID PageID)
        {
            // Any ID is accepted, including one without a loaded view; GetActiveView then returns
            // null.
            _ActiveProjectPageID = PageID;
            _UsedOrder.Remove(PageID);
            _UsedOrder.Add(PageID);
        }



         /// <summary>
         /// Entfernt die UI-PageView von der aktiven Seite. 
         /// </summary>
         /// <returns>Die entfernte PageView, null wenn die ActivePageID ungültig ist.</returns>
         public IEditorPageView RemoveActiveView()
         {
           IEditorPageView ps = null;
           // With no active page set, the default ID is converted and normally finds no project,
           // so null is returned and nothing changes.
           PPCID ID = _ActiveProjectPageID.ToProjID();

           if (_Projects.ContainsKey(ID) == true)
           {
               AccessTimeHashtable<PPCID, IEditorPageView> ht = (AccessTimeHashtable<PPCID, IEditorPageView>)_Projects[ID];
               if (ht.ContainsKey(_ActiveProjectPageID) == true)
                {
                 ps = ht.Remove(_ActiveProjectPageID);
                 // Resetting to the default ID makes GetActiveView return null afterwards instead
                 // of looking up a removed page.
                 _ActiveProjectPageID = default(PPCID);    // Wenn ein Eintrag entfernt wurde, muss auch die aktive PageID entfernt werden, denn sonst ist sie nicht mehr gültig. 
                }
           }

           return ps;
         }


 
         /// <summary>
         /// Liefert die Anzahl der aller geladenen PageViews.
         /// </summary>
         public Int32 GetLoadedPagesCount()
         {
              Int32 count = 0;

             // Each value in _Projects is an inner per-project table; the total is the sum of
             // their counts, e.g. 3 pages in one project and 2 in another give 5.
             foreach (AccessTimeHashtable <PPCID, IEditorPageView> ht in _Projects.Values)
             {
                count += ht.Count;
             }

              return count;
         }

     

        /// <summary>
        /// Überprüft, ob die aktuelle PageID gesetzt ist.
        /// </summary>
        private bool IsActiveServerPageIDValid()
        {
          return _ActiveProjectPageID.IsEmpty() == false;
        }



        /// <summary>
        /// Überprüft, ob die aktuelle angezeigte Page die übergebene (neue) Seite ist.
        /// </summary>
        public  bool IsActiveView(PPCID PageID)
        {
          bool isActive = false;

          // Comparison uses the == operator defined for PPCID; it does not check whether a view
          // for the ID is loaded.
          if (PageID == _ActiveProjectPageID)
          {
            isActive = true;
          }
          return isActive;
        }



        /// <summary>
        /// Entfernt die am längsten nicht benutzte geladene PageView, nie die aktive.
        /// </summary>
        public void RemoveOldestUsedView()
        {
            PPCID oldest = _UsedOrder.Find(pid => pid != _ActiveProjectPageID && Contains(pid));
            if (!oldest.IsEmpty())
            {
                _UsedOrder.Remove(oldest);
                RemoveView(oldest);
            }
        }


        /// <summary>
        /// Liefert eine Liste aller Projektbezogenen IDs (immer 1. Eintrag der ID1).
        /// </summary>
        public PPCIDList GetProjectIDs()
        {
          PPCIDList plist = new PPCIDList();

          foreach (PPCID pid in _Projects.Keys)
          {
            plist.Add(pid);
          }
          
          return plist;
        }



        /// <summary>
        /// Liefert alle PageIDs für alle zu einem Projekt gehörenden Seiten (Komponenten). 
        /// </summary>
        public PPCIDList GetPageIDs(PPCID pid)
        {
          // The non-generic Hashtable indexer returns null for an unknown project ID, which yields
          // an empty list rather than an exception.
          AccessTimeHashtable<PPCID, IEditorPageView> ht = (AccessTimeHashtable<PPCID, IEditorPageView>) _Projects[pid];
          PPCIDList pidlist = new PPCIDList();

          if (ht != null)
          {
            // Keys is used here as an enumerator and is walked with MoveNext, not with foreach.
            IEnumerator enu = ht.Keys;
            while (enu.MoveNext() == true)
            {
              pidlist.Add((PPCID) enu.Current);
            }
          }

          return pidlist;
        }
    



        /// <summary>
        /// Durchsucht alle in der Liste vorhandenen PageViews, ob die übergebene Komponentenid in einer enthalten ist. 
        /// Ist das für eine Seite bzw. den View der Fall, so wird der View geliefert. Ist die Id in keinem enthalten, wird null geliefert.
        /// </summary>
        public IEditorPageView FindPageViewWhereComponentIsLocated(PPCID id)
        {
          IEditorPageView epv = null;
          // Only pages of the component's own project are searched, so a component is never found
          // in a page of another project.
          PPCIDList pids = GetPageIDs(id.ToProjID());

          foreach (PPCID pid in pids)
          {
             // A page ID taken from the table can still yield null if a stored view was null, so
             // this check stays.
             IEditorPageView curepv = GetView(pid);
             if (curepv != null)
             {
                System.Windows.Controls.UIElementCollection uic = curepv.GetControlCollection(false);
          
                if (ControlUtils.FindComponent(id, uic) == true)
                { 
                  epv = curepv;
                  // The first page containing the component wins; later pages are not checked even
                  // if the component appears there too.
                  break;
                }
             }
          }

          return epv;
        }
           
    }
}
