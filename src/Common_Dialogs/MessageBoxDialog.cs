/*
 * Builds a WinForms message dialog from a label that fills it and, below that, a right-to-left row
 * holding one button per DialogResult given. The public constructor gives only OK. Clicking a
 * button closes a modal ShowDialog with that button's result.
 */
using System.Windows.Forms;

namespace Jalnetro_Presentation_Services.Common_Dialogs
{
    /// <summary>
    /// A message with an OK button. Each button closes the dialog with its own DialogResult.
    /// </summary>
    public class MessageBoxDialog : Form
    {
        private readonly Label message = new Label { Dock = DockStyle.Fill, Padding = new Padding(10) };

        public MessageBoxDialog() : this(DialogResult.OK)
        {
        }

        protected MessageBoxDialog(params DialogResult[] answers)
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // Adding the buttons in reverse into a right-to-left flow keeps them in the given
            // order on screen. For example, Yes, No adds No first, at the far right, so Yes ends
            // up to its left.
            for (var i = answers.Length - 1; i >= 0; i--)
            {
                buttons.Controls.Add(new Button { Text = answers[i].ToString(), DialogResult = answers[i] });
            }
            Controls.Add(message);
            Controls.Add(buttons);
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
        }

        public string MessageText
        {
            get { return message.Text; }
            set { message.Text = value; }
        }

        public string WindowTitle
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
