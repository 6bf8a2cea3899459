// Stand-in for java.io.File (Java.IO.File): a path on the host's file system.
using System.IO;
using Android.Runtime;

namespace Java.IO
{
    [Register("java/io/File")]
    public class File : Java.Lang.Object, ISerializable
    {
        readonly string path;

        public File(string pathname)
        {
            path = pathname ?? throw new Java.Lang.NullPointerException("pathname");
        }

        public File(File parent, string child)
            : this(parent == null ? child : System.IO.Path.Combine(parent.Path, child))
        {
        }

        public File(string parent, string child)
            : this(parent == null ? child : System.IO.Path.Combine(parent, child))
        {
        }

        public string Path
        {
            get { return path; }
        }

        public string AbsolutePath
        {
            // Resolves "." and ".." segments, which Java's getAbsolutePath keeps as written.
            get { return System.IO.Path.GetFullPath(path); }
        }

        public string Name
        {
            get { return System.IO.Path.GetFileName(path); }
        }

        public string Parent
        {
            // For a bare name such as "a.txt" this gives an empty string where Java's getParent
            // gives null, so ParentFile then gives a File for "" instead of null.
            get { return System.IO.Path.GetDirectoryName(path); }
        }

        public File ParentFile
        {
            get { return Parent == null ? null : new File(Parent); }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(path) || Directory.Exists(path);
        }

        public bool IsDirectory
        {
            get { return Directory.Exists(path); }
        }

        public long Length()
        {
            return System.IO.File.Exists(path) ? new FileInfo(path).Length : 0;
        }

        /// <summary>False when the folder is already there or cannot be made.</summary>
        public bool Mkdirs()
        {
            if (Directory.Exists(path))
                return false;
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }

        /// <summary>False when the file is already there.</summary>
        public bool CreateNewFile()
        {
            try
            {
                using (new FileStream(path, FileMode.CreateNew))
                {
                }
                return true;
            }
            catch (System.IO.IOException) when (System.IO.File.Exists(path))
            {
                return false;
            }
        }

        public bool Delete()
        {
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
                return true;
            }
            if (Directory.Exists(path) && Directory.GetFileSystemEntries(path).Length == 0)
            {
                Directory.Delete(path);
                return true;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            return obj is File other && other.path == path;
        }

        public override int GetHashCode()
        {
            return path.GetHashCode();
        }

        public override string ToString()
        {
            return path;
        }
    }
}
