/*
 * Carries a filter type and its expression text as one edit value. Its text form never shows the
 * expression. It only tells whether an expression is set, by picking one of two resource strings.
 */
using Sydefen.Definitions;
using Sydefen.Resources;
using DataFilter = Sydefen.Definitions.DataFilter;

namespace Sydefen.Editors.Serial
{
    public class RepItemFilterExpressionEditValueData
    {
        public DataFilter.FilterTypes Type;
        public string Expression = string.Empty;

        public RepItemFilterExpressionEditValueData(DataFilter.FilterTypes FilterTypeParam, string FilterExpressionParam)
        {
            Type = FilterTypeParam;
            Expression = FilterExpressionParam;
        }

        public override string ToString()
        {
            // An expression of length zero counts as empty, so an empty string gives FILTER_EMPTY
            // and any other text gives FILTER_DEFINED.
            if (this.Expression.Length > 0)
            {
                return InvisibleRes.FILTER_DEFINED;
            }
            else
            {
                return InvisibleRes.FILTER_EMPTY;
            }
        }
    }
}
