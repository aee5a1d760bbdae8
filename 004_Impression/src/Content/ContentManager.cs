using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Impression.Content
{
    /// <summary>
    /// Loads assets from files under a root directory and keeps them by name. The file of asset
    /// "name" is RootDirectory/name.asset: the asset's type tag, then what its reader reads.
    /// </summary>
    public class ContentManager
    {
        static readonly Dictionary<string, ContentTypeReader> _readers = new Dictionary<string, ContentTypeReader>();

        readonly IServiceProvider _services;
        readonly Dictionary<string, object> _loadedAssets = new Dictionary<string, object>();

        public ContentManager(IServiceProvider services, string rootDirectory)
        {
            _services = services;
            RootDirectory = rootDirectory;
        }

        public IServiceProvider Services
        {
            get { return _services; }
        }

        public string RootDirectory { get; set; }

        /// <summary>
        /// Reads the asset the first time and returns the same object afterwards; a missing asset
        /// throws FileNotFoundException.
        /// </summary>
        public T Load<T>(string assetName)
        {
            object asset;
            if (!_loadedAssets.TryGetValue(assetName, out asset))
            {
                using (Stream stream = File.OpenRead(Path.Combine(RootDirectory, assetName + ".asset")))
                using (var input = new ContentReader(this, stream, assetName))
                {
                    asset = input.ReadObject<T>();
                }
                _loadedAssets.Add(assetName, asset);
            }
            return (T)asset;
        }

        /// <summary>
        /// The reader of the type with the given full name, among the loaded assemblies' readers.
        /// </summary>
        internal static ContentTypeReader GetReader(string typeName)
        {
            lock (_readers)
            {
                ContentTypeReader reader;
                if (!_readers.TryGetValue(typeName, out reader))
                {
                    // An assembly loaded since the last look may bring new readers.
                    foreach (ContentTypeReader found in CreateAll<ContentTypeReader>())
                        _readers[found.TargetType.FullName] = found;

                    if (!_readers.TryGetValue(typeName, out reader))
                        throw new InvalidOperationException("No ContentTypeReader for " + typeName);
                }
                return reader;
            }
        }

        /// <summary>
        /// One instance of every concrete subclass of T in the loaded assemblies that has a public
        /// parameterless constructor.
        /// </summary>
        internal static List<T> CreateAll<T>()
        {
            var instances = new List<T>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, type => type != null);
                }

                foreach (Type type in types)
                    if (!type.IsAbstract && typeof(T).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                        instances.Add((T)Activator.CreateInstance(type));
            }
            return instances;
        }
    }
}
