/*
 * Runs the launcher's Main inside the test process. A Windows Forms timer, ticking inside Main's
 * message loop, calls the given steps one at a time on the UI thread. Each step may wait for a
 * LauncherForm to show, change its controls and click its buttons. When Main returns, the tests
 * check the popups PopupAnswerer saw, what the game wrote through the wrapped ComSpec, and the
 * saved data files. Steps share state only through captured locals such as the form found in an
 * earlier step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SteamLauncher;
using Xunit;
using static SteamLauncher.LauncherCommonType.BaseControl;

namespace SteamLauncher.Tests
{
    /// <summary>
    /// MainProgram.Main run in this process, with the window used by a driver on the UI thread: the
    /// jobs "play", "exit without playing" and "cloud watcher and reboot".
    /// </summary>
    public class MainProgramTests : LauncherTestBase
    {
        // Main を動かし、順に手順を実行する (手順は終わったら true)
        private static void RunMain(params Func<bool>[] steps)
        {
            // busy stops a Tick from running a step while another is still inside it, for example
            // while a Click pumps messages for a dialog.
            int step = 0;
            bool busy = false;
            Stopwatch watch = Stopwatch.StartNew();
            Timer driver = new Timer();
            driver.Interval = 100;
            driver.Tick += (sender, e) =>
            {
                if (busy) { return; }
                busy = true;
                // A step that returns false is retried on the next tick 100 ms later, so a step
                // can wait for a form to appear.
                if (step < steps.Length && steps[step]()) { step++; }
                // After 60 s every LauncherForm is force-closed so Main returns. The step-count
                // assertion then fails instead of the test hanging.
                if (watch.ElapsedMilliseconds > 60000)
                {
                    // 止まってしまったら閉じる
                    foreach (LauncherForm form in Application.OpenForms.OfType<LauncherForm>().ToList()) { form.ForcedClose(); }
                }
                busy = false;
            };
            driver.Start();
            // This call blocks until Main's message loop ends, and the timer ticks only inside it.
            CallMain("Main", new object[] { new string[0] });
            driver.Stop();
            driver.Dispose();
            // Every step must have returned true before Main ended.
            Assert.Equal(steps.Length, step);
        }

        private static LauncherForm ShownForm()
        {
            // Both checks are required, so a form that is created but not yet shown, or is hidden,
            // is skipped.
            return Application.OpenForms.OfType<LauncherForm>().FirstOrDefault(form => form.IsFormShown() && form.Visible);
        }

        private static LauncherConfig ConfigOf(LauncherForm form)
        {
            return Private<LauncherConfig>(form, "m_LauncherConfig");
        }

        private static Dictionary<string, string> SavedItems(string path)
        {
            // Skips the header, time and sum lines. Each remaining line is split at its first '=',
            // so a name or value holding '=' would be cut short.
            return File.ReadAllLines(path).Skip(3).ToDictionary(line => line.Split('=')[0], line => line.Split('=')[1]);
        }

        // cmd.exe の出力 (ゲームの出力) をファイルに受ける
        private string RecordGameOutput()
        {
            string output = Path.Combine(m_root, "game-output.txt");
            string wrapper = Path.Combine(m_root, "cmd.exe");
            // The shell script runs the previous ComSpec with all its arguments and sends its
            // standard output into game-output.txt, replacing that file each run.
            File.WriteAllText(wrapper, "#!/bin/sh\n\"" + Environment.GetEnvironmentVariable("ComSpec") + "\" \"$@\" > \"" + output + "\"\n");
            // The script must be executable before ComSpec can point at it.
            Process.Start("chmod", "+x " + wrapper).WaitForExit();
            Environment.SetEnvironmentVariable("ComSpec", wrapper);
            return output;
        }

        [Fact]
        public void PlaySavesShowsTheEndWarningsAndStartsTheGame()
        {
            SetCloud(true);
            string game_output = RecordGameOutput();
            LauncherForm form = null;
            using (PopupAnswerer answerer = new PopupAnswerer())
            {
                RunMain(
                    () =>
                    {
                        form = ShownForm();
                        if (form == null) { return false; }
                        LauncherConfig config = ConfigOf(form);
                        Select(config, "resolution", 2);     // この画面にない解像度
                        Select(config, "graphics_quality", 0);
                        GetControl<CheckBox>(config, "vsync", EnControlID.CheckBox).Checked = false;
                        Click(GetControl<Control>(config, "play", EnControlID.Button));
                        return true;
                    },
                    () =>
                    {
                        // ReStarted: ランチャーは開いたまま
                        if (!form.Visible) { return false; }
                        Select(ConfigOf(form), "resolution", 1);     // Xvfb の画面の大きさ
                        Click(GetControl<Control>(ConfigOf(form), "play", EnControlID.Button));
                        return true;
                    });

                // Across both Play clicks exactly two popups appear, in this order.
                Assert.Equal(2, answerer.Messages.Count);
                Assert.StartsWith("This display cannot show the chosen resolution.", answerer.Messages[0]);
                Assert.StartsWith("V-Sync is off.", answerer.Messages[1]);
            }
            Assert.True(form.IsStartedPlayGame());
            Assert.StartsWith("Game started.", File.ReadAllText(game_output));

            Dictionary<string, string> saved = SavedItems(m_local_path);
            // The second step's resolution index is the value saved.
            Assert.Equal("1", saved["resolution"]);
            Assert.Equal("0", saved["graphics_quality"]);
            Assert.Equal("0", saved["shadow_quality"]);
            Assert.Equal("0", saved["vsync"]);
            // With cloud on, the cloud copy must be identical to the local file.
            Assert.Equal(File.ReadAllText(m_local_path), File.ReadAllText(m_cloud_path));
            // No starter.bat may be left in the program folder once the game has started.
            Assert.False(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "starter.bat")));
        }

        [Fact]
        public void SaveFailureIsReportedAndTheGameStillStarts()
        {
            string game_output = RecordGameOutput();
            using (PopupAnswerer answerer = new PopupAnswerer())
            {
                RunMain(() =>
                {
                    LauncherForm form = ShownForm();
                    if (form == null) { return false; }
                    // 保存先のフォルダーがファイルになっていて書けない
                    string folder = Path.GetDirectoryName(m_local_path);
                    // Replacing the folder with a file of the same name makes any write under that
                    // path fail.
                    Directory.Delete(folder, true);
                    File.WriteAllText(folder, "");
                    Click(GetControl<Control>(ConfigOf(form), "play", EnControlID.Button));
                    return true;
                });
                // Single requires exactly one popup, the save-failure message.
                Assert.Equal("Failed to save the system data.", answerer.Messages.Single());
            }
            Assert.StartsWith("Game started.", File.ReadAllText(game_output));
        }

        [Fact]
        public void ExitClosesWithoutSavingOrPlaying()
        {
            LauncherForm form = null;
            RunMain(() =>
            {
                form = ShownForm();
                if (form == null) { return false; }
                Select(ConfigOf(form), "graphics_quality", 0);
                Click(GetControl<Control>(ConfigOf(form), "exit", EnControlID.Button));
                return true;
            });
            Assert.True(form.IsDisposed);
            Assert.False(form.IsStartedPlayGame());
            // Neither file exists, so Exit saved nothing even though a value was changed.
            Assert.False(File.Exists(m_local_path));
            Assert.False(File.Exists(m_cloud_path));
        }

        [Fact]
        public void CloudTurnedOnOffersTheNewerCloudCopyAndRebootsIntoIt()
        {
            SetCloud(true);
            // Cloud is on while both copies are written: local with 0, then cloud with 1. It is
            // off again when Main starts, so the first form shows the local data.
            WriteSaveData(m_local_path, false, new Dictionary<string, int> { { "graphics_quality", 0 } });
            WriteSaveData(m_local_path, true, new Dictionary<string, int> { { "graphics_quality", 1 } });
            SetCloud(false);

            LauncherForm first = null;
            LauncherForm second = null;
            using (PopupAnswerer answerer = new PopupAnswerer(0))
            {
                RunMain(
                    () =>
                    {
                        first = ShownForm();
                        if (first == null) { return false; }
                        // Turning cloud on while the first form is open lets the next step wait
                        // for a different form, the one after the reboot.
                        SetCloud(true);
                        return true;
                    },
                    () =>
                    {
                        second = ShownForm();
                        if (second == null || second == first) { return false; }
                        Click(GetControl<Control>(ConfigOf(second), "exit", EnControlID.Button));
                        return true;
                    });
                Assert.StartsWith("Newer system data is available in Steam Cloud.", answerer.Messages.Single());
            }
            // The first form held the local value 0 and the rebooted form holds the cloud value 1.
            Assert.Equal(0, ConfigOf(first).GetControlFromTagName("graphics_quality").GetLastSelectedValue());
            Assert.Equal(1, ConfigOf(second).GetControlFromTagName("graphics_quality").GetLastSelectedValue());
        }
    }
}
