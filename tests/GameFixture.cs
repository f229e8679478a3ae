using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using WindowsGame1.Menus;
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

        internal MenuSystem Menus
        {
            get { return Get<MenuSystem>("menuSystem"); }
        }

        internal Player Player
        {
            get { return Get<Player>("player1"); }
        }

        internal WorldMap Map
        {
            get { return Get<WorldMap>("worldMap"); }
        }

        internal IEnumerable<Menu> AllMenus()
        {
            Stack<Menu> open = new Stack<Menu>(Menus.Menus.Values);
            while (open.Count > 0)
            {
                Menu menu = open.Pop();
                yield return menu;
                foreach (Menu sub in menu.SubMenus.Values) open.Push(sub);
            }
        }

        /// <summary>
        /// The texts of every dialog window that is open.
        /// </summary>
        public List<string> Texts()
        {
            return AllMenus().Where(m => !(m is CombatMenu)).SelectMany(m => m.Windows).OfType<DialogWindow>().Select(w => w.Dialog.Text).ToList();
        }

        /// <summary>
        /// The menu that takes the input: focused, with no focused menu below it.
        /// </summary>
        internal Menu Focused()
        {
            return AllMenus().LastOrDefault(m => m.Focus && !m.SubMenus.Values.Any(s => s.Focus));
        }

        /// <summary>
        /// Moves the focused option window's cursor to the named option and confirms it.
        /// </summary>
        public void Choose(string option)
        {
            OptionWindow window = Focused().Windows.OfType<OptionWindow>().Last();
            int target = window.MenuOptions.FindIndex(o => o.Name == option);
            Assert.True(target >= 0, option + " is not offered");
            FieldInfo selection = typeof(OptionWindow).GetField("selection", BindingFlags.Instance | BindingFlags.NonPublic);
            while ((int)selection.GetValue(window) != target)
                Press((int)selection.GetValue(window) < target ? Keys.Down : Keys.Up);
            Press(Keys.Enter);
        }

        /// <summary>
        /// Presses Enter until the dialog with this text has been read to its end and closed.
        /// </summary>
        public void Read(string text)
        {
            for (int i = 0; i < 60 && Texts().Any(t => t.Contains(text)); i++) Press(Keys.Enter);
            Assert.DoesNotContain(Texts(), t => t.Contains(text));
        }

        public void Until(Func<bool> condition, int frames = 600)
        {
            for (int i = 0; i < frames && !condition(); i++) Frames(1);
            Assert.True(condition(), "not reached in " + frames + " frames");
        }

        /// <summary>
        /// Back to the title screen with nothing open, as at a fresh start.
        /// </summary>
        public void ToTitle()
        {
            Run(() =>
            {
                Set("OnMain", true);
                Menus.Clear();
                Game1.CombatMonster = null;
                Game1.CombatStatus = Game1.CombatMode.None;
                Game1.CombatAnimation = 0;
                Game1.PetMonster = null;
                Game1.Final = 0;
                Game1.Fade.In(1);
                Game1.CombatFade.In(1);
                Set("sleep", false);
                Set("ZoomAnimation", 0);
                Set("Rand", new Random());
            });
        }

        /// <summary>
        /// Starts a new game from the title screen and reads the intro, as a player would.
        /// </summary>
        public void NewGame()
        {
            ToTitle();
            Press(Keys.F1);
            Choose("New Game");
            Read("The world is overrun");
            Until(() => Game1.Fade.Complete());
        }

        /// <summary>
        /// Puts the player on a map at a position, the way a loaded save does, with no encounter
        /// coming.
        /// </summary>
        public void Place(string level, float x, float y)
        {
            Run(() =>
            {
                Set("worldMap", new WorldMap(Game.Content, Get<GraphicsDeviceManager>("graphics"), level, 5));
                Player.drawPosition = Player.previousPosition = Player.lastFightPosition = new Vector2(x, y);
                Player.nextFightDistance = float.MaxValue;
                Player.isWarping = false;
            });
            Frames(1);
        }

        /// <summary>
        /// Walks a step towards the thing on that side, then presses Space at it.
        /// </summary>
        public void Investigate(Keys towards)
        {
            Press(towards, 4);
            Press(Keys.Space);
        }

        /// <summary>
        /// Stands next to a named thing on a map (below it, or on the side the given direction
        /// leads from) and investigates it.
        /// </summary>
        public void Visit(string level, string thing, Keys towards = Keys.Up)
        {
            Place(level, 0, 0);
            InteractiveObject target = Map.currentGridMap().interactiveList[thing];
            Vector2 from = towards == Keys.Up ? new Vector2(0, target.anim.FrameHeight) : new Vector2(-30, 0);
            Run(() => Player.drawPosition = Player.previousPosition = Player.lastFightPosition = target.drawPosition + from);
            Investigate(towards);
        }

        /// <summary>
        /// Starts a fight the way an encounter does and reads the opening line.
        /// </summary>
        public void Fight(string monster)
        {
            Run(() =>
            {
                Game1.CombatMonster = new Monster(Game1.Monsters[monster]);
                Game1.CombatStatus = Game1.CombatMode.Transition;
                Game1.CombatAnimation = 30;
            });
            Until(() => Texts().Any(t => t.StartsWith("You encounter")));
            Read("You encounter");
        }

        /// <summary>
        /// Reads every dialog of the fight until it waits for the next command or has ended, or
        /// until a dialog that the condition looks for is shown.
        /// </summary>
        public void Settle(Func<List<string>, bool> until = null)
        {
            for (int i = 0; i < 2000; i++)
            {
                Menu combat;
                if (until != null && until(Texts()))
                    return;
                if (Game1.CombatMonster == null || !Menus.Menus.TryGetValue("CombatMenu", out combat))
                    return;
                if (combat.SubMenus.Values.Any(m => m is DialogMenu)) Press(Keys.Enter);
                else if (Game1.CombatStatus == Game1.CombatMode.Input && Game1.CombatAnimation == 0 && !combat.SubMenus.Any()) return;
                else Frames(1);
            }
            Assert.Fail("the fight did not settle");
        }

        /// <summary>
        /// Draws with the given action (the game's own Draw when none is given) and reads back what
        /// the screen shows.
        /// </summary>
        public Color[] Screen(Action<Microsoft.Xna.Framework.Graphics.SpriteBatch> draw = null)
        {
            Color[] pixels = new Color[Game1.ResolutionWidth * Game1.ResolutionHeight];
            Run(() =>
            {
                if (draw == null)
                {
                    typeof(Game1).GetMethod("Draw", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Game, new object[] { new GameTime() });
                }
                else
                {
                    Game.GraphicsDevice.Clear(Color.Black);
                    Microsoft.Xna.Framework.Graphics.SpriteBatch batch = new Microsoft.Xna.Framework.Graphics.SpriteBatch(Game.GraphicsDevice);
                    batch.Begin();
                    draw(batch);
                    batch.End();
                }
                Game.GraphicsDevice.GetBackBufferData(pixels);
            });
            return pixels;
        }

        /// <summary>
        /// True once the game has asked to end; the request is then cleared.
        /// </summary>
        public bool ExitRequested()
        {
            FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo isExiting = platform.GetType().GetField("_isExiting", BindingFlags.Instance | BindingFlags.NonPublic);
            bool requested = (bool)shouldExit.GetValue(Game) || (int)isExiting.GetValue(platform) > 0;
            shouldExit.SetValue(Game, false);
            isExiting.SetValue(platform, 0);
            return requested;
        }

        public void Dispose()
        {
            work.CompleteAdding();
            thread.Join();
            Directory.Delete(Home, true);
        }
    }

    /// <summary>
    /// A Random whose rolls the test sets.
    /// </summary>
    public class FixedRandom : Random
    {
        public int Roll;
        public double Fraction = 0.5;

        public override int Next(int maxValue)
        {
            return Math.Min(Roll, maxValue - 1);
        }

        public override int Next(int minValue, int maxValue)
        {
            return Math.Max(minValue, Math.Min(Roll, maxValue - 1));
        }

        public override double NextDouble()
        {
            return Fraction;
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
