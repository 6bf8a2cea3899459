/*
 * Points the integrity check at a native library in the app's native library directory and
 * supplies the checksum that file must have, which differs between 64-bit and 32-bit processes.
 */
using Android.Content;
using Path = System.IO.Path;
using IOFile = PCLStorage.IFile;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Android.Integrity
{
    public class BolusCalculator2Provider : IBolusCalculatorLibraryFileProvider2
    {
        private readonly Context _appContext;
        private static bool Is64Bit => System.IntPtr.Size == 8;

        /// <summary>
        /// Compared with the tester's decimal form of a signed 32-bit checksum, which is why one
        /// value carries a minus sign.
        /// </summary>
        public string ExpectedCrc
        {
            get
            {
                if (Is64Bit)
                {
                    return "-1916013658";
                }

                return "1170701861";
            }
        }

        public BolusCalculator2Provider(Context appContext)
        {
            _appContext = appContext;
        }

        public Task<IOFile> GetFileAsync()
        {
            var libraryPath = Path.Combine(_appContext.ApplicationInfo.NativeLibraryDir, "libBCC2.so");
            return PCLStorage.FileSystem.Current.GetFileFromPathAsync(libraryPath);
        }
    }
}
