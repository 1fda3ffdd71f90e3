/*
 * Initializes the sound module, then plays every cue the game names. It starts two 3D cues through
 * a stub emitter and stops each one by name, runs each category through volume, stop and resume,
 * and finally checks that an unknown cue name throws ArgumentException.
 */
using Seltano.Sounds;
using Xunit;

namespace Seltano.Tests
{
    public class SoundTests
    {
        static readonly string[] Cues =
        {
            "ButtonClick1", "InvalidSelect", "MenuShift", "ride-all-day", "diving-turtle", "applause-1",
            "applause-2", "applause-4", "Solution", "laugh_2", "Wipped", "Disappointed", "ahh",
            "VelsalioClip", "Quotation", "PoolSelect", "ChoirHit"
        };

        /// <summary>
        /// A fixed listener pose: it faces forward with up as up and no velocity, and only its
        /// position can be set.
        /// </summary>
        class Emitter : IAudioEmitter
        {
            public Microsoft.Xna.Framework.Vector3 Position { get; set; }
            public Microsoft.Xna.Framework.Vector3 Forward => Microsoft.Xna.Framework.Vector3.Forward;
            public Microsoft.Xna.Framework.Vector3 Up => Microsoft.Xna.Framework.Vector3.Up;
            public Microsoft.Xna.Framework.Vector3 Velocity => Microsoft.Xna.Framework.Vector3.Zero;
        }

        [Fact]
        public void EveryCueAndCategoryTheCodeNamesPlays()
        {
            // This must come before any Play call, since the cues below are played through this
            // engine.
            Sound.Initialize();
            Assert.NotNull(Sound.audioEngine);
            foreach (string cue in Cues)
                Sound.Play(cue);
            foreach (string cue in new[] { "background001", "water-stream-1" })
            {
                var playing = Sound.Play3DCue(cue, new Emitter());
                Assert.True(playing.IsPlaying);
                Sound.StopSound(cue); // the cue that plays, not a new one
                Assert.True(playing.IsStopped);
            }
            foreach (string category in new[] { "Music", "Default", "Interface", "MachineGun" })
            {
                Sound.SetCategoryVolume(category, 0.5f);
                Sound.StopCategory(category);
                Sound.ResumeCategory(category);
            }
            Sound.SetVolumes(0.5f, 1f);
            Sound.StopFiringSound();
            Sound.Update();
            // A cue name that does not exist throws rather than being silently ignored.
            Assert.Throws<System.ArgumentException>(() => Sound.Play("no such cue"));
        }
    }
}
