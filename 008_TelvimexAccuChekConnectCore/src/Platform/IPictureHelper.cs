/*
 * Returns the raw bytes for a given Picture.
 */
namespace Telvimex.AccuChekConnect.Core.Platform
{
    using Telvimex.AccuChekConnect.Core.DomainModel;

    public interface IPictureHelper
    {
        byte[] GetPictureInBytes(Picture picture);
    }
}
