using System.Windows.Forms;

namespace Jalnetro_Presentation_Services.Common_Dialogs
{
    /// <summary>
    /// A question with Yes and No buttons: ShowDialog returns DialogResult.Yes or DialogResult.No.
    /// </summary>
    public class MessageBoxYesNo : MessageBoxDialog
    {
        public MessageBoxYesNo() : base(DialogResult.Yes, DialogResult.No)
        {
        }
    }
}
