namespace Melbelor.ZAF.Text
{
    /// <summary>
    /// a trial's data file is named after the trial ID plus this extension, in the folder passed to
    /// SaveMeasurementData:
    /// </summary>
    public static class NZCTxtStrings
    {
        // extension of a trial's measurement data file:
        public const string DataFileExtension = ".zafdata";
    }
}
