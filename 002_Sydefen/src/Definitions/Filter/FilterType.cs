namespace Sydefen.Definitions.Filter
{
    /// <summary>
    /// Digital filter applied to a curve's values.
    /// </summary>
    public enum FilterType
    {
        None
    }
}
