/*
 * Turns a server association response into stored credentials: the id, username, secret and the
 * Uris of the links whose rel is "GetAssociation" and "DeleteAssociation"; First throws if either
 * link is absent.
 */
using System;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public static class DataTransforms
    {
        public static ServerAssociationCredentials BuildServerAssociationCredentials(AssociationAccess associationAccess)
        {
            return new ServerAssociationCredentials(associationAccess.AssociationId, associationAccess.AssociationCredentials.AssociationUsername, associationAccess.AssociationCredentials.AssociationSecret, new Uri(associationAccess.Link.First(link => link.rel == "GetAssociation").href), new Uri(associationAccess.Link.First(link => link.rel == "DeleteAssociation").href));
        }
    }
}
