/*
 * Gives every test class a fresh temporary folder, environment variables for the Steam layer, and
 * helpers that reach into the launcher. The constructor builds the folders and environment, then
 * clears the in-memory system data so each test starts from defaults; Dispose removes the folder.
 * MainProgram's private steps and fields, and private instance fields, are reached by reflection.
 * Select and Click raise the events user input would. WaitFor pumps the Windows Forms message loop
 * while it waits, which lets timers such as PopupAnswerer's tick on the test thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SteamLauncher;
using Xunit;

// Windows Forms and the launcher's static state are shared: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SteamLauncher.Tests
{
    /// <summary>
    /// Each test gets fresh save folders and the Steam stand-in's settings in the environment, as
    /// the README's start command gives them.
    /// </summary>
    public class LauncherTestBase : IDisposable
    {
        protected readonly string m_root;
        protected readonly string m_cloud_dir;
        protected readonly string m_local_path;
        protected readonly string m_cloud_path;

        public LauncherTestBase()
        {
            // A GUID in the name keeps runs apart; the tests write under this root, so Dispose can
            // remove it in one call.
            m_root = Path.Combine(Path.GetTempPath(), "launcher-test-" + Guid.NewGuid().ToString("N"));
            m_cloud_dir = Path.Combine(m_root, "cloud");
            Directory.CreateDirectory(m_cloud_dir);
            Environment.SetEnvironmentVariable("SteamAppId", "340170");
            Environment.SetEnvironmentVariable("STEAM_LANGUAGE", "english");
            Environment.SetEnvironmentVariable("STEAM_CLOUD_DIR", m_cloud_dir);
            Environment.SetEnvironmentVariable("LOCALAPPDATA", Path.Combine(m_root, "localappdata"));
            // ComSpec names a file in the stubs folder located by RepoDir.
            Environment.SetEnvironmentVariable("ComSpec", Path.Combine(RepoDir, "stubs", "cmd.exe"));
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // Both paths are computed only after the environment variables above are set.
            m_local_path = LauncherUtil.GetLocalSaveDataPath();
            m_cloud_path = Path.Combine(m_cloud_dir, LauncherUtil.GetCloudSaveDataPath());
            // Cloud starts off. File.Delete does not throw when the file is missing, so this works
            // on the fresh folder.
            SetCloud(false);
            // Clears system data left in memory by an earlier test.
            APIMethod.SysDataResetDefault();
        }

        public virtual void Dispose()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // An IOException, for example from a file still in use, is swallowed so cleanup does
            // not fail the test.
            try { Directory.Delete(m_root, true); } catch (IOException) { }
        }

        public static string RepoDir
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // Walks up from the build output until a folder containing stubs is found. TrimEnd
                // matters, because GetDirectoryName of a path ending in '/' returns that same
                // folder. Example: /r/tests/bin/Debug/ becomes /r/tests/bin after one step, and
                // the walk continues up to /r if /r/stubs exists.
                while (!Directory.Exists(Path.Combine(dir, "stubs")))
                {
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                }
                return dir;
            }
        }

        // Steam Cloud の切り替え (スタンドインのスイッチファイル)
        protected void SetCloud(bool on)
        {
            // Cloud counts as on while this empty file exists in the cloud folder.
            string cloud_switch = Path.Combine(m_cloud_dir, "cloud_on");
            if (on) { File.WriteAllText(cloud_switch, ""); } else { File.Delete(cloud_switch); }
        }

        // ランチャー自身のAPIで保存データを作る
        protected static void WriteSaveData(string path, bool cloud, Dictionary<string, int> items)
        {
            // Resets first, so only the given items differ from the defaults.
            APIMethod.SysDataResetDefault();
            foreach (var item in items)
            {
                APIMethod.SysDataSetLauncherItem(item.Key, item.Value);
            }
            // Checksum and timestamp are refreshed right before each save, so every written copy
            // carries a valid checksum and the time of its own write.
            APIMethod.UpdateChecksumAndTimestamp();
            // The cloud branch ignores path and saves under the relative cloud name.
            Assert.True(cloud ? APIMethod.SysDataSaveCloud(LauncherUtil.GetCloudSaveDataPath()) : APIMethod.SysDataSaveLocal(path));
            // Resets again so the saved values do not stay in memory; a test must load them to see
            // them.
            APIMethod.SysDataResetDefault();
        }

        protected static LauncherConfig LoadConfig(LauncherCommonType.Language language = LauncherCommonType.Language.EN)
        {
            LauncherConfig config = new LauncherConfig();
            config.InnerDataDeserialize(language);
            return config;
        }

        //---------------------------------------------------------
        // MainProgram の非公開の手順
        protected static readonly Type s_main = typeof(LauncherForm).Assembly.GetType("SteamLauncher.MainProgram");

        protected static object CallMain(string name, params object[] args)
        {
            // GetMethod with only a name throws AmbiguousMatchException if the name is overloaded.
            // Exceptions thrown inside the step arrive wrapped in TargetInvocationException.
            return s_main.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        }

        protected static void SetMainField(string name, object value)
        {
            s_main.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        protected static object GetMainField(string name)
        {
            return s_main.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        // MainProgram の言語 (SteamInitialize が設定するもの)
        protected static void SetMainLanguage(LauncherCommonType.Language language)
        {
            SetMainField("m_language", language);
            SetMainField("m_language_s", LauncherCommonType.GetLanguageString(language));
        }

        protected static T Private<T>(object obj, string name)
        {
            // GetField on the runtime type does not find private fields declared in a base class.
            return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }

        // コントロールのクリック (Click イベントを発生させる)
        protected static void Click(Control ctrl)
        {
            // OnClick is protected, so it is invoked by reflection; it raises Click with empty
            // arguments.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ctrl, new object[] { EventArgs.Empty });
        }

        protected static T GetControl<T>(LauncherConfig config, string tag, LauncherCommonType.BaseControl.EnControlID id) where T : Control
        {
            return config.GetControlFromTagName(tag).GetControl<T>(id);
        }

        protected static void Select(LauncherConfig config, string tag, int id)
        {
            AppendControl.AppendComboBox combo = GetControl<AppendControl.AppendComboBox>(config, tag, LauncherCommonType.BaseControl.EnControlID.ComboBox);
            // First throws when no item has the id. Setting SelectedItem raises the selection
            // events only when the selection actually changes.
            combo.SelectedItem = combo.Items.Cast<LauncherCommonType.PulldownItemObject>().First(item => item.GetID() == id);
        }

        // Application.DoEvents を繰り返して条件を待つ
        protected static bool WaitFor(Func<bool> condition, int timeout_ms = 10000)
        {
            // The condition is checked before each wait, so one that already holds returns without
            // pumping. Otherwise it pumps messages and sleeps 20 ms until the condition holds or
            // the timeout passes.
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeout_ms) { return false; }
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// Answers the launcher's popups (SelectForm) the way a player does: a timer on the test's
    /// thread, so it ticks inside the launcher's message loops, clicks the button of the answer.
    /// </summary>
    public class PopupAnswerer : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer, so its ticks run on the thread that pumps messages, including
        /// inside a popup's own loop.
        /// </summary>
        private readonly Timer m_timer = new Timer();
        /// <summary>
        /// Button indexes to click, one per popup in order; once the queue is empty the first
        /// button is clicked.
        /// </summary>
        private readonly Queue<int> m_answers = new Queue<int>();
        public readonly List<string> Messages = new List<string>();
        public Action<string> OnPopup = null;

        public PopupAnswerer(params int[] choice_indexes)
        {
            foreach (int index in choice_indexes) { m_answers.Enqueue(index); }
            m_timer.Interval = 50;
            m_timer.Tick += (sender, e) =>
            {
                // Only a visible SelectForm counts; a tick without one does nothing.
                SelectForm popup = Application.OpenForms.OfType<SelectForm>().FirstOrDefault(form => form.Visible);
                if (popup == null) { return; }
                // Stopped while handling, so a tick during OnPopup, which may pump messages,
                // cannot answer the same popup twice.
                m_timer.Stop();
                // The first Label holds the message text.
                string message = popup.Controls.OfType<Label>().First().Text;
                Messages.Add(message);
                // OnPopup runs before the click, while the popup is still open.
                if (OnPopup != null) { OnPopup(message); }
                List<AppendControl.AppendButton> buttons = popup.Controls.OfType<AppendControl.AppendButton>().ToList();
                // Buttons are indexed in Controls order, and the chosen button's
                // AbsoluteEventClick answers the popup.
                buttons[m_answers.Count > 0 ? m_answers.Dequeue() : 0].AbsoluteEventClick();
                m_timer.Start();
            };
            m_timer.Start();
        }

        public void Dispose()
        {
            m_timer.Stop();
            m_timer.Dispose();
        }
    }
}
