/*
 * Entry point that expects exactly two arguments, a working directory and a zip path, and passes
 * them to SeviceUtils.RestartWithProjectUpdate for a fixed service name. Start, argument errors,
 * exceptions and stop are all written to the event log.
 */
using System.Linq;

namespace Sydefen.ServiceUtil.Application
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                EventLogTrace.Info("Starting Sydefen.ServiceUtil.Application");

                // Any other count, including none, is only logged, and nothing is stopped or
                // unpacked.
                if (args.Count() == 2)
                {
                    string sWorkingDir = args[0];
                    string sPathOfZip = args[1];

                    EventLogTrace.Info($"Arguments: {sWorkingDir}, {sPathOfZip}");

                    SeviceUtils.RestartWithProjectUpdate("SydeFen SCADA 3.0 WindowsService", sWorkingDir, sPathOfZip);
                }
                else
                {
                    EventLogTrace.Error("Wrong argument count: " + args.Count());
                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged rather than rethrown, so control still reaches the
                // stopping message below.
                EventLogTrace.Error(ex.ToString());
            }

            EventLogTrace.Info("Stopping Sydefen.ServiceUtil.Application");
        }



    }
}
