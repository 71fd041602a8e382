using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Storage
{
    /// <summary>Read-only game data kept as an XML resource embedded in an assembly.</summary>
    /// <typeparam name="T">The serializable type that the resource holds.</typeparam>
    public class GameData<T> : IGameData where T : class
    {
        private readonly string resourceName;

        /// <summary>The assembly that embeds the resource.</summary>
        public Assembly Assembly { get; set; }

        /// <summary>The loaded data, or null when the resource is not there.</summary>
        public T Data { get; private set; }

        public event EventHandler Loaded;

        public GameData(string resourceName)
        {
            this.resourceName = resourceName;
        }

        public void Load(ILog log)
        {
            using (Stream stream = Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    if (log != null) log.LogMessage("No game data named {0}", resourceName);
                    Data = null;
                }
                else
                {
                    Data = new XmlSerializer(typeof(T)).Deserialize(stream) as T;
                }
            }
            if (Loaded != null) Loaded(this, null);
        }
    }
}
