/*
 * Groups a subject's measurements and its variable values, keyed by variable ID. It keeps a
 * reference to its trial so that changes can mark the trial dirty through IsTrialDirty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Melbelor.ZAF.Base.Service.DataClasses_1
{
    [Serializable]
    public class NZCBaseSSubjectBase1
    {
        protected NZCBaseSVideoTrialBase1 m_trial;
        protected List<NZCBaseSMeasurementBase1> m_lstMeasurements;
        private string m_strName;
        private Dictionary<long, string> m_mapVariableIDToValue;

        public NZCBaseSSubjectBase1(NZCBaseSVideoTrialBase1 trial)
        {
            m_trial = trial;
            m_lstMeasurements = new List<NZCBaseSMeasurementBase1>();
            m_mapVariableIDToValue = new Dictionary<long, string>();
        }

        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }

        public ReadOnlyCollection<NZCBaseSMeasurementBase1> Measurements
        {
            get
            {
                // The wrapper is read-only but live: measurements added to the list later also
                // show up in it.
                return m_lstMeasurements.AsReadOnly();
            }
        }

        protected bool IsTrialDirty
        {
            set
            {
                m_trial.IsDirty = value;
            }
        }

        public void SetVariableValue(long lVariableID, string strValue)
        {
            m_mapVariableIDToValue[lVariableID] = strValue;
        }

        public string GetVariableValue(long lVariableID)
        {
            string strValue;
            // A missing ID leaves strValue null, so an unknown variable reads as null;
            // SetVariableValue overwrites an existing value.
            m_mapVariableIDToValue.TryGetValue(lVariableID, out strValue);
            return strValue;
        }
    }
}
