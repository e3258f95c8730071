/*
 * Turns a measurement's activity values into a power spectrum and a beats-per-second rate, with
 * the video frame rate as the sampling rate. The base processor calls the override for each
 * measurement. The results are written into the measurement's own power and frequency lists and
 * its BPS field.
 */
using System.Collections.Generic;
using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses_1;
using Melbelor.ZAF.Measurement.Service;
using Melbelor.ZAF.Cardiology.Service.DataClasses_1;
using Melbelor.ZAF.VideoSource.Service;
using Melbelor.ZAF.Math;

namespace Melbelor.ZAF.Cardiology.Service
{
    public class NZCCrdSCardiologyMeasurementProcessor : NZCMsmSActivityProcessorBase
    {
        private NZCMathCalculator m_mathCalculator;

        public NZCCrdSCardiologyMeasurementProcessor(DebugLogFunction dlf)
            : base(dlf)
        {
            m_mathCalculator = new NZCMathCalculator();
        }

        protected override void CalculateResultsForMeasurement(NZCBaseSActivityMeasurementBase1 measurement)
        {
            NZCCrdSCardiologyMeasurement1 cardiologyMeasurement = (NZCCrdSCardiologyMeasurement1)measurement;

            List<double> lstMeasurementActivityValues = null;
            // When the measurement starts at frame 0, the first activity value is left out. For
            // example, 100 values become 99, taken from index 1.
            if (measurement.StartFrame == 0)
            {
                lstMeasurementActivityValues = measurement.ActivityValues.GetRange(1, measurement.ActivityValues.Count - 1);
            }
            else
            {
                lstMeasurementActivityValues = cardiologyMeasurement.ActivityValues;
            }

            double dBPS;
            // The measurement's Powers and Frequencies lists are passed in to receive the
            // spectrum, and the rate comes back through dBPS.
            m_mathCalculator.CalcPowerSpectrumAndFrequencies(lstMeasurementActivityValues, VideoFileSource.FrameRate, cardiologyMeasurement.Powers, cardiologyMeasurement.Frequencies, out dBPS);
            cardiologyMeasurement.BPS = dBPS;
        }
    }   
}
