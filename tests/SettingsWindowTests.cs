/*
 * Opens LauncherForm on a config from LoadConfig and checks what its controls show and how they
 * react to choices, clicks, keys and pad buttons. Each test calls OpenForm first, which stores the
 * config and the form in fields that SelectedId, ActiveTag and Dispose read, so those helpers only
 * work after it. When a test passes loaded as true, it first puts saved values into the in-memory
 * system data with SysDataLoadLocal. Keyboard input goes through the external xdotool tool to the
 * focused window, while pad input is set directly through ApiMethod.SetPadKey. Both rely on pumped
 * waits, so the form's handlers run on the test thread before the assertions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FFType0SteamCLI;
using SteamLauncher;
using Xunit;
using static SteamLauncher.LauncherCommonType.BaseControl;

namespace SteamLauncher.Tests
{
    /// <summary>
    /// The settings window built by LauncherForm from the real config: the jobs "restore the saved
    /// settings", "settings window", "change settings, linked controls follow", "switch tab pages"
    /// and "keyboard and pad navigation".
    /// </summary>
    public class SettingsWindowTests : LauncherTestBase
    {
        /// <summary>
        /// Set by OpenForm; the helpers below read the config's own control objects rather than the
        /// Windows Forms controls.
        /// </summary>
        private LauncherConfig m_config;
        /// <summary>
        /// Null until OpenForm runs; Dispose checks for that, so tests without a window only clean
        /// up the base folders.
        /// </summary>
        private LauncherForm m_form;

        /// <summary>
        /// Loads the config for the language, then builds and shows the form. The test fails if the
        /// form does not report itself shown within WaitFor's default ten seconds. loaded is passed
        /// straight to the form; tests pass true only after SysDataLoadLocal has put saved values
        /// in memory.
        /// </summary>
        private LauncherForm OpenForm(LauncherCommonType.Language language, bool loaded)
        {
            m_config = LoadConfig(language);
            m_form = new LauncherForm(m_config, language, loaded);
            m_form.Show();
            Assert.True(WaitFor(() => m_form.IsFormShown()));
            return m_form;
        }

        public override void Dispose()
        {
            // 窓を消す要求を X サーバーに届ける (残ると ProcessTests が別の窓を見つける)
            if (m_form != null) { m_form.Close(); m_form.Dispose(); Application.DoEvents(); }
            base.Dispose();
        }

        /// <summary>
        /// Reads the value the config's control object last recorded for the tag, not the state of
        /// the Windows Forms control.
        /// </summary>
        private int SelectedId(string tag)
        {
            return m_config.GetControlFromTagName(tag).GetLastSelectedValue();
        }

        /// <summary>
        /// Walks the control tree depth first, yielding each parent before its children, so nested
        /// panels and tab pages are covered.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control ctrl in parent.Controls)
            {
                yield return ctrl;
                foreach (Control child in AllControls(ctrl)) { yield return child; }
            }
        }

        [Fact]
        public void SavedValuesComeBackIntoTheControls()
        {
            // WriteSaveData resets the in-memory data after saving, so only the SysDataLoadLocal
            // call below brings these values back.
            WriteSaveData(m_local_path, false, new Dictionary<string, int> {
                { "resolution", 2 }, { "graphics_quality", 3 }, { "shadow_quality", 0 },
                { "vsync", 0 }, { "camera_sensitivity", 80 }, { "keyboard_layout", 1 } });
            Assert.Equal(FFType0SteamCLI.EnLoadingResult.Wait_For_Load, APIMethod.SysDataLoadLocal(m_local_path));

            OpenForm(LauncherCommonType.Language.EN, true);

            Assert.Equal(2, SelectedId("resolution"));
            Assert.Equal(3, SelectedId("graphics_quality"));
            Assert.Equal(0, SelectedId("shadow_quality"));
            // The shadow pulldown is enabled here because graphics_quality 3 is loaded; the preset
            // test shows it disabled with the default quality and with quality 0.
            Assert.True(GetControl<AppendControl.AppendComboBox>(m_config, "shadow_quality", EnControlID.ComboBox).Enabled);
            Assert.False(GetControl<AppendControl.AppendCheckBox>(m_config, "vsync", EnControlID.CheckBox).Checked);
            // The stored 80 is expected to come back as selected value 7, so the saved number and
            // the selected value are on different scales.
            Assert.Equal(7, SelectedId("camera_sensitivity"));
            Assert.Equal(1, SelectedId("keyboard_layout"));
            // sync リンクは起動時に再生される
            Assert.Equal("Move forward (Z)", GetControl<Label>(m_config, "key_forward", EnControlID.Label).Text);
        }

        [Fact]
        public void SlidersSaveAndRestoreTheSamePosition()
        {
            OpenForm(LauncherCommonType.Language.EN, false);
            // Track bar position 0 is expected to be stored as 10, and the round trip below must
            // still give position 0.
            GetControl<TrackBar>(m_config, "camera_sensitivity", EnControlID.TrackBar).Value = 0;
            m_config.GetControlFromTagName("camera_sensitivity").SaveSerialize();
            int stored = 0;
            Assert.True(APIMethod.SysDataGetLauncherItem("camera_sensitivity", ref stored));
            Assert.Equal(10, stored);

            // A fresh config, so the restored value can only come from the system data and not
            // from the track bar just moved.
            LauncherCommonType.BaseControl restored = LoadConfig().GetControlFromTagName("camera_sensitivity");
            restored.SaveDeserialize();
            Assert.Equal(0, restored.savelog.GetSaveLog());
        }

        [Fact]
        public void AlteredSaveDataShowsTheBeginWarningAndDefaults()
        {
            WriteSaveData(m_local_path, false, new Dictionary<string, int> { { "resolution", 2 }, { "vsync", 0 } });
            // Edits the saved text without recomputing the checksum. The load below still returns
            // Wait_For_Load, and the mismatch is reported only when the form opens.
            File.WriteAllText(m_local_path, File.ReadAllText(m_local_path).Replace("resolution=2", "resolution=0"));
            Assert.Equal(FFType0SteamCLI.EnLoadingResult.Wait_For_Load, APIMethod.SysDataLoadLocal(m_local_path));

            // No answers are queued, so the answerer clicks the warning's first button.
            using (PopupAnswerer answerer = new PopupAnswerer())
            {
                OpenForm(LauncherCommonType.Language.EN, true);
                Assert.StartsWith("The saved settings were altered", answerer.Messages.Single());
            }
            // Both items fall back: resolution reads 1 and vsync is checked, not the saved 2 and
            // 0.
            Assert.Equal(1, SelectedId("resolution"));
            Assert.True(GetControl<AppendControl.AppendCheckBox>(m_config, "vsync", EnControlID.CheckBox).Checked);
        }

        [Fact]
        public void EveryControlIsBuiltWithTextsOfTheLanguage()
        {
            // 言語の並びの最後 (英語はほかのテストで使われている)
            OpenForm(LauncherCommonType.Language.CK, false);
            // The tool tip is read from the form's private field, so each control's hint text can
            // be checked too.
            AppendControl.AppendToolTip tool_tip = Private<AppendControl.AppendToolTip>(m_form, "m_ToolTipNormal");

            Assert.DoesNotContain("error", m_form.Text);
            foreach (Control ctrl in AllControls(m_form))
            {
                Assert.DoesNotContain("error", ctrl.Text);
                Assert.DoesNotContain("error", tool_tip.GetHintText(ctrl));
                if (ctrl is ComboBox)
                {
                    // Pulldown item texts are not part of the control's Text, so each item is
                    // checked through ToString.
                    Assert.All(((ComboBox)ctrl).Items.Cast<object>(), item => Assert.DoesNotContain("error", item.ToString()));
                }
            }

            // 情報とウィンドウ以外はすべてフォームのコントロールになっている
            foreach (LauncherCommonType.BaseControl info in m_config.GetControlList())
            {
                if (info is LauncherCommonType.GraphicTabControl)
                {
                    // Tab controls are checked per page: every page must have a header control
                    // that can be clicked.
                    Assert.All(((LauncherCommonType.GraphicTabControl)info).tab_page, page => Assert.NotNull(page.GetUserOperationCtrl()));
                }
                else if (!(info is LauncherCommonType.LauncherInformation || info is LauncherCommonType.WindowControl))
                {
                    // Every other entry must cover a non-empty area on the form; the tag name
                    // serves as the failure message.
                    Assert.False(info.GetInclusiveRectangle().IsEmpty, info.GetNameTag());
                }
            }
            Assert.NotNull(GetControl<Panel>(m_config, "logo", EnControlID.Panel).BackgroundImage);
            Assert.NotNull(GetControl<PictureBox>(m_config, "selected_cursor", EnControlID.PictureBox).Image);
            Assert.NotNull(GetControl<PictureBox>(m_config, "key_left", EnControlID.PictureBox).Image);
        }

        [Fact]
        public void PresetChangesAndDisablesTheLinkedPulldown()
        {
            OpenForm(LauncherCommonType.Language.EN, false);
            AppendControl.AppendComboBox shadow = GetControl<AppendControl.AppendComboBox>(m_config, "shadow_quality", EnControlID.ComboBox);
            // Disabled at start with the default quality.
            Assert.False(shadow.Enabled);

            // Select sets SelectedItem, which raises the selection events the launcher reacts to,
            // as a player's choice would.
            Select(m_config, "graphics_quality", 0);
            // Quality 0 forces shadow_quality to 0 and keeps it locked.
            Assert.Equal(0, SelectedId("shadow_quality"));
            Assert.False(shadow.Enabled);

            // Quality 3 unlocks shadow_quality, and its own selection then sticks.
            Select(m_config, "graphics_quality", 3);
            Assert.True(shadow.Enabled);
            Select(m_config, "shadow_quality", 1);
            Assert.Equal(1, SelectedId("shadow_quality"));
        }

        [Fact]
        public void LayoutChangeSwapsThePictureLabels()
        {
            OpenForm(LauncherCommonType.Language.EN, false);
            Label left = GetControl<Label>(m_config, "key_left", EnControlID.Label);
            PictureBox left_picture = GetControl<PictureBox>(m_config, "key_left", EnControlID.PictureBox);
            // The config's object holds one image per layout; index 1 matches the layout selected
            // below.
            LauncherCommonType.PictureLabelControl left_info = (LauncherCommonType.PictureLabelControl)m_config.GetControlFromTagName("key_left");
            Assert.Equal("Move left (A)", left.Text);

            Select(m_config, "keyboard_layout", 1);
            Assert.Equal("Move left (Q)", left.Text);
            // Assert.Same compares object identity, so the picture box must show the exact bitmap
            // held by the image info.
            Assert.Same(left_info.variable_image_info.GetImageInfo(1).GetBitmap(), left_picture.Image);
            // Labels other than the one watched also follow the layout.
            Assert.Equal("Move forward (Z)", GetControl<Label>(m_config, "key_forward", EnControlID.Label).Text);
        }

        [Fact]
        public void FrenchPlayersStartWithAzerty()
        {
            OpenForm(LauncherCommonType.Language.FR, false);
            // French starts on layout 1 without any saved data, and the key label follows it.
            Assert.Equal(1, SelectedId("keyboard_layout"));
            Assert.Equal("Aller à gauche (Q)", GetControl<Label>(m_config, "key_left", EnControlID.Label).Text);
        }

        [Fact]
        public void ClickOnATabHeaderShowsItsPage()
        {
            OpenForm(LauncherCommonType.Language.EN, false);
            // Page 0 holds resolution and page 1 holds keyboard_layout, as the visibility checks
            // show.
            LauncherCommonType.GraphicTabControl tab = m_config.GetGraphicTabList()[0];
            Control resolution = GetControl<Control>(m_config, "resolution", EnControlID.ComboBox);
            Control layout = GetControl<Control>(m_config, "keyboard_layout", EnControlID.ComboBox);
            Assert.True(resolution.Visible);
            Assert.False(layout.Visible);

            // Raises the header's Click event through OnClick, the same event a mouse click
            // raises.
            Click(tab.tab_page[1].GetUserOperationCtrl());
            Assert.Equal(1, tab.active_page);
            Assert.False(resolution.Visible);
            Assert.True(layout.Visible);
            Assert.True(tab.tab_page[1].GetControl<Panel>(EnControlID.Panel).Visible);
            Assert.False(tab.tab_page[0].GetControl<Panel>(EnControlID.Panel).Visible);
            // 出口のボタンはどのページにもある
            Assert.True(GetControl<Control>(m_config, "exit", EnControlID.Button).Visible);
        }

        //-----------------------------------------------------
        // キーボードとパッド

        private void Focus()
        {
            // Waits for a visible window whose title matches the form's text exactly (^ and $
            // anchor the pattern) and focuses it. The wait also requires Windows Forms to see this
            // form as active, since key events go to the active form.
            Process xdotool = Process.Start("xdotool", "search --sync --onlyvisible --name ^" + m_form.Text + "$ windowfocus --sync");
            Assert.True(WaitFor(() => xdotool.HasExited && Form.ActiveForm == m_form));
        }

        private void TypeKeys(string keys)
        {
            // Sends the keys 100 ms apart and waits for the tool to exit. It then pumps messages
            // for another 300 ms, so handlers for the last key run before the test asserts.
            Process xdotool = Process.Start("xdotool", "key --delay 100 " + keys);
            Assert.True(WaitFor(() => xdotool.HasExited));
            // With a false condition WaitFor always runs to its timeout, so here it is a delay
            // that keeps the message loop running.
            WaitFor(() => false, 300);
        }

        private string ActiveTag()
        {
            // The tag of the control holding the cursor on the active page of the first tab
            // control.
            return m_config.GetGraphicTabList()[0].GetActivePage().GetForwardActiveControl().GetNameTag();
        }

        [Fact]
        public void KeysMoveTheCursorActAndChangePages()
        {
            OpenForm(LauncherCommonType.Language.EN, false);
            APIMethod.XInput_Init();
            Focus();
            LauncherCommonType.GraphicTabControl tab = m_config.GetGraphicTabList()[0];

            // Right and Left switch between pages 0 and 1.
            TypeKeys("Right");
            Assert.Equal(1, tab.active_page);
            TypeKeys("Left");
            Assert.Equal(0, tab.active_page);

            TypeKeys("Tab Tab Tab");
            Assert.Equal("vsync", ActiveTag());     // 無効な影の品質は飛ばす
            PictureBox cursor = GetControl<PictureBox>(m_config, "selected_cursor", EnControlID.PictureBox);
            Control vsync = GetControl<Control>(m_config, "vsync", EnControlID.CheckBox);
            // The cursor picture must sit to the left of the check box and overlap it vertically.
            Assert.True(cursor.Right <= vsync.Left && cursor.Bottom > vsync.Top && cursor.Top < vsync.Bottom);

            // Return acts on the focused check box: vsync starts checked and ends unchecked.
            TypeKeys("Return");
            Assert.False(((CheckBox)vsync).Checked);
            TypeKeys("ctrl+Tab");
            Assert.Equal("graphics_quality", ActiveTag());
        }

        [Fact]
        public void PadButtonsMoveTheCursorAndAct()
        {
            OpenForm(LauncherCommonType.Language.EN, false);
            Focus();
            LauncherCommonType.GraphicTabControl tab = m_config.GetGraphicTabList()[0];

            // Holds each button for 200 ms and then releases it for 200 ms, pumping messages
            // throughout, so the launcher's handlers can see both the press and the release.
            Action<EnAppPadKey> press = key =>
            {
                ApiMethod.SetPadKey(0, key, true);
                WaitFor(() => false, 200);
                ApiMethod.SetPadKey(0, key, false);
                WaitFor(() => false, 200);
            };

            // On page 0, B is expected to move to page 1.
            press(EnAppPadKey.B);
            Assert.Equal(1, tab.active_page);
            press(EnAppPadKey.RIGHT_THIMBLE);
            Assert.Equal("keyboard_layout", ActiveTag());
            press(EnAppPadKey.B);
            // B on the focused layout pulldown changes its selection to 1.
            Assert.Equal(1, SelectedId("keyboard_layout"));
            press(EnAppPadKey.LEFT_TRIGGER);
            press(EnAppPadKey.LEFT_TRIGGER);
            Assert.Equal("exit", ActiveTag());      // ページから一番後ろに回る
        }
    }
}
