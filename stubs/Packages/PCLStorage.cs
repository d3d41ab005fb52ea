// Replacement for the PCLStorage package, which no registry serves here: the members DataHolder
// calls, on real files in one local folder that stands for the app's private storage on a phone.
// That folder is LocalStorage beside the running program, or the one that PCLSTORAGE_DIR names.
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

    public enum CreationCollisionOption { ReplaceExisting }

    public interface IFile
    {
        Task<string> ReadAllTextAsync();
        Task WriteAllTextAsync(string contents);
    }

    public interface IFolder
    {
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
        Task<IFile> GetFileAsync(string name);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
    }

    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        public IFolder LocalStorage => new LocalFolder(Environment.GetEnvironmentVariable("PCLSTORAGE_DIR")
            ?? Path.Combine(AppContext.BaseDirectory, "LocalStorage"));
    }

    class LocalFolder : IFolder
    {
        readonly string _path;

        public LocalFolder(string path) { _path = path; }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            string path = Path.Combine(_path, name);
            return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }

        public Task<IFile> GetFileAsync(string name)
        {
            string path = Path.Combine(_path, name);
            if (!File.Exists(path))
                return Task.FromException<IFile>(new FileNotFoundException("No such file in local storage", path));
            return Task.FromResult<IFile>(new LocalFile(path));
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            Directory.CreateDirectory(_path);
            string path = Path.Combine(_path, desiredName);
            lock (LocalFile.Turn)
                File.WriteAllText(path, string.Empty);
            return Task.FromResult<IFile>(new LocalFile(path));
        }
    }

    class LocalFile : IFile
    {
        /// <summary>The reads and writes of this process take turns, so none meets another half done.</summary>
        internal static readonly object Turn = new object();
        readonly string _path;

        public LocalFile(string path) { _path = path; }

        public Task<string> ReadAllTextAsync()
        {
            lock (Turn)
                return Task.FromResult(File.ReadAllText(_path));
        }

        public Task WriteAllTextAsync(string contents)
        {
            lock (Turn)
                File.WriteAllText(_path, contents);
            return Task.CompletedTask;
        }
    }
}
