// Stand-in for NAudio.Lame, which the registry does not serve: only the writer that
// AudioEncoder.Conversion calls. It hands the PCM on to Debian's lame and copies the encoded
// bytes to the file when it is disposed.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using NAudio.Wave;

namespace NAudio.Lame
{
    public enum LAMEPreset
    {
        STANDARD
    }

    public class LameMP3FileWriter : Stream
    {
        private readonly string outFileName;
        private readonly Process lame;
        private readonly MemoryStream encoded = new MemoryStream();
        private readonly Task copying;

        public LameMP3FileWriter(string outFileName, WaveFormat format, LAMEPreset quality)
        {
            this.outFileName = outFileName;
            // Any WaveFormat is passed to lame as raw signed samples with no check, whereas
            // NAudio.Lame's writer throws an ArgumentException for encodings other than PCM and
            // IEEE float.
            var arguments = string.Format(CultureInfo.InvariantCulture,
                "--quiet -r --signed --little-endian -s {0} --bitwidth {1} -m {2} --preset {3} - -",
                format.SampleRate / 1000.0, format.BitsPerSample, format.Channels == 1 ? "m" : "j", quality.ToString().ToLowerInvariant());
            lame = Process.Start(new ProcessStartInfo("lame", arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            copying = lame.StandardOutput.BaseStream.CopyToAsync(encoded);
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            lame.StandardInput.BaseStream.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            lame.StandardInput.BaseStream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lame.StandardInput.Close();
                copying.Wait();
                lame.WaitForExit();
                lame.Dispose();
                File.WriteAllBytes(outFileName, encoded.ToArray());
            }
            base.Dispose(disposing);
        }
    }
}
