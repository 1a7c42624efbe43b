/*
 * Code-behind for the Audio Maker window, reaching its AudioMakerViewModel by casting DataContext,
 * so that DataContext must be set before any handler runs. Handlers route pastes through
 * AudioText, mark the preview WAV stale on edits, block closing during a conversion, filter typed
 * characters, check the destination folder on focus loss, and open Explorer on a created MP3 from
 * the snackbar.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;
using AudioMaker;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Controls;
using Jalnetro_Presentation_Services.Common_Dialogs;

namespace AudioMaker
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Constructor

        /// <summary>
        /// Constructor For MainWindow.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // Pastes into the text box go through OnPaste so the text is applied via the view
            // model.
            DataObject.AddPastingHandler(txtAudiotext, OnPaste);
        }

        /// <summary>
        /// Handles text pasted into the editor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            AudioMakerViewModel viewModel = (AudioMakerViewModel)this.DataContext;
            viewModel.IsProgressBarVisible = true;
            try
            {
                // Data without Unicode text is not cancelled here, so the default paste handles
                // it.
                if (e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true))
                {
                    var text = e.SourceDataObject.GetData(DataFormats.UnicodeText) as String;
                    // The default paste is cancelled and the text replaces the selection (or is
                    // inserted at the caret) through AudioText instead, so the file name and size
                    // checks run once for the whole paste.
                    e.CancelCommand();
                    // Example: text "abcdef" with a selection starting at 2 of length 2 and pasted
                    // "XY" becomes "abXYef".
                    viewModel.AudioText = txtAudiotext.Text.Remove(txtAudiotext.SelectionStart, txtAudiotext.SelectionLength).Insert(txtAudiotext.SelectionStart, text);
                }
                viewModel.IsProgressBarVisible = false;
            }
            catch (Exception)
            {
                // Any failure cancels the paste and still clears the busy flag set above.
                viewModel.IsProgressBarVisible = false;
                e.CancelCommand();
            }
        }

        #endregion Constructor

        #region UI Button Events

        /// <summary>
        /// Cancel button event.
        /// </summary>
        /// <param name="sender">Cancel Button.</param>
        /// <param name="e">Button Event.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region  TextBox Events

        /// <summary>
        /// Text Changed Within TextBox.
        /// </summary>
        /// <param name="sender">Audio Text</param>
        /// <param name="e">Button Event</param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit while the preview WAV exists marks it stale so the next Play regenerates
            // it; this path must match the view model's TempWavFile.
            AudioMakerViewModel viewModel = (AudioMakerViewModel)this.DataContext;
            var tempTTS = Environment.GetEnvironmentVariable("TEMP") + "\\" + "TempTTS.wav";
            if (File.Exists(tempTTS))
            {
                viewModel.AudioTextEdited = true;
            }
            // Typing dismisses only a snackbar whose action text lowercases to show.
            if (viewModel.SnackBarAction.ToLower() == "show")
            {
                viewModel.SnackBarMessage = string.Empty;
                viewModel.SnackBarActive = false;
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            var viewModel = (AudioMakerViewModel)DataContext;
            // Closing is refused while a conversion runs; otherwise playback is stopped first.
            if (viewModel.IsProgressBarVisible)
            {
                e.Cancel = true;
                return;
            }
            viewModel.OnStop();
        }

        /// <summary>
        /// Button to open the file dialog browser
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            AudioMakerViewModel vm = (AudioMakerViewModel)DataContext;
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            // Only an OK result changes the destination; cancelling keeps the current folder.
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                vm.DestinationFile = folderBrowserDialog.SelectedPath;
            }
        }

        private void txtAudiotext_PreviewDrop(object sender, DragEventArgs e)
        {
        }

        private bool IsTextDisallowed(string text)
        {
            // Matches only when the whole input consists of disallowed characters, so a typed ":"
            // is rejected while mixed text passes; the set matches the view model's
            // RemoveDisallowedCharacters.
            Regex regex = new Regex("^[\\\\/*^<>()|:?\"]+$"); //regex that matches disallowed text
            return regex.IsMatch(text);
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled true drops the typed text before it reaches the text box.
            e.Handled = IsTextDisallowed(e.Text);
        }
        private void TextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // An emptied box is refilled from ApplicationSettings.Instance; a path that is not an
            // existing directory shows an error and is reverted the same way.
            if (string.IsNullOrEmpty(txtDestinationFile.Text))
            {
                txtDestinationFile.Text = ApplicationSettings.Instance.SpeechMaker.DestinationFile;
            }
            else
            {
                // check the directory exists
                var directory = ((System.Windows.Controls.TextBox)sender).Text;
                if (!Directory.Exists(directory))
                {
                    // preform error
                    var messageBox = new MessageBoxDialog
                    {
                        MessageText = "File path doesn't exist.",
                        WindowTitle = "Read&Write"
                    };
                    messageBox.ShowDialog();
                    txtDestinationFile.Text = ApplicationSettings.Instance.SpeechMaker.DestinationFile;
                }
            }
        }

        private void SnackbarMessage_ActionClick(object sender, RoutedEventArgs e)
        {
            AudioMakerViewModel viewModel = (AudioMakerViewModel)this.DataContext;
            // The snackbar is dismissed for any action; only show also opens Explorer.
            viewModel.SnackBarMessage = string.Empty;
            viewModel.SnackBarActive = false;
            if (viewModel.SnackBarAction.ToLower() == "show")
            {
                // The trailing-backslash check keeps one separator between folder and file name,
                // and forward slashes become backslashes; D:\Audio\ plus "Hello world" selects
                // D:\Audio\Hello world.mp3.
                if (viewModel.DestinationFile.EndsWith("\\"))
                {
                    Process.Start("explorer.exe", string.Format("/select,\"{0}\"", viewModel.DestinationFile.Replace('/', '\\') + viewModel.DestinationFileName + ".mp3"));
                }
                else
                {
                    Process.Start("explorer.exe", string.Format("/select,\"{0}\"", viewModel.DestinationFile.Replace('/', '\\') + "\\" + viewModel.DestinationFileName + ".mp3"));
                }
            }
        }

        #endregion
    }
}
