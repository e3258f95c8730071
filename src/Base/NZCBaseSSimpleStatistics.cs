/*
 * Collects values and reports their count, mean and sample standard deviation, computed afresh on
 * each read.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melbelor.ZAF.Base.Service
{
    public class NZCBaseSSimpleStatistics
    {
        private List<double> m_lstValues;

        public NZCBaseSSimpleStatistics()
        {
            m_lstValues = new List<double>();
        }

        public int Count
        {
            get
            {
                return m_lstValues.Count;
            }
        }

        public double Mean
        {
            get
            {
                // With no values this is 0/0, which gives NaN.
                return m_lstValues.Sum() / Count;
            }
        }

        // sample standard deviation (n - 1):
        public double StandardDeviation
        {
            get
            {
                double dMean = Mean;
                // Example: the values 2 and 3 give a mean of 2.5 and sqrt((0.25 + 0.25) / 1) ≈
                // 0.707, while a single value gives 0/0, which is NaN.
                return System.Math.Sqrt(m_lstValues.Sum(d => (d - dMean) * (d - dMean)) / (Count - 1));
            }
        }

        public void Add(double dValue)
        {
            m_lstValues.Add(dValue);
        }
    }
}
