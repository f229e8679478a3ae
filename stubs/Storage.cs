// A replacement for XNA's Storage namespace, which MonoGame does not have: a storage device that
// works on the local disk. The selector completes at once with a connected device, and a container
// is a folder under the user's home named after the container.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return StorageResult.Complete(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((StorageResult)result).Value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return StorageResult.Complete(new StorageContainer(Path.Combine(home, displayName)), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((StorageResult)result).Value;
        }
    }

    public class StorageContainer : IDisposable
    {
        string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(folder, file));
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(folder, file), mode);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// An operation that has already finished when it is handed out; its wait handle is set.
    /// </summary>
    class StorageResult : IAsyncResult
    {
        public object Value;
        object state;
        WaitHandle waitHandle = new ManualResetEvent(true);

        public static StorageResult Complete(object value, AsyncCallback callback, object state)
        {
            StorageResult result = new StorageResult();
            result.Value = value;
            result.state = state;
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public object AsyncState
        {
            get { return state; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return waitHandle; }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }
    }
}
