// Runs the real SeltanoGame in its own window (under Xvfb in CI) and drives it frame by frame:
// each step is called once a frame until it says it is done, keys reach the game as SDL key
// events, the same path a keyboard takes. Each game runs in a process of its own (this test
// assembly started again with a scenario's name): MonoGame cannot run games one after another in
// one process reliably, and the game keeps its state in statics, as a fresh start would not.
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
        int frames, done;
        public Exception Failure;

        /// <summary>The tests' storage device is a fresh temporary folder, which the games started from them share.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void UseTemporaryStorage()
        {
            if (Environment.GetEnvironmentVariable("SELTANO_STORAGE") == null) NewStorage();
        }

        public static void NewStorage() =>
            Environment.SetEnvironmentVariable("SELTANO_STORAGE", Path.Combine(Path.GetTempPath(), "seltano-tests-" + Guid.NewGuid()));

        GameRunner(Game game, IEnumerable<Step> steps) : base(game) { this.steps = new Queue<Step>(steps); }

        /// <summary>Runs the scenario's game in a new process and fails with what it printed if the game failed.</summary>
        public static void Run(Func<Step[]> scenario)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (string arg in new[] { typeof(GameRunner).Assembly.Location, scenario.Method.DeclaringType.FullName, scenario.Method.Name })
                start.ArgumentList.Add(arg);
            using var process = Process.Start(start);
            var output = process.StandardError.ReadToEndAsync();
            string printed = process.StandardOutput.ReadToEnd() + output.Result;
            Assert.True(process.WaitForExit(600_000) && process.ExitCode == 0, printed);
        }

        /// <summary>The game process: runs the named scenario, so that its game exits after the last step.</summary>
        static int Main(string[] args)
        {
            var scenario = typeof(GameRunner).Assembly.GetType(args[0]).GetMethod(args[1],
                System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            var game = new SeltanoGame();
            var runner = new GameRunner(game, (Step[])scenario.Invoke(null, null));
            game.Components.Add(runner);
            game.Run();
            if (runner.Failure == null && (runner.steps.Count == 0 || exitExpected && runner.steps.Count == 1)) return 0;
            Console.Error.WriteLine(runner.Failure?.ToString() ?? "the game closed before the last step");
            return 1;
        }

        public override void Update(GameTime gameTime)
        {
            if (Failure != null || steps.Count == 0) { Game.Exit(); return; }
            var screens = Game.Components.OfType<ScreenManager>().First();
            try
            {
                if (steps.Peek()(screens)) { steps.Dequeue(); frames = 0; done++; }
                else if (++frames > StepTimeoutFrames)
                    throw new TimeoutException("step " + done + " never done; screens: " + Names(screens));
            }
            catch (Exception e) { Failure = e; }
        }

        public static string Names(ScreenManager screens) =>
            string.Join(", ", screens.GetScreens().Select(s => s.GetType().Name + (s.IsExiting ? "(exiting)" : "")));

        /// <summary>Done once a screen of type T is there and not leaving.</summary>
        public static Step Until<T>() => s => s.GetScreens().Any(x => x is T && !x.IsExiting);

        public static Step Until(Func<ScreenManager, bool> condition) => s => condition(s);

        public static Step Wait(int frameCount) { int n = 0; return s => ++n >= frameCount; }

        /// <summary>
        /// Holds an input down until the game has seen it, then lets it go until the game has seen
        /// that too: a slow frame can run several updates between two reads of the devices.
        /// </summary>
        static Step Hold(Action<bool> set, Func<bool> isDown)
        {
            int phase = 0;
            return s =>
            {
                if (phase == 0) { set(true); phase = 1; }
                else if (phase == 1 && isDown()) { set(false); phase = 2; }
                else if (phase == 2 && !isDown()) return true;
                return false;
            };
        }

        static bool AnyPad(Func<GamePadState, bool> test) =>
            Enumerable.Range(0, 4).Any(i => test(GamePad.GetState((PlayerIndex)i)));

        public static Step Key(Keys key) => Hold(down => Sdl.Key(key, down), () => Keyboard.GetState().IsKeyDown(key));

        public static Step Press(Buttons button) =>
            Hold(down => Sdl.Button(button, down), () => AnyPad(p => p.IsButtonDown(button)));

        /// <summary>Pushes the left stick one way (x, y in -1..1, up is negative y), then lets it go.</summary>
        public static Step Stick(int x, int y) =>
            Hold(down => { Sdl.Axis(0, (short)(down ? x * 32767 : 0)); Sdl.Axis(1, (short)(down ? y * 32767 : 0)); },
                 () => AnyPad(p => p.ThumbSticks.Left.Length() > 0.5f));

        public static Step AttachPad() => Do(s => Sdl.AttachPad());

        /// <summary>Keys pressed one after another.</summary>
        public static IEnumerable<Step> Presses(params Keys[] keys) => keys.Select(Key);

        /// <summary>Steps made when this step is reached, from what the game holds by then.</summary>
        public static Step Then(Func<ScreenManager, IEnumerable<Step>> make)
        {
            Queue<Step> inner = null;
            return s =>
            {
                inner ??= new Queue<Step>(make(s));
                while (inner.Count > 0 && inner.Peek()(s)) inner.Dequeue();
                return inner.Count == 0;
            };
        }

        public static Step Do(Action<ScreenManager> action) => s => { action(s); return true; };

        static bool exitExpected;

        /// <summary>
        /// The last step of a scenario whose game exits by itself: runs the given step (none for a
        /// game that leaves on its own timer) and is done only when the game closes.
        /// </summary>
        public static Step Exits(Step trigger = null) => s => { exitExpected = true; trigger?.Invoke(s); return false; };
    }

    /// <summary>The SDL library MonoGame ships, loaded by the same file MonoGame loads.</summary>
    static class Sdl
    {
        delegate int PushEventFn(byte[] ev);
        delegate int AttachVirtualFn(byte[] desc);
        delegate IntPtr OpenFn(int index);
        delegate int SetVirtualFn(IntPtr joystick, int index, short value);
        static readonly IntPtr library = NativeLibrary.Load(
            Directory.GetFiles(AppContext.BaseDirectory, "libSDL2-2.0.so.0", SearchOption.AllDirectories)
                .OrderBy(f => f.Contains(RuntimeInformation.RuntimeIdentifier) ? 0 : 1).First());
        static readonly PushEventFn pushEvent = Export<PushEventFn>("SDL_PushEvent");
        static readonly SetVirtualFn setButton = Export<SetVirtualFn>("SDL_JoystickSetVirtualButton");
        static readonly SetVirtualFn setAxis = Export<SetVirtualFn>("SDL_JoystickSetVirtualAxis");
        static IntPtr pad;

        static T Export<T>(string name) => Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(library, name));

        /// <summary>
        /// Attaches a virtual Xbox-style controller (SDL's virtual joystick, mapped as a game
        /// controller with buttons A, B, X, Y, Back, Guide, Start, the sticks, the shoulders and
        /// the D-pad in SDL's order), which MonoGame then reads as player one's GamePad.
        /// </summary>
        public static void AttachPad()
        {
            var desc = new byte[88];
            BitConverter.GetBytes((ushort)1).CopyTo(desc, 0);   // version
            BitConverter.GetBytes((ushort)1).CopyTo(desc, 2);   // SDL_JOYSTICK_TYPE_GAMECONTROLLER
            BitConverter.GetBytes((ushort)6).CopyTo(desc, 4);   // axes
            BitConverter.GetBytes((ushort)15).CopyTo(desc, 6);  // buttons
            BitConverter.GetBytes((long)Marshal.StringToHGlobalAnsi("Virtual Pad")).CopyTo(desc, 24);
            pad = Export<OpenFn>("SDL_JoystickOpen")(Export<AttachVirtualFn>("SDL_JoystickAttachVirtualEx")(desc));
            Assert.NotEqual(IntPtr.Zero, pad);
        }

        static readonly Buttons[] padButtons =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight
        };

        public static void Button(Buttons button, bool down) =>
            Assert.Equal(0, setButton(pad, Array.IndexOf(padButtons, button), (short)(down ? 1 : 0)));

        /// <summary>Axes: 0, 1 left stick X and Y (down is positive), 2, 3 the right stick, 4, 5 the triggers.</summary>
        public static void Axis(int axis, short value) =>
            Assert.Equal(0, setAxis(pad, axis, value));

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
