using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsGame1.Tests
{
    /// <summary>
    /// The one Game1 of the test process. It lives on a thread of its own (its GL context belongs
    /// to that thread); key presses go in as SDL key events, which MonoGame's platform turns into
    /// the keyboard state that Game1.Update reads.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public Game1 Game;
        public string Home = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        readonly Thread thread;
        object platform;
        MethodInfo pumpEvents;
        IntPtr pushEvent;

        public GameFixture()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
            thread.Start();
            Run(() =>
            {
                Game = new Game1();
                Game.IsFixedTimeStep = false;
                platform = typeof(Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game);
                pumpEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.Instance | BindingFlags.NonPublic);
                Type sdl = typeof(Game).Assembly.GetTypes().First(t => t.Name == "Sdl");
                IntPtr library = (IntPtr)sdl.GetField("NativeLibrary").GetValue(null);
                pushEvent = NativeLibrary.GetExport(library, "SDL_PushEvent");
                Game.RunOneFrame();
            });
        }

        public void Run(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                throw new Exception("On the game thread: " + error.Message, error);
        }

        public void Frames(int count)
        {
            Run(() => { for (int i = 0; i < count; i++) Game.RunOneFrame(); });
        }

        static int KeyCode(Keys key)
        {
            switch (key)
            {
                case Keys.Back: return 8;
                case Keys.Enter: return 13;
                case Keys.Escape: return 27;
                case Keys.Space: return 32;
                case Keys.Delete: return 127;
                case Keys.F1: return 0x4000003A;
                case Keys.Right: return 0x4000004F;
                case Keys.Left: return 0x40000050;
                case Keys.Down: return 0x40000051;
                case Keys.Up: return 0x40000052;
                case Keys.PageUp: return 0x4000004B;
                case Keys.PageDown: return 0x4000004E;
                case Keys.NumPad0: return 0x40000062;
                case Keys.LeftControl: return 0x400000E0;
            }
            throw new ArgumentException("no SDL key code for " + key);
        }

        unsafe void Send(Keys key, bool down)
        {
            byte* ev = stackalloc byte[56];
            new Span<byte>(ev, 56).Clear();
            *(uint*)ev = down ? 0x300u : 0x301u;
            *(int*)(ev + 20) = KeyCode(key);
            ((delegate* unmanaged[Cdecl]<byte*, int>)pushEvent)(ev);
            pumpEvents.Invoke(platform, null);
        }

        /// <summary>
        /// Holds the key down for the given number of frames, then lets it go for one frame.
        /// </summary>
        public void Press(Keys key, int frames = 1)
        {
            Run(() =>
            {
                Send(key, true);
                for (int i = 0; i < frames; i++) Game.RunOneFrame();
                Send(key, false);
                Game.RunOneFrame();
            });
        }

        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys) Press(key);
        }

        static FieldInfo Field(string name)
        {
            return typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        }

        public T Get<T>(string name)
        {
            return (T)Field(name).GetValue(Game);
        }

        public void Set(string name, object value)
        {
            Field(name).SetValue(Game, value);
        }

        public void Dispose()
        {
            work.CompleteAdding();
            thread.Join();
            Directory.Delete(Home, true);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
