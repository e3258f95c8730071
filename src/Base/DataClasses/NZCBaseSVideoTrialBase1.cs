/*
 * Holds a trial's subjects, its random ID and the counters that number new subjects and
 * measurements. The counters are serialised, so numbering carries on after a reload.
 */
using System;
using System.Collections.Generic;

namespace Melbelor.ZAF.Base.Service.DataClasses_1
{
    [Serializable]
    public class NZCBaseSVideoTrialBase1
    {
        private long m_lID;
        private bool m_bIsDirty;
        private int m_iLastSubjectNumber;
        private long m_lLastMeasurementID;
        protected List<NZCBaseSSubjectBase1> m_lstSubjects;

        public NZCBaseSVideoTrialBase1()
        {
            // a random positive ID: it names the trial's data file:
            m_lID = BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0) & long.MaxValue;
            m_lstSubjects = new List<NZCBaseSSubjectBase1>();
        }

        public long ID
        {
            get
            {
                return m_lID;
            }
        }

        public bool IsDirty
        {
            get
            {
                return m_bIsDirty;
            }
            set
            {
                m_bIsDirty = value;
            }
        }

        protected string GenerateNextSubjectName()
        {
            // zero-padded, so that the names sort in the order they were made:
            m_iLastSubjectNumber++;
            // D4 pads to at least four digits: subject 7 becomes S0007, and from 10000 on the name
            // has five digits.
            return "S" + m_iLastSubjectNumber.ToString("D4");
        }

        public long GenerateNextMeasurementID()
        {
            // IDs start at 1 and the counter only rises, so the ID of a deleted measurement is not
            // handed out again.
            m_lLastMeasurementID++;
            return m_lLastMeasurementID;
        }
    }
}
