/*
 * Rounds a number to a given count of digits while keeping its sign. Magnitudes below 1 are
 * rounded by significant digits rather than by decimal places.
 */
using System;
using Sydefen.Definitions;
namespace Sydefen.Utils
{
    public class MathHelper
    {
        public static double ScaleRound(double value, Int32 digits)
        {
            double result = value;
            Int32 iSign = value >= 0 ? 1 : -1;

            if (value == 0)
            {
                result = 0;
            }
            else
            {
                try
                {
                    value = Math.Abs(value);
                    //scaling
                    if (value < 1)
                    {
                        // Convert.ToInt64 rounds the logarithm to the nearest integer. For
                        // 0.0123456 with 2 digits, Log10 is about -1.91, which gives -2, a scale
                        // of 0.01, a scaled value of 1.23456, rounded 1.23, and a result of
                        // 0.0123.
                        Int64 iLog10 = Convert.ToInt64(Math.Log10(value));
                        double dValue = Math.Pow(10, iLog10);
                        double dScaled = value / dValue;
                        dScaled = Math.Round(dScaled, digits);
                        result = dScaled * dValue;
                    }
                    else
                    {
                        // Here digits count decimal places: 12.3456 with 2 gives 12.35.
                        result = Math.Round(value, digits);
                    }

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }            
            return result * iSign;
        }
    }
}
