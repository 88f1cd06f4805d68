// Stand-in for the KNX SDK (Cyteza.Falcon.Logging): the logger factory the SDK writes its log through.
namespace Cyteza.Falcon.Logging
{
    public interface ILoggerFactory
    {
    }

    /// <summary>A factory whose loggers drop everything.</summary>
    public class NullLoggerFactory : ILoggerFactory
    {
    }

    public static class Logger
    {
        public static ILoggerFactory Factory { get; set; } = new NullLoggerFactory();
    }
}
