using System;

namespace Sydefen.Utils.SydefenMath
{
    public class SydefenMathUtils
    {
        /// <summary>
        /// Calculates the least squares fitted line for a set of 1-dimensional vectors.
        /// </summary>
        /// <param name="xVals">Input xVals array.</param>
        /// <param name="yVals">Input yVals Array.</param>
        /// <param name="inclusiveStart">Start index for value portion.</param>
        /// <param name="exclusiveEnd">End index for value portion.</param>
        /// <param name="rsquared">Output R Squared.</param>
        /// <param name="yintercept">Output Y Intercept.</param>
        /// <param name="slope">Output Slope.</param>
        public static void LinearRegression(double[] xVals, double[] yVals,
                                            int inclusiveStart, int exclusiveEnd,
                                             out double rsquared, out double yintercept,
                                         out double slope)
        {
            // Needs at least two points in [inclusiveStart, exclusiveEnd) with distinct x values.
            // Otherwise count or ssX is zero and the outputs become NaN or infinity rather than
            // throwing. Example: (1,2),(2,4),(3,6) gives ssX=14-36/3=2, sCo=28-72/3=4, slope=2,
            // intercept=4-2*2=0.
            double sumOfX = 0;
            double sumOfY = 0;
            double sumOfXSq = 0;
            double sumOfYSq = 0;
            double ssX = 0;
            double ssY = 0;
            double sumCodeviates = 0;
            double sCo = 0;
            double count = exclusiveEnd - inclusiveStart;

            for (int ctr = inclusiveStart; ctr < exclusiveEnd; ctr++)
            {
                double x = xVals[ctr];
                double y = yVals[ctr];
                sumCodeviates += x * y;
                sumOfX += x;
                sumOfY += y;
                sumOfXSq += x * x;
                sumOfYSq += y * y;
            }
            ssX = sumOfXSq - ((sumOfX * sumOfX) / count);
            ssY = sumOfYSq - ((sumOfY * sumOfY) / count);
            double RNumerator = (count * sumCodeviates) - (sumOfX * sumOfY);
            double RDenom = (count * sumOfXSq - (sumOfX * sumOfX))
             * (count * sumOfYSq - (sumOfY * sumOfY));
            sCo = sumCodeviates - ((sumOfX * sumOfY) / count);

            double meanX = sumOfX / count;
            double meanY = sumOfY / count;
            // dblR is the Pearson correlation, so rsquared lies in [0,1]. If all y values are
            // equal, RDenom is 0 and rsquared is NaN. For the example above, RNumerator=12 and
            // RDenom=6*24=144, giving r=1.
            double dblR = RNumerator / Math.Sqrt(RDenom);
            rsquared = dblR * dblR;
            yintercept = meanY - ((sCo / ssX) * meanX);
            slope = sCo / ssX;
        }

    }
}
