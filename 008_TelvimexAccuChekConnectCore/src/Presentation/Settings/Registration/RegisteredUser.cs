namespace Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration
{
    /// <summary>
    /// Class RegisteredUser.
    /// </summary>
    public class RegisteredUser
    {
        /// <summary>
        /// Gets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName { get; private set; }
        /// <summary>
        /// Gets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName { get; private set; }
        /// <summary>
        /// Gets the date of birth.
        /// </summary>
        /// <value>The date of birth.</value>
        public DateTimeWrapper DateOfBirth { get; private set; }
        /// <summary>
        /// Gets the email.
        /// </summary>
        /// <value>The email.</value>
        public string Email { get; private set; }
        /// <summary>
        /// Gets the country.
        /// </summary>
        /// <value>The country.</value>
        public MeterRegistrationCountry Country { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisteredUser"/> class.
        /// </summary>
        /// <param name="firstName">The first name.</param>
        /// <param name="lastName">The last name.</param>
        /// <param name="dateOfBirth">The date of birth.</param>
        /// <param name="email">The email.</param>
        /// <param name="country">The country.</param>
        public RegisteredUser(
            string firstName,
            string lastName,
            DateTimeWrapper dateOfBirth,
            string email,
            MeterRegistrationCountry country)
        {
            // Values are stored as passed, with no null or format check, so Country may be null.
            // The setters are private and assigned only here, so the user's details stay fixed
            // once the object exists.
            FirstName = firstName;
            LastName = lastName;
            DateOfBirth = dateOfBirth;
            Email = email;
            Country = country;
        }
    }
}
