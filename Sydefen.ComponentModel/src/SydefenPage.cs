using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.ComponentModel
{
    /// <summary>
    /// A loaded page: its info, its view model and its components by ID (the view models of the
    /// components are in the page view model's ViewModels).
    /// </summary>
    public class SydefenPage
    {
        #region Constructors
        public SydefenPage(PageInfo info, SydefenPageViewModel pageViewModel)
        {
            Info = info;
            PageViewModel = pageViewModel;
            Components = new Dictionary<PPCID, SydefenComponent>();
        }
        #endregion Constructors

        #region Properties
        public PPCID ID
        {
            get { return Info.ID; }
        }

        public string Name
        {
            get { return Info.Name; }
        }

        public PageInfo Info { get; private set; }

        /// <summary>
        /// The page was changed in the editor since it was loaded or last saved.
        /// </summary>
        public bool Modified { get; set; }

        /// <summary>
        /// Modified, as the editor asks it.
        /// </summary>
        public bool IsModified()
        {
            return Modified;
        }

        public SydefenPageViewModel PageViewModel { get; private set; }

        /// <summary>
        /// The runtime components of the page; empty in a client, which runs none.
        /// </summary>
        public Dictionary<PPCID, SydefenComponent> Components { get; private set; }
        #endregion Properties
    }
}
