/*
 * Keeps a measurement's per-frame activity values in a separate data object, reached through the
 * base class's unserialised m_data, so the values travel in the measurement data file rather than
 * with the measurement.
 */
using System;
using System.Collections.Generic;

namespace Melbelor.ZAF.Base.Service.DataClasses_1
{
    [Serializable]
    public class NZCBaseSActivityMeasurementBase1 : NZCBaseSMeasurementBase1
    {
        public NZCBaseSActivityMeasurementBase1(long lID, NZCBaseSSubjectBase1 subject)
            : base(lID, subject)
        {
        }

        public List<double> ActivityValues
        {
            get
            {
                // SetData must first have been given an NZCBaseSActivityMeasurementBaseData1.
                // While m_data is null, as after deserialisation, this returns null, and an object
                // of another type throws InvalidCastException.
                return ((NZCBaseSActivityMeasurementBaseData1)m_data).ActivityValues;
            }
        }

        public override void ResetStateToNotAcquired()
        {
            ActivityValues.Clear();
            base.ResetStateToNotAcquired();
        }
    }

    [Serializable]
    public class NZCBaseSActivityMeasurementBaseData1
    {
        private List<double> m_lstActivityValues;

        public NZCBaseSActivityMeasurementBaseData1()
        {
            m_lstActivityValues = new List<double>();
        }

        public List<double> ActivityValues
        {
            get
            {
                return m_lstActivityValues;
            }
        }
    }

    [Serializable]
    public class NZCBaseSMeasurementSettingsBase1
    {
    }
}
