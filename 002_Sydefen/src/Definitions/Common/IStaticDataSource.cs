namespace Sydefen.Definitions.Common
{
    public interface IStaticDataSource
    {
    }
}
