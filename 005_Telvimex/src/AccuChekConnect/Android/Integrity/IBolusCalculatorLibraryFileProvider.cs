using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Android.Integrity
{
    /// <summary>
    /// A bolus engine's library file and the CRC-32 it must have, as a signed decimal string.
    /// </summary>
    public interface IBolusCalculatorLibraryFileProvider
    {
        string ExpectedCrc { get; }

        Task<PCLStorage.IFile> GetFileAsync();
    }

    /// <summary>The library of the first engine.</summary>
    public interface IBolusCalculatorLibraryFileProvider1 : IBolusCalculatorLibraryFileProvider
    {
    }

    /// <summary>The library of the second engine.</summary>
    public interface IBolusCalculatorLibraryFileProvider2 : IBolusCalculatorLibraryFileProvider
    {
    }
}
