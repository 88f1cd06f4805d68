using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// The components a container holds, as their IDs in display order. It is kept as a property
    /// of the container and saved with it.
    /// </summary>
    public class ViewModelContainer
    {
        #region Properties
        /// <summary>
        /// IDs of the held components.
        /// </summary>
        public PPCIDList IDs { get; set; }
        #endregion Properties

        #region Constructors
        public ViewModelContainer()
        {
            IDs = new PPCIDList();
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Number of held components.
        /// </summary>
        public int Count()
        {
            return IDs.Count;
        }

        /// <summary>
        /// The IDs of the held components.
        /// </summary>
        public PPCIDList GetIDs()
        {
            return IDs;
        }

        /// <summary>
        /// ID of the held component at this position.
        /// </summary>
        public PPCID GetID(int index)
        {
            return IDs[index];
        }
        #endregion Methods
    }
}
