/*
 * AssociationInfo holds one association with a web account: its username, friendly name, patient
 * GUID and server credentials. It compares by value over all four fields. The None instance stands
 * for having no association. Equals and GetHashCode read the same fields, so equal instances can
 * be used interchangeably as dictionary or set keys.
 */
using System;
using Telvimex.AccuChekConnect.Core.Extensions.Parameters;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Web.Api;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class AssociationInfo : IEquatable<AssociationInfo>
    {
        /// <summary>
        /// The private constructor leaves PatientGUID and ServerCredentials null. None is the only
        /// instance that has them null.
        /// </summary>
        public static readonly AssociationInfo None = new AssociationInfo();

        public string WebAccountUsername { get; private set; }
        public string AssociationFriendlyName { get; private set; }
        public string PatientGUID { get; private set; }
        public ServerAssociationCredentials ServerCredentials { get; private set; }

        private AssociationInfo()
        {
            WebAccountUsername = string.Empty;
            AssociationFriendlyName = string.Empty;
        }

        public AssociationInfo(ServerAssociationCredentials serverCredentials, string webAccountUsername, string associationFriendlyName, string patientGUID)
        {
            ServerCredentials = serverCredentials.CheckParameter("serverCredentials");
            // The public constructor rejects null or whitespace text, so only None can have empty
            // names.
            WebAccountUsername = webAccountUsername.CheckNullOrWhitespace("webAccountUsername");
            AssociationFriendlyName = associationFriendlyName.CheckNullOrWhitespace("associationFriendlyName");
            PatientGUID = patientGUID.CheckNullOrWhitespace("patientGUID");
        }
        
        public bool Equals(AssociationInfo other)
        {
            // The class defines no == operator, so this is a plain reference test against null.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // string.Equals compares ordinally and case-sensitively, so usernames that differ only
            // in case make different associations. object.Equals treats two null credentials as
            // equal, which lets None match itself field by field.
            return string.Equals(WebAccountUsername, other.WebAccountUsername)
                   && string.Equals(AssociationFriendlyName, other.AssociationFriendlyName)
                   && string.Equals(PatientGUID, other.PatientGUID)
                   && object.Equals(ServerCredentials, other.ServerCredentials);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact-type check keeps equality symmetric when subclasses are involved.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            // The type check above has already passed, so the cast cannot fail. The typed overload
            // then compares the fields.
            return Equals((AssociationInfo)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // This uses the same fields as Equals, so equal instances hash the same. 397
                // spreads the combined bits.
                int result = WebAccountUsername != null ? WebAccountUsername.GetHashCode() : 0;
                result = (result * 397) ^ (AssociationFriendlyName != null ? AssociationFriendlyName.GetHashCode() : 0);
                // A null field adds 0 before the next multiply. For None, PatientGUID and
                // ServerCredentials both add 0, so its hash comes only from the two empty names.
                result = (result * 397) ^ (PatientGUID != null ? PatientGUID.GetHashCode() : 0);
                result = (result * 397) ^ (ServerCredentials != null ? ServerCredentials.GetHashCode() : 0);
                return result;
            }
        }
    }
}
