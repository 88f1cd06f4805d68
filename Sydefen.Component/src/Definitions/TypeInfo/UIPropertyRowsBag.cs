using System;
using System.Collections.Generic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Property;

namespace Sydefen.Component.Definitions.TypeInfo
{
    /// <summary>
    /// The rows of the editor's property grid for a component, a page or several components: per
    /// property its description with the property's type and current value, in the groups and order
    /// of the type's property descriptions. The grid's presenter lets go of it once shown.
    /// </summary>
    public class UIPropertyRowsBag : IDisposable
    {
        #region Attributes
        private readonly Dictionary<string, PropertyDescription> _Rows = new Dictionary<string, PropertyDescription>();
        private readonly OrderedHashtable<PropertyDescriptionSortInfo> _SortInfo = new OrderedHashtable<PropertyDescriptionSortInfo>();
        #endregion Attributes

        #region Constructors
        public UIPropertyRowsBag(PPCID SydefenID)
        {
            this.SydefenID = SydefenID;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The component or page shown (the first one of several).
        /// </summary>
        public PPCID SydefenID { get; private set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Appends a row to its group.
        /// </summary>
        public void Add(string sGroupName, PropertyDescription pd)
        {
            _Rows[pd.InternalName] = pd;
            _SortInfo.Add(sGroupName, new PropertyDescriptionSortInfo(sGroupName, pd.InternalName));
        }

        public OrderedHashtable<PropertyDescriptionSortInfo> GetSortInfo()
        {
            return _SortInfo;
        }

        /// <summary>
        /// The row of a property; null if the bag has none.
        /// </summary>
        public PropertyDescription GetPropertyDescription(string sInternalPropertyName)
        {
            PropertyDescription pd;
            return _Rows.TryGetValue(sInternalPropertyName, out pd) ? pd : null;
        }

        /// <summary>
        /// Lets go of the rows; the descriptions stay with the grid that shows them (their editors
        /// are in use there).
        /// </summary>
        public void Dispose()
        {
            _Rows.Clear();
            _SortInfo.Clear();
        }
        #endregion Methods
    }
}
