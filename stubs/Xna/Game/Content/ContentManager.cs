// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Content.ContentManager. Finds <root>/<asset>.xnb case-insensitively
// from the current directory; XNA types come out as blank placeholders, other types through their ContentTypeReader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Loads assets and keeps each one until Unload.
    /// </summary>
    public class ContentManager : IDisposable
    {
        #region Fields
        private string rootDirectory = string.Empty;
        private Dictionary<string, object> loadedAssets =
            new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region Properties
        /// <summary>The folder the asset names are relative to.</summary>
        public string RootDirectory
        {
            get { return rootDirectory; }
            set { rootDirectory = value ?? string.Empty; }
        }
        #endregion

        #region Initialization
        /// <summary>A manager with an empty root directory.</summary>
        public ContentManager(IServiceProvider serviceProvider)
            : this(serviceProvider, string.Empty)
        {
        }

        /// <summary>A manager with the given root directory.</summary>
        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            RootDirectory = rootDirectory;
        }
        #endregion

        #region Load
        /// <summary>
        /// The asset of that name: the cached one if this manager loaded it before.
        /// </summary>
        public virtual T Load<T>(string assetName)
        {
            string key = assetName.Replace('\\', '/');
            lock (loadedAssets)
            {
                object asset;
                if (!loadedAssets.TryGetValue(key, out asset))
                {
                    asset = ReadAsset<T>(assetName);
                    loadedAssets.Add(key, asset);
                }
                if (!(asset is T))
                    throw new ContentLoadException("Asset " + assetName + " is not a " + typeof(T).Name + ".");
                return (T)asset;
            }
        }

        /// <summary>
        /// Forgets every asset this manager loaded, disposing those that can be.
        /// </summary>
        public virtual void Unload()
        {
            lock (loadedAssets)
            {
                foreach (IDisposable asset in loadedAssets.Values.OfType<IDisposable>())
                    asset.Dispose();
                loadedAssets.Clear();
            }
        }

        /// <summary>
        /// Unloads the assets.
        /// </summary>
        public void Dispose()
        {
            Unload();
        }

        /// <summary>
        /// Finds the asset's file and makes the asset from it.
        /// </summary>
        private T ReadAsset<T>(string assetName)
        {
            string path = FindFile(Path.Combine(rootDirectory, assetName + ".xnb"));
            if (path == null)
                throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.");

            Type type = typeof(T);
            if (type.Assembly == typeof(ContentManager).Assembly)
                return (T)Activator.CreateInstance(type, true);

            ContentTypeReader<T> reader = FindReader<T>();
            if (reader == null)
                throw new ContentLoadException("Error loading \"" + assetName + "\". No reader for " + type.FullName + ".");
            using (Stream stream = File.OpenRead(path))
            using (ContentReader input = new ContentReader(stream))
            {
                return reader.Read(input, default(T));
            }
        }

        /// <summary>
        /// The path of the file whose name matches, ignoring case, each part of the given name, or null.
        /// </summary>
        private static string FindFile(string name)
        {
            string path = Path.IsPathRooted(name) ? Path.GetPathRoot(name) : Directory.GetCurrentDirectory();
            string relative = Path.IsPathRooted(name) ? name.Substring(path.Length) : name;
            string[] parts = relative.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                string exact = Path.Combine(path, parts[i]);
                bool last = i == parts.Length - 1;
                if (last ? File.Exists(exact) : Directory.Exists(exact))
                {
                    path = exact;
                    continue;
                }
                IEnumerable<string> entries = last ? Directory.EnumerateFiles(path) : Directory.EnumerateDirectories(path);
                string match = entries.FirstOrDefault(e =>
                    string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
                if (match == null)
                    return null;
                path = match;
            }
            return path;
        }

        /// <summary>
        /// A new instance of the non-abstract ContentTypeReader of T in the loaded assemblies, or null.
        /// </summary>
        private static ContentTypeReader<T> FindReader<T>()
        {
            Type readerBase = typeof(ContentTypeReader<T>);
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && !type.IsAbstract && readerBase.IsAssignableFrom(type))
                        return (ContentTypeReader<T>)Activator.CreateInstance(type, true);
                }
            }
            return null;
        }
        #endregion
    }
}
