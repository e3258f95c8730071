/*
 * Runs a heart-rate measurement from the command line: the first argument names an animated GIF,
 * and each later argument is a rectangle x,y,w,h that covers all of its frames. Each rectangle
 * becomes one measurement on the single subject of a new trial. The processor turns the
 * measurements into beats per second and per minute, and the subject's statistics summarise them.
 * The measurement data and the trial are then written to the temporary folder as two files and
 * read back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Base.Service.DataClasses_1;
using Melbelor.ZAF.Cardiology.Service;
using Melbelor.ZAF.Cardiology.Service.DataClasses_1;
using Melbelor.ZAF.VideoSource.Service;

namespace Melbelor.ZAF.Cardiology.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exit code 1 means missing arguments, and 0 means a full run.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono Melbelor.ZAF.Cardiology.Example.exe VIDEO.gif x,y,w,h [x,y,w,h ...]");
                return 1;
            }

            // print each event that the library sends:
            EventMediator.EventSent += (applicationEvent, hint) => Console.WriteLine("event: " + applicationEvent);

            // a trial with one subject, and one rectangle measurement per heart over all the frames:
            VideoFileSource videoFileSource = new VideoFileSource(args[0]);
            NZCCrdSCardiologyTrial1 trial = new NZCCrdSCardiologyTrial1();
            NZCCrdSCardiologySubject1 subject = trial.AddSubjects(1, new List<Tuple<long, string>>())[0];
            foreach (string strRectangle in args.Skip(1))
            {
                // A part that is not an integer makes int.Parse throw, fewer than four parts make
                // the indexing throw, and any part after the fourth is ignored.
                int[] arrValues = strRectangle.Split(',').Select(int.Parse).ToArray();
                // Frames 0 to FrameCount - 1 cover the whole video, because the stop frame is
                // inclusive. A rectangle takes its pixels from the bounds, so the point list stays
                // empty.
                subject.AddMeasurement(0, videoFileSource.FrameCount - 1, ShapeType.Rectangle, new List<Point>().AsReadOnly(), new Rectangle(arrValues[0], arrValues[1], arrValues[2], arrValues[3]), null);
            }

            // process the measurements on the video:
            new NZCCrdSCardiologyMeasurementProcessor(Console.WriteLine).ProcessMeasurements(videoFileSource, subject.Measurements);
            foreach (NZCCrdSCardiologyMeasurement1 measurement in subject.Measurements)
            {
                Console.WriteLine("{0}: {1:F3} BPS, {2:F1} BPM", measurement.Name, measurement.BPS, measurement.BPM);
            }
            // With one rectangle the standard deviation prints as NaN, because the sample formula
            // then divides 0 by 0.
            NZCBaseSSimpleStatistics statsBPM = subject.BPM;
            Console.WriteLine("{0}: {1} measurements, mean {2:F1} BPM, standard deviation {3:F1} BPM", subject.Name, statsBPM.Count, statsBPM.Mean, statsBPM.StandardDeviation);

            // store the measurement data and the trial, and read both back:
            string strFolder = Path.GetTempPath();
            string strTrialFilepath = Path.Combine(strFolder, trial.ID + ".trial");
            trial.SaveMeasurementData(strFolder);
            using (FileStream fileStream = File.Create(strTrialFilepath))
            {
                new BinaryFormatter().Serialize(fileStream, trial);
            }
            NZCCrdSCardiologyTrial1 reloadedTrial;
            using (FileStream fileStream = File.OpenRead(strTrialFilepath))
            {
                reloadedTrial = (NZCCrdSCardiologyTrial1)new BinaryFormatter().Deserialize(fileStream);
            }
            // The measurement data is not serialised with the trial, so this load must follow the
            // deserialisation before any measurement value is read.
            reloadedTrial.LoadMeasurementData(strFolder);
            foreach (NZCCrdSCardiologyMeasurement1 measurement in reloadedTrial.Subjects[0].Measurements)
            {
                Console.WriteLine("reloaded {0}: {1:F1} BPM", measurement.Name, measurement.BPM);
            }
            return 0;
        }
    }
}
