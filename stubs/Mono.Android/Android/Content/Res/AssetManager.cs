// Stand-in for android.content.res.AssetManager: reads the files in the asset folders the parts ship.
using System.IO;
using System.Linq;
using Android.App;

namespace Android.Content.Res
{
    public sealed class AssetManager : Java.Lang.Object
    {
        internal AssetManager()
        {
        }

        static string Find(string path)
        {
            return HostEnvironment.AssetDirectories
                .Select(root => Path.Combine(root, path))
                .FirstOrDefault(File.Exists);
        }

        public Stream Open(string fileName)
        {
            var file = Find(fileName);
            if (file == null)
            {
                throw new FileNotFoundException("No asset " + fileName, fileName);
            }
            return File.OpenRead(file);
        }
    }
}
