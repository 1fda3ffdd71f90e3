/*
 * A static wrapper over XACT audio. Initialize loads the engine settings, the wave bank and the
 * sound bank. After that, cues play by name, and whole categories stop, resume or change volume by
 * their category name. 3D cues are wrapped in Cue3D records kept in an active list, and the
 * wrappers are recycled through a pool. Update must run once per frame: it moves each live 3D cue
 * to its emitter's current place, disposes finished cues, and pumps the audio engine. When
 * Initialize meets missing audio hardware the fields stay null, and most methods then return
 * without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Seltano.GameLogic;
using Seltano.HelperClasses;

namespace Seltano.Sounds
{
    class Sound
    {
        //  
        //  0 = ButtonClick.xwb
        //  1 = ScreenClick.xwb
        //  2 = ScreenBack.xwb
        //  3 = Highlight.xwb 
        //  4 = Beep.xwb
        //  5 = Bleep.xwb
        //  6 = BrakeCurveMajor.xwb 
        //  7 = BrakeCurveMinor.xwb 
        //  8 = BrakeMajor.xwb  
        //  9 = BrakeMinor.xwb 
        //  10 = CarCrash_minor.xwb
        //  11 = CarCrash_Total.xwb 
        //  12 = Checkpoint_better.xwb
        //  13 = Checkpoint_worse.xwb
        //  14 = Victory.xwb
        //  15 = Lose.xwb
        //  16 = MenuMusic
        // 17 = GameMusic
        // 18 = engine_2
        public enum Sounds
        {
            ButtonClick = 0,
            ScreenClick = 1,
            ScreenBack = 2,
            Highlight = 3,
            Beep = 4,
            Bleep = 5,
            BrakeCurveMajor = 6,
            BrakeCurveMinor = 7,
            BrakeMajor = 8,
            BrakeMinor = 9,
            CarCrashMinor = 10,
            CarCrashTotal = 11,
            CheckpointBetter = 12,
            CheckpointWorse = 13,
            Victory = 14,
            CarLose = 15,
            MenuMusic = 16,
            GameMusic = 17,
            engine_2 = 18,
        }

        #region Static Fields
        /// <summary>
        /// Null until Initialize succeeds; every category method checks this field before using it.
        /// </summary>
        public static AudioEngine audioEngine;
        private static WaveBank waveBank;
        private static SoundBank soundBank;

        /// <summary>
        /// One listener and one emitter are shared by all cues. Apply3D overwrites the emitter with
        /// each cue's source before applying it, and callers move the listener through Listener.
        /// </summary>
        private static AudioListener listener = new AudioListener();
        private static AudioEmitter emitter = new AudioEmitter();

        /// <summary>
        /// Cues still playing in 3D. Update removes each one when it stops, and Play3DCue adds new
        /// ones.
        /// </summary>
        private static List<Cue3D> activeCues = new List<Cue3D>();
        /// <summary>
        /// Wrappers of finished cues waiting to be reused, so repeated 3D sounds do not allocate a
        /// new Cue3D each time.
        /// </summary>
        private static Stack<Cue3D> cuePool = new Stack<Cue3D>();

        private static AudioCategory defaultCategory;
        private static AudioCategory musicCategory;

        /// <summary>
        /// The last cue played under each name, so StopMusic and StopSound can stop it by name.
        /// </summary>
        private static Dictionary<string, Cue> playingCues = new Dictionary<string, Cue>();

        #region Private Music Play Variables
        private static Song gameMusic;
        #endregion Private Music Play Variables

        public static AudioListener Listener { get { return Sound.listener; } }

        class Cue3D
        {
            public Cue Cue;
            public IAudioEmitter Emitter;
        }
        #endregion Static Fields

        /// <summary>
        /// Don't allow the creation of non-static Sound class
        /// </summary>
        private Sound(){}

        #region Initialize
        /// <summary>
        /// Paths are relative to the game's folder. Only NoAudioHardwareException is caught. If
        /// it is thrown after the engine was created, audioEngine stays set while soundBank stays
        /// null, so the category methods still run but Play returns early.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                audioEngine = new AudioEngine("Content/Audio/Seltano.xgs");
                waveBank = new WaveBank(audioEngine, "Content/Audio/Wave Bank.xwb");
                soundBank = new SoundBank(audioEngine, "Content/Audio/Sound Bank.xsb");
                defaultCategory = audioEngine.GetCategory("Default");
                musicCategory = audioEngine.GetCategory("Music");

            }
            catch (NoAudioHardwareException exc)
            {
                Log.Write("Failed to create sound class: " + exc.ToString());
                return;
            }
        }
        #endregion Initialize

        #region Methods For Playing Sounds
        /// <summary>
        /// Play sound to string Name of the sound
        /// </summary>
        /// <param name="soundName">a string name for the input source </param>
        public static void Play(string soundName)
        {
            // Lets calls go through silently when no sound bank was loaded.
            if (soundBank == null) return;
            Cue cue = soundBank.GetCue(soundName);
            cue.Play();
            playingCues[soundName] = cue;
        }

        public static void Play(Sounds sound)
        {
            // Plays the cue whose name equals the enum member's name, so Sounds.ButtonClick plays
            // the cue "ButtonClick". Each enum name must match a cue in the sound bank.
            Sound.Play(sound.ToString());
        }

        /// <summary>
        /// Stop fireing sound on rapid fire
        /// Call this when STOP firing rifle
        /// </summary>
        public static void StopFiringSound()
        {
            if (audioEngine == null) return;
            // "MachineGun" must be a category defined in the loaded engine settings.
            audioEngine.GetCategory("MachineGun").Stop(AudioStopOptions.Immediate);
        }

        /// <summary>
        /// Stop music from being played
        /// </summary>
        public static void StopMusic()
        {
            if (audioEngine == null) return;
            audioEngine.GetCategory("Music").Stop(AudioStopOptions.Immediate);
        }

        public static void StopCategory(string category)
        {
            if (audioEngine == null) return;
            // Stops every cue in the named category at once, with no fade-out; ResumeCategory can
            // restart them.
            audioEngine.GetCategory(category).Stop(AudioStopOptions.Immediate);
        }

        public static void ResumeCategory(string category)
        {
            if (audioEngine == null) return;
            audioEngine.GetCategory(category).Resume();
        }

        public static void StopMusic(string music)
        {
            if (soundBank == null) return;
            Cue cue;
            if (playingCues.TryGetValue(music, out cue))
                cue.Stop(AudioStopOptions.Immediate);
        }
        public static void StopSound(string sound)
        {
            if (soundBank == null) return;
            Cue cue;
            if (playingCues.TryGetValue(sound, out cue))
                cue.Stop(AudioStopOptions.Immediate);
        }
        /// <summary>
        /// Starts a new instance of the cue, blocks the calling thread for 10 ms, then stops that
        /// instance at once.
        /// </summary>
        public static void StopSound2(string sound)
        {
            if (soundBank == null) return;
            Cue cue = soundBank.GetCue(sound);
            cue.Play();
            System.Threading.Thread.Sleep(10);
            cue.Stop(AudioStopOptions.Immediate);
            cue.Dispose();
        }
        #endregion Methods For Playing Sounds

        public static void LoadGameMusic()
        {
        }

        #region Update
        public static void Update()
        {
            // The index moves forward only when a cue is kept, because RemoveAt shifts later
            // entries down. With [A stopped, B playing], A is removed and i stays 0; B, now at
            // index 0, is updated and i becomes 1.
            int i = 0;
            while (i < activeCues.Count)
            {
                Cue3D cue3D = activeCues[i];

                if (cue3D.Cue.IsStopped)
                {
                    // The cue is disposed here, so callers must not use the Cue returned by
                    // Play3DCue once it has stopped and Update has run. The wrapper still holds
                    // its old emitter until Play3DCue reuses it.
                    cue3D.Cue.Dispose();
                    cuePool.Push(cue3D);
                    activeCues.RemoveAt(i);
                }
                else
                {
                    Apply3D(cue3D);
                    ++i;
                }
            }

            // Runs after the 3D positions are refreshed, so the engine update uses this frame's
            // values.
            if (audioEngine != null)
                audioEngine.Update();
        }
        #endregion Update

        /// <summary>
        /// Returns null, like Play returns silently, when no sound bank was loaded.
        /// The cue gets its 3D settings before Play so it starts at the emitter's place, then joins
        /// activeCues so Update keeps it moving.
        /// </summary>
        public static Cue Play3DCue(string cueName, IAudioEmitter emitter)
        {
            if (soundBank == null) return null;
            Cue3D cue3D;

            if (cuePool.Count > 0)
            {
                cue3D = cuePool.Pop();
            }
            else
            {
                cue3D = new Cue3D();
            }

            cue3D.Cue = soundBank.GetCue(cueName);
            cue3D.Emitter = emitter;

            Apply3D(cue3D);
            cue3D.Cue.Play();
            activeCues.Add(cue3D); 
            playingCues[cueName] = cue3D.Cue;

            return cue3D.Cue;
        }

        private static void Apply3D(Cue3D cue3D)
        {
            // Copies the emitter's current state into the shared AudioEmitter, then applies that
            // together with the shared listener to the cue.
            emitter.Position = cue3D.Emitter.Position;
            emitter.Forward = cue3D.Emitter.Forward;
            emitter.Up = cue3D.Emitter.Up;
            emitter.Velocity = cue3D.Emitter.Velocity;
            cue3D.Cue.Apply3D(listener, emitter);
        }

        /// <summary>
        /// Plays a 3D cue; the last parameter is not used
        /// </summary>
        /// <param name="cueName"></param>
        /// <param name="emitter"></param>
        /// <param name="nothing"></param>
        /// <returns></returns>
        public static Cue Play3DCue(string cueName, IAudioEmitter emitter, object nothing)
        {
            if (soundBank == null) return null;
            Cue3D cue3D;

            if (cuePool.Count > 0)
            {
                cue3D = cuePool.Pop();
            }
            else
            {
                cue3D = new Cue3D();
            }

            cue3D.Cue = soundBank.GetCue(cueName);
            cue3D.Emitter = emitter;

            Apply3D(cue3D);
            cue3D.Cue.Play();

            activeCues.Add(cue3D);
            playingCues[cueName] = cue3D.Cue;

            return cue3D.Cue;
        }

        public static void SetVolumes(float soundVolume, float musicVolume)
        {
            if (audioEngine != null)
            {
                defaultCategory.SetVolume(soundVolume);
                musicCategory.SetVolume(musicVolume);
            }
        }
        /// <summary>
        /// This is used in the options menu, to change the volume of music
        /// </summary>
        /// <param name="musicVolume"></param>
        public static void SetMusicVolume(float musicVolume)
        {
            if (audioEngine != null)
            {
                // "Music" is also the category StopMusic stops, so volume and stop act on the same
                // set of cues.
                audioEngine.GetCategory("Music").SetVolume(musicVolume);
            }
        }
        public static void SetCategoryVolume(string Category, float volume)
        {
            if (audioEngine != null)
            {
                audioEngine.GetCategory(Category).SetVolume(volume);
            }
        }

        #region Clean Up

        /// <summary>
        /// Destructor
        /// </summary>
        ~Sound()
        {
            MediaPlayer.Stop();
            gameMusic.Dispose();
        }
        #endregion Clean Up
    }
}
