/*
 * Hands out one shared regular-expression condition implementation through the ICondition
 * interface.
 */
namespace Sydefen.Utils.DataFilter
{
    public class ConditionFactory
    {
        private ICondition _ConditionImpl = new ConditionRegEx();

        public ConditionFactory()
        {
        }

        public ICondition GetConditionImpl()
        {
            return _ConditionImpl;
        }
    }
}
