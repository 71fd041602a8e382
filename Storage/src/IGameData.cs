/*
 * Declares game data that loads itself through an ILog and raises Loaded.
 */
using System;

namespace Storage
{
    public interface IGameData
    {
        event EventHandler Loaded;
        void Load(ILog log);
    }
}
