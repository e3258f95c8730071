// Stand-in for the product's video source (Melbelor.ZAF.VideoSource.Service), which decodes video files:
// no served package does that under Mono here, so this one reads the frames of an animated GIF with System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Melbelor.ZAF.VideoSource.Service
{
    public class VideoFileSource
    {
        private Image m_image;
        private double m_dFrameRate;

        public VideoFileSource(string strFilePath)
        {
            m_image = Image.FromFile(strFilePath);
            m_image.SelectActiveFrame(FrameDimension.Time, 0);
            // property item 0x5100: the frame's delay, in hundredths of a second:
            m_dFrameRate = 100.0 / BitConverter.ToInt32(m_image.GetPropertyItem(0x5100).Value, 0);
        }

        public double FrameRate
        {
            get
            {
                return m_dFrameRate;
            }
        }

        public int FrameCount
        {
            get
            {
                return m_image.GetFrameCount(FrameDimension.Time);
            }
        }

        public Bitmap GetFrame(int iFrameIndex)
        {
            m_image.SelectActiveFrame(FrameDimension.Time, iFrameIndex);
            return new Bitmap(m_image);
        }
    }
}
