/*
 * Turns each activity measurement into a series of per-frame grey-level changes inside its shape,
 * then lets a subclass derive results from that series. The shape is turned into a pixel list once
 * per measurement, and that list is sampled on every frame of the inclusive range. The video
 * source is kept in a field so that both the sampling and the subclass can reach it. After the
 * subclass has run, the measurement is marked acquired and one log line is written.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses_1;
using Melbelor.ZAF.VideoSource.Service;

namespace Melbelor.ZAF.Measurement.Service
{
    public abstract class NZCMsmSActivityProcessorBase
    {
        private DebugLogFunction m_dlf;
        private VideoFileSource m_videoFileSource;

        protected NZCMsmSActivityProcessorBase(DebugLogFunction dlf)
        {
            m_dlf = dlf;
        }

        protected VideoFileSource VideoFileSource
        {
            get
            {
                return m_videoFileSource;
            }
        }

        public void ProcessMeasurements(VideoFileSource videoFileSource, IEnumerable<NZCBaseSActivityMeasurementBase1> measurements)
        {
            m_videoFileSource = videoFileSource;
            foreach (NZCBaseSActivityMeasurementBase1 measurement in measurements)
            {
                // one value per frame: the mean grey-level change inside the shape since the previous frame, with its sign:
                List<Point> lstPixels = GetPixelsInsideShape(measurement);
                // With a later start frame the first value is the change from the frame before it:
                // a start at frame 10 gives grey(10) - grey(9). Frame 0 has no predecessor and
                // gets 0.
                double dPreviousGrey = measurement.StartFrame > 0 ? CalcMeanGrey(measurement.StartFrame - 1, lstPixels) : 0;
                // Cleared first, so that processing a measurement again replaces its values
                // instead of appending to them.
                measurement.ActivityValues.Clear();
                for (int iFrame = measurement.StartFrame; iFrame <= measurement.StopFrame; iFrame++)
                {
                    double dGrey = CalcMeanGrey(iFrame, lstPixels);
                    measurement.ActivityValues.Add(iFrame == 0 ? 0 : dGrey - dPreviousGrey);
                    dPreviousGrey = dGrey;
                }

                // If this call or the sampling throws, for example GetPixel on a pixel outside the
                // frame, this measurement stays not acquired and the remaining measurements are
                // skipped.
                CalculateResultsForMeasurement(measurement);
                measurement.AcquisitionStatus = MeasurementAcquisitionStatus.Acquired;
                m_dlf(measurement.Name + ": " + measurement.ActivityValues.Count + " frames processed");
            }
        }

        protected abstract void CalculateResultsForMeasurement(NZCBaseSActivityMeasurementBase1 measurement);

        private List<Point> GetPixelsInsideShape(NZCBaseSActivityMeasurementBase1 measurement)
        {
            List<Point> lstPixels = new List<Point>();
            using (GraphicsPath path = new GraphicsPath())
            {
                if (measurement.ShapeType == ShapeType.Rectangle)
                {
                    path.AddRectangle(measurement.ShapeBounds);
                }
                else if (measurement.ShapeType == ShapeType.Ellipse)
                {
                    path.AddEllipse(measurement.ShapeBounds);
                }
                else
                {
                    path.AddPolygon(measurement.ShapePoints.ToArray());
                }

                // a pixel is inside when its centre is:
                Rectangle rectBounds = Rectangle.Ceiling(path.GetBounds());
                for (int y = rectBounds.Top; y < rectBounds.Bottom; y++)
                {
                    for (int x = rectBounds.Left; x < rectBounds.Right; x++)
                    {
                        if (path.IsVisible(x + 0.5f, y + 0.5f))
                        {
                            lstPixels.Add(new Point(x, y));
                        }
                    }
                }
            }
            return lstPixels;
        }

        private double CalcMeanGrey(int iFrame, List<Point> lstPixels)
        {
            double dSum = 0;
            // Every frame is decoded into a new bitmap, which is disposed after its pixels are
            // summed.
            using (Bitmap bmpFrame = m_videoFileSource.GetFrame(iFrame))
            {
                foreach (Point pixel in lstPixels)
                {
                    Color color = bmpFrame.GetPixel(pixel.X, pixel.Y);
                    // The luma weights give a grey level from 0 to 255, so pure red (255, 0, 0)
                    // counts as 76.245. With no pixel inside the shape the mean is 0/0, which is
                    // NaN.
                    dSum += 0.299 * color.R + 0.587 * color.G + 0.114 * color.B;
                }
            }
            return dSum / lstPixels.Count;
        }
    }
}
