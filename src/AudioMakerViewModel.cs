/*
 * Turns typed text into speech audio for a WPF window. The view model exposes the text, a
 * destination folder, a file name derived from the text and three commands. Create runs a
 * background conversion to an MP3 in the destination folder. Play converts to a temporary WAV,
 * plays it through AudioMediaPlayer, and reuses that WAV until the text is edited.
 * IsProgressBarVisible doubles as a busy flag that makes commands return early until a conversion
 * finishes, and PlayVisible and StopVisible hold opposite values.
 */
using AudioEncoder;
using CommonControls;
using Prism.Commands;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Jalnetro_Presentation_Services.Common_Dialogs;
using System.Text.RegularExpressions;
using System.Diagnostics.Contracts;

namespace AudioMaker
{
    /// <summary>
    /// Builds the view model and its MainWindow and sets the view model as the window's
    /// DataContext, which MainWindow's handlers cast back to AudioMakerViewModel.
    /// </summary>
    public static class AudioMakerFactory
    {
        public static AudioMakerViewModel CreateAudioMakerViewModelInstance(ApplicationSettings _settings)
        {
            var audioMakerViewModel = new AudioMakerViewModel(_settings);
            audioMakerViewModel.Window = new MainWindow();
            audioMakerViewModel.Window.DataContext = audioMakerViewModel;

            return audioMakerViewModel;
        }
    }

    public class AudioMakerViewModel : INotifyPropertyChanged
    {
        #region Fields

        private string audioText;
        private string destinationFileName;
        private string destinationFile;
        private bool isProgressBarVisible;
        private string snackBarMessage = "No message";
        private bool snackBarActive;
        private string snackBarAction = "SHOW";
        private bool playVisible = true;
        private bool stopVisible;
        private AudioMediaPlayer audioMediaPlayer;
        private ApplicationSettings applicationSettings;
        private IResources resources;
        private bool audioTextEdited;

        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        public event MediaEnded MediaFinished;

        /// <summary>
        /// Raises Property Changed event for Data binding.
        /// </summary>
        /// <param name="propName"></param>
        public void NotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion Events

        #region Declarations

        /// <summary>
        /// Fixed WAV path in the user's TEMP folder; Play reuses whatever file sits here, and
        /// MainWindow builds the same path itself to detect an existing preview.
        /// </summary>
        string TempWavFile = Environment.GetEnvironmentVariable("TEMP") + "\\" + "TempTTS.wav";
        #endregion Declarations

        #region ViewModel,ICommand,MainWindow Objects

        public AudioMakerViewModel(ApplicationSettings _applicationSettings)
        {
            resources = Resources.Instance;
            applicationSettings = _applicationSettings;

            CreateCommand = new DelegateCommand(OnCreate);
            PlayCommand = new DelegateCommand(OnPlay);
            StopCommand = new DelegateCommand(OnStop);

            // Removing a leftover WAV makes the first Play convert the current text rather than
            // replay old audio, because OnPlay replays whenever this file exists and the text is
            // unedited.
            if (File.Exists(TempWavFile))
            {
                File.Delete(TempWavFile);
            }
            audioTextEdited = false;
            audioMediaPlayer = new AudioMediaPlayer();
            audioMediaPlayer.InitialiseMediaPlayer();
            // When playback ends the handler switches the buttons back so Play is visible again.
            audioMediaPlayer.MediaFinished += AudioMediaPlayer_MediaFinished;
        }

        public Window Window { get; internal set; }

        #endregion ViewModel,ICommand,MainWindow Objects

        #region ICommand

        public ICommand CreateCommand { get; private set; }

        public ICommand PlayCommand { get; private set; }

        public ICommand StopCommand { get; private set; }

        #endregion Commands

        #region Properties And Observable Collections

        public string AudioText
        {
            get
            {
                return this.audioText;
            }
            // The file name and the size check rerun on every set, even when the value is
            // unchanged, and DestinationFileName is announced again after UpdateFileName.
            set
            {
                if (this.audioText != value)
                {
                    this.audioText = value;
                    this.NotifyPropertyChanged("AudioText");
                }
                UpdateFileName();
                IsAudioTextTooLarge();
                NotifyPropertyChanged("DestinationFileName");
            }
        }

        /// <summary>
        /// Set by MainWindow when the text changes while a temporary WAV exists, and cleared by
        /// OnPlay before it regenerates; it tells OnPlay whether the WAV still matches the text.
        /// </summary>
        public bool AudioTextEdited
        {
            get
            {
                return this.audioTextEdited;
            }
            set
            {
                if (this.audioTextEdited != value)
                {
                    this.audioTextEdited = value;
                }
            }
        }
        
        public string DestinationFile
        {
            // Falls back to the user's Personal folder when the saved folder is empty or no longer
            // exists, and writes that fallback into the settings without raising PropertyChanged.
            get
            {
                if (string.IsNullOrEmpty(applicationSettings.SpeechMaker.DestinationFile))
                {
                    applicationSettings.SpeechMaker.DestinationFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                if (!Directory.Exists(applicationSettings.SpeechMaker.DestinationFile))
                {
                    applicationSettings.SpeechMaker.DestinationFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                return applicationSettings.SpeechMaker.DestinationFile;
            }
            set
            {
                if (this.applicationSettings.SpeechMaker.DestinationFile != value)
                {
                    this.applicationSettings.SpeechMaker.DestinationFile = value;
                    this.NotifyPropertyChanged("DestinationFile");
                }
            }
        }

        public string SnackBarMessage
        {
            get
            {
                return this.snackBarMessage;
            }
            set
            {
                if (this.snackBarMessage != value)
                {
                    this.snackBarMessage = value;
                    this.NotifyPropertyChanged("SnackBarMessage");
                }
            }
        }

        public string SnackBarAction
        {
            get
            {
                return this.snackBarAction;
            }
            set
            {
                if (this.snackBarAction != value)
                {
                    this.snackBarAction = value;
                    this.NotifyPropertyChanged("SnackBarAction");
                }
            }
        }

        public bool SnackBarActive
        {
            get
            {
                return this.snackBarActive;
            }
            set
            {
                if (this.snackBarActive != value)
                {
                    this.snackBarActive = value;
                    this.NotifyPropertyChanged("SnackBarActive");
                }
            }
        }

        public bool PlayVisible
        {
            get
            {
                return this.playVisible;
            }
            // Writes the opposite value straight into stopVisible and announces both, so setting
            // PlayVisible false shows Stop and hides Play in one step; StopVisible mirrors this.
            set
            {
                if (this.playVisible != value)
                {
                    this.playVisible = value;
                    this.NotifyPropertyChanged("PlayVisible");
                    this.stopVisible = !value;
                    NotifyPropertyChanged("StopVisible");

                }
            }
        }

        public bool StopVisible
        {
            get
            {
                return this.stopVisible;
            }
            set
            {
                if (this.stopVisible != value)
                {
                    this.stopVisible = value;
                    this.NotifyPropertyChanged("StopVisible");
                    this.playVisible = !value;
                    NotifyPropertyChanged("PlayVisible");
                }
            }
        }

        public string DestinationFileName
        {
            get
            {
                return destinationFileName;
            }
            set
            {
                if (this.destinationFileName != value)
                {
                    this.destinationFileName = value;
                    this.NotifyPropertyChanged("DestinationFileName");
                }
            }
        }

        public bool IsProgressBarVisible
        {
            get { return this.isProgressBarVisible; }
            set
            {
                if (this.isProgressBarVisible != value)
                {
                    this.isProgressBarVisible = value;
                    this.NotifyPropertyChanged("IsProgressBarVisible");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Setting StopVisible false here makes PlayVisible true through the paired setter.
        /// </summary>
        private void AudioMediaPlayer_MediaFinished()
        {
            StopVisible = false;
        }        
        
        public void PlayMediaFile()
        {
            this.audioMediaPlayer.Play(TempWavFile);
        }
        public void StopMediaFile()
        {
            audioMediaPlayer.Stop();
        }

        public delegate void MediaEnded();

        /// <summary>
        /// Returns early while the text or file name is empty or a conversion is running; the busy
        /// flag is set before awaiting, so a second click during the MP3 conversion returns at the
        /// first check.
        /// </summary>
        private async void OnCreate()
        {
            if (string.IsNullOrEmpty(this.AudioText) || string.IsNullOrEmpty(this.DestinationFileName) || IsProgressBarVisible)
            {
                return;
            }
            IsProgressBarVisible = true;
            await OnCreateMP3Async();
        }  
        
        /// <summary>
        /// Builds the file name from the first 15 whitespace-separated tokens, keeping at most four
        /// that stay non-empty once disallowed characters are stripped. Example: "Hi, (test) :: a b
        /// c" gives tokens Hi, / (test) / :: / a / b; "::" strips to nothing and is skipped, so the
        /// name is "Hi, test a b". Empty tokens from repeated spaces count toward the 15 but not
        /// the four.
        /// </summary>
        public void UpdateFileName()
        {
            var words = AudioText.Split().Take(15);
            var sb = new StringBuilder();

            var i = 0;
            foreach (var word in words)
            {
                if (i == 4)
                    break;
                var result = RemoveDisallowedCharacters(word);
                if (!string.IsNullOrEmpty(result))
                {
                    sb.Append(result + " ");
                    i++;
                }
            }
            // If every token was stripped away, as with text like "???", a fixed default name is
            // used.
            if (string.IsNullOrEmpty(sb.ToString().Trim()))
            {
                sb.Append("Audio Maker File");
            }
            DestinationFileName = sb.ToString().Trim();
        }

        /// <summary>
        /// Past 50,000 characters it only warns through the snackbar with an acknowledge action;
        /// nothing is cut or blocked, and the warning is not cleared here when the text shrinks.
        /// </summary>
        public void IsAudioTextTooLarge()
        {
            if (AudioText.Length > 50000)
            {
                SnackBarMessage = resources.GetLocalizedValue("AudioMakerLargeText");
                SnackBarActive = true;
                SnackBarAction = resources.GetLocalizedValue("AllOK");
            }
        }
        
        private string RemoveDisallowedCharacters(string text)
        {
            // Strips characters Windows forbids in file names, plus ^ and parentheses, from one
            // word; "a:b?" becomes "ab".
            Regex regex = new Regex("[*\\\\/^<>()|:?\"]"); // regex that matches disallowed text
            return regex.Replace(text, string.Empty);
        }

        /// <summary>
        /// With a null delimiter list, string.Split splits on whitespace.
        /// </summary>
        public string[] GetWords(string input, int count = -1, string[] wordDelimiter = null, StringSplitOptions options = StringSplitOptions.None)
        {
            // This ensures we handle null strings (there are no words!)
            if (string.IsNullOrEmpty(input))
            {
                return new string[0]; // No words
            }

            // A negative count means all words are returned
            if (count < 0)
            {
                return input.Split(wordDelimiter, options);
            }

            // To split into a user-specified number of words we need to ensure we
            // set the "count" variable to be 1 higher than requested because we'll
            // be lopping off the end bit and just keeping the words (as required).
            // Split("this is a test", 2) actually returns 3 elements ["this", "is", "a test"].
            // Obviously we wish to only return 2 in this case!
            string[] results = input.Split(wordDelimiter, count + 1, options);

            // Resize the array to match the count element required
            // So if there are more elements than count, then remove the end element
            if (results.Length > count)
            {
                // Only drops the last element when the split produced more than count pieces, so
                // "one two" with count 5 keeps both; count 0 splits into one piece, which is then
                // resized away to an empty array.
                Array.Resize(ref results, results.Length - 1);
            }

            return results;
        }

        #region Play and Stop methods

        /// <summary>
        /// Replays the existing WAV when the text is unedited since it was made; otherwise clears
        /// the edited flag, marks busy and regenerates, and CreateWAVAsync starts playback when
        /// done.
        /// </summary>
        private void OnPlay()
        {
            if (string.IsNullOrEmpty(this.AudioText) || IsProgressBarVisible)
            {
                return;
            }
            if (AudioTextEdited == false && File.Exists(TempWavFile))
            {
                PlayVisible = false;
                PlayMediaFile();
            }
            else
            {
                AudioTextEdited = false;
                IsProgressBarVisible = true;
                OnCreateWAV();
            }
        }

        /// <summary>
        /// Lets the synchronous command path start the asynchronous WAV conversion.
        /// </summary>
        private async void OnCreateWAV()
        {
            IsProgressBarVisible = true;
            await CreateWAVAsync();
        }
        
        /// <summary>
        /// Public so MainWindow can stop playback when closing; hides Stop, showing Play, before
        /// stopping the player.
        /// </summary>
        public void OnStop()
        {
            StopVisible = false;
            StopMediaFile();
        }

        #endregion

        #region Conversion Tasks Asyncronous

        /// <summary>
        /// Stops playback, then targets DestinationFile\DestinationFileName.mp3, e.g. folder
        /// D:\Audio and name "Hello world" give D:\Audio\Hello world.mp3. An existing file is
        /// replaced only after the user agrees and the delete succeeds; declining or a failed
        /// delete clears the busy flag and returns false.
        /// </summary>
        private async Task<bool> OnCreateMP3Async()
        {
            if (string.IsNullOrEmpty(this.audioText))
            {
                return false;
            }
            OnStop();
            var outputFilePath = this.DestinationFile + "\\" + this.DestinationFileName + ".mp3";
            if (File.Exists(outputFilePath))
            {
                var messageBox = new MessageBoxYesNo();
                messageBox.MessageText = $"{outputFilePath} already exists. Would you like to replace it?";
                messageBox.WindowTitle = "Read&Write";

                if (messageBox.ShowDialog() == System.Windows.Forms.DialogResult.Yes)
                {
                    // Delete the file
                    try
                    {
                        File.Delete(outputFilePath);
                    }
                    catch (Exception)
                    {
                        var messagebox = new MessageBoxYesNo();
                        messagebox.MessageText = resources.GetLocalizedValue("AudioMakerReplaceFile");
                        messagebox.WindowTitle = "Read&Write";
                        messagebox.ShowDialog();
                        IsProgressBarVisible = false;
                        return false;
                    }
                }
                else
                {
                    IsProgressBarVisible = false;
                    return false;
                }
            }

            var conversion = new Conversion();

            // The conversion runs on a thread-pool thread so the window stays responsive.
            await Task.Run(() =>
            {
                return conversion.CreateMP3(AudioText, outputFilePath, applicationSettings);
            });

            IsProgressBarVisible = false;

            // Success is reported only when the MP3 exists afterwards; MainWindow opens Explorer
            // on it when this action's text lowercases to show.
            if (File.Exists(this.DestinationFile + "\\" + this.DestinationFileName + ".mp3"))
            {
                SnackBarMessage = resources.GetLocalizedValue("AudioMakerSuccessful");
                SnackBarActive = true;
                SnackBarAction = resources.GetLocalizedValue("AudioMakerShow");
            }
            return true;
        }

        /// <summary>
        /// After converting on a thread-pool thread it switches the buttons to Stop, clears the
        /// busy flag and plays TempWavFile.
        /// </summary>
        private async Task<bool> CreateWAVAsync()
        {
            if (string.IsNullOrEmpty(audioText))
            {
                return false;
            }

            var conversion = new Conversion();

            await Task.Run(() =>
            {
                return conversion.CreateWAV(AudioText, applicationSettings);
            });
            PlayVisible = false;
            IsProgressBarVisible = false;
            PlayMediaFile();
            return true;
        }

        #endregion Conversion Tasks Asyncronous

        #endregion
    }
}
