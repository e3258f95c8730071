/*
 * Finds the dominant frequency of a series of per-frame values with a direct discrete Fourier
 * transform. It fills the caller's lists with the power and frequency of each bin up to half the
 * frame rate.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melbelor.ZAF.Math
{
    public class NZCMathCalculator
    {
        public void CalcPowerSpectrumAndFrequencies(List<double> lstValues, double dFrameRate, List<double> lstPowers, List<double> lstFrequencies, out double dPeakFrequency)
        {
            lstPowers.Clear();
            lstFrequencies.Clear();
            dPeakFrequency = double.NaN;
            int iCount = lstValues.Count;
            double dMean = lstValues.Sum() / iCount;
            double dPeakPower = 0;

            // discrete Fourier transform of the mean-removed values, up to half the frame rate:
            for (int k = 0; k <= iCount / 2; k++)
            {
                double dRe = 0;
                double dIm = 0;
                for (int n = 0; n < iCount; n++)
                {
                    double dAngle = 2 * System.Math.PI * k * n / iCount;
                    dRe += (lstValues[n] - dMean) * System.Math.Cos(dAngle);
                    dIm -= (lstValues[n] - dMean) * System.Math.Sin(dAngle);
                }
                double dPower = (dRe * dRe + dIm * dIm) / iCount;
                double dFrequency = k * dFrameRate / iCount;
                lstPowers.Add(dPower);
                lstFrequencies.Add(dFrequency);

                // the peak above 0 Hz:
                if (k > 0 && dPower > dPeakPower)
                {
                    dPeakPower = dPower;
                    dPeakFrequency = dFrequency;
                }
            }
        }
    }
}
