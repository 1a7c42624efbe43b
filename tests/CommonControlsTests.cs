/*
 * Checks the localized strings and the Yes/No dialog. The first test needs non-empty text for each
 * listed key, and needs the show key to lower-case to exactly "show". The theory opens a real
 * MessageBoxYesNo modally. Once it is shown, it walks the whole control tree for the button whose
 * text, a DialogResult name, matches, and clicks it. It then expects ShowDialog to return that
 * button's result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CommonControls;
using Jalnetro_Presentation_Services.Common_Dialogs;
using Xunit;

namespace AudioMaker.Tests
{
    public class CommonControlsTests
    {
        [Fact]
        public void EveryStringThatTheViewModelAsksForHasText()
        {
            foreach (var key in new[] { "AudioMakerLargeText", "AllOK", "AudioMakerReplaceFile", "AudioMakerSuccessful", "AudioMakerShow" })
            {
                Assert.False(string.IsNullOrEmpty(Resources.Instance.GetLocalizedValue(key)), key);
            }
            // MainWindow opens the folder only when the snackbar's action lower-cases to "show".
            Assert.Equal("show", Resources.Instance.GetLocalizedValue("AudioMakerShow").ToLower());
        }

        [Theory]
        [InlineData("Yes", DialogResult.Yes)]
        [InlineData("No", DialogResult.No)]
        public void MessageBoxYesNoAnswersTheClickedButton(string button, DialogResult answer)
        {
            using (var messageBox = new MessageBoxYesNo { MessageText = "Replace it?", WindowTitle = "Read&Write" })
            {
                messageBox.Shown += (sender, e) => AllControls(messageBox).OfType<Button>().Single(b => b.Text == button).PerformClick();

                Assert.Equal(answer, ((Form)messageBox).ShowDialog());
            }
        }

        private static IEnumerable<Control> AllControls(Control control)
        {
            // Depth-first, with each child ahead of its own descendants, so buttons nested inside
            // the flow panel are found too.
            return control.Controls.Cast<Control>().SelectMany(child => AllControls(child).Prepend(child));
        }
    }
}
