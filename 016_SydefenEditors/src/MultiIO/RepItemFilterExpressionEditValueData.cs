/*
 * Pairs a filter type with an expression string and shows itself as one of two resource texts,
 * chosen only by whether the expression is empty.
 */
using Sydefen.Definitions.MultiIO;
using Sydefen.Resources;

namespace Sydefen.Editors.MultiIO
{
    public class RepItemFilterExpressionEditValueData
    {
        public MultiIOFilterTypes Type;
        public string Expression = string.Empty;

        public RepItemFilterExpressionEditValueData(MultiIOFilterTypes FilterTypeParam, string FilterExpressionParam)
        {
            Type = FilterTypeParam;
            Expression = FilterExpressionParam;
        }

        public override string ToString()
        {
            // Length is never negative, so this is the empty-string test; the filter type has no
            // effect on the text.
            if (Expression.Length <= 0)
            {
                return InvisibleRes.FILTER_EMPTY;
            }
            else
            {
                return InvisibleRes.FILTER_DEFINED;
            }
        }
    }
}
