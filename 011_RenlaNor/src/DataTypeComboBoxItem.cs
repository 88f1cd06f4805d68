/*
 * Wraps a TypeCode so that ToString yields its localized name from ParameterDefinitions, while
 * DataType returns the raw TypeCode.
 */
using Definitions;
using System;

namespace RenlaNor
{
    public class DataTypeComboBoxItem
    {
        /// <summary>
        /// Internal, so only code in this assembly can create items.
        /// </summary>
        internal DataTypeComboBoxItem( TypeCode type )
        {
            _type = type;
        }

        #region Overrides
        public override string ToString()
        {
            return ParameterDefinitions.GetLocalizedDataTypeName( _type );
        }

        #endregion

        #region Public Properties

        public TypeCode DataType
        {
            get { return _type; }
        }

        #endregion

        #region Private Fields

        private TypeCode _type;

        #endregion
    }
}
