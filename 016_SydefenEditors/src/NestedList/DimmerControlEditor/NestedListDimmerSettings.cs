/*
 * A plain value object for dimmer settings holding Min, Max and Factor as doubles, with defaults
 * 0, 100 and 2.55. No range checks are made, so Min may exceed Max.
 */
using Sydefen.Definitions;

namespace Sydefen.Editors.NestedList.DimmerControlEditor
{
    public class NestedListDimmerSettings
    {
        #region Properties
        private double _Min = 0;
        public double Min
        {
            get { return _Min; }
            set
            {
                _Min = value;
            }
        }

        private double _Max = 100;
        public double Max
        {
            get { return _Max; }
            set 
            { 
                _Max = value; 
            }
        }

        private double _Factor = 2.55;
        public double Factor
        {
            get { return _Factor; }
            set
            {
                _Factor = value;
            }
        }
        #endregion

        #region Clone and ToString

        /// <summary>
        /// Copies all three values. The popup relies on this to avoid sharing instances with the
        /// editor.
        /// </summary>
        public object Clone()
        {
            NestedListDimmerSettings sett = new NestedListDimmerSettings();
            sett.Min = this.Min;
            sett.Max = this.Max;
            sett.Factor = Factor;

            return sett;
        }

        /// <summary>
        /// Defaults format as "Min: 0, Max: 100, F: 2.55", with the decimal separator taken from
        /// the current culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Min: {0}, Max: {1}, F: {2}", this.Min, this.Max, this.Factor);
        }
        #endregion

    }
}
