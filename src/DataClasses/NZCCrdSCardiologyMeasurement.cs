/*
 * Holds one cardiology measurement's beats-per-second result. Its power and frequency lists live
 * in a separate data object, which the trial attaches through SetData and which is saved apart
 * from the measurement. BPS stays NaN until the processor sets it. ResetStateToNotAcquired clears
 * all three results before the base state is reset.
 */
using System;
using System.Collections.Generic;
using Melbelor.ZAF.Base.Service.DataClasses_1;

namespace Melbelor.ZAF.Cardiology.Service.DataClasses_1
{
    [Serializable]
    public class NZCCrdSCardiologyMeasurement1 : NZCBaseSActivityMeasurementBase1
    {
        private double m_dBPS;

        public NZCCrdSCardiologyMeasurement1(long lID, NZCCrdSCardiologySubject1 subject)
            : base(lID, subject)
        {
            // NaN marks a rate not yet calculated, so a fresh measurement has no usable BPS or
            // BPM.
            m_dBPS = double.NaN;
        }

        public NZCCrdSCardiologySubject1 Subject
        {
            get
            {
                return (NZCCrdSCardiologySubject1)m_subject;
            }
        }

        public List<double> Powers
        {
            get
            {
                return Data.Powers;
            }
        }

        public List<double> Frequencies
        {
            get
            {
                return Data.Frequencies;
            }
        }

        public double BPS
        {
            get
            {
                return m_dBPS;
            }
            set
            {
                m_dBPS = value;
            }
        }

        /// <summary>
        /// Derived on each read. For example, 1.25 BPS gives 75 BPM. A NaN BPS stays NaN.
        /// </summary>
        public double BPM
        {
            get
            {
                return BPS * 60;
            }
        }


        /// <summary>
        /// Powers and Frequencies read through this cast, so they need the attached data object. A
        /// data object of any other type throws InvalidCastException.
        /// </summary>
        private NZCCrdSCardiologyMeasurementData1 Data
        {
            get
            {
                return (NZCCrdSCardiologyMeasurementData1)m_data;
            }
        }

        /// <summary>
        /// Clears both spectrum lists in place, so the same objects stay shared with the trial's
        /// map.
        /// </summary>
        public override void ResetStateToNotAcquired()
        {
            Data.Frequencies.Clear();
            Data.Powers.Clear();
            m_dBPS = double.NaN;
            base.ResetStateToNotAcquired();
        }
    }
}
