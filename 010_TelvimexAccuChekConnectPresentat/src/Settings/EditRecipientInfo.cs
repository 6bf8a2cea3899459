/*
 * Carries the index and the replacement number for editing one recipient.
 */
namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class EditRecipientInfo
    {
        public int Index { get; set; }
        public string NewPhoneNumber { get; set; }
    }
}
