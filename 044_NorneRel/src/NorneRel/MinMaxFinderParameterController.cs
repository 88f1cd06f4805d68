/*
 * Gathers the parameter edits for a MinMaxFinder element: its name, committed through the base
 * class, and its data type, delegated to a DataTypeParameterController bound to the element's
 * data-type parameter. Whether the data type may change is decided once at construction, from
 * whether any in or out point is linked.
 */
using System;
using LorviTor;
using Definitions;

namespace NorneRel
{
    /// <summary>
    /// does nothing but holding together the parameter controllers for a minfindingelement
    /// </summary>
    public class MinMaxFinderParameterController : ParameterControllerBase
    {
        private bool _isDataTypeChangeAllowed;
        private DataTypeParameterController _dataTypeController;


        public MinMaxFinderParameterController(IElement theElement)
            : base(theElement)
        {
            this._dataTypeController = new DataTypeParameterController(theElement,
                ParameterDefinitions.MinMaxFinder.ParameterDataTypeName);

            // Computed once here; links added or removed later do not update it.
            this._isDataTypeChangeAllowed = GetDatTypeChangeAllowed();

        }

        /// <summary>
        /// Returns false at the first linked in or out point, and true for an element without
        /// links.
        /// </summary>
        private bool GetDatTypeChangeAllowed()
        {
            foreach (IInPoint point in this.LogicElement.GetInPoints())
            {
                if (point.IsLinked())
                {
                    return false;
                }
            }

            foreach (IOutPoint point in this.LogicElement.GetOutPoints())
            {
                if (point.IsLinked())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The name is committed before the data type.
        /// </summary>
        public void Commit()
        {
            CommitName();
            this._dataTypeController.CommitDataType();
        }

        public bool CanSetDataType(TypeCode datatype)
        {
            return this._dataTypeController.CanSetDataType(datatype);
        }

        public bool IsDataTypeChangeAllowed
        {
            get
            {
                return this._isDataTypeChangeAllowed;
            }
        }

        public TypeCode DataType
        {
            get
            {
                return this._dataTypeController.DataType;
            }
            set
            {
                this._dataTypeController.DataType = value;
            }
        }
    }
}
