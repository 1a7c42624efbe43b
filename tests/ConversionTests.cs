/*
 * Runs the speech conversions end to end in a fresh random folder under the system temp path. The
 * folder is deleted with its contents when each test's instance is disposed. The WAV helper points
 * TEMP at that folder before constructing Conversion, because Conversion reads TEMP in its field
 * initializer. It then reads back TempTTS.wav and checks that the file is a RIFF/WAVE and grows
 * with the text. The MP3 check accepts either an ID3 tag or an MPEG frame sync at the start.
 */
using System;
using System.IO;
using System.Text;
using AudioEncoder;
using AudioMaker;
using Xunit;

namespace AudioMaker.Tests
{
    public class ConversionTests : IDisposable
    {
        private readonly string temp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            Directory.Delete(temp, true);
        }

        private byte[] CreateWAV(string text)
        {
            Environment.SetEnvironmentVariable("TEMP", temp);
            Assert.True(new Conversion().CreateWAV(text, ApplicationSettings.Instance));
            return File.ReadAllBytes(Path.Combine(temp, "TempTTS.wav"));
        }

        [Fact]
        public void PlaySpeaksTheTextIntoThePreviewWave()
        {
            var shortWave = CreateWAV("Hello");
            var longWave = CreateWAV("Hello, this is a much longer text to speak.");

            Assert.Equal("RIFF", Encoding.ASCII.GetString(shortWave, 0, 4));
            Assert.Equal("WAVE", Encoding.ASCII.GetString(shortWave, 8, 4));
            Assert.True(shortWave.Length > 1000);
            Assert.True(longWave.Length > 2 * shortWave.Length);
        }

        [Fact]
        public void CreateWritesAnMp3AtTheGivenPath()
        {
            var outputFilePath = temp + "\\" + "Hello world" + ".mp3";

            Assert.True(new Conversion().CreateMP3("Hello world", outputFilePath, ApplicationSettings.Instance));

            var mp3 = File.ReadAllBytes(Path.Combine(temp, "Hello world.mp3"));
            var id3 = Encoding.ASCII.GetString(mp3, 0, 3) == "ID3";
            // A frame sync is eleven set bits: all of 0xFF, then the top three bits of the next
            // byte, which the mask 0xE0 keeps.
            var frameSync = mp3[0] == 0xFF && (mp3[1] & 0xE0) == 0xE0;
            Assert.True(id3 || frameSync);
            Assert.True(mp3.Length > 1000);
        }
    }
}
