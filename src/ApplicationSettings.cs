namespace AudioMaker
{
    /// <summary>
    /// The program's settings, held in memory for the run.
    /// </summary>
    public class ApplicationSettings
    {
        public static ApplicationSettings Instance { get; } = new ApplicationSettings();

        public SpeechMakerSettings SpeechMaker { get; } = new SpeechMakerSettings();
    }

    public class SpeechMakerSettings
    {
        /// <summary>
        /// The folder that Create writes the MP3 into; empty until one is chosen.
        /// </summary>
        public string DestinationFile { get; set; } = string.Empty;
    }
}
