/*
 * Starts the built launcher as its own process through steam-client.sh, with LAUNCHER_DIR set and
 * optionally SteamAppId. Its windows are then driven with xdotool on the X display. Windows lists
 * visible windows titled exactly Launcher. A SelectForm popup takes its owner's title, so the list
 * also finds popups. Each test kills the launcher in finally if it is still running, so a failed
 * assertion leaves no process behind.
 */
using System;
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
    /// The launcher exe run as the README starts it (stubs/steam-client.sh, under Xvfb), used with
    /// xdotool as a player does: the jobs "start from Steam, one copy only" and "play".
    /// </summary>
    public class ProcessTests : LauncherTestBase
    {
        private static readonly string s_launcher_dir = AppDomain.CurrentDomain.BaseDirectory;

        private static Process Start(string file, string arguments, string steam_app_id = null)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.WorkingDirectory = s_launcher_dir;
            info.EnvironmentVariables["LAUNCHER_DIR"] = s_launcher_dir;
            // With null the variable is left as inherited, while an empty string sets it to empty.
            if (steam_app_id != null) { info.EnvironmentVariables["SteamAppId"] = steam_app_id; }
            return Process.Start(info);
        }

        private static Process StartFromSteam(string steam_app_id = null)
        {
            return Start("bash", Path.Combine(RepoDir, "stubs", "steam-client.sh"), steam_app_id);
        }

        private static string XDoTool(string arguments)
        {
            Process xdotool = Start("xdotool", arguments);
            // Standard output is read to the end before waiting, so a full pipe cannot block
            // xdotool.
            string output = xdotool.StandardOutput.ReadToEnd();
            // A hung xdotool fails the test after 30 s.
            Assert.True(xdotool.WaitForExit(30000));
            return output.Trim();
        }

        // 開いているランチャーの窓 (作られた順)
        private static string[] Windows()
        {
            // --name takes a pattern, so ^Launcher$ matches only that exact title. Empty output
            // gives an empty array.
            return XDoTool("search --onlyvisible --name ^Launcher$").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void StartedBySteamOpensOneCopyOnly()
        {
            Process launcher = StartFromSteam();
            try
            {
                // --sync makes xdotool wait until such a window is visible.
                Assert.NotEmpty(XDoTool("search --sync --onlyvisible --name ^Launcher$"));

                Process second = StartFromSteam();
                // The second copy must end by itself within 20 s while the first keeps running
                // with one window.
                Assert.True(second.WaitForExit(20000));
                Assert.False(launcher.HasExited);
                Assert.Single(Windows());

                // 終了ボタン
                XDoTool("search --onlyvisible --name ^Launcher$ mousemove --window %1 565 443 click 1");
                // Clicking there must end the launcher within 20 s.
                Assert.True(launcher.WaitForExit(20000));
            }
            finally
            {
                if (!launcher.HasExited) { launcher.Kill(); }
            }
        }

        [Fact]
        public void NotStartedBySteamExitsAtOnce()
        {
            // SteamAppId が空: 一つだけのコピーとして Steam の確認まで進み、窓を開かずに終わる
            Process launcher = StartFromSteam("");
            try
            {
                Assert.True(launcher.WaitForExit(20000));
                Assert.Equal(0, launcher.ExitCode);
            }
            finally
            {
                if (!launcher.HasExited) { launcher.Kill(); }
            }
        }

        [Fact]
        public void PlayedWithTheKeyboardSavesAndStartsTheGame()
        {
            Process launcher = StartFromSteam();
            try
            {
                // 窓が初めて焦点を得た直後に打ったキーは失われることがあるので、一秒待ってから打つ
                XDoTool("search --sync --onlyvisible --name ^Launcher$ windowfocus --sync sleep 1");
                // V-Sync を切って (ページ, 解像度, 品質, V-Sync) ゲーム開始 (カメラ感度, ゲーム開始)
                XDoTool("key --delay 150 Tab Tab Tab Return Tab Tab Return");

                // V-Sync の注意に答える
                string popup = null;
                // Windows are listed in creation order, so the second entry is the popup. It is
                // polled until it appears.
                Assert.True(WaitFor(() => (popup = Windows().Skip(1).FirstOrDefault()) != null));
                // HEIGHT is read from xdotool's shell-style output.
                string height = XDoTool("getwindowgeometry --shell " + popup).Split('\n').First(line => line.StartsWith("HEIGHT=")).Substring(7);
                // The click lands 24 px from the left and 24 px above the bottom, which aims at
                // the first choice button: SelectForm starts buttons 16 px in and leaves a 16 px
                // margin under them. For example, a height of 120 gives y 96.
                XDoTool("mousemove --window " + popup + " 24 " + (int.Parse(height) - 24) + " click 1");

                // Standard output is read fully before WaitForExit so the launcher cannot block on
                // a full pipe.
                string output = launcher.StandardOutput.ReadToEnd();
                Assert.True(launcher.WaitForExit(20000));
                Assert.Contains("Game started", output);
            }
            finally
            {
                if (!launcher.HasExited) { launcher.Kill(); }
            }
            // No starter.bat may be left beside the launcher once the game has started.
            Assert.False(File.Exists(Path.Combine(s_launcher_dir, "starter.bat")));
            Assert.Contains("vsync=0", File.ReadAllText(m_local_path));

            // 次に起動したときにはその値
            Assert.Equal(FFType0SteamCLI.EnLoadingResult.Wait_For_Load, APIMethod.SysDataLoadLocal(m_local_path));
            // A new form built from the loaded data must show V-Sync unchecked, as the keyboard
            // run saved it.
            using (LauncherForm form = new LauncherForm(LoadConfig(), LauncherCommonType.Language.EN, true))
            {
                Assert.False(GetControl<CheckBox>(Private<LauncherConfig>(form, "m_LauncherConfig"), "vsync", EnControlID.CheckBox).Checked);
            }
        }
    }
}
