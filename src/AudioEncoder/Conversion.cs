/*
 * Turns text into speech in one of two ways. CreateWAV speaks into a fixed preview WAV in the
 * folder named by TEMP. CreateMP3 speaks into an in-memory WAV stream, reads it back and encodes
 * it to an MP3 at the given path. Each method creates and disposes its own synthesizer, and
 * reports success only by whether the target file exists afterwards.
 */
using System;
using System.IO;
using System.Speech.Synthesis;
using AudioMaker;
using NAudio.Lame;
using NAudio.Wave;

namespace AudioEncoder
{
    /// <summary>
    /// Speaks text into the preview WAV or into an MP3.
    /// </summary>
    public class Conversion
    {
        /// <summary>
        /// The preview file that the view model plays: the same path as its TempWavFile.
        /// </summary>
        string TempWavFile = Environment.GetEnvironmentVariable("TEMP") + "\\" + "TempTTS.wav";

        public bool CreateWAV(string text, ApplicationSettings settings)
        {
            using (var synthesizer = new SpeechSynthesizer())
            {
                synthesizer.SetOutputToWaveFile(TempWavFile);
                synthesizer.Speak(text);
            }
            return File.Exists(TempWavFile);
        }

        public bool CreateMP3(string text, string outputFilePath, ApplicationSettings settings)
        {
            using (var wave = new MemoryStream())
            {
                using (var synthesizer = new SpeechSynthesizer())
                {
                    synthesizer.SetOutputToWaveStream(wave);
                    synthesizer.Speak(text);
                }
                // The synthesizer's writes leave the stream at its end, so it is rewound for the
                // reader to start at the RIFF header.
                wave.Position = 0;
                using (var reader = new WaveFileReader(wave))
                using (var writer = new LameMP3FileWriter(outputFilePath, reader.WaveFormat, LAMEPreset.STANDARD))
                {
                    reader.CopyTo(writer);
                }
            }
            return File.Exists(outputFilePath);
        }
    }
}
