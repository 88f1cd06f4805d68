/*
 * Tracks page-specific resource dictionaries merged into the application's resources, so a page's
 * dictionary is merged once and can later be removed by page name. PageDictIndex maps each page
 * name to that dictionary's position in Application.Current.Resources.MergedDictionaries; the
 * positions are shifted on removal, so they stay correct only while nothing else inserts into or
 * removes from that list. Dispose empties and unmerges every merged dictionary and discards the
 * index, after which AddPageDict starts a new one.
 */
using Sydefen.Definitions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sydefen.Utils.WpfUtils
{
    public class PageResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// Dictionary of all Page dictionaries. Needed to merge/unmerged while changing Page
        /// </summary>
        public static Dictionary<string, ResourceDictionary> _SharedDictionaries = new Dictionary<string, ResourceDictionary>();
        /// <summary>
        /// Dictionary of all subpage dictionaries. Needed to remove
        /// </summary>
        public static Dictionary<string, int> PageDictIndex = new Dictionary<string, int>();
        /// <summary>
        /// Register Page ResourceDictionary. 
        /// </summary>
        /// <param name="PageName">Name of the Page</param>
        /// <param name="dict">Dictionary itself</param>
        public static void AddPageDict(string PageName, ResourceDictionary dict)
        {
            try
            {
                // Dispose sets the index to null, so it is recreated on the next registration.
                if (PageDictIndex == null)
                {
                    PageDictIndex = new Dictionary<string, int>();
                }

                // A name already registered is ignored, so the first dictionary added for a page
                // is kept.
                if (PageDictIndex.ContainsKey(PageName))
                {
                    return;
                }

                Application.Current.Resources.MergedDictionaries.Add(dict);
                // Appended at the end, so its position is the last index; for example, with three
                // merged dictionaries already present it lands at index 3.
                PageDictIndex.Add(PageName, Application.Current.Resources.MergedDictionaries.Count() - 1);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// unregister Page ResourceDictionary
        /// </summary>
        /// <param name="PageName">Name of Page</param>
        public static void RemovePageDict(string PageName)
        {
            try
            {
                if (!PageDictIndex.ContainsKey(PageName))
                {
                    return;
                }

                // Looked up by stored index; the indexes of later pages are moved down after the
                // removal, so they keep pointing at their own dictionaries.
                int removedIndex = PageDictIndex[PageName];
                ResourceDictionary dd = Application.Current.Resources.MergedDictionaries[removedIndex];

                Application.Current.Resources.MergedDictionaries.Remove(dd);
                dd.Clear();
                dd = null;

                PageDictIndex.Remove(PageName);
                // Example: removing the page stored at 2 turns stored positions 3 and 4 into 2 and
                // 3, matching the shortened list.
                foreach (string key in PageDictIndex.Keys.ToList())
                {
                    if (PageDictIndex[key] > removedIndex)
                    {
                        PageDictIndex[key]--;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so callers never see them.
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Remove all registered Page ResourceDictionaries. Called while disposing programm
        /// </summary>
        public static void DisposeAllPageDictionaries()
        {
            try
            {
                // The keys are copied to a list because RemovePageDict changes the index while
                // this loop runs.
                List<string> pageDictToRemove = PageDictIndex.Keys.ToList();
                var cachedDictionaries = Application.Current.Resources.MergedDictionaries;

                for (int i = 0; i < pageDictToRemove.Count; i++)
                {
                    // The page registered as "default" is left merged.
                    if (pageDictToRemove[i] == "default")
                    {
                        continue;
                    }
                    // Each dictionary is emptied before RemovePageDict unmerges it and shifts the
                    // remaining positions.
                    cachedDictionaries[PageDictIndex[pageDictToRemove[i]]].Clear();

                    if (PageDictIndex.ContainsKey(pageDictToRemove[i]))
                    {
                        RemovePageDict(pageDictToRemove[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public static void Dispose()
        {
            try
            {
                // Application.Current may be null; the null-conditional calls then skip the loop
                // and go straight to resetting the index.
                var app = System.Windows.Application.Current?.Resources;
                if (app?.MergedDictionaries.Count == 0)
                {
                    return;
                }

                // Copied to a list so dictionaries can be removed from MergedDictionaries while
                // iterating.
                var ResourceSet = app?.MergedDictionaries.Select(x => x).ToList(); ;

                for (int i = 0; i < ResourceSet?.Count(); i++)
                {
                    ResourceDictionary rd = ResourceSet[i];
                    foreach (var key in rd.Keys)
                    {
                        if (rd[key] is VisualBrush)
                        {
                            VisualBrush vb = rd[key] as VisualBrush;
                            foreach (var item in (vb.Visual as Grid).Children)
                            {
                                if (item is Image)
                                {
                                    var source = (item as Image).Source;
                                }
                            }
                        }
                    }
                    // Every merged dictionary is emptied and unmerged, registered or not,
                    // including the "default" one.
                    ResourceSet[i].Clear();
                    app.MergedDictionaries.Remove(ResourceSet[i]);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                // Runs on the early return and after errors too, so the index is discarded in
                // every case.
                if (PageDictIndex != null)
                {
                    PageDictIndex.Clear();
                    PageDictIndex = null;
                }
            }
        }
    }
}
