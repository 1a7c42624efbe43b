using System;
using System.Windows.Media;

namespace AudioEncoder
{
    public delegate void MediaEnded();

    /// <summary>
    /// Plays the preview WAV. The file is closed when playback ends or is stopped, so the next
    /// synthesis can overwrite it.
    /// </summary>
    public class AudioMediaPlayer
    {
        private MediaPlayer mediaPlayer;

        public event MediaEnded MediaFinished;

        public void InitialiseMediaPlayer()
        {
            mediaPlayer = new MediaPlayer();
            mediaPlayer.MediaEnded += (sender, e) =>
            {
                mediaPlayer.Close();
                MediaFinished?.Invoke();
            };
        }

        public void Play(string path)
        {
            mediaPlayer.Open(new Uri(path));
            mediaPlayer.Play();
        }

        public void Stop()
        {
            mediaPlayer.Stop();
            mediaPlayer.Close();
        }
    }
}
