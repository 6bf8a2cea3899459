/*
 * Finds the native library libBCC1.so in the app's native library directory and supplies the CRC
 * string it is expected to match, chosen by whether the process is 64-bit. The context passed to
 * the constructor is kept and read on each file lookup.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Android.Content;
using Java.Lang;
using Telvimex.AccuChekConnect.BolusCalculator;
using PCLStorage;

namespace Telvimex.AccuChekConnect.Android.Integrity
{
    public class BolusCalculator1Provider : IBolusCalculatorLibraryFileProvider1, IBolusCalculatorLibraryFileProvider
    {
        private readonly Context _appContext;

        private static bool Is64Bit
        {
            // A pointer size of 8 bytes means a 64-bit process, and any other size selects the
            // 32-bit value.
            get { return System.IntPtr.Size == 8; }
        }

        public string ExpectedCrc
        {
            get
            {
                return Is64Bit ? "-1169830683" : "1276326739";
            }
        }

        public BolusCalculator1Provider(Context appContext)
        {
            _appContext = appContext;
        }

        public System.Threading.Tasks.Task<IFile> GetFileAsync()
        {
            var libraryPath = System.IO.Path.Combine(_appContext.ApplicationInfo.NativeLibraryDir, "libBCC1.so");
            // PCLStorage's current file system resolves the path, so the caller awaits the file
            // handle.
            return FileSystem.Current.GetFileFromPathAsync(libraryPath);
        }
    }
}
