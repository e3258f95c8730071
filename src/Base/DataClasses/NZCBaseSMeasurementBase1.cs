/*
 * Describes one measurement region: its frame range, shape, thumbnail and acquisition state, plus
 * a reference back to its subject. All of these are serialised with the trial. The results live in
 * the object handed to SetData, which is left out of serialisation and must be set again after
 * loading. Subclasses extend ResetStateToNotAcquired so that they clear their own results when the
 * base state is reset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Melbelor.ZAF.Base.Service.DataClasses_1
{
    /// <summary>
    /// Rectangle and Ellipse regions come from ShapeBounds and Polygon regions from ShapePoints;
    /// the pixel sampling treats any value other than the first two as a polygon.
    /// </summary>
    public enum ShapeType
    {
        Rectangle,
        Ellipse,
        Polygon
    }

    public enum MeasurementAcquisitionStatus
    {
        NotAcquired,
        Acquired
    }

    [Serializable]
    public class NZCBaseSMeasurementBase1
    {
        private long m_lID;
        private string m_strName;
        /// <summary>
        /// StartFrame and StopFrame are both inclusive: frames 0 to 99 give 100 activity values.
        /// </summary>
        private int m_iStartFrame;
        private int m_iStopFrame;
        private ShapeType m_eShapeType;
        /// <summary>
        /// Exposed only as the live list with no setter, so callers change the points in place.
        /// </summary>
        private List<Point> m_lstShapePoints;
        private Rectangle m_rectShapeBounds;
        private Bitmap m_bmpThumbnail;
        private MeasurementAcquisitionStatus m_eAcquisitionStatus;
        /// <summary>
        /// Serialised together with the measurement, so the subject and its trial belong to the
        /// same object graph.
        /// </summary>
        protected NZCBaseSSubjectBase1 m_subject;

        // the data lives in the trial's separate data file:
        [NonSerialized]
        protected object m_data;

        public NZCBaseSMeasurementBase1(long lID, NZCBaseSSubjectBase1 subject)
        {
            m_lID = lID;
            m_subject = subject;
            m_lstShapePoints = new List<Point>();
            m_eAcquisitionStatus = MeasurementAcquisitionStatus.NotAcquired;
        }

        public long ID
        {
            get
            {
                return m_lID;
            }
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

        public int StartFrame
        {
            get
            {
                return m_iStartFrame;
            }
            set
            {
                m_iStartFrame = value;
            }
        }

        public int StopFrame
        {
            get
            {
                return m_iStopFrame;
            }
            set
            {
                m_iStopFrame = value;
            }
        }

        public ShapeType ShapeType
        {
            get
            {
                return m_eShapeType;
            }
            set
            {
                m_eShapeType = value;
            }
        }

        public List<Point> ShapePoints
        {
            get
            {
                return m_lstShapePoints;
            }
        }

        public Rectangle ShapeBounds
        {
            get
            {
                return m_rectShapeBounds;
            }
            set
            {
                m_rectShapeBounds = value;
            }
        }

        public Bitmap Thumbnail
        {
            get
            {
                return m_bmpThumbnail;
            }
            set
            {
                m_bmpThumbnail = value;
            }
        }

        public MeasurementAcquisitionStatus AcquisitionStatus
        {
            get
            {
                return m_eAcquisitionStatus;
            }
            set
            {
                m_eAcquisitionStatus = value;
            }
        }

        /// <summary>
        /// Stores the reference as given; the subclasses' result properties read through it.
        /// </summary>
        public void SetData(object data)
        {
            m_data = data;
        }

        public virtual void ResetStateToNotAcquired()
        {
            m_eAcquisitionStatus = MeasurementAcquisitionStatus.NotAcquired;
        }
    }
}
