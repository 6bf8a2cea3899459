/*
 * Base for screens whose input is validated either as a pair of fields or as a single field.
 */
namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public abstract class DualValidatableFieldsViewModel : ScreenViewModel
    {
        public abstract bool ValidateBothFields(string first, string second);
        public abstract bool ValidateSingleField(string value);
    }
}
