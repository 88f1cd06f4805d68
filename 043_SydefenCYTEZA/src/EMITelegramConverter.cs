using System;
using Sydefen.CYTEZA.Eibnet;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA
{
    /// <summary>
    /// provides convertes EMI2 to cEMI telegrams
    /// </summary>
    public class EMITelegramConverter
    {
        /// <summary>
        /// converts a EMI2 telegram to a cEMI one, the resulting telegram
        /// format is written to USB
        /// </summary>
        /// <param name="byEMI2">the EMI2 telegramme data</param>
        /// <returns></returns>
        public static string EMI2ToCEMI(byte[] byEMI2)
        {
            // Null input or any conversion failure gives null; failures are only logged as
            // warnings.
            try
            {
                // Return Telegram
                if (byEMI2 != null)
                {
                    cEmiTelegram cEMIt = new cEmiTelegram();
                    cEMIt.InitializeFromEmi2WithoutTelegramLengthFrame(byEMI2);

                    return cEMIt.GetRawTelegramAsString();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Warning(e.ToString());
            }
            return null;
        }
        /// <summary>
        /// converts a EMI2 telegram with length byte to a cEMI one, the
        /// resulting telegram format is written to USB
        /// </summary>
        /// <param name="byEMI2">the EMI2 telegramme data</param>
        /// <returns></returns>
        public static string EMI2ToCEMIWithLenghtByte(byte[] byEMI2)
        {
            try
            {
                // Return Telegram
                if (byEMI2 != null)
                {
                    cEmiTelegram cEMIt = new cEmiTelegram();
                    cEMIt.InitializeFromEmi2Frame(byEMI2);

                    return cEMIt.GetRawTelegramAsString();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Warning(e.ToString());
            }
            return null;
        }
    }
}
