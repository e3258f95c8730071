/*
 * Holds the measurement data kept outside the trial's own serialization. One container maps
 * measurement IDs to per-measurement objects that each hold the power and frequency lists. The
 * whole container is serialized as one unit.
 */
using System;
using System.Collections.Generic;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses_1;

namespace Melbelor.ZAF.Cardiology.Service.DataClasses_1
{
    [Serializable]
    public class NZCCrdSCardiologyTrialMeasurementData1
    {
        /// <summary>
        /// Keyed by measurement ID. The trial adds and removes entries as measurements are created
        /// and deleted.
        /// </summary>
        private Dictionary<long, NZCCrdSCardiologyMeasurementData1> m_mapMeasurementIDToMeasurementData;

        public NZCCrdSCardiologyTrialMeasurementData1()
        {
            m_mapMeasurementIDToMeasurementData = new Dictionary<long, NZCCrdSCardiologyMeasurementData1>();
        }

        public Dictionary<long, NZCCrdSCardiologyMeasurementData1> MapMeasurementIDToMeasurementData
        {
            get
            {
                return m_mapMeasurementIDToMeasurementData;
            }
        }
    }

    [Serializable]
    public class NZCCrdSCardiologyMeasurementData1 : NZCBaseSActivityMeasurementBaseData1
    {
        /// <summary>
        /// Filled by the processor's spectrum calculation and cleared in place when a measurement
        /// is reset.
        /// </summary>
        private List<double> m_lstPowers;
        private List<double> m_lstFrequencies;

        public NZCCrdSCardiologyMeasurementData1()
        {
            m_lstPowers = new List<double>();
            m_lstFrequencies = new List<double>();
        }

        public List<double> Powers
        {
            get
            {
                return m_lstPowers;
            }
        }

        public List<double> Frequencies
        {
            get
            {
                return m_lstFrequencies;
            }
        }
    }
}
