/*
 * Drives MainProgram's non-public start-up steps through reflection, using save files written into
 * each test's folders. The constructor puts the English language and a loaded config into
 * MainProgram's static fields before any step is called. CheckDestroySystemData is checked for
 * which damaged copies it reports and deletes. LoadSystemData is checked for which copy it picks,
 * whether it asks to upload a newer local copy, and the flag it returns. Popups are answered by a
 * PopupAnswerer, whose OnPopup hook checks or changes files while a popup is open.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SteamLauncher;
using Xunit;

namespace SteamLauncher.Tests
{
    /// <summary>The jobs "repair damaged save data at start" and "load the newest save data at start".</summary>
    public class SystemDataTests : LauncherTestBase
    {
        private readonly LauncherConfig m_config;

        public SystemDataTests()
        {
            SetMainLanguage(LauncherCommonType.Language.EN);
            m_config = LoadConfig();
            SetMainField("m_launcher_config", m_config);
        }

        /// <summary>
        /// Save data with only graphics_quality set; the value tells the copies apart after a load.
        /// </summary>
        private static Dictionary<string, int> Quality(int value)
        {
            return new Dictionary<string, int> { { "graphics_quality", value } };
        }

        /// <summary>
        /// Reads what the last load put in memory; -1 remains only if the read fails, which the
        /// assertion rejects.
        /// </summary>
        private static int LoadedQuality()
        {
            int value = -1;
            Assert.True(APIMethod.SysDataGetLauncherItem("graphics_quality", ref value));
            return value;
        }

        /// <summary>
        /// Invoke writes the final value of a by-reference parameter back into the array, so
        /// args[2] carries the flag out. The result is returned as text such as Cloud, Local or
        /// Default.
        /// </summary>
        private string LoadSystemData(out bool watched)
        {
            object[] args = { m_config, LauncherCommonType.Language.EN, false };
            string result = CallMain("LoadSystemData", args).ToString();
            watched = (bool)args[2];
            return result;
        }

        [Theory]
        [InlineData(true, false, "The system data is damaged.")]
        [InlineData(false, true, "The system data in Steam Cloud is damaged.")]
        [InlineData(true, true, "The system data on this computer and in Steam Cloud is damaged.")]
        public void DamagedCopyIsReportedThenDeleted(bool local_damaged, bool both_exist, string popup_start)
        {
            // Cloud is on in every case. When both_exist is false, no cloud file is written.
            SetCloud(true);
            WriteSaveData(m_local_path, false, Quality(1));
            if (both_exist) { WriteSaveData(m_local_path, true, Quality(1)); }
            if (local_damaged) { File.WriteAllText(m_local_path, "broken"); }
            if (both_exist) { File.WriteAllText(m_cloud_path, "broken"); }

            using (PopupAnswerer answerer = new PopupAnswerer())
            {
                // The damaged file must still exist while the popup is shown, so deletion happens
                // only after the answer. When local is damaged alone or both are damaged, the
                // local file is checked; when only the cloud copy is damaged, the cloud file is
                // checked.
                answerer.OnPopup = message => Assert.True(File.Exists(local_damaged ? m_local_path : m_cloud_path));
                CallMain("CheckDestroySystemData", m_config, LauncherUtil.GetCloudSaveDataPath(), m_local_path);

                Assert.Single(answerer.Messages);
                Assert.StartsWith(popup_start, answerer.Messages[0]);
            }
            // Afterwards the local copy is gone exactly when it was damaged, and the cloud copy is
            // gone whenever it existed, since in both such cases it was damaged.
            Assert.Equal(!local_damaged, File.Exists(m_local_path));
            Assert.False(both_exist && File.Exists(m_cloud_path));
        }

        [Fact]
        public void UndamagedCopiesAreKeptWithoutPopup()
        {
            SetCloud(true);
            WriteSaveData(m_local_path, false, Quality(1));
            WriteSaveData(m_local_path, true, Quality(1));
            using (PopupAnswerer answerer = new PopupAnswerer())
            {
                CallMain("CheckDestroySystemData", m_config, LauncherUtil.GetCloudSaveDataPath(), m_local_path);
                Assert.Empty(answerer.Messages);
            }
            Assert.True(File.Exists(m_local_path) && File.Exists(m_cloud_path));
        }

        [Fact]
        public void NewerCloudCopyIsLoaded()
        {
            SetCloud(true);
            WriteSaveData(m_local_path, false, Quality(0));
            // The cloud copy is written second, so it carries the later timestamp.
            WriteSaveData(m_local_path, true, Quality(1));

            bool watched;
            Assert.Equal("Cloud", LoadSystemData(out watched));
            Assert.Equal(1, LoadedQuality());
            // The flag stays false when the newer cloud copy loads without questions.
            Assert.False(watched);
        }

        [Fact]
        public void NewerLocalCopyAsksWithBothTimestampsAndUploadsIt()
        {
            SetCloud(true);
            WriteSaveData(m_local_path, true, Quality(1));
            // The local copy is written last, so it is the newer one.
            WriteSaveData(m_local_path, false, Quality(3));

            // Answer 0 accepts the upload.
            using (PopupAnswerer answerer = new PopupAnswerer(0))
            {
                bool watched;
                Assert.Equal("Cloud", LoadSystemData(out watched));

                string message = answerer.Messages.Single();
                Assert.StartsWith("The system data on this computer is newer", message);
                // Both timestamps must appear in the message, formatted for English.
                Assert.Contains("This computer: " + LauncherUtil.GetLocalSystemDataTimestamp("en"), message);
                Assert.Contains("Steam Cloud: " + LauncherUtil.GetCloudSystemDataTimestamp("en"), message);
                Assert.DoesNotContain("error", message);
            }
            Assert.Equal(3, LoadedQuality());
            // After the upload the cloud file has the same content as the local one.
            Assert.Equal(File.ReadAllText(m_local_path), File.ReadAllText(m_cloud_path));
        }

        [Fact]
        public void NewerLocalCopyDeclinedIsUsedWithoutUpload()
        {
            SetCloud(true);
            WriteSaveData(m_local_path, true, Quality(1));
            WriteSaveData(m_local_path, false, Quality(3));
            string cloud_before = File.ReadAllText(m_cloud_path);

            // Answer 1 declines: the local copy is used and the cloud file keeps its content.
            using (PopupAnswerer answerer = new PopupAnswerer(1))
            {
                bool watched;
                Assert.Equal("Local", LoadSystemData(out watched));
            }
            Assert.Equal(3, LoadedQuality());
            Assert.Equal(cloud_before, File.ReadAllText(m_cloud_path));
        }

        [Fact]
        public void CloudSwitchFlippedWhileLoadingGivesUnjustOperateAndRetries()
        {
            SetCloud(true);
            WriteSaveData(m_local_path, true, Quality(1));
            WriteSaveData(m_local_path, false, Quality(3));

            // Two answers: the first for the newer-local question, the second for the warning that
            // follows.
            using (PopupAnswerer answerer = new PopupAnswerer(0, 0))
            {
                answerer.OnPopup = message =>
                {
                    // Acts only on the first popup; the handler also runs for the second.
                    if (answerer.Messages.Count == 1)
                    {
                        // 読み込み中にクラウドを切る (監視タイマーが気づくまで待つ)
                        SetCloud(false);
                        WaitFor(() => false, 300);
                    }
                };
                bool watched;
                // After the switch the local copy is used, with quality 3, and the flag comes back
                // true.
                Assert.Equal("Local", LoadSystemData(out watched));

                Assert.Equal(2, answerer.Messages.Count);
                Assert.StartsWith("The Steam Cloud setting was changed while the system data was loading.", answerer.Messages[1]);
                Assert.True(watched);
            }
            Assert.Equal(3, LoadedQuality());
        }

        [Fact]
        public void OnlyCloudCopyWithCloudOffLoadsNothingAndWatches()
        {
            // The cloud copy is written while cloud is on, then the switch is turned off, and no
            // local copy exists.
            SetCloud(true);
            WriteSaveData(m_local_path, true, Quality(2));
            SetCloud(false);

            bool watched;
            // Nothing is loaded, Default comes back, and the flag is set.
            Assert.Equal("Default", LoadSystemData(out watched));
            Assert.True(watched);
        }
    }
}
