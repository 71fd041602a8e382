using System;

using Microsoft.Xna.Framework.Storage;

namespace Storage {
    public interface ISaveData {
        string ContainerNameSuffix { get; set; }

        /// <summary>Raised when the data has been loaded.</summary>
        event EventHandler Loaded;

        /// <summary>Raised after data has been saved.</summary>
        event EventHandler Saved;

        void Load(StorageContainer container, ILog log);
        void Save(StorageContainer container, ILog log);
    }
}
