// Stand-in for PCLStorage's FileSystem, IFileSystem, IFile and FileAccess: files on the local file system.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum FileAccess
    {
        Read,
        ReadAndWrite,
    }

    /// <summary>
    /// Only Name, Path and OpenAsync are here; PCLStorage's IFile also has DeleteAsync, RenameAsync
    /// and MoveAsync.
    /// </summary>
    public interface IFile
    {
        string Name { get; }

        string Path { get; }

        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default(CancellationToken));
    }

    /// <summary>
    /// PCLStorage's IFileSystem also offers LocalStorage, RoamingStorage and
    /// GetFolderFromPathAsync, which this stub lacks.
    /// </summary>
    public interface IFileSystem
    {
        /// <summary>The file at a path, or null when there is none.</summary>
        Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default(CancellationToken));
    }

    public static class FileSystem
    {
        static readonly IFileSystem current = new LocalFileSystem();

        public static IFileSystem Current
        {
            get { return current; }
        }
    }

    sealed class LocalFileSystem : IFileSystem
    {
        public Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(File.Exists(path) ? (IFile)new LocalFile(path) : null);
        }
    }

    sealed class LocalFile : IFile
    {
        public LocalFile(string path)
        {
            Path = path;
        }

        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            Stream stream = fileAccess == FileAccess.Read
                ? new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read, 4096, true)
                : new FileStream(Path, FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.None, 4096, true);
            return Task.FromResult(stream);
        }
    }
}
