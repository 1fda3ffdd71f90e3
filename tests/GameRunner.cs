// Runs the real SeltanoGame in its own window (under Xvfb in CI) and drives it frame by frame:
// each step is called once a frame until it says it is done, keys reach the game as SDL key
// events, the same path a keyboard takes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Seltano;
using Xunit;

namespace Seltano.Tests
{
    public delegate bool Step(ScreenManager screens);

    public class GameRunner : GameComponent
    {
        const int StepTimeoutFrames = 60 * 40;
        readonly Queue<Step> steps;
        int frames;
        public Exception Failure;

        /// <summary>The tests' storage device is a fresh temporary folder.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void UseTemporaryStorage() =>
            Environment.SetEnvironmentVariable("SELTANO_STORAGE", Path.Combine(Path.GetTempPath(), "seltano-tests-" + Guid.NewGuid()));

        GameRunner(Game game, IEnumerable<Step> steps) : base(game) { this.steps = new Queue<Step>(steps); }

        /// <summary>
        /// Runs a new game through the steps; the game exits after the last one. It is not
        /// disposed: MonoGame cannot start another game in the same process after a dispose.
        /// </summary>
        public static SeltanoGame Run(params Step[] steps)
        {
            var game = new SeltanoGame();
            var runner = new GameRunner(game, steps);
            game.Components.Add(runner);
            game.Run();
            if (runner.Failure != null) throw runner.Failure;
            Assert.Empty(runner.steps);
            return game;
        }

        public override void Update(GameTime gameTime)
        {
            if (Failure != null || steps.Count == 0) { Game.Exit(); return; }
            var screens = Game.Components.OfType<ScreenManager>().First();
            try
            {
                if (steps.Peek()(screens)) { steps.Dequeue(); frames = 0; }
                else if (++frames > StepTimeoutFrames)
                    throw new TimeoutException("step " + steps.Peek().Method.Name + " never done; screens: " + Names(screens));
            }
            catch (Exception e) { Failure = e; }
        }

        public static string Names(ScreenManager screens) =>
            string.Join(", ", screens.GetScreens().Select(s => s.GetType().Name + (s.IsExiting ? "(exiting)" : "")));

        /// <summary>Done once a screen of type T is there and not leaving.</summary>
        public static Step Until<T>() => s => s.GetScreens().Any(x => x is T && !x.IsExiting);

        public static Step Until(Func<ScreenManager, bool> condition) => s => condition(s);

        public static Step Wait(int frameCount) { int n = 0; return s => ++n >= frameCount; }

        /// <summary>Presses the key for a few frames, then lets it go.</summary>
        public static Step Key(Keys key)
        {
            int n = 0;
            return s =>
            {
                if (n == 0) Sdl.Key(key, true);
                if (++n == 3) Sdl.Key(key, false);
                return n >= 5;
            };
        }

        /// <summary>Keys pressed one after another.</summary>
        public static IEnumerable<Step> Presses(params Keys[] keys) => keys.Select(Key);

        public static Step Do(Action<ScreenManager> action) => s => { action(s); return true; };
    }

    /// <summary>The SDL library MonoGame ships, loaded by the same file MonoGame loads.</summary>
    static class Sdl
    {
        delegate int PushEventFn(byte[] ev);
        static readonly PushEventFn pushEvent = Marshal.GetDelegateForFunctionPointer<PushEventFn>(
            NativeLibrary.GetExport(Library, "SDL_PushEvent"));

        public static IntPtr Library
        {
            get
            {
                string file = Directory.GetFiles(AppContext.BaseDirectory, "libSDL2-2.0.so.0", SearchOption.AllDirectories)
                    .OrderBy(f => f.Contains(RuntimeInformation.RuntimeIdentifier) ? 0 : 1).First();
                return NativeLibrary.Load(file);
            }
        }

        static readonly Dictionary<Keys, int> symbols = new Dictionary<Keys, int>
        {
            { Microsoft.Xna.Framework.Input.Keys.Enter, 13 }, { Microsoft.Xna.Framework.Input.Keys.Escape, 27 },
            { Microsoft.Xna.Framework.Input.Keys.Back, 8 }, { Microsoft.Xna.Framework.Input.Keys.Tab, 9 },
            { Microsoft.Xna.Framework.Input.Keys.Space, 32 }, { Microsoft.Xna.Framework.Input.Keys.End, 0x4000004D },
            { Microsoft.Xna.Framework.Input.Keys.Right, 0x4000004F }, { Microsoft.Xna.Framework.Input.Keys.Left, 0x40000050 },
            { Microsoft.Xna.Framework.Input.Keys.Down, 0x40000051 }, { Microsoft.Xna.Framework.Input.Keys.Up, 0x40000052 },
        };

        /// <summary>Queues an SDL_KEYDOWN or SDL_KEYUP event; letters are their lower-case codes.</summary>
        public static void Key(Keys key, bool down)
        {
            int sym = symbols.TryGetValue(key, out int s) ? s : char.ToLowerInvariant((char)key);
            var ev = new byte[56];
            BitConverter.GetBytes(down ? 0x300 : 0x301).CopyTo(ev, 0);
            ev[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(sym).CopyTo(ev, 20);
            Assert.Equal(1, pushEvent(ev));
        }
    }
}
