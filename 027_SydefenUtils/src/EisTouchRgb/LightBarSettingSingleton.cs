/*
 * Keeps a single shared connection to a touch RGB light controller, driven through an IBMCUDLL
 * instance over a serial port. Init reads the port name and baud rate from
 * ClientConfigSettingsManager, releases any earlier instance through DeInit and opens a new one,
 * retrying when the first open fails. SetColor and ResetColor call Init themselves while no
 * instance exists, so callers may use them directly. DeInit disposes the serial port and clears
 * the instance, and the next color call opens it again.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using Sydefen.Definitions;
using Sydefen.Utils.Properties;
using Sydefen.Utils.Serial;
using Sydefen.Utils.Settings;
using WindowsInput;

namespace Sydefen.Utils.EisTouchRgb
{
        public class LightBarSettingSingleton
        {
                /// <summary>
                /// Current controller instance; it is null before the first Init and after DeInit,
                /// and SetColor and ResetColor test for null before initializing. If every open
                /// attempt fails, the new instance still stays assigned, so color calls do not run
                /// Init again until DeInit clears it.
                /// </summary>
                private IBMCUDLL ibmcuActive;


    private static LightBarSettingSingleton _lightBarSettingSingleton;
    /// <summary>
    /// Created on first access and reused afterwards. With no declared constructor the class still
    /// has a public parameterless one, so other instances can be made with new.
    /// </summary>
    public static LightBarSettingSingleton Singleton
    {
        get
        {
            if (_lightBarSettingSingleton == null)
            {
                _lightBarSettingSingleton = new LightBarSettingSingleton();
            }

            return _lightBarSettingSingleton;
        }
    }

    /// <summary>
    /// Fallback values; each Init replaces both with the configured values.
    /// </summary>
    private string _ComPort = "COM3";
    private int _Baud = 9600;

    public bool Init()
    {
        bool bIBMDllInited = false;
        try
        {
                                                _ComPort = ClientConfigSettingsManager.Singleton.GetTouchRgbComPort();
                                                _Baud = ClientConfigSettingsManager.Singleton.GetTouchRgbBaud();
                                                // Any previous instance is released through DeInit,
                                                // which disposes its serial port, before a new
                                                // IBMCUDLL opens the configured port.
                                                SerialPortHelper.CloseComPortIfOpen(_ComPort);
                        DeInit();

                        ibmcuActive = new IBMCUDLL();
                                                bIBMDllInited = ibmcuActive.Init(_ComPort, _Baud);
                                                if (!bIBMDllInited)
                                                {
                                                        // Up to three further attempts, each after releasing
                                                        // the port and waiting 50 ms; the result of the
                                                        // last attempt is what the method reports.
                                                        for (int i = 0; i < 3; i++)
                                                        {
                                                                ibmcuActive.DisposeSerialPort();
                                                                Thread.Sleep(50);
                                                                bIBMDllInited = ibmcuActive.Init(_ComPort, _Baud);
                                                                if (bIBMDllInited)
                                                                        break;
                                                        }
                                                }
        }
        catch(Exception e)
        {
                                                // The exception is dropped without logging, and Init
                                                // reports false.
                                                bIBMDllInited = false;
                                }

        return bIBMDllInited;
    }

    /// <summary>
    /// Expects at least three bytes, red, green and blue in that order; shorter arrays change
    /// nothing. The method returns false only when the lazy Init fails or an exception is thrown.
    /// </summary>
    public bool SetColor(byte[] rgb)
    {
        bool bStatus = true;
        try
        {
            if (ibmcuActive == null)
            {
                bStatus = Singleton.Init();
                if (bStatus == false)
                {
                    return false;
                }
            }

            if (rgb.Length > 2)
            {
                // Channels 0, 1 and 2 get rgb[0], rgb[1] and rgb[2]; bytes beyond the third are
                // ignored. A non-zero state triggers ResetColor, but the later channels are still
                // written and bStatus stays true.
                int state = ibmcuActive.Set_IBMCU_LED_COLOR(0, rgb[0]);
                if (state != 0)
                {
                    ResetColor();
                }

                state = ibmcuActive.Set_IBMCU_LED_COLOR(1, rgb[1]);
                if (state != 0)
                {
                    ResetColor();
                }

                state = ibmcuActive.Set_IBMCU_LED_COLOR(2, rgb[2]);
                if (state != 0)
                {
                    ResetColor();
                }
            }
        }
        catch (Exception e)
        {
            bStatus = false;
            SimpleTrace.DebugError(e.ToString());
        }
        return bStatus;
    }

    /// <summary>
    /// Always returns true. An exception from DisposeSerialPort is only logged and leaves
    /// ibmcuActive assigned, because the field is cleared after the dispose.
    /// </summary>
    public bool DeInit()
    {
        bool bStatus = true;

        try
        {
            if (ibmcuActive == null)
            {
                return true;
            }

            ibmcuActive.DisposeSerialPort();
            ibmcuActive = null;
        }
        catch (Exception e)
        {
            SimpleTrace.DebugError(e.ToString());
        }
        return bStatus;
    }

    public bool ResetColor()
    {
        bool bStatus = false;
        if (ibmcuActive == null)
        {
            bool bInit = Init();
            if (bInit == false)
            {
                return false;
            }
        }

        try
        {
            // Sends index 3 with value 0. The result is true exactly when that call returns a
            // non-zero state, and false after a failed Init or an exception.
            int state = ibmcuActive.Set_IBMCU_LED_COLOR(3, 0);
            bStatus = state != 0;
        }
        catch (Exception e)
        {
            SimpleTrace.DebugError(e.ToString());
            bStatus = false;
        }


        return bStatus;
    }
        }
}
