// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Storage.StorageDevice and StorageContainer. The one device is a
// folder: the setting XNA_STORAGE, or "Storage" beside the program; a container is a sub-folder of it.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The storage device: a folder, connected while the folder exists.
    /// </summary>
    public sealed class StorageDevice
    {
        #region Fields
        private string folder;
        #endregion

        #region Properties
        /// <summary>Whether the device's folder exists.</summary>
        public bool IsConnected
        {
            get { return Directory.Exists(folder); }
        }
        #endregion

        private StorageDevice(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// The device the selector hands out; its folder is made if missing, as choosing a device
        /// gives one that is there.
        /// </summary>
        internal static StorageDevice Create()
        {
            string folder = Environment.GetEnvironmentVariable("XNA_STORAGE");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(AppContext.BaseDirectory, "Storage");
            folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(folder);
            return new StorageDevice(folder);
        }

        /// <summary>
        /// The container of that name: a sub-folder, made if missing.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            if (!IsConnected)
                throw new InvalidOperationException("The storage device is not connected.");
            string path = Path.Combine(folder, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    /// <summary>
    /// A container on the storage device: a folder the game writes its files in.
    /// </summary>
    public sealed class StorageContainer : IDisposable
    {
        #region Fields
        private string path;
        #endregion

        /// <summary>The container's folder.</summary>
        public string Path
        {
            get { return path; }
        }

        internal StorageContainer(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Closes the container; its files stay.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
