// Stand-in for the Windows speech engine (System.Speech), which Mono and Linux lack: only the
// members that AudioEncoder.Conversion calls. It hands the text on to Debian's espeak-ng and
// copies the WAV that it writes to the chosen output.
using System.Diagnostics;
using System.IO;
using System.Text;

namespace System.Speech.Synthesis
{
    public sealed class SpeechSynthesizer : IDisposable
    {
        private string outputFile;
        private Stream outputStream;

        public void SetOutputToWaveFile(string outputFile)
        {
            this.outputFile = outputFile;
            outputStream = null;
        }

        public void SetOutputToWaveStream(Stream audioDestination)
        {
            outputStream = audioDestination;
            outputFile = null;
        }

        public void Speak(string textToSpeak)
        {
            var wave = Path.GetTempFileName();
            try
            {
                using (var espeak = Process.Start(new ProcessStartInfo("espeak-ng", "--stdin -w \"" + wave + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true
                }))
                {
                    var text = Encoding.UTF8.GetBytes(textToSpeak);
                    espeak.StandardInput.BaseStream.Write(text, 0, text.Length);
                    espeak.StandardInput.Close();
                    espeak.WaitForExit();
                }
                if (outputStream == null)
                {
                    File.Copy(wave, outputFile, true);
                }
                else
                {
                    using (var spoken = File.OpenRead(wave))
                    {
                        spoken.CopyTo(outputStream);
                    }
                }
            }
            finally
            {
                File.Delete(wave);
            }
        }

        public void Dispose()
        {
        }
    }
}
