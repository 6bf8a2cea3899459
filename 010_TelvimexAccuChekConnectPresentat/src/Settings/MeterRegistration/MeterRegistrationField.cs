/*
 * Registration form fields, with FirstName at zero and the rest ascending in order.
 */
namespace Telvimex.AccuChekConnect.Presentation.Settings.MeterRegistration
{
    public enum MeterRegistrationField
    {
        FirstName = 0,
        LastName,
        Email,
        DateOfBirth
    }
}
