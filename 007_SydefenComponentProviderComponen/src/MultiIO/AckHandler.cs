namespace Sydefen.ComponentProvider.Components.MultiIO
{
    /// <summary>
    /// This class is used to evaluate a responded byte array
    /// against a determined array (command ACK) in MultiIO class. It does
    /// not modify any value!
    /// </summary>
    public class AckHandler
    {
        /// <summary>
        /// Acked starts at 1, so a default value of 0 is none of the results.
        /// </summary>
        public enum AckHandlerResult
        { Acked = 1, NAcked, NoMatch };

        public AckHandler()
        {
        }

        public AckHandlerResult HandleResponse(byte[] baResponse, int nLengthResp, byte[] baDataACK)
        {
            return HandleResponse(baResponse, nLengthResp, baDataACK, null);
        }

        /// <summary>
        /// compares the responded data with the determined ack
        /// </summary>
        /// <param name="baResponse"> Responded array</param>
        /// <param name="baDataACK"> determined command Acknowledge</param>
        /// <returns>Acked/NAcked/NoMatch </returns>
        public AckHandlerResult HandleResponse(byte[] baResponse, int nLengthResp, byte[] baDataACK, byte[] baDataNACK)
        {
            if ((baResponse == null) || (baDataACK == null))
            {
                throw new System.ArgumentNullException();
            }
            int i;
            AckHandlerResult Ret = AckHandlerResult.NoMatch;
            if (nLengthResp >= baDataACK.Length)
            {
                for (i = 0; i < baDataACK.Length; i++)
                {
                    if (baResponse[i] != baDataACK[i])
                    {
                        break;
                    }
                }
                if (i == baDataACK.Length)
                {
                    Ret = AckHandlerResult.Acked;
                }
            }
            if ((baDataNACK != null) && (Ret != AckHandlerResult.Acked) && (nLengthResp >= baDataNACK.Length))
            {
                for (i = 0; i < baDataNACK.Length; i++)
                {
                    if (baResponse[i] != baDataNACK[i])
                    {
                        break;
                    }
                }
                if (i == baDataNACK.Length)
                {
                    Ret = AckHandlerResult.NAcked;
                }
            }
            return Ret;
        }
    }
}
