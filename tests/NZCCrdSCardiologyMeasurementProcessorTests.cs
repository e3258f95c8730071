/*
 * Runs the cardiology processor over two ellipse measurements of the same pulsing disk, one from
 * frame 0 and one from frame 10. It checks the value and bin counts, the acquisition status, the
 * BPM and the log lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Melbelor.ZAF.Base.Service.DataClasses_1;
using Melbelor.ZAF.Cardiology.Service.DataClasses_1;
using Melbelor.ZAF.VideoSource.Service;
using Xunit;

namespace Melbelor.ZAF.Cardiology.Service.Tests
{
    public class NZCCrdSCardiologyMeasurementProcessorTests
    {
        [Fact]
        public void HeartRateOfAPulsingDisk()
        {
            // heart.gif: 100 frames at 25 frames a second, a disk (centre 24,24, radius 12) pulsing 2.5 times a second:
            NZCCrdSCardiologySubject1 subject = new NZCCrdSCardiologyTrial1().AddSubjects(1, new List<Tuple<long, string>>())[0];
            Rectangle rectDisk = new Rectangle(14, 14, 20, 20);
            NZCCrdSCardiologyMeasurement1 fromFirstFrame = subject.AddMeasurement(0, 99, ShapeType.Ellipse, new List<Point>().AsReadOnly(), rectDisk, null);
            NZCCrdSCardiologyMeasurement1 fromLaterFrame = subject.AddMeasurement(10, 99, ShapeType.Ellipse, new List<Point>().AsReadOnly(), rectDisk, null);
            List<string> lstLogLines = new List<string>();

            new NZCCrdSCardiologyMeasurementProcessor(lstLogLines.Add).ProcessMeasurements(new VideoFileSource("heart.gif"), subject.Measurements);

            // frame 0 has no previous frame, and its value is left out of the spectrum:
            Assert.Equal(new[] { 100, 50, 50 }, new[] { fromFirstFrame.ActivityValues.Count, fromFirstFrame.Powers.Count, fromFirstFrame.Frequencies.Count });
            Assert.Equal(0, fromFirstFrame.ActivityValues[0]);
            Assert.Equal(new[] { 90, 46 }, new[] { fromLaterFrame.ActivityValues.Count, fromLaterFrame.Powers.Count });
            Assert.NotEqual(0, fromLaterFrame.ActivityValues[0]);
            foreach (NZCCrdSCardiologyMeasurement1 measurement in subject.Measurements)
            {
                Assert.Equal(MeasurementAcquisitionStatus.Acquired, measurement.AcquisitionStatus);
                // 2.5 beats a second is 150 BPM, and ±15 is about one bin: 25 / 99 Hz × 60 ≈ 15.2
                // BPM.
                Assert.InRange(measurement.BPM, 150 - 15, 150 + 15);
            }
            // ProcessMeasurements logs one line per measurement.
            Assert.Equal(2, lstLogLines.Count);
        }
    }
}
