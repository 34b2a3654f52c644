/*
 * Loads named sound effects and songs through the game's content manager into two name-keyed
 * dictionaries held by one lazily created shared instance. Sounds and songs must be added before
 * they are played, and playback of either looks them up by the same name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using System.Linq;

/**
 * SoundManager
 * 
 * @info singleton class that manages mainly sound effects (sfx) - songs are handled inside this class as well
 * @objects MediaPlayer:Songs
 *          SoundEffect:Sfx
 */

namespace GramMetrics.SoundManager
{
    class SoundManager
    {
        private static SoundManager _instance;

        private Dictionary<string, Song> _songs  = new Dictionary<string, Song>();
        private Dictionary<string, SoundEffect> _sounds = new Dictionary<string, SoundEffect>();

        private SoundManager()
        {

        }

        /// <summary>
        /// Creates the instance on first access and returns that same object afterwards.
        /// </summary>
        public static SoundManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SoundManager();
                }
                return _instance;
            }
        }

        public void AddSound(string name, string path, GramGame game)
        {
            // Dictionary.Add throws if the name is already registered, so each name can be added
            // only once until it is unloaded.
            _sounds.Add(name, game.Content.Load<SoundEffect>(path));
        }

        public void AddSong(string name, string path, GramGame game)
        {
            _songs.Add(name, game.Content.Load<Song>(path));
        }

        public void PlaySound(string name, bool exclusive)
        {
            // An unknown name is ignored rather than raising an error.
            if(_sounds.ContainsKey(name))
            {
                _sounds[name].Play();
            }
        }

        public void PlaySong(string name, bool exclusive)
        {
            if(_songs.ContainsKey(name))
            {
                // MediaPlayer is global, so starting a song replaces whatever song is currently
                // playing.
                MediaPlayer.Play(_songs[name]);
            }
        }
        public void StopSound(string name)
        {

        }

        public void StopSong(string name)
        {
            MediaPlayer.Stop();
        }

        public void UnloadSound(string name) //remove sound from dictionary
        {
            // Removing an unknown name returns false without throwing.
            _sounds.Remove(name);
        }

        public void UnloadSong(string name)
        {
            _songs.Remove(name);
        }

        public void SetVolume(float volume)
        {
            // MediaPlayer.Volume ranges from 0 to 1 and affects songs only, not sound effects.
            MediaPlayer.Volume = volume;
        }
    }
}
