using System;
using Telvimex.AccuChekConnect.Core.Extensions.Parameters;

namespace Telvimex.AccuChekConnect.Core.Web
{
    /// <summary>
    /// Association details from the server. None is a shared sentinel, and Exists compares against
    /// it by reference.
    /// </summary>
    public sealed class ServerAssociationInfo
    {
        /// <summary>
        /// The sentinel leaves the date of birth and email null and HasPatientInfo false. Every
        /// other string is empty.
        /// </summary>
        public static readonly ServerAssociationInfo None = new ServerAssociationInfo();

        public string Guid { get; private set; }

        public string Name { get; private set; }

        public string DeviceModelName { get; private set; }

        public string PatientFirstName { get; private set; }

        public string PatientLastName { get; private set; }

        public DateTime? PatientDateOfBirth { get; private set; }

        public string PatientEMailAddress { get; private set; }

        public bool HasPatientInfo { get; private set; }

        public bool Exists
        {
            get { return this != None; }
        }

        private ServerAssociationInfo(string name)
        {
            // An empty or null name is rejected by the check, so only None can have an empty name.
            Name = name.CheckNullOrEmpty("name");
        }

        private ServerAssociationInfo()
        {
            Guid = string.Empty;
            Name = string.Empty;
            PatientFirstName = string.Empty;
            PatientLastName = string.Empty;
            DeviceModelName = string.Empty;
        }

        /// <summary>
        /// Factory method that creates a server association info with no patient info
        /// </summary>
        /// <param name="name">the name</param>
        public static ServerAssociationInfo Pending(string name)
        {
            return new ServerAssociationInfo(name)
            {
                Guid = string.Empty,
                PatientFirstName = string.Empty,
                PatientLastName = string.Empty,
                DeviceModelName = string.Empty,
                HasPatientInfo = false
            };
        }

        /// <summary>
        /// Factory method that creates a server association info including patient info
        /// </summary>
        /// <param name="guid">the guid</param>
        /// <param name="name">the name</param>
        /// <param name="patientFirstName">the patient first name</param>
        /// <param name="patientLastName">the patient last name</param>
        /// <param name="patientDateOfBirth">the patient date of birth</param>
        /// <param name="patientEMailAddress">the patient email address</param>
        /// <param name="deviceModelName">the device model name</param>
        /// <returns>the server association info, never null</returns>
        public static ServerAssociationInfo WithPatientInfo(
            string guid,
            string name,
            string patientFirstName,
            string patientLastName,
            DateTime? patientDateOfBirth,
            string patientEMailAddress,
            string deviceModelName)
        {
            return new ServerAssociationInfo(name)
            {
                Guid = guid.CheckNullOrWhitespace("guid"),
                DeviceModelName = deviceModelName.CheckNullOrWhitespace("deviceModelName"),
                PatientFirstName = patientFirstName.CheckNullOrWhitespace("patientFirstName"),
                PatientLastName = patientLastName.CheckNullOrWhitespace("patientLastName"),
                PatientDateOfBirth = patientDateOfBirth,
                PatientEMailAddress = patientEMailAddress.CheckNullOrWhitespace("patientEMailAddress"),
                HasPatientInfo = true
            };
        }
    }
}
