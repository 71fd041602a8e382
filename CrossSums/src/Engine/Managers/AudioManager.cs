using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Engine.Managers
{
    /// <summary>A named sound: music loops, and either kind can be switched off as a group.</summary>
    public class SoundCue
    {
        private readonly AudioManager manager;
        private readonly SoundEffectInstance instance;

        internal SoundCue(AudioManager manager, SoundEffect sound, bool isMusic)
        {
            this.manager = manager;
            IsMusic = isMusic;
            instance = sound.CreateInstance();
            instance.IsLooped = isMusic;
        }

        public bool IsMusic { get; private set; }

        /// <summary>True while the sound plays; a paused music cue counts as not playing.</summary>
        public bool IsPlaying
        {
            get { return instance.State == SoundState.Playing; }
        }

        /// <summary>Set when Play is called, so music switched off comes back on when enabled.</summary>
        internal bool WantsToPlay { get; private set; }

        /// <summary>Plays the sound from its start, unless its kind is switched off.</summary>
        public void Play()
        {
            WantsToPlay = IsMusic;
            if (!manager.IsEnabled(this))
                return;
            instance.Stop();
            instance.Play();
        }

        internal void Pause()
        {
            if (instance.State == SoundState.Playing)
                instance.Pause();
        }

        internal void Resume()
        {
            if (WantsToPlay && instance.State != SoundState.Playing)
                instance.Play();
        }
    }

    /// <summary>
    /// Loads sounds as cues by name. A cue whose sound lies in the content folder Audio/Music is
    /// music; one in Audio/SFX is a sound effect.
    /// </summary>
    public class AudioManager : GameComponent
    {
        private readonly Dictionary<string, SoundCue> cues = new Dictionary<string, SoundCue>();
        private bool musicEnabled = true;
        private bool sfxEnabled = true;

        public AudioManager(Game game) : base(game) { }

        /// <summary>Loads the cue's sound, unless the cue has been added before.</summary>
        public void AddCue(string name)
        {
            if (GetCue(name) != null)
                return;

            SoundEffect sound;
            bool isMusic = true;
            try
            {
                sound = Game.Content.Load<SoundEffect>("Audio/Music/" + name);
            }
            catch (ContentLoadException)
            {
                sound = Game.Content.Load<SoundEffect>("Audio/SFX/" + name);
                isMusic = false;
            }
            lock (cues)
            {
                if (!cues.ContainsKey(name))
                    cues.Add(name, new SoundCue(this, sound, isMusic));
            }
        }

        /// <summary>The cue added under the name, or null.</summary>
        public SoundCue GetCue(string name)
        {
            lock (cues)
            {
                SoundCue cue;
                cues.TryGetValue(name, out cue);
                return cue;
            }
        }

        public void PlayCue(string name)
        {
            SoundCue cue = GetCue(name);
            if (cue != null)
                cue.Play();
        }

        internal bool IsEnabled(SoundCue cue)
        {
            return cue.IsMusic ? musicEnabled : sfxEnabled;
        }

        /// <summary>Switches music on and resumes the music that was playing.</summary>
        public void EnableMusic()
        {
            musicEnabled = true;
            foreach (SoundCue cue in MusicCues())
                cue.Resume();
        }

        /// <summary>Switches music off and pauses any music that plays.</summary>
        public void DisableMusic()
        {
            musicEnabled = false;
            foreach (SoundCue cue in MusicCues())
                cue.Pause();
        }

        /// <summary>Lets sound effects play again.</summary>
        public void EnableSFX()
        {
            sfxEnabled = true;
        }

        /// <summary>Mutes sound effects: they no longer play.</summary>
        public void DisableSFX()
        {
            sfxEnabled = false;
        }

        private List<SoundCue> MusicCues()
        {
            lock (cues)
                return new List<SoundCue>(cues.Values).FindAll(cue => cue.IsMusic);
        }
    }
}
