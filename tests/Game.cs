using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using SlotHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCaseOrderer("SlotTests.SessionOrder", "Tests")]

namespace SlotTests
{
    /// <summary>One player's session: FirstScene boots once, with its GameSparks data and
    /// PlayerPrefs in a temporary file, and the tests go through the scenes as the game does.</summary>
    [CollectionDefinition("Session")]
    public class Session : ICollectionFixture<SessionEnd> { }

    /// <summary>After the last test: no script may have thrown since the last check.</summary>
    public sealed class SessionEnd : IDisposable
    {
        public void Dispose() { Game.NoScriptErrors(); }
    }

    public static class Game
    {
        private static bool booted;

        public static string RepoRoot
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "Game.csproj"))) dir = dir.Parent;
                return dir.FullName;
            }
        }

        public static void Boot()
        {
            if (booted) return;
            booted = true;
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "slot-tests-" + Guid.NewGuid() + ".txt");
            GameSparks.Core.GS.DataFile = Path.Combine(RepoRoot, "stubs", "GameSparks", "Settings.json");
            UnityEngine.Random.InitState(int.Parse(Environment.GetEnvironmentVariable("SLOT_TEST_SEED") ?? "7"));
            Host.Start();
            Host.Wait(4);
        }

        public static void Wait(float seconds) { Host.Wait(seconds); }

        public static void Press(string objectName, string method, string argument = null)
        {
            string result = Host.Press(objectName, method, argument);
            Assert.StartsWith("pressed", result);
        }

        public static T Find<T>(string name) where T : Component
        {
            GameObject go = GameObject.Find(name);
            Assert.True(go != null, "no active object " + name);
            return go.GetComponent<T>();
        }

        public static string Text(string name) { return Find<Text>(name).text; }

        /// <summary>Fails on any exception a script threw since the last check.</summary>
        public static void NoScriptErrors()
        {
            string errors = string.Join("\n", Player.Errors);
            Player.Errors.Clear();
            Assert.True(errors.Length == 0, errors);
        }

        public static void Lobby()
        {
            Boot();
            NoScriptErrors();
            if (Player.ActiveScene == "LobbyScene") return;
            Press("Panel", "LobbyButtonPressed");
            Wait(2);
            Assert.Equal("LobbyScene", Player.ActiveScene);
        }

        public static void SlotScene()
        {
            Boot();
            NoScriptErrors();
            if (Player.ActiveScene == "SlotGameScene") return;
            Lobby();
            Press("Menu", "RunSlotButtonPressed");
            Wait(2);
            Assert.Equal("SlotGameScene", Player.ActiveScene);
        }

        public static CreditsControllerScript Wallet { get { return Find<CreditsControllerScript>("CreditsController"); } }

        public static SlotControllerScript SlotController { get { return Find<SlotControllerScript>("SlotController"); } }

        public static Slot Machine { get { return Find<Slot>("Slot"); } }

        /// <summary>Starts a spin and, while the reels turn, sets each visible cell to the named
        /// symbol (rows top to bottom, "*" leaves a cell) with the game's own ReplaceThisSymbol.</summary>
        public static void SpinWith(params string[] rows)
        {
            Press("Panel", "ButtonSpinPressed");
            Arrange(rows);
        }

        public static void Arrange(params string[] rows)
        {
            Slot slot = Machine;
            for (int row = 0; row < rows.Length; row++)
            {
                string[] cells = rows[row].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                for (int reel = 0; reel < cells.Length; reel++)
                {
                    if (cells[reel] == "*") continue;
                    int index = Array.IndexOf(Scenes.SymbolNames, cells[reel]);
                    SlotSymbolExt main = slot.symbolPrefabs[index].GetComponent<SlotSymbolExt>();
                    slot.reels[reel].symbols[slot.reelIndent + row].GetComponent<SlotSymbolExt>().ReplaceThisSymbol(main, index, true, false, false);
                }
            }
        }

        /// <summary>Waits until the slot is idle: reels landed, cascades and turn end over (a
        /// booster's recomputation at the turn end can cascade after the panel went idle).</summary>
        public static void WaitIdle(float limit = 60)
        {
            PanelControllerScript panel = Find<PanelControllerScript>("Panel");
            for (float t = 0; t < limit; t += 0.25f)
            {
                Wait(0.25f);
                if (panel.CurrentSlotMode == SlotControllerScript.EnumSlotMode.Idle && Machine.state == SlotState.ready) return;
            }
            throw new XunitException("slot never went idle");
        }

        public static FreeGameControllerScript FreeGames { get { return Find<FreeGameControllerExtScript>("FreeGameController"); } }

        /// <summary>The slot scene, idle, out of any free games that random scatters started.</summary>
        public static void Settle()
        {
            SlotScene();
            WaitIdle();
            if (!FreeGames.IsRunningFreeGames && Find<Animator>("FreeGamePanel").LastState == "ShowStartGame") Wait(4.5f);
            EndFreeGames();
        }

        /// <summary>Plays the last free game (again, if scatters gave more).</summary>
        public static void EndFreeGames()
        {
            for (int i = 0; i < 10 && FreeGames.IsRunningFreeGames; i++)
            {
                FreeGames.AddToCountFreeGame(1 - FreeGames.CountFreeGame);
                Press("Panel", "ButtonSpinPressed");
                WaitIdle();
                if (!FreeGames.IsRunningFreeGames && Find<Animator>("FreeGamePanel").LastState == "ShowStartGame") Wait(4.5f);
            }
            Assert.False(FreeGames.IsRunningFreeGames);
        }

        /// <summary>Spins with the arranged grid (see SpinWith) until idle; the grid at each
        /// computation of wins, the landing's first.</summary>
        public static List<string[]> GridsOfSpin(params string[] rows)
        {
            List<string[]> grids = new List<string[]>();
            Action<int, int> done = (total, count) => grids.Add(Grid());
            Slot.OnSpinDone += done;
            SpinWith(rows);
            WaitIdle();
            Slot.OnSpinDone -= done;
            return grids;
        }

        /// <summary>What the game writes to the log while the action runs.</summary>
        public static string Logged(Action action)
        {
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        public static string[] Grid()
        {
            Slot slot = Machine;
            List<string> rows = new List<string>();
            for (int row = slot.reelIndent; row < slot.reelHeight - slot.reelIndent; row++)
            {
                rows.Add(string.Join(" ", slot.reels.Select(r => Scenes.SymbolNames[r.symbols[row].GetComponent<SlotSymbol>().symbolIndex])));
            }
            return rows.ToArray();
        }

        /// <summary>Runs the start command as a separate program with these settings.</summary>
        public static string RunHost(string input, string prefsFile, string gameSparksData)
        {
            string hostDll = Path.Combine(AppContext.BaseDirectory, "Host.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + hostDll + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.Environment["PLAYERPREFS_FILE"] = prefsFile;
            info.Environment["GAMESPARKS_DATA"] = gameSparksData;
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(input);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }

    /// <summary>All tests are one session, one after another; within a class, by name.</summary>
    public class SessionOrder : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.TestClass.Class.Name, StringComparer.Ordinal)
                .ThenBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }
}
