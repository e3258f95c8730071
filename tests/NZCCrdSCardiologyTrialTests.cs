/*
 * Tests the cardiology trial's bookkeeping: adding and deleting subjects and measurements,
 * resetting results when a shape changes, subject statistics over acquired measurements, and
 * saving the measurement data beside a serialised trial. Each test instance subscribes to the
 * static EventMediator and records the last event and hint, so each test can check which event a
 * change sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses_1;
using Melbelor.ZAF.Cardiology.Service.DataClasses_1;
using Xunit;

// the EventMediator is static: its listeners would hear the other tests' events
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melbelor.ZAF.Cardiology.Service.Tests
{
    public class NZCCrdSCardiologyTrialTests
    {
        private ApplicationEvent m_eLastEvent;
        private object m_lastHint;

        public NZCCrdSCardiologyTrialTests()
        {
            // xUnit creates an instance per test, so handlers pile up on the static event over the
            // run. Each handler writes only to its own instance's fields, and with parallel runs
            // off, the running test sees only its own events.
            EventMediator.EventSent += (e, hint) => { m_eLastEvent = e; m_lastHint = hint; };
        }

        private static NZCCrdSCardiologyMeasurement1 AddMeasurement(NZCCrdSCardiologySubject1 subject)
        {
            // Frames 5 to 60, a three-point triangle with bounds 1,1,8,7 spanning its points (x 1
            // to 9, y 1 to 8), and a 4 by 4 thumbnail whose width is checked later.
            return subject.AddMeasurement(5, 60, ShapeType.Polygon, new List<Point> { new Point(1, 1), new Point(9, 1), new Point(5, 8) }.AsReadOnly(), new Rectangle(1, 1, 8, 7), new Bitmap(4, 4));
        }

        [Fact]
        public void AddSubjectsAndDeleteSubjects()
        {
            NZCCrdSCardiologyTrial1 trial = new NZCCrdSCardiologyTrial1();
            // Cleared first, so the later assertion shows that AddSubjects set the flag.
            trial.IsDirty = false;
            // Eleven subjects, each given the value "wild type" for variable 7.
            List<NZCCrdSCardiologySubject1> lstSubjects = trial.AddSubjects(11, new List<Tuple<long, string>> { Tuple.Create(7L, "wild type") });

            // distinct names, sorted in the order they were made:
            Assert.Equal(lstSubjects, trial.Subjects);
            Assert.Equal(11, lstSubjects.Select(s => s.Name).Distinct().Count());
            Assert.All(lstSubjects, s => Assert.Equal("wild type", s.GetVariableValue(7)));
            Assert.True(trial.IsDirty);
            Assert.Equal(ApplicationEvent.SubjectsAdded, m_eLastEvent);

            NZCCrdSCardiologyMeasurement1 measurement = AddMeasurement(lstSubjects[0]);
            trial.DeleteSubjects(lstSubjects.GetRange(0, 2));
            Assert.DoesNotContain(lstSubjects[0], trial.Subjects);
            // Deleting a subject also drops its measurements' entries from the trial's data map.
            Assert.False(trial.MeasurementData.MapMeasurementIDToMeasurementData.ContainsKey(measurement.ID));
            Assert.Equal(ApplicationEvent.SubjectsDeleted, m_eLastEvent);
        }

        [Fact]
        public void AddUpdateAndDeleteMeasurement()
        {
            NZCCrdSCardiologyTrial1 trial = new NZCCrdSCardiologyTrial1();
            List<NZCCrdSCardiologySubject1> lstSubjects = trial.AddSubjects(2, new List<Tuple<long, string>>());
            NZCCrdSCardiologyMeasurement1 first = AddMeasurement(lstSubjects[0]);
            NZCCrdSCardiologyMeasurement1 measurement = AddMeasurement(lstSubjects[0]);
            NZCCrdSCardiologyMeasurement1 other = AddMeasurement(lstSubjects[1]);

            // The IDs come from the trial, so they stay distinct across subjects.
            Assert.Equal(3, new[] { first.ID, measurement.ID, other.ID }.Distinct().Count());
            // Same, not Equal: the measurement's Powers must be the very list stored in the
            // trial's data map, so results written through the measurement are the ones that get
            // saved.
            Assert.Same(trial.MeasurementData.MapMeasurementIDToMeasurementData[measurement.ID].Powers, measurement.Powers);
            Assert.Equal("M2", measurement.Name);
            // One assertion over boxed values: the frames, shape type, bounds, point count and
            // thumbnail width given to AddMeasurement.
            Assert.Equal(new object[] { 5, 60, ShapeType.Polygon, new Rectangle(1, 1, 8, 7), 3, 4 }, new object[] { measurement.StartFrame,
                measurement.StopFrame, measurement.ShapeType, measurement.ShapeBounds, measurement.ShapePoints.Count, measurement.Thumbnail.Width });
            Assert.Equal(ApplicationEvent.MeasurementAdded, m_eLastEvent);

            // a new shape resets the results:
            measurement.ActivityValues.Add(1);
            measurement.BPS = 2;
            measurement.AcquisitionStatus = MeasurementAcquisitionStatus.Acquired;
            // The values set just before give the reset something to undo; afterwards the status,
            // activity values and BPS are checked back at their empty state.
            lstSubjects[0].UpdateMeasurementShape(measurement, new List<Point> { new Point(2, 2) }.AsReadOnly(), new Rectangle(2, 2, 1, 1));
            Assert.Equal(new[] { new Point(2, 2) }, measurement.ShapePoints);
            Assert.Equal(MeasurementAcquisitionStatus.NotAcquired, measurement.AcquisitionStatus);
            Assert.Empty(measurement.ActivityValues);
            Assert.True(double.IsNaN(measurement.BPS));
            Assert.Equal(ApplicationEvent.MeasurementUpdated, m_eLastEvent);
            // The hint carries the updated measurement itself, wrapped in NZCBaseSEventHint.
            Assert.Same(measurement, ((NZCBaseSEventHint<NZCBaseSMeasurementBase1>)m_lastHint).Value);

            lstSubjects[0].DeleteMeasurement(measurement);
            // Only the first measurement remains, and the deleted one's data entry goes too.
            Assert.Equal(new[] { first }, lstSubjects[0].Measurements);
            Assert.False(trial.MeasurementData.MapMeasurementIDToMeasurementData.ContainsKey(measurement.ID));
            Assert.Equal(ApplicationEvent.MeasurementDeleted, m_eLastEvent);
        }

        [Fact]
        public void StatisticsCountAcquiredMeasurementsOnly()
        {
            NZCCrdSCardiologySubject1 subject = new NZCCrdSCardiologyTrial1().AddSubjects(1, new List<Tuple<long, string>>())[0];
            foreach (double dBPS in new[] { 2.0, 3.0, 10.0 })
            {
                NZCCrdSCardiologyMeasurement1 measurement = AddMeasurement(subject);
                measurement.BPS = dBPS;
                // BPS 10 stays not acquired, so the statistics must skip it. The values 2 and 3
                // give count 2, mean 2.5 and standard deviation sqrt(0.5), and 2.5 × 60 = 150 BPM.
                measurement.AcquisitionStatus = dBPS < 10 ? MeasurementAcquisitionStatus.Acquired : MeasurementAcquisitionStatus.NotAcquired;
            }

            Assert.Equal(2, subject.BPS.Count);
            Assert.Equal(2.5, subject.BPS.Mean, 9);
            Assert.Equal(System.Math.Sqrt(0.5), subject.BPS.StandardDeviation, 9);
            Assert.Equal(150, subject.BPM.Mean, 9);
        }

        [Fact]
        public void MeasurementDataFileSavedAndLoadedBesideTheTrial()
        {
            NZCCrdSCardiologyTrial1 trial = new NZCCrdSCardiologyTrial1();
            NZCCrdSCardiologyMeasurement1 measurement = AddMeasurement(trial.AddSubjects(1, new List<Tuple<long, string>>())[0]);
            measurement.Thumbnail = null;
            measurement.ActivityValues.AddRange(new[] { 0.5, -0.5 });
            measurement.Powers.Add(3);
            measurement.Frequencies.Add(1.25);
            // A folder named by a new GUID keeps this run's data file apart from any other.
            string strFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            Assert.True(trial.SaveMeasurementData(strFolder));
            // The data file sits in the given folder and is named by the trial ID plus the data
            // file extension.
            string strDataFilepath = Path.Combine(strFolder, trial.ID + Melbelor.ZAF.Text.NZCTxtStrings.DataFileExtension);
            Assert.True(File.Exists(strDataFilepath));

            // the host stores the trial itself with BinaryFormatter:
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, trial);
            stream.Position = 0;
            NZCCrdSCardiologyTrial1 reloaded = (NZCCrdSCardiologyTrial1)new BinaryFormatter().Deserialize(stream);
            // The data object is not serialised, so the reloaded trial reports its data as not
            // loaded until LoadMeasurementData runs.
            Assert.False(reloaded.IsMeasurementDataLoaded);
            Assert.True(reloaded.LoadMeasurementData(strFolder));
            NZCCrdSCardiologyMeasurement1 reloadedMeasurement = reloaded.Subjects[0].Measurements[0];
            Assert.Equal(new[] { 0.5, -0.5 }, reloadedMeasurement.ActivityValues);
            Assert.Equal(new[] { 3.0 }, reloadedMeasurement.Powers);
            Assert.Equal(new[] { 1.25 }, reloadedMeasurement.Frequencies);

            // A file that is not measurement data must make the load return false rather than
            // throw.
            File.WriteAllText(strDataFilepath, "not measurement data");
            Assert.False(reloaded.LoadMeasurementData(strFolder));
        }
    }
}
