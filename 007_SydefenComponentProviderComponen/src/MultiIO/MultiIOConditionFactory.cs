/*
 * Hands out one regex-based condition evaluator; every GetConditionImpl call returns that same
 * instance.
 */
namespace Sydefen.ComponentProvider.Components.MultiIO
{
    public class MultiIOConditionFactory
    {
        private IMultiIOCondition _ConditionImpl = new MultiIOConditionRegEx();

        public MultiIOConditionFactory() { }
        public IMultiIOCondition GetConditionImpl()
        {
            return _ConditionImpl;
        }
    }
}
