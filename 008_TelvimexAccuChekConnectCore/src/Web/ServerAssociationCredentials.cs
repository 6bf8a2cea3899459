/*
 * Holds the identity, user name, secret and two links of a server association, and gives value
 * equality over all five. The public constructor runs each argument through a check extension, and
 * the private setters keep values fixed outside the class. ToString and the debugger view mask the
 * secret. Equals, GetHashCode and both operators use the same five properties, so equal instances
 * hash alike.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Telvimex.AccuChekConnect.Core.Extensions.Parameters;

namespace Telvimex.AccuChekConnect.Core.Web
{
  /// <summary>
  /// The debugger shows the ToString text, so the secret stays masked there too.
  /// </summary>
  [DebuggerDisplay("{ToString()}")]
  public sealed class ServerAssociationCredentials : IEquatable<ServerAssociationCredentials>
  {
    private const char _separator = ':';

    public string AssociationId { get; private set; }

    public string UserName { get; private set; }

    public string Secret { get; private set; }

    public Uri GetAssociationLink { get; private set; }

    public Uri DeleteAssociationLink { get; private set; }

    public ServerAssociationCredentials( string associationId, string userName, string secret,
                                         Uri getAssociationLink, Uri deleteAssociationLink )
    {
      // Each argument goes through a check extension, and the value it returns is what gets
      // stored.
      AssociationId = associationId.CheckNullOrEmpty( "associationId" );
      UserName = userName.CheckNullOrEmpty( "userName" );
      Secret = secret.CheckNullOrEmpty( "secret" );
      GetAssociationLink = getAssociationLink.CheckParameter( "getAssociationLink" );
      DeleteAssociationLink = deleteAssociationLink.CheckParameter( "deleteAssociationLink" );
    }

    private ServerAssociationCredentials()
    { }

    public override string ToString()
    {
      // A literal *** stands in for the secret. Invariant culture keeps the text the same whatever
      // the thread culture.
      return string.Format( CultureInfo.InvariantCulture , "Id:[{0}] User:[{1}] Secret:[***]",
                            AssociationId, UserName );
    }

    public bool Equals( ServerAssociationCredentials other )
    {
      if ( ReferenceEquals( other , null ) )
        return false;
      if ( ReferenceEquals( this , other ) )
        return true;
      // Strings compare ordinally and case-sensitively. The links go through static object.Equals,
      // which uses Uri's own Equals.
      return
        string.Equals( Secret, other.Secret ) &&
        string.Equals( UserName, other.UserName ) &&
        string.Equals( AssociationId, other.AssociationId ) &&
        Equals( GetAssociationLink, other.GetAssociationLink ) &&
        Equals( DeleteAssociationLink, other.DeleteAssociationLink );
    }

    public override bool Equals( object obj )
    {
      if ( obj == null )
        return false;
      if ( ReferenceEquals( this , obj ) )
        return true;
      // Testing the type before the cast makes other types return false instead of throwing.
      return obj is ServerAssociationCredentials &&
             Equals( ( ServerAssociationCredentials ) obj );
    }

    public override int GetHashCode()
    {
      // unchecked lets the multiply-by-397 wrap on overflow instead of throwing.
      unchecked
      {
        int hashCode = Secret.GetHashCode();
        hashCode = ( hashCode * 397 ) ^ UserName.GetHashCode();
        hashCode = ( hashCode * 397 ) ^ AssociationId.GetHashCode();
        hashCode = ( hashCode * 397 ) ^ GetAssociationLink.GetHashCode();
        hashCode = ( hashCode * 397 ) ^ DeleteAssociationLink.GetHashCode();
        return hashCode;
      }
    }

    public static bool operator ==( ServerAssociationCredentials left, ServerAssociationCredentials right )
    {
      // This resolves to static object.Equals: true when both are null, false when only one is,
      // otherwise the Equals(object) override. It never calls == again, so there is no recursion.
      return Equals( left, right );
    }

    public static bool operator !=( ServerAssociationCredentials left, ServerAssociationCredentials right )
    {
      return !Equals( left, right );
    }
  }
}
