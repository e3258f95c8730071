/*
 * Keeps the measurements of one cardiology subject and creates them through the owning trial,
 * which gives out IDs and data objects. Each change to the measurement list or a shape marks the
 * trial dirty and sends an application event. BPS and BPM statistics are built anew on every read,
 * from acquired measurements only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Drawing;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses_1;

namespace Melbelor.ZAF.Cardiology.Service.DataClasses_1
{
    [Serializable]
    public class NZCCrdSCardiologySubject1 : NZCBaseSSubjectBase1
    {
        public NZCCrdSCardiologySubject1(NZCCrdSCardiologyTrial1 trial)
            : base(trial)
        {           
        }   
    
        public NZCCrdSCardiologyTrial1 Trial
        {
            get
            {
                return (NZCCrdSCardiologyTrial1)m_trial;
            }
        }

        /// <summary>
        /// Returns a new read-only snapshot on each call. Later adds or deletes don't show in a
        /// list already returned. The cast throws if the base list holds a measurement of another
        /// type.
        /// </summary>
        public ReadOnlyCollection<NZCCrdSCardiologyMeasurement1> Measurements
        {
            get
            {
                List<NZCCrdSCardiologyMeasurement1> lstMeasurements = new List<NZCCrdSCardiologyMeasurement1>();
                lstMeasurements.AddRange(m_lstMeasurements.Cast<NZCCrdSCardiologyMeasurement1>());
                return lstMeasurements.AsReadOnly();
            }
        }

        /// <summary>
        /// No caching: each read walks all measurements again.
        /// </summary>
        public NZCBaseSSimpleStatistics BPS
        {
            get
            {
                return CalculateBPSStatistics();
            }
        }

        public NZCBaseSSimpleStatistics BPM
        {
            get
            {
                return CalculateBPMStatistics();
            }
        }

        /// <summary>
        /// The ID and the data object must come before the rest, because the data object carries
        /// the Powers and Frequencies that later processing fills.
        /// </summary>
        public NZCCrdSCardiologyMeasurement1 AddMeasurement(int iStartFrame, int iStopFrame, ShapeType eShapeType, ReadOnlyCollection<Point> rocShapePoints, Rectangle rectShapeBounds, Bitmap bmpThumbnail)
        {
            // create the measurement:
            NZCCrdSCardiologyMeasurement1 measurement = new NZCCrdSCardiologyMeasurement1(Trial.GenerateNextMeasurementID(), this);
            Trial.GenerateMeasurementDataForMeasurement(measurement);
            // Named from the current count, so with two measurements already present the new one
            // is "M3".
            measurement.Name = "M" + (m_lstMeasurements.Count + 1).ToString();
            measurement.StartFrame = iStartFrame;
            measurement.StopFrame = iStopFrame;
            measurement.ShapeType = eShapeType;
            // Appends the points to ShapePoints. On a new measurement, the points are the whole
            // shape.
            measurement.ShapePoints.AddRange(rocShapePoints);
            measurement.ShapeBounds = rectShapeBounds;
            measurement.Thumbnail = bmpThumbnail;

            // add it to the subject:
            m_lstMeasurements.Add(measurement);

            // set dirty flag:
            IsTrialDirty = true;
            // Sent only after the measurement is in the list, so listeners that read Measurements
            // see it.
            EventMediator.Send(ApplicationEvent.MeasurementAdded);

            return measurement;
        }

        /// <summary>
        /// Skips any measurement whose status isn't Acquired. Those still hold the NaN set at
        /// creation or reset, which would otherwise enter the statistics.
        /// </summary>
        private NZCBaseSSimpleStatistics CalculateBPSStatistics()
        {
            NZCBaseSSimpleStatistics statsBPS = new NZCBaseSSimpleStatistics();
            foreach (NZCCrdSCardiologyMeasurement1 measurement in m_lstMeasurements.Cast<NZCCrdSCardiologyMeasurement1>())
            {
                if (measurement.AcquisitionStatus == MeasurementAcquisitionStatus.Acquired)
                {
                    statsBPS.Add(measurement.BPS);
                }
            }
            return statsBPS;
        }

        private NZCBaseSSimpleStatistics CalculateBPMStatistics()
        {
            NZCBaseSSimpleStatistics statsBPM = new NZCBaseSSimpleStatistics();
            foreach (NZCCrdSCardiologyMeasurement1 measurement in m_lstMeasurements.Cast<NZCCrdSCardiologyMeasurement1>())
            {
                if (measurement.AcquisitionStatus == MeasurementAcquisitionStatus.Acquired)
                {
                    statsBPM.Add(measurement.BPM);
                }
            }
            return statsBPM;
        }

        /// <summary>
        /// Removes the measurement from this subject first, then drops its entry from the trial's
        /// data map. A measurement that isn't in the list changes nothing there, but the map
        /// removal, dirty flag and event still happen.
        /// </summary>
        public void DeleteMeasurement(NZCCrdSCardiologyMeasurement1 measurement)
        {
            // delete the measurement:
            m_lstMeasurements.Remove(measurement);
            Trial.DeleteMeasurementDataOfMeasurement(measurement);

            // set dirty flag:
            IsTrialDirty = true;
            EventMediator.Send(ApplicationEvent.MeasurementDeleted);
        }

        /// <summary>
        /// The old points are cleared first, so the new shape replaces them rather than adding to
        /// them.
        /// </summary>
        public void UpdateMeasurementShape(NZCCrdSCardiologyMeasurement1 measurement, ReadOnlyCollection<Point> rocShapePoints, Rectangle rectShapeBounds)
        {
            measurement.ShapePoints.Clear();
            measurement.ShapePoints.AddRange(rocShapePoints);
            measurement.ShapeBounds = rectShapeBounds;
            // A changed shape makes the old spectrum and rate stale, so they are cleared and the
            // measurement waits to be acquired again.
            measurement.ResetStateToNotAcquired();

            // set dirty flag:
            IsTrialDirty = true;
            // The hint carries the changed measurement, so listeners can update only that one.
            EventMediator.Send(ApplicationEvent.MeasurementUpdated, new NZCBaseSEventHint<NZCBaseSMeasurementBase1>(measurement));
        }
    }
}
