namespace Sydefen.Definitions.FidelioRoomInfo
{
    /// <summary>
    /// A condition of a query and, when there is more, its link to the rest of the chain
    /// (null at the end).
    /// </summary>
    public class ComplexCondition
    {
        public ComplexCondition()
        {
        }

        public ComplexCondition(Condition condition, ConditionLink link)
        {
            Condition = condition;
            Link = link;
        }

        public Condition Condition { get; set; }

        public ConditionLink Link { get; set; }
    }
}
