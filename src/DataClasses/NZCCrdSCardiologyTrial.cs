/*
 * Keeps a trial's subjects plus a separate store of measurement data, keyed by measurement ID. The
 * store is left out of the trial's own serialization and is written to and read from its own file,
 * named from the trial ID. After loading, each measurement is linked again to its data object by
 * ID. Creating and deleting measurements or subjects keeps the map in step with the subjects'
 * measurement lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

using Melbelor.ZAF.VideoSource.Service;
using Melbelor.ZAF.Base.Service.DataClasses_1;
using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Text;

namespace Melbelor.ZAF.Cardiology.Service.DataClasses_1
{
    [Serializable]
    public class NZCCrdSCardiologyTrial1 : NZCBaseSVideoTrialBase1
    {
        #region Member variables

        /// <summary>
        /// BinaryFormatter runs no constructor when it deserializes, so after a trial is read this
        /// field is null until LoadMeasurementData succeeds. IsMeasurementDataLoaded reports that
        /// state.
        /// </summary>
        [NonSerialized]
        private NZCCrdSCardiologyTrialMeasurementData1 m_measurementData;

        #endregion

        #region Constructor(s)

        public NZCCrdSCardiologyTrial1()
        {
            m_measurementData = new NZCCrdSCardiologyTrialMeasurementData1();
            // A new trial starts dirty, because it hasn't been saved yet.
            IsDirty = true;
        }

        #endregion

        #region Accessors

        /// <summary>
        /// A new read-only snapshot of the subjects, cast to the cardiology type, built on each
        /// call.
        /// </summary>
        public ReadOnlyCollection<NZCCrdSCardiologySubject1> Subjects
        {
            get
            {
                List<NZCCrdSCardiologySubject1> lstSubjects = new List<NZCCrdSCardiologySubject1>();
                lstSubjects.AddRange(m_lstSubjects.Cast<NZCCrdSCardiologySubject1>());
                return lstSubjects.AsReadOnly();
            }
        }

        public bool IsMeasurementDataLoaded
        {
            get
            {
                return m_measurementData != null;
            }
        }

        internal NZCCrdSCardiologyTrialMeasurementData1 MeasurementData
        {
            get
            {
                return m_measurementData;
            }
        }

        #endregion

        #region SubjectData Management

        /// <summary>
        /// Every new subject gets the same variable values, given as ID and value pairs. The
        /// returned list keeps creation order, while the trial's own list is sorted by name
        /// afterwards. Even a count of zero still sorts the list, sets the dirty flag and sends
        /// SubjectsAdded.
        /// </summary>
        public List<NZCCrdSCardiologySubject1> AddSubjects(int iNrOfSubjects, List<Tuple<long, string>> lstIVValues)
        {
            List<NZCCrdSCardiologySubject1> lstSubjects = new List<NZCCrdSCardiologySubject1>();
            for (int i = 0; i < iNrOfSubjects; i++)
            {
                // create subject:
                NZCCrdSCardiologySubject1 newSubject = new NZCCrdSCardiologySubject1(this);
                newSubject.Name = GenerateNextSubjectName();

                // create IV values:
                foreach (Tuple<long, string> ivValue in lstIVValues)
                {
                    newSubject.SetVariableValue(ivValue.Item1, ivValue.Item2);
                }

                // add subject to collection:
                m_lstSubjects.Add(newSubject);
                lstSubjects.Add(newSubject);
            }

            // sort subjects on their name:
            m_lstSubjects.Sort((x, y) => string.Compare(x.Name, y.Name));

            // set dirty flag:
            IsDirty = true;

            // notify mediator:
            EventMediator.Send(ApplicationEvent.SubjectsAdded);

            return lstSubjects;
        }

        /// <summary>
        /// Subject.Measurements returns a snapshot, so walking it after the subject is removed
        /// still reaches every measurement whose data must leave the map.
        /// </summary>
        public void DeleteSubjects(List<NZCCrdSCardiologySubject1> lstSubjects)
        {
            // remove subject(s):
            foreach (NZCCrdSCardiologySubject1 subject in lstSubjects)
            {
                m_lstSubjects.Remove(subject);

                // remove all measurement data for measurements of the deleted subject:
                foreach (NZCCrdSCardiologyMeasurement1 measurement in subject.Measurements)
                {
                    DeleteMeasurementDataOfMeasurement(measurement);
                }
            }

            // set dirty flag:
            IsDirty = true;

            // notify mediator:
            EventMediator.Send(ApplicationEvent.SubjectsDeleted);
        }

        /// <summary>
        /// The same object is attached to the measurement and stored in the map, so results written
        /// through the measurement end up in what SaveMeasurementData writes. An existing entry
        /// with the same ID is overwritten.
        /// </summary>
        internal void GenerateMeasurementDataForMeasurement(NZCCrdSCardiologyMeasurement1 measurement)
        {
            NZCCrdSCardiologyMeasurementData1 measurementData = new NZCCrdSCardiologyMeasurementData1();
            measurement.SetData(measurementData);
            MeasurementData.MapMeasurementIDToMeasurementData[measurement.ID] = measurementData;
        }

        /// <summary>
        /// An ID missing from the map is ignored.
        /// </summary>
        internal void DeleteMeasurementDataOfMeasurement(NZCCrdSCardiologyMeasurement1 measurement)
        {
            MeasurementData.MapMeasurementIDToMeasurementData.Remove(measurement.ID);
        }

        #endregion

        #region MeasurementData persistence management

        /// <summary>
        /// The FileStream is opened before the try. A missing file or folder therefore throws to
        /// the caller instead of returning false. A failed deserialize leaves the earlier
        /// m_measurementData in place.
        /// </summary>
        public bool LoadMeasurementData(string strDataFolder)
        {
            bool bSucces = true;

            // deserialize collection:
            FileStream fileStream = new FileStream(Path.Combine(strDataFolder, ID.ToString() + NZCTxtStrings.DataFileExtension), FileMode.Open, FileAccess.Read);
            IFormatter formatter = new BinaryFormatter();

            try
            {
                m_measurementData = (NZCCrdSCardiologyTrialMeasurementData1)formatter.Deserialize(fileStream);
            }
            catch
            {
                bSucces = false;
            }
            finally
            {
                fileStream.Close();
                fileStream = null;
            }

            if (bSucces)
            {
                // setup pointers for all measurements:
                foreach (NZCBaseSSubjectBase1 subject in m_lstSubjects)
                {
                    // Each measurement's ID must be in the loaded map, or the indexer throws
                    // KeyNotFoundException.
                    foreach (NZCCrdSCardiologyMeasurement1 measurement in subject.Measurements.Cast<NZCCrdSCardiologyMeasurement1>())
                    {
                        measurement.SetData(m_measurementData.MapMeasurementIDToMeasurementData[measurement.ID]);
                    }
                }
            }

            return bSucces;
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. Every exception, including a null store,
        /// comes back as a false return.
        /// </summary>
        public bool SaveMeasurementData(string strDataFolder)
        {
            bool bSucces = true;
            string strDataFilepath = Path.Combine(strDataFolder, ID.ToString() + NZCTxtStrings.DataFileExtension);
            FileStream fileStream = null;

            try
            {
                fileStream = new FileStream(strDataFilepath, FileMode.Create);
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(fileStream, m_measurementData);
            }
            catch
            {
                bSucces = false;
            }
            finally
            {
                // The check is needed because a failed FileStream constructor leaves fileStream
                // null.
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
            }

            return bSucces;
        }

        #endregion
    }
}
