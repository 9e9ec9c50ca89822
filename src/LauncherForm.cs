/*
 * Builds a launcher settings window at run time from a LauncherConfig, drives it with polled
 * gamepad and keyboard input, and closes with a flag that IsStartedPlayGame reports. The
 * constructor restores saved values, then RefleshLanguage calls a Reflesh*Group method for each
 * config entry; these create WinForms controls through the DynamicMakeControl* methods, which
 * record each control with a priority in m_ControlItemList. The constructor then adds the controls
 * to the form in priority order and starts a 33 ms timer. Each tick, CommonUpdate acts on input
 * against the active graphic tab page and then applies the single cursor move that input handlers
 * and control events have reserved in m_CursorNextMoveReservedCtrl. Once m_CallbackEnable is set,
 * control events report state changes back to the config, and warning popups run at the "begin"
 * and "end" timings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using static SteamLauncher.AppendControl;

using SteamLauncher;

namespace SteamLauncher
{
    public partial class LauncherForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds every control description this form is built from; the Reflesh*Group methods, the
        /// lookups by tag or hash code, link updates and page changes all go through it, so it must
        /// be set before anything else in the constructor reads it.
        /// </summary>
        private LauncherConfig m_LauncherConfig = null;
        /// <summary>
        /// Stays false while the constructor builds the controls, so the Checked, SelectedIndex and
        /// Click events raised by that setup are not forwarded to LinkStateChanged; it is set true
        /// only after the controls are on the form and the link state has been synced.
        /// </summary>
        private bool m_CallbackEnable = false;

        /// <summary>
        /// The enum is passed on to SelectForm popups, while m_Language is derived from it once in
        /// the constructor and is the key used by every GetText, GetFont and GetDefault call.
        /// </summary>
        private LauncherCommonType.Language m_LanguageType;
        private string m_Language = "";
        /// <summary>
        /// Reported by IsStartedPlayGame after the form closes; only ButtonClickPlayGame sets it
        /// true, and only after the "end" warnings have let the launch go ahead, while the exit
        /// button and ForcedClose set it false.
        /// </summary>
        private bool m_StartedPlayGame = false ;
        /// <summary>
        /// True only when system data loaded but its checksum did not match;
        /// StartedWarningWindowCheckCondition reads it for the "CheckSaveDataDamage" condition.
        /// </summary>
        private bool m_ErrorSaveDataDamage = false;
        /// <summary>
        /// Set in the Load handler; ForcedClose does nothing while it is still false.
        /// </summary>
        private bool m_FormShown = false;

        /// <summary>
        /// Owns the shared tooltip; the tooltip must exist before RefleshLanguage runs, because
        /// RefleshWindowGroup sets its font and ControlToolTipConfig registers every control's hint
        /// text on it.
        /// </summary>
        private IContainer m_ToolTipComponents = null;
        private AppendToolTip m_ToolTipNormal = null;
        /// <summary>
        /// Written by toolTip_common_Popup with the control whose hint the shared tooltip is about
        /// to show.
        /// </summary>
        private Control m_ToolTipNormalActiveCtrl = null;

        /// <summary>
        /// Pairs a created control with the priority it was made with, so the constructor can sort
        /// the controls before adding them to the form.
        /// </summary>
        private class ControlItem
        {
            private int m_priority;
            private Control m_control;

            public ControlItem(int prio, Control ctrl)
            {
                this.m_priority = prio;
                this.m_control = ctrl;
            }

            public int GetPriority()
            {
                return m_priority;
            }
            public Control GetControl()
            {
                return m_control;
            }
        };

        /// <summary>
        /// Filled by the DynamicMakeControl* methods while RefleshLanguage runs; a control that is
        /// created without passing through this list is never added to the form by the constructor.
        /// </summary>
        private List<ControlItem> m_ControlItemList = new List<ControlItem>();

        /// <summary>
        /// Drives CommonUpdate; created and started as the last step of the constructor, and
        /// stopped by every path that closes the form.
        /// </summary>
        private Timer m_UpdateTimer = null;

        /// <summary>
        /// Returning false hides the focus rectangle WinForms would draw on the focused control;
        /// the selection is shown instead by the "selected_cursor" picture that CursorMove
        /// positions.
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returning false hides mnemonic underlines even after keyboard use, matching the hidden
        /// focus cues above.
        /// </summary>
        protected override bool ShowKeyboardCues
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The steps run in a fixed order: restore saved data, run the designer setup, create the
        /// tooltip, build every control, sort and add them, sync links, enable callbacks, place the
        /// window, run "begin" warnings and start polling. IsSuccessLoadingSystemData decides
        /// whether saved data is checked and restored at all.
        /// </summary>
        public LauncherForm(LauncherConfig LauncherConfig, LauncherCommonType.Language lang, bool IsSuccessLoadingSystemData)
        {
            this.m_FormShown = false;

            //以下のスタイルを有効にしないとピクチャーボックスで残像が残る
            SetStyle(ControlStyles.UserPaint, true);
            // The optimized double buffer and painting only in WM_PAINT keep the moving picture
            // boxes from leaving trails, as the comment above says; DoubleBuffered is set again
            // for the form itself.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.DoubleBuffered = true;

            this.m_LauncherConfig = LauncherConfig;

            //逆シリアライズ
            if (IsSuccessLoadingSystemData == true)
            {
                // Saved data is restored only when the checksum matches; on a mismatch nothing is
                // deserialized and the damage flag is raised instead. This runs before
                // RefleshLanguage so that whatever it restores is in place when each control
                // chooses its initial value from savelog.
                if (APIMethod.IsMatchingChecksum() == true)
                {
                    SavedataDeserialize();
                    m_ErrorSaveDataDamage = false;
                }
                else
                {
                    m_ErrorSaveDataDamage = true;
                }
            }
            else
            {
                // When system data did not load, no damage is reported and nothing is restored, so
                // controls start from their config defaults.
                m_ErrorSaveDataDamage = false;
            }

            // The designer sets the base client size, border, icon and Load handler; it runs
            // before RefleshWindowGroup so the config's title and window size replace the designer
            // values.
            InitializeComponent();

            //ツールチップ初期化(詳細情報（線が短い）用)
            m_ToolTipComponents = new Container();
            // OwnerDraw set to true routes painting to toolTip_common_Draw, and the Popup handler
            // sizes the tooltip to its text before it is shown.
            m_ToolTipNormal = new AppendToolTip(m_ToolTipComponents, false);
            m_ToolTipNormal.OwnerDraw = true;
            m_ToolTipNormal.Draw += toolTip_common_Draw;
            m_ToolTipNormal.Popup += toolTip_common_Popup;

            m_LanguageType = lang;
            m_Language = LauncherCommonType.GetLanguageString(m_LanguageType);

            // Emptied so that only the controls made by the following RefleshLanguage call are
            // added to the form.
            m_ControlItemList.Clear();

            RefleshLanguage(m_Language);

            // Orders by descending priority: entries with priorities 5, 2 and 9 come out as 9, 5,
            // 2. List.Sort is not stable, so controls with equal priority have no guaranteed
            // relative order.
            m_ControlItemList.Sort(
                (cx, cy) =>
                {
                    if (cx.GetPriority() < cy.GetPriority()) {
                        return 1;
                    } else if (cx.GetPriority() > cy.GetPriority()) {
                        return -1;
                    } else {
                        return 0;
                    }
                });

            this.SuspendLayout();

            // Controls.Add appends to the collection, and WinForms treats earlier children as
            // higher in the z-order, so a higher-priority control is drawn above the lower ones it
            // overlaps; this is why caption labels are made one priority above their own combo box
            // or trackbar.
            foreach (var item in m_ControlItemList)
            {
                Control ctrl = item.GetControl();
                this.Controls.Add(ctrl);
            }

            // Refreshed in a second pass, once every control has been added, so each one paints
            // with all of its neighbours already in place.
            foreach (var item in m_ControlItemList)
            {
                Control ctrl = item.GetControl();
                ctrl.Refresh();
            }

            m_LauncherConfig.ResetControlPriority();

            // ResumeLayout(false) lets the layout resume without forcing an immediate layout pass;
            // positions were all set explicitly by the Reflesh*Group methods.
            this.ResumeLayout(false);
            // Runs while m_CallbackEnable is still false, so control events raised during this
            // sync are ignored by the link callbacks.
            m_LauncherConfig.ReverseLinkStateChangedOnlySyncCtrl();

            m_CallbackEnable = true;

            //FormStartPosition.CenterParentを使うと親の中心になってしまう(Kodiで使うとシンプルランチャー等のサブフォームが画面サイズより大きなゲーム起動画面システム画面の中心になる)ので、
            //FormStartPosition.Manualで手動設定すること
            int ScreenWidth = Screen.PrimaryScreen.Bounds.Width;
            int ScreenHeight = Screen.PrimaryScreen.Bounds.Height;
            Point pos = new Point(0, 0);
            pos.X = (ScreenWidth - this.ClientSize.Width) / 2;
            pos.Y = (ScreenHeight - this.ClientSize.Height) / 2;
            if (pos.Y < 0)
            {
                pos.Y = 0;
            }
            // Manual start position makes the Location set below take effect instead of a
            // system-chosen position.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = pos;

            // Shows any popups whose trigger timing is "begin", before the timer starts; the
            // return value only matters at the "end" timing in ButtonClickPlayGame and is ignored
            // here.
            this.StartedWarningWindow("begin");

            //Xinput初期化... XInput API dll仕様のため、CLIメイン側毎フレーム呼び出し
            //各コントロール毎の更新に1つのタイマーを使用

            this.m_UpdateTimer = new Timer();
            // A WinForms Timer raises Tick on the UI thread, so CommonUpdate can work on controls
            // directly; an interval of 33 ms gives about 30 polls a second.
            this.m_UpdateTimer.Interval = 33;
            this.m_UpdateTimer.Tick += new EventHandler(CommonUpdate);
            this.m_UpdateTimer.Start();
        }

        private void CommonUpdate(object sender, EventArgs e)
        {
            // Input is only handled while this form is the active form, so nothing acts while a
            // popup or another window has focus; this early return leaves the timer running, so
            // the next tick checks again.
            if (Form.ActiveForm != this)
            {
                return;
            }

            // The timer is stopped for the length of the tick and started again at its end, so
            // that if anything during the tick pumps messages, such as a modal popup, Tick cannot
            // run again inside this one.
            m_UpdateTimer.Stop();

            // Called once, before any pad or keyboard key is read in this tick.
            APIMethod.XInput_Update();

            List<LauncherCommonType.GraphicTabControl> gtablist = this.m_LauncherConfig.GetGraphicTabList();

            // Input is applied to each graphic tab that has an active page; a tab with no active
            // page is skipped entirely, keyboard included.
            foreach (var gtab in gtablist)
            {
                LauncherCommonType.GraphicTabPageControl gtab_active_page = gtab.GetActivePage();
                if (gtab_active_page == null)
                    continue;

                // For each enabled pad only the first triggered key is handled, tested in the
                // order A, X, B, Y, RIGHT_SHOULDER, RIGHT_THIMBLE, LEFT_TRIGGER. On a graphic tab
                // page X and Y go to the previous page and B and RIGHT_SHOULDER to the next; on
                // other controls the same keys become up, down, left and right.
                for (int padid = 0; padid < APIMethod.XInput_GetPadMax(); padid++)
                {
                    if (APIMethod.XInput_IsEnabled(padid) == false)
                        continue;

                    // Read inside the pad loop, so each pad acts on whatever control is current
                    // when its turn comes.
                    LauncherCommonType.BaseControl bctrl = gtab_active_page.GetForwardActiveControl();

                    if (APIMethod.XInput_GetPadKey(padid, FFType0SteamCLI.EnAppPadKey.A).trigger == true)
                    {
                        bctrl.OnPadKey_Enter();
                    }
                    else if (APIMethod.XInput_GetPadKey(padid, FFType0SteamCLI.EnAppPadKey.X).trigger == true)
                    {
                        if (bctrl.GetControlType() == LauncherCommonType.ControlType.GraphicTabPage)
                        {
                            GraphicTabMoveBackward(gtab);
                        }
                        else
                        {
                            bctrl.OnPadKey_Up();
                        }
                    }
                    else if (APIMethod.XInput_GetPadKey(padid, FFType0SteamCLI.EnAppPadKey.B).trigger == true)
                    {
                        if (bctrl.GetControlType() == LauncherCommonType.ControlType.GraphicTabPage)
                        {
                            GraphicTabMoveForward(gtab);
                        }
                        else
                        {
                            bctrl.OnPadKey_Down();
                        }
                    }
                    else if (APIMethod.XInput_GetPadKey(padid, FFType0SteamCLI.EnAppPadKey.Y).trigger == true)
                    {
                        if (bctrl.GetControlType() == LauncherCommonType.ControlType.GraphicTabPage)
                        {
                            GraphicTabMoveBackward(gtab);
                        }
                        else
                        {
                            bctrl.OnPadKey_Left();
                        }
                    }
                    else if (APIMethod.XInput_GetPadKey(padid, FFType0SteamCLI.EnAppPadKey.RIGHT_SHOULDER).trigger == true)
                    {
                        if (bctrl.GetControlType() == LauncherCommonType.ControlType.GraphicTabPage)
                        {
                            GraphicTabMoveForward(gtab);
                        }
                        else
                        {
                            bctrl.OnPadKey_Right();
                        }
                    }
                    else if (APIMethod.XInput_GetPadKey(padid, FFType0SteamCLI.EnAppPadKey.RIGHT_THIMBLE).trigger == true)
                    {
                        // RIGHT_THIMBLE and LEFT_TRIGGER step the page's forward control forward
                        // and backward; the new control is only reserved here and is focused after
                        // all input has been read.
                        LauncherCommonType.BaseControl move_ctrl = gtab_active_page.MoveForwardControl();
                        CursorNextMoveReserved(move_ctrl);
                    }
                    else if (APIMethod.XInput_GetPadKey(padid, FFType0SteamCLI.EnAppPadKey.LEFT_TRIGGER).trigger == true)
                    {
                        LauncherCommonType.BaseControl move_ctrl = gtab_active_page.MoveBackwardControl();
                        CursorNextMoveReserved(move_ctrl);
                    }
                }

                // The keyboard is read once per graphic tab rather than per pad, so with several
                // tabs holding an active page one key press reaches each of them. Enter presses
                // the current control, while the arrow keys only turn pages when a tab page itself
                // is the current control.
                LauncherCommonType.BaseControl bctrl2 = gtab_active_page.GetForwardActiveControl();
                if (APIMethod.XInput_GetKeyboardKey(FFType0SteamCLI.EnAppKeyboardKey.RET).trigger == true)
                {
                    bctrl2.OnPadKey_Enter();
                }
                else if (APIMethod.XInput_GetKeyboardKey(FFType0SteamCLI.EnAppKeyboardKey.UP).trigger == true ||
                            APIMethod.XInput_GetKeyboardKey(FFType0SteamCLI.EnAppKeyboardKey.RIGHT).trigger == true)
                {
                    if (bctrl2.GetControlType() == LauncherCommonType.ControlType.GraphicTabPage)
                    {
                        GraphicTabMoveForward(gtab);
                    }
                }
                else if (APIMethod.XInput_GetKeyboardKey(FFType0SteamCLI.EnAppKeyboardKey.DOWN).trigger == true ||
                            APIMethod.XInput_GetKeyboardKey(FFType0SteamCLI.EnAppKeyboardKey.LEFT).trigger == true)
                {
                    if (bctrl2.GetControlType() == LauncherCommonType.ControlType.GraphicTabPage)
                    {
                        GraphicTabMoveBackward(gtab);
                    }
                }
                else if (APIMethod.XInput_GetKeyboardKey(FFType0SteamCLI.EnAppKeyboardKey.TAB).trigger == true &&
                            APIMethod.XInput_GetKeyboardKey(FFType0SteamCLI.EnAppKeyboardKey.CTRL).press == true)
                {
                    // Ctrl+Tab is tested before plain Tab; in the other order Ctrl+Tab would match
                    // the plain Tab branch and move forward instead of backward.
                    LauncherCommonType.BaseControl move_ctrl = gtab_active_page.MoveBackwardControl();
                    CursorNextMoveReserved(move_ctrl);
                }
                else if (APIMethod.XInput_GetKeyboardKey(FFType0SteamCLI.EnAppKeyboardKey.TAB).trigger == true)
                {
                    LauncherCommonType.BaseControl move_ctrl = gtab_active_page.MoveForwardControl();
                    CursorNextMoveReserved(move_ctrl);
                }
            }

            //予約されている次回選択コントロールにカーソルを移動...
            //選択移動後、フォームにフォーカスがなくなって操作不能になってしまう問題修正
            if (m_CursorNextMoveReservedCtrl != null)
            {
                // The reservation is taken and cleared before acting on it; Focus below can raise
                // Enter, whose callbacks reserve again, and clearing first means such a
                // reservation is kept for the next tick instead of being wiped.
                LauncherCommonType.BaseControl bctrl = this.m_CursorNextMoveReservedCtrl;
                m_CursorNextMoveReservedCtrl = null;
                // A control whose forwardlink is not enabled is not moved to; its reservation is
                // still dropped.
                if (bctrl.forwardlink.IsEnabled())
                {
                    if (bctrl.GetControlType() != LauncherCommonType.ControlType.GraphicTabPage)
                    {
                        // Ordinary controls get real keyboard focus when they have a user
                        // operation control, while a tab page clears ActiveControl and leaves
                        // focus on the form itself.
                        Control ctrl = bctrl.GetUserOperationCtrl();
                        if (ctrl != null)
                        {
                            ctrl.Focus();
                            ctrl.Refresh();
                        }
                    }
                    else
                    {
                        //グラフィックタブページが選択されると
                        this.ActiveControl = null;
                    }

                    // Brings each tab's active page in line with the new selection: choosing a tab
                    // page resets its forward control to null, while an ordinary control becomes
                    // the forward control only on pages whose forward list holds its hash code.
                    foreach (var gtab in gtablist)
                    {
                        LauncherCommonType.GraphicTabPageControl gtab_page = gtab.GetActivePage();
                        if (gtab_page == null)
                            continue;

                        if (bctrl.GetControlType() == LauncherCommonType.ControlType.GraphicTabPage)
                        {
                            //リセット
                            gtab_page.ResetForwardControl(null);
                        }
                        else
                        {
                            if (gtab_page.ContainHashCodeToForwardList(bctrl.GetHashCode()) == true)
                            {
                                //有効な値が帰ってきたらリセット
                                gtab_page.ResetForwardControl(bctrl);
                            }
                        }
                    }
                    // Last, the cursor picture is moved next to the newly selected control.
                    CursorMove(bctrl);
                }
            }

            // Restarts the timer stopped at the top of the tick.
            m_UpdateTimer.Start();
        }

        //---------------------------------------------------------------------------------
        //グラフィックタブフォワード（画面はマイナスではなくプラスにアニメ移動なので順方向）
        //ページがループする
        //---------------------------------------------------------------------------------
        private void GraphicTabMoveForward(LauncherCommonType.GraphicTabControl gtab)
        {
            // The page index comes from the tab itself; the change is wrapped in SuspendLayout and
            // ResumeLayout(false) so the control swap is laid out once. The page that ends up
            // active is reserved, so when called from CommonUpdate the cursor lands on it at the
            // end of the same tick.
            int next_page_no = gtab.GetNextSendPageIndex();

            this.SuspendLayout();
            this.m_LauncherConfig.ChangeGraphicTabPage(gtab.GetNameTag(), next_page_no, m_Language);
            this.ResumeLayout(false);

            LauncherCommonType.GraphicTabPageControl gtab_page = gtab.GetActivePage();
            CursorNextMoveReserved(gtab_page);
        }

        //---------------------------------------------------------------------------------
        //グラフィックタブバックワード（画面はプラスではなくマイナスにアニメ移動なので順方向）
        //ページがループする
        //---------------------------------------------------------------------------------
        private void GraphicTabMoveBackward(LauncherCommonType.GraphicTabControl gtab)
        {
            // Mirrors GraphicTabMoveForward but takes the index from GetPrevSendPageIndex.
            int next_page_no = gtab.GetPrevSendPageIndex();

            this.SuspendLayout();
            this.m_LauncherConfig.ChangeGraphicTabPage(gtab.GetNameTag(), next_page_no, m_Language);
            this.ResumeLayout(false);

            LauncherCommonType.GraphicTabPageControl gtab_page = gtab.GetActivePage();
            CursorNextMoveReserved(gtab_page);
        }

        void LauncherForm_Load(object sender, EventArgs e)
        {
            // Invalidate followed by Update paints the form synchronously, so the first full paint
            // has finished before m_FormShown becomes true.
            this.Invalidate();
            this.Update();

            m_FormShown = true;
        }
        /// <summary>
        /// True once the Load handler has run.
        /// </summary>
        public bool IsFormShown()
        {
            return m_FormShown;
        }

        /// <summary>
        /// Meant to be read after the form closes: true only when the play button passed its "end"
        /// warnings.
        /// </summary>
        public bool IsStartedPlayGame()
        {
            return m_StartedPlayGame;
        }

        private void RefleshLanguage(string language)
        {
            // Layout is suspended for the whole build, since every control is created and
            // positioned here before the constructor adds any to the form.
            this.SuspendLayout();

            //---------------------------------------------------------------------------
            //モデルリスト重複をあらかじめ全て削除して初期化しておく
            //---------------------------------------------------------------------------

            LauncherCommonType.BaseControl bctrl = this.m_LauncherConfig.GetControlFromTagName("main_window", LauncherCommonType.ControlType.Window);
            if (bctrl != null)
            {
                RefleshWindowGroup(language, (LauncherCommonType.WindowControl)bctrl);
            }

            //---------------------------------------------------------------------------
            //メインウィンドウ初期化（局所生成してあるのでいったん削除）
            //---------------------------------------------------------------------------

            List<LauncherCommonType.BaseControl> ctrlist = this.m_LauncherConfig.GetControlList();
            // Each entry is built by its type's Reflesh*Group method; Information and Window
            // entries create nothing in this loop, and unknown types are skipped.
            for (int now_pos = 0; now_pos < ctrlist.Count; now_pos++)
            {
                bctrl = ctrlist[now_pos];

                switch (bctrl.GetControlType())
                {
                    case LauncherCommonType.ControlType.Information:
                        //information特別なので特に変化なし
                        break;
                    case LauncherCommonType.ControlType.Window:
                        //window特別なので特に変化なし
                        break;
                    case LauncherCommonType.ControlType.Panel:
                        RefleshPanelGroup(language, (LauncherCommonType.PanelControl)bctrl);
                        break;
                    case LauncherCommonType.ControlType.Label:
                        RefleshLabelGroup(language, (LauncherCommonType.LabelControl)bctrl);
                        break;
                    case LauncherCommonType.ControlType.Button:
                        RefleshButtonGroup(language, (LauncherCommonType.ButtonControl)bctrl);
                        break;
                    case LauncherCommonType.ControlType.CheckBox:
                        RefleshCheckboxGroup(language, (LauncherCommonType.CheckBoxControl)bctrl);
                        break;
                    case LauncherCommonType.ControlType.Pulldown:
                        RefleshPulldownGroup(language, (LauncherCommonType.PulldownControl)bctrl);
                        break;
                    case LauncherCommonType.ControlType.GraphicTab:
                        RefleshGraphicTabGroup(language, (LauncherCommonType.GraphicTabControl)bctrl);
                        break;
                    case LauncherCommonType.ControlType.Slider:
                        RefleshSliderGroup(language, (LauncherCommonType.SliderControl)bctrl);
                        break;
                    case LauncherCommonType.ControlType.PictureLabel:
                        RefleshPictureLabelGroup(language, (LauncherCommonType.PictureLabelControl)bctrl);
                        break;
                    case LauncherCommonType.ControlType.Cursor:
                        RefleshCursorGroup(language, (LauncherCommonType.CursorControl)bctrl);
                        break;
                    default:
                        break;
                }
            }

            //---------------------------------------------------------------------------
            //メインタブウィンドウ初期化
            //---------------------------------------------------------------------------
            bctrl = m_LauncherConfig.ResetGraphicTabPage(language);
            CursorNextMoveReserved(bctrl);

            this.ResumeLayout(false);
        }

        //-------------------------------------------
        //プレイゲームボタン
        //-------------------------------------------
        void ButtonClickPlayGame(object sender, EventArgs e)
        {
            //セーブデータシリアライズ
            SavedataSerialize();

            // Settings are serialized before the warning check, so they are saved even when an
            // "end" trigger marked "ReStarted" returns true here and the launch is cancelled,
            // leaving the form open.
            if (this.StartedWarningWindow("end") == true)
            {
                return;
            }

            // The flag is set before Close, so a caller that reads IsStartedPlayGame after the
            // form closes sees true.
            m_StartedPlayGame = true;
            m_UpdateTimer.Stop();
            this.Close();
        }

        //-------------------------------------------
        //ランチャー終了ボタン
        //-------------------------------------------
        void ButtonClickLauncherExit(object sender, EventArgs e)
        {
            // Closing through the exit button never starts the game and does not serialize
            // settings.
            m_StartedPlayGame = false;
            m_UpdateTimer.Stop();
            this.Close();
        }

        //-------------------------------------------
        //外部から強制的にウィンドウ終了	
        //-------------------------------------------
        public void ForcedClose()
        {
            // Ignored until the Load handler has run, so a close request that arrives before the
            // form is shown leaves it alone.
            if (this.m_FormShown == false)
            {
                return;
            }

            m_StartedPlayGame = false;
            m_UpdateTimer.Stop();
            this.Close();
        }

        //-------------------------------------------
        //ポップアップ操作	
        //-------------------------------------------
        public int ShowPopupDialog(LauncherCommonType.PopupInfo popup, Font font, Color font_color)
        {
            // Runs SelectForm modally with this form and the language type, reads its result
            // before disposing it, and returns that result to the caller.
            SelectForm popup_form = new SelectForm(popup, font, font_color, this, this.m_LanguageType);
            popup_form.ShowDialog();

            int select_result = popup_form.GetSelectResult();
            popup_form.Dispose();
            return select_result;
        }

        private bool StartedWarningWindow(string timing)
        {
            // Without a "warning_window" entry, or with its trigger switched off, no popup is
            // shown and the caller is told to carry on.
            LauncherCommonType.BaseControl wctrl = this.m_LauncherConfig.GetControlFromTagName("warning_window", LauncherCommonType.ControlType.Window);
            if (wctrl == null)
            {
                return false;
            }

            LauncherCommonType.WindowControl war_window = (LauncherCommonType.WindowControl)wctrl;

            //トリガー使用判定
            if (war_window.trigger.GetUse() == false)
            {
                return false;
            }

            // Triggers are walked in list order and only those whose m_timing equals the argument
            // are considered. A trigger fires when every one of its conditions passes, so an empty
            // condition list always fires, and several triggers can show popups one after another.
            List<LauncherCommonType.TriggerInfo.Trigger> trig = war_window.trigger.m_trigger;
            foreach (var trigger in trig)
            {
                if (timing != trigger.m_timing)
                {
                    continue;
                }

                //コンディション
                bool pass = true;
                foreach (var cond in trigger.m_condition)
                {
                    if (this.StartedWarningWindowCheckCondition(cond) == false)
                    {
                        pass = false;
                        break;
                    }
                }

                if (pass == true)
                {
                    // The popup uses the warning window's font and colour, and its selection
                    // result is not used.
                    this.ShowPopupDialog(trigger.m_popup, war_window.font.GetFont(m_Language), war_window.font.GetFontColor());

                    // The first firing trigger marked "ReStarted" ends the walk and returns true,
                    // so later triggers for the same timing are not shown.
                    if (trigger.m_dispose == "ReStarted")
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Fails for a null condition and for any method name not listed here, which makes the
        /// whole trigger fail; each listed method also needs its options present.
        /// </summary>
        private bool StartedWarningWindowCheckCondition(LauncherCommonType.TriggerInfo.Condition condition)
        {
            if (condition == null)
            {
                return false;
            }

            if (condition.m_method == "CheckBoxCheckValue")
            {
                // Passes when the checkbox named by m_chk_tag exists and its last selected value
                // equals option 0; a missing checkbox fails the condition.
                if (condition.IsOpt(0) == true)
                {
                    LauncherCommonType.BaseControl bctrl = this.m_LauncherConfig.GetControlFromTagName(condition.m_chk_tag, LauncherCommonType.ControlType.CheckBox);
                    if (bctrl != null && bctrl.GetLastSelectedValue() == condition.GetOpt(0))
                    {
                        return true;
                    }
                }
            }
            else if (condition.m_method == "PulldownCheckValue")
            {
                // Same test as the checkbox case, applied to a pulldown.
                if (condition.IsOpt(0) == true)
                {
                    LauncherCommonType.BaseControl bctrl = this.m_LauncherConfig.GetControlFromTagName(condition.m_chk_tag, LauncherCommonType.ControlType.Pulldown);
                    if (bctrl != null && bctrl.GetLastSelectedValue() == condition.GetOpt(0))
                    {
                        return true;
                    }
                }
            }
            else if (condition.m_method == "TestUnusableScreenDPI")
            {
                // Needs both options and passes when DisplaySetting.CheckUsableDisplaySetting
                // reports the setting unusable for them.
                if (condition.IsOpt(0) == true && condition.IsOpt(1) == true &&
                    DisplaySetting.CheckUsableDisplaySetting(32, condition.GetOpt(0), condition.GetOpt(1)) == false)
                {
                    return true;
                }
            }
            else if (condition.m_method == "CheckSaveDataDamage")
            {
                // Option 0 must be present, but its value is not compared; the condition passes
                // whenever the save data damage flag is set.
                if (condition.IsOpt(0) == true)
                {
                    if (m_ErrorSaveDataDamage == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        //-------------------------------------------
        //リンク対象ピックアップ
        //連携初期処理は外部で実施しているので、ここでは次の状態への遷移だけ
        // EnableState.Linkに対してのみ状態をセットする
        //-------------------------------------------
        private void LinkControlSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Ignored during construction; after that the combo box is matched back to its config
            // entry by GetHashCode and pulldown type, and the entry's last selected value, not
            // anything from the event args, is passed on.
            if (this.m_CallbackEnable == false)
            {
                return;
            }

            LauncherCommonType.BaseControl bctrl = m_LauncherConfig.GetControlFromHashCode(sender.GetHashCode(), LauncherCommonType.ControlType.Pulldown);
            if (bctrl != null)
            {
                m_LauncherConfig.LinkStateChanged(bctrl.GetNameTag(), bctrl.GetLastSelectedValue());
            }
        }
        private void LinkControlCheckedChanged(object sender, System.EventArgs e)
        {
            if (this.m_CallbackEnable == false)
            {
                return;
            }

            // Same as the pulldown case, matching a checkbox entry.
            LauncherCommonType.BaseControl bctrl = m_LauncherConfig.GetControlFromHashCode(sender.GetHashCode(), LauncherCommonType.ControlType.CheckBox);
            if (bctrl != null)
            {
                m_LauncherConfig.LinkStateChanged(bctrl.GetNameTag(), bctrl.GetLastSelectedValue());
            }
        }
        private void LinkControlClick(object sender, System.EventArgs e)
        {
            //ボタンなので状態
            // EnableState.Link になったら、予め登録した動作をする処理
            if (this.m_CallbackEnable == false)
            {
                return;
            }

            // Buttons carry no value, so every click is reported to LinkStateChanged as 1.
            LauncherCommonType.BaseControl bctrl = m_LauncherConfig.GetControlFromHashCode(sender.GetHashCode(), LauncherCommonType.ControlType.Button);
            if (bctrl != null)
            {
                m_LauncherConfig.LinkStateChanged(bctrl.GetNameTag(), 1);
            }
        }

        //-------------------------------------------
        //グラフィックタブボタン
        //-------------------------------------------
        private void GraphicTabButtonClickCallback(object sender, System.EventArgs e)
        {
            if (this.m_CallbackEnable == false)
            {
                return;
            }

            LauncherCommonType.BaseControl bctrl = null;

            this.SuspendLayout();
            // The config resolves the clicked tab label from its hash code and switches the page;
            // only when it returns a GraphicTab is that tab's new active page reserved for the
            // cursor.
            bctrl = this.m_LauncherConfig.ChangeGraphicTabPage(sender.GetHashCode(), m_Language);
            this.ResumeLayout(false);

            if (bctrl != null && bctrl.GetControlType() == LauncherCommonType.ControlType.GraphicTab)
            {
                LauncherCommonType.GraphicTabControl gtab = (LauncherCommonType.GraphicTabControl)bctrl;
                LauncherCommonType.GraphicTabPageControl gtab_page = gtab.GetActivePage();

                CursorNextMoveReserved(gtab_page);
            }
        }

        //-------------------------------
        //ツールチップの表示位置を設定
        //-------------------------------
        void toolTip_common_Popup(object sender, PopupEventArgs e)
        {
            //ツールチップのオブジェクト
            AppendToolTip atip = (AppendToolTip)sender;
            // Only the shared normal tooltip records its control; the two are compared by hash
            // code.
            if (atip.GetHashCode() == m_ToolTipNormal.GetHashCode())
            {
                m_ToolTipNormalActiveCtrl = e.AssociatedControl;
            }
            //ポップアップのサイズを取得
            string tip_str = atip.GetHintText(e.AssociatedControl);
            // With empty hint text the default size is kept; otherwise the size is measured from
            // the tooltip's font and the height is raised by half, so a 20 px text height gives a
            // 30 px tooltip.
            if (string.IsNullOrEmpty(tip_str) == false)
            {
                Size tip_size = LauncherUtil.CalcStringDrawSize(
                                            atip.GetFont(),
                                            tip_str);

                //ポップアップのサイズを拡張
                tip_size.Height = (int)(tip_size.Height * 1.5f);
                e.ToolTipSize = tip_size;
            }
        }
        void toolTip_common_Draw(object sender, DrawToolTipEventArgs e)
        {
            //ツールチップのオブジェクト
            AppendToolTip atip = (AppendToolTip)sender;

            // Draws the default background and border, then the text centred both ways on one line
            // in the active caption text colour; HotkeyPrefix None shows an ampersand as itself.
            e.DrawBackground();
            e.DrawBorder();
            StringFormat SF = new StringFormat();
            SF.Alignment = StringAlignment.Center;
            SF.LineAlignment = StringAlignment.Center;
            SF.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            SF.FormatFlags = StringFormatFlags.NoWrap;

            Font fnt = atip.GetFont();

            e.Graphics.DrawString(
                e.ToolTipText,
                fnt,
                SystemBrushes.ActiveCaptionText,
                e.Bounds,
                SF
            );

        }


        private void LabelEnterCallback(object sender, System.EventArgs e)
        {
            LauncherCommonType.BaseControl bctrl;

            // Click and Enter on labels both end here. The lookup passes ControlType.None, unlike
            // the link callbacks; if it finds nothing, null is reserved, which clears any pending
            // reservation, and the next tick moves nothing.
            bctrl = m_LauncherConfig.GetControlFromHashCode(sender.GetHashCode(), LauncherCommonType.ControlType.None);

            CursorNextMoveReserved(bctrl);
        }

        private void ButtonEnterCallback(object sender, System.EventArgs e)
        {
            LauncherCommonType.BaseControl bctrl;

            // Buttons reserve themselves on both Click and Enter, so a mouse click places the
            // cursor even without a focus change.
            bctrl = m_LauncherConfig.GetControlFromHashCode(sender.GetHashCode(), LauncherCommonType.ControlType.None);

            CursorNextMoveReserved(bctrl);
        }

        private void CheckboxEnterCallback(object sender, System.EventArgs e)
        {
            LauncherCommonType.BaseControl bctrl;

            // Same as the button callback, for checkboxes.
            bctrl = m_LauncherConfig.GetControlFromHashCode(sender.GetHashCode(), LauncherCommonType.ControlType.None);

            CursorNextMoveReserved(bctrl);
        }

        private void ComboboxEnterCallback(object sender, System.EventArgs e)
        {
            LauncherCommonType.BaseControl bctrl;

            // Combo boxes reserve themselves on Enter only.
            bctrl = m_LauncherConfig.GetControlFromHashCode(sender.GetHashCode(), LauncherCommonType.ControlType.None);

            CursorNextMoveReserved(bctrl);
        }

        private void TrackbarEnterCallback(object sender, EventArgs e)
        {
            LauncherCommonType.BaseControl bctrl;
            // Same as the other Enter callbacks, for trackbars.
            bctrl = m_LauncherConfig.GetControlFromHashCode(sender.GetHashCode(), LauncherCommonType.ControlType.None);

            CursorNextMoveReserved(bctrl);
        }

        private void TrackbarMouseDownCallback(object sender, MouseEventArgs e)
        {
            LauncherCommonType.BaseControl bctrl;

            // MouseDown on a trackbar reserves it as well, alongside its Enter event.
            bctrl = m_LauncherConfig.GetControlFromHashCode(sender.GetHashCode(), LauncherCommonType.ControlType.None);

            CursorNextMoveReserved(bctrl);
        }
        private void ButtonChangeUICuesCallback(object sender, System.Windows.Forms.UICuesEventArgs e)
        {
        }

        /// <summary>
        /// Holds the one pending cursor target; later reservations overwrite earlier ones before a
        /// tick applies them. Clicking a tab label first reserves the label's entry through
        /// LabelEnterCallback, then GraphicTabButtonClickCallback reserves the active page, which
        /// wins.
        /// </summary>
        LauncherCommonType.BaseControl m_CursorNextMoveReservedCtrl = null;
        private void CursorNextMoveReserved(LauncherCommonType.BaseControl bc)
        {
            m_CursorNextMoveReservedCtrl = bc;
        }

        private void CursorMove(LauncherCommonType.BaseControl bc)
        {
            // Places the "selected_cursor" picture to the left of the given control, vertically
            // centred on it, and sets the picture's background colour.
            if (bc == null)
            {
                return;
            }

            Rectangle r = bc.GetInclusiveRectangle();
            if (bc.GetControlType() == LauncherCommonType.ControlType.GraphicTabPage)
            {
                Control ctrl = bc.GetUserOperationCtrl();
                // A tab page uses its user operation control's area: ClientRectangle always starts
                // at (0, 0), so its Location is set to the control's Location to put it in the
                // parent's coordinates.
                r = ctrl.ClientRectangle;
                r.Location = ctrl.Location;
            }

            // The anchor is the left edge at mid height: a rectangle at x 100, y 50 and height 20
            // gives (100, 60).
            int cX = r.Left;
            int cY = r.Top + (r.Bottom - r.Top) / 2;

            LauncherCommonType.BaseControl pc = this.m_LauncherConfig.GetControlFromTagName("selected_cursor", LauncherCommonType.ControlType.Cursor);
            AppendControl.AppendPictureBox picbox = pc.GetControl<AppendControl.AppendPictureBox>(LauncherCommonType.BaseControl.EnControlID.PictureBox);
            if (picbox != null)
            {
                // The picture is shifted left by 110% of its width and up by half its height: a
                // 16×16 picture anchored at (100, 60) goes to (83, 52), since 17.6 is cut to 17.
                cX -= (int)(picbox.Size.Width * 1.1f);
                cY -= picbox.Size.Height / 2;

                picbox.Location = new Point(cX, cY);
                // The back colour is reset first, then replaced by the control's cursor_color when
                // that is in use, otherwise by its user operation control's back colour, or black
                // when there is none.
                picbox.ResetBackColor();
                picbox.Refresh();

                //カーソルカラー設定があるならコントロールの背景色を無視(ヘッドアップ表示時はコントロールを透明にする必要があるため)
                if (bc.cursor_color.GetUse() == true)
                {
                    picbox.BackColor = bc.cursor_color.GetColor();
                }
                else
                {
                    Control uctrl = bc.GetUserOperationCtrl();
                    if (uctrl != null)
                    {
                        picbox.BackColor = uctrl.BackColor;
                    }
                    else
                    {
                        picbox.BackColor = Color.Black;
                    }
                }
            }
        }

        //-------------------------------------------
        //ファイル　シリアライズ
        //-------------------------------------------
        private void SavedataSerialize()
        {
            // Each control entry saves itself, in the config's list order.
            List<LauncherCommonType.BaseControl> ctrlist = this.m_LauncherConfig.GetControlList();

            foreach (var item in ctrlist)
            {
                item.SaveSerialize();
            }
        }

        //-------------------------------------------
        //ファイル　逆シリアライズ
        //-------------------------------------------
        private void SavedataDeserialize()
        {
            //各コントロール毎に処理を渡す
            List<LauncherCommonType.BaseControl> ctrlist = this.m_LauncherConfig.GetControlList();

            // Each control entry restores itself, in the config's list order; the constructor only
            // calls this after the checksum matched.
            foreach (var item in ctrlist)
            {
                item.SaveDeserialize();
            }
        }

        //-------------------------------------------
        //フォーカス移動リスト挿入処理
        //-------------------------------------------

        //コンボボックス
        public void RefleshPulldownGroup(string language, LauncherCommonType.PulldownControl info)
        {
            //接続
            AppendControl.AppendLabel cTextBox = this.DynamicMakeControlLabel(info.GetNameTag(), info.GetPriority() + 1);
            // The caption label is made one priority above the combo box so it is added earlier
            // and drawn above it where they overlap.
            AppendControl.AppendComboBox cComboBox = this.DynamicMakeControlComboBox(info.GetNameTag(), info.GetPriority());

            info.SetControl(LauncherCommonType.BaseControl.EnControlID.Label, cTextBox);
            info.SetControl(LauncherCommonType.BaseControl.EnControlID.ComboBox, cComboBox);

            //データ
            cTextBox.Text = info.expl_text.GetText(language);

            // Each item keeps its config ID next to its translated text, so selection below is
            // matched by ID rather than by list position.
            cComboBox.Items.Clear();
            foreach (LauncherCommonType.PulldownItem temp in info.pulldown.pulldown)
            {
                LauncherCommonType.PulldownItemObject data_obj = new LauncherCommonType.PulldownItemObject();
                data_obj.SetID(temp.id);
                data_obj.SetText(temp.text.GetText(language));
                cComboBox.Items.Add(data_obj);
            }

            //設定
            //ツールチップと機能パーツ
            this.ControlToolTipConfig<AppendControl.AppendLabel>(cTextBox, info.tooltip, language);
            // Both the caption and the combo box show the same tooltip text.
            this.ControlToolTipConfig<AppendControl.AppendComboBox>(cComboBox, info.tooltip, language);

            //フォント設定
            this.ControlFontConfig<AppendControl.AppendLabel>(ref cTextBox, info.font, language);
            this.ControlFontConfig<AppendControl.AppendComboBox>(ref cComboBox, info.font, language);

            //サイズ調整
            this.ControlSizeConfig<AppendControl.AppendComboBox>(ref cComboBox, info.scale);

            //自動調整
            this.ControlPosConfig<AppendControl.AppendLabel>(ref cTextBox, info.scale);
            // The label is sized to its text only after its font is set, so the measured size
            // matches what is drawn.
            cTextBox.Size = LauncherUtil.CalcStringDrawSize(cTextBox.Font, cTextBox.Text);

            //タブページ位置補正
            this.ControlTabPagePosCorrect<AppendControl.AppendLabel>(ref cTextBox, info.tabreg);

            //テキストウィンドウのサイズに合わせてセットアップ
            Point now_pos = cTextBox.Location;
            // The combo box sits one font height plus a sixth of it, rounded up, below the label:
            // an 18 px font gives a gap of 18 + 3 = 21 px.
            now_pos.Y = now_pos.Y + cTextBox.Font.Height + (int)Math.Ceiling((float)cTextBox.Font.Height / 6);
            cComboBox.Location = now_pos;

            //背景色設定
            this.ControlBackColorConfig<AppendControl.AppendLabel>(ref cTextBox, info.color);
            this.ControlBackColorConfig<AppendControl.AppendComboBox>(ref cComboBox, info.color);

            //初期選択inedxを検索...セーブデータを優先する
            int selected_idx = 0;
            // A saved value wins over the config default, and with neither the ID 0 is looked for.
            if (info.savelog.GetUse() == true)
            {
                selected_idx = info.savelog.GetSaveLog();
            }
            else if (info.def.GetUse() == true)
            {
                selected_idx = info.def.GetDefault(language);
            }


            //カレントを設定
            for (int pos = 0; pos < cComboBox.Items.Count; pos++)
            {
                LauncherCommonType.PulldownItemObject data_obj = (LauncherCommonType.PulldownItemObject)cComboBox.Items[pos];
                if (data_obj.GetID() == selected_idx)
                {
                    cComboBox.SelectedIndex = pos;
                }
            }

            // Run last, once every part has its final position and size.
            info.CalcInclusiveRectangle();
        }

        //ラベル
        public void RefleshLabelGroup(string language, LauncherCommonType.LabelControl info)
        {
            //接続
            AppendControl.AppendLabel cTextBox = this.DynamicMakeControlLabel(info.GetNameTag(), info.GetPriority());

            // A plain label gets no tooltip, and it is sized to its text only after its font and
            // position are set.
            info.SetControl(LauncherCommonType.BaseControl.EnControlID.Label, cTextBox);

            //データ
            cTextBox.Text = info.expl_text.GetText(language);

            //設定
            //フォント設定
            this.ControlFontConfig<AppendControl.AppendLabel>(ref cTextBox, info.font, language);

            //位置設定
            this.ControlPosConfig<AppendControl.AppendLabel>(ref cTextBox, info.scale);

            //タブページ位置補正
            this.ControlTabPagePosCorrect<AppendControl.AppendLabel>(ref cTextBox, info.tabreg);

            //自動調整
            cTextBox.Size = LauncherUtil.CalcStringDrawSize(cTextBox.Font, cTextBox.Text);

            //背景色設定
            this.ControlBackColorConfig<AppendControl.AppendLabel>(ref cTextBox, info.color);

            info.CalcInclusiveRectangle();
        }

        //チェックボックス
        public void RefleshCheckboxGroup(string language, LauncherCommonType.CheckBoxControl info)
        {
            //接続
            AppendControl.AppendCheckBox cCheckBox = this.DynamicMakeControlCheckBox(info.GetNameTag(), info.GetPriority());

            //コントロール状態に登録
            info.SetControl(LauncherCommonType.BaseControl.EnControlID.CheckBox, cCheckBox);

            //データ
            cCheckBox.Text = info.expl_text.GetText(language);

            //設定
            //ツールチップと機能パーツ
            this.ControlToolTipConfig<AppendControl.AppendCheckBox>(cCheckBox, info.tooltip, language);

            //フォント設定
            this.ControlFontConfig<AppendControl.AppendCheckBox>(ref cCheckBox, info.font, language);

            //位置設定
            this.ControlPosConfig<AppendControl.AppendCheckBox>(ref cCheckBox, info.scale);

            //タブページ位置補正
            this.ControlTabPagePosCorrect<AppendControl.AppendCheckBox>(ref cCheckBox, info.tabreg);

            //背景色設定
            this.ControlBackColorConfig<AppendControl.AppendCheckBox>(ref cCheckBox, info.color);

            // Saved value first, then the config default, otherwise 0.
            int data_first_index = 0;
            if (info.savelog.GetUse() == true)
            {
                data_first_index = info.savelog.GetSaveLog();
            }
            else if (info.def.GetUse() == true)
            {
                data_first_index = info.def.GetDefault(language);
            }

            //カレントを設定
            if (data_first_index > 0)
            {
                cCheckBox.Checked = true;
            }
            else
            {
                cCheckBox.Checked = false;
            }

            info.CalcInclusiveRectangle();
        }

        //ボタン
        public void RefleshButtonGroup(string language, LauncherCommonType.ButtonControl info)
        {
            //接続
            AppendControl.AppendButton cButton = this.DynamicMakeControlButton(info.GetNameTag(), info.GetPriority());

            //コントロール状態に登録
            info.SetControl(LauncherCommonType.BaseControl.EnControlID.Button, cButton);

            //データ
            cButton.Text = info.expl_text.GetText(language);

            //設定
            //ツールチップと機能パーツ
            this.ControlToolTipConfig<AppendControl.AppendButton>(cButton, info.tooltip, language);

            //フォント設定
            this.ControlFontConfig<AppendControl.AppendButton>(ref cButton, info.font, language);

            //サイズ補正
            this.ControlSizeConfig<AppendControl.AppendButton>(ref cButton, info.scale);

            //位置設定
            this.ControlPosConfig<AppendControl.AppendButton>(ref cButton, info.scale);

            //タブページ位置補正
            this.ControlTabPagePosCorrect<AppendControl.AppendButton>(ref cButton, info.tabreg);

            //色
            this.ControlBackColorConfig<AppendControl.AppendButton>(ref cButton, info.color);

            //ボタン
            if ((info.spattr.GetUse() == true) && (info.spattr.GetSpAttribute() == "ButtonClickPlayGame"))
            {
                // The special attribute string hooks the play or exit handler; these run after
                // LinkControlClick and ButtonEnterCallback, which were subscribed when the button
                // was made.
                cButton.Click += ButtonClickPlayGame;
            }
            if ((info.spattr.GetUse() == true) && (info.spattr.GetSpAttribute() == "ButtonClickLauncherExit"))
            {
                cButton.Click += ButtonClickLauncherExit;
            }

            info.CalcInclusiveRectangle();
        }

        //パネル
        public void RefleshPanelGroup(string language, LauncherCommonType.PanelControl info)
        {
            //接続
            AppendControl.AppendPanel cPanel = this.DynamicMakeControlPanel(info.GetNameTag(), info.GetPriority());

            //コントロール状態に登録
            info.SetControl(LauncherCommonType.BaseControl.EnControlID.Panel, cPanel);

            //設定
            //フォント設定
            this.ControlFontConfig<AppendControl.AppendPanel>(ref cPanel, info.font, language);

            //サイズ・位置設定
            this.ControlSizeConfig<AppendControl.AppendPanel>(ref cPanel, info.scale);
            this.ControlPosConfig<AppendControl.AppendPanel>(ref cPanel, info.scale);

            //タブページ位置補正
            this.ControlTabPagePosCorrect<AppendControl.AppendPanel>(ref cPanel, info.tabreg);

            //背景色設定
            this.ControlBackColorConfig<AppendControl.AppendPanel>(ref cPanel, info.color);

            //背景画像
            if (info.backimage.GetUse() == true)
            {
                cPanel.BackgroundImageLayout = ImageLayout.Stretch;
                // The background image is looked up by resource name and stretched over the panel.
                cPanel.BackgroundImage = (Image)FFType0Launcher.Properties.Resources.ResourceManager.GetObject(info.backimage.m_image);
            }

            info.CalcInclusiveRectangle();
        }

        //トラックバー
        public void RefleshSliderGroup(string language, LauncherCommonType.SliderControl info)
        {
            //トラックバー + ラベル x 3 = スライダーが出来あがる

            //接続
            AppendControl.AppendLabel cLabel0 = this.DynamicMakeControlLabel(info.GetNameTag(), info.GetPriority() + 1);
            // The caption label is one priority above the min and max labels and the trackbar one
            // below them, so the labels are added earlier and drawn above the trackbar where they
            // overlap.
            AppendControl.AppendLabel cLabel1 = this.DynamicMakeControlLabel(info.GetNameTag() + "_min", info.GetPriority());
            AppendControl.AppendLabel cLabel2 = this.DynamicMakeControlLabel(info.GetNameTag() + "_max", info.GetPriority());
            AppendControl.AppendTrackBar cTrackBar = this.DynamicMakeControlTrackBar(info.GetNameTag(), info.GetPriority() - 1);            //フォーカスされやすいように優先度を下げる

            //コントロール状態に登録
            info.SetControl(LauncherCommonType.BaseControl.EnControlID.Label, cLabel0);
            info.SetControl(LauncherCommonType.BaseControl.EnControlID.Label_Res1, cLabel1);
            info.SetControl(LauncherCommonType.BaseControl.EnControlID.Label_Res2, cLabel2);
            info.SetControl(LauncherCommonType.BaseControl.EnControlID.TrackBar, cTrackBar);

            //データ
            cLabel0.Text = info.expl_text.GetText(language);
            cLabel1.Text = info.min_text.GetText(language);
            cLabel2.Text = info.max_text.GetText(language);

            // The trackbar's minimum is left at its default of 0, so range_num sets the top of the
            // range.
            cTrackBar.Maximum = info.range_num;

            //設定

            //ツールチップと機能パーツ
            this.ControlToolTipConfig<AppendControl.AppendLabel>(cLabel0, info.tooltip, language);
            this.ControlToolTipConfig<AppendControl.AppendLabel>(cLabel1, info.tooltip, language);
            this.ControlToolTipConfig<AppendControl.AppendLabel>(cLabel2, info.tooltip, language);
            this.ControlToolTipConfig<AppendControl.AppendTrackBar>(cTrackBar, info.tooltip, language);

            //フォント設定
            this.ControlFontConfig<AppendControl.AppendLabel>(ref cLabel0, info.font, language);

            //minとmaxは少し小さいフォントにしておく
            Font label_min_max_font = new Font(cLabel0.Font.Name, (float)Math.Floor(cLabel0.Font.Size * 0.8f));
            cLabel1.Font = label_min_max_font;
            cLabel2.Font = label_min_max_font;

            // The trackbar is sized before the labels are placed, because the max label's position
            // below depends on its width.
            this.ControlSizeConfig<AppendControl.AppendTrackBar>(ref cTrackBar, info.scale);

            //位置設定
            this.ControlPosConfig<AppendControl.AppendLabel>(ref cLabel0, info.scale);

            //タブページ位置補正
            this.ControlTabPagePosCorrect<AppendControl.AppendLabel>(ref cLabel0, info.tabreg);

            //左のラベルと右のラベルの座標を調整する
            //各ラベルの高さの調整は、あらかじめフォントサイズを調整しているのでこちらでは行わない

            //左ラベルは少し下に、右ラベルは右に、トラックバーは間に、そして左ラベルの幅とこの右ラベルの幅は調整しないように
            //テキスト幅計算のため、一旦使用...
            Point cLabelPos = cLabel0.Location;
            // The min label starts one caption font height below the caption.
            cLabelPos.Y = cLabelPos.Y + cLabel0.Font.Height;
            Point cTrackPos = cLabelPos;
            cLabel1.Location = cLabelPos;

            //左ラベルの右端を
            int XpReal = 0;
            // The max label's text width is measured on a scratch bitmap, with a 200 px layout
            // width for the measurement.
            Bitmap temp_bitmap = new Bitmap(300, cLabel2.Font.Height);
            Graphics tg = Graphics.FromImage(temp_bitmap);
            StringFormat Format = new StringFormat();
            tg.DrawString(cLabel2.Text, cLabel2.Font, Brushes.Black, 0, 0, Format);
            SizeF MeasuredStringSize = tg.MeasureString(cLabel2.Text, cLabel2.Font, 200, Format);
            tg.Dispose();
            Format.Dispose();
            temp_bitmap.Dispose();
            XpReal = (int)Math.Floor(MeasuredStringSize.Width);
            // The max label is right-aligned to the trackbar: a 200 px trackbar and a measured
            // width of 31.7 px, cut to 31, put it 169 px right of the caption's X.
            cLabelPos.X = cLabelPos.X + (cTrackBar.Size.Width - XpReal);
            cLabel2.Location = cLabelPos;

            //トラックバーの座標も調整
            cTrackPos.Y = cTrackPos.Y + cLabel1.Font.Height;
            // The trackbar goes one min-label font height below the min label.
            cTrackBar.Location = cTrackPos;

            //バックカラー決定前にラベル自動調整
            cLabel0.Size = LauncherUtil.CalcStringDrawSize(cLabel0.Font, cLabel0.Text);
            cLabel1.Size = LauncherUtil.CalcStringDrawSize(cLabel1.Font, cLabel1.Text);
            cLabel2.Size = LauncherUtil.CalcStringDrawSize(cLabel2.Font, cLabel2.Text);

            //背景色設定
            this.ControlBackColorConfig<AppendControl.AppendLabel>(ref cLabel0, info.color);
            this.ControlBackColorConfig<AppendControl.AppendLabel>(ref cLabel1, info.color);
            this.ControlBackColorConfig<AppendControl.AppendLabel>(ref cLabel2, info.color);
            this.ControlBackColorConfig<AppendControl.AppendTrackBar>(ref cTrackBar, info.color);

            //カレントを設定
            int data_first_index = 0;
            if (info.savelog.GetUse() == true)
            {
                data_first_index = info.savelog.GetSaveLog();
            }
            else if (info.def.GetUse() == true)
            {
                data_first_index = info.def.GetDefault(language);
            }

            // The starting value is clamped to 0 through Maximum: with range_num 10, a saved -3
            // becomes 0 and 14 becomes 10.
            if (data_first_index < 0)
            {
                data_first_index = 0;
            }
            if (data_first_index >= cTrackBar.Maximum)
            {
                data_first_index = cTrackBar.Maximum;
            }
            cTrackBar.Value = data_first_index;

            info.CalcInclusiveRectangle();
        }

        //ラベル画像へのピクチャーをプリセットしておいて情報のみ制御する場合
        //コントロールコンストラクタ初回起動時に実行する
        public void RefleshPictureLabelGroup(string language, LauncherCommonType.PictureLabelControl info)
        {
            //接続
            AppendControl.AppendPictureBox cPictureBox = this.DynamicMakeControlPictureBox(info.GetNameTag(), info.GetPriority());
            AppendControl.AppendLabel cTextBox = this.DynamicMakeControlLabel(info.GetNameTag(), info.GetPriority());

            info.SetControl(LauncherCommonType.BaseControl.EnControlID.PictureBox, cPictureBox);
            info.SetControl(LauncherCommonType.BaseControl.EnControlID.Label, cTextBox);

            //データ
            LauncherCommonType.ImageInfo imageinfo = null;
            // Each image in use is loaded from resources by name, run through CreatePicture with
            // its rectangle list, and the resulting bitmap is stored back on that image entry.
            if (info.variable_image_info.GetUse() == true)
            {
                List<LauncherCommonType.ImageInfo> list = info.variable_image_info.GetImageList();
                foreach (var item in list)
                {
                    if (item.GetUse() == true)
                    {
                        Bitmap picdata = (Bitmap)FFType0Launcher.Properties.Resources.ResourceManager.GetObject(item.GetImageName());
                        if (picdata != null)
                        {
                            Bitmap copydata = cPictureBox.CreatePicture(picdata, item.GetRectangleList(), true, language);
                            if (copydata != null)
                            {
                                item.SetBitmap(copydata);
                            }
                        }
                    }
                }
                // The config default picks which image is shown first; the same default key picks
                // the text below.
                imageinfo = info.variable_image_info.GetImageInfo(info.def.GetDefault(language));
                if (imageinfo != null && imageinfo.GetUse() == true)
                {
                    cPictureBox.SetupPicture(imageinfo.GetBitmap(), true);
                }
            }

            //設定
            //フォント設定
            this.ControlFontConfig<AppendControl.AppendLabel>(ref cTextBox, info.font, language);

            //ラベル所得
            LauncherCommonType.TextInfo tmp_textinfo = info.variable_text_info.GetTextInfo(info.def.GetDefault(language));
            // An unused text entry shows a fixed error string instead.
            if (tmp_textinfo.GetUse() == true)
            {
                cTextBox.Text = tmp_textinfo.GetText(language);
            }
            else
            {
                cTextBox.Text = "error not find text";
            }

            //最大幅でボックスを自動調整
            Size uSize = info.variable_text_info.GetTextMaxSize(cTextBox.Font, language);
            //余白を修正
            uSize.Width = (int)(uSize.Width * 0.9167f);
            // The label is given 91.67% of the widest text width: 240 px becomes 220. Labels on
            // the "tab_page_keyboard_config" page always get 230 px.
            if (info.tabreg.tab_name == "tab_page_keyboard_config")
            {
                uSize.Width = 230;
            }
            cTextBox.Size = uSize;

            //位置設定
            this.ControlPosConfig<AppendControl.AppendLabel>(ref cTextBox, info.scale);

            //タブページ位置補正
            this.ControlTabPagePosCorrect<AppendControl.AppendLabel>(ref cTextBox, info.tabreg);

            // The label's corrected position anchors the picture, which sits in a slot as wide as
            // the widest image, with the label moved right past that slot.
            Point labelpos = cTextBox.Location;

            //ラベルの位置-->アイコンの外枠
            if (imageinfo != null)
            {
                // The picture box is shrunk to the largest image's width and height where it is
                // bigger than them.
                Size picsize = cPictureBox.Size;
                if (picsize.Width > imageinfo.GetImageMaxWidth())
                {
                    picsize.Width = imageinfo.GetImageMaxWidth();
                }
                if (picsize.Height > imageinfo.GetImageMaxHeight())
                {
                    picsize.Height = imageinfo.GetImageMaxHeight();
                }
                cPictureBox.Size = picsize;


                //X座標を画像の最大幅を基準に設定
                Point now_pos2 = labelpos;
                // With a 32 px slot, a 24×24 picture, a label at (10, 100) and a 16 px font, the
                // picture goes to (14, 96) and the label moves to x 42.
                now_pos2.X = now_pos2.X + (imageinfo.GetImageMaxWidth() - cPictureBox.Size.Width) / 2;
                now_pos2.Y = now_pos2.Y + (cTextBox.Font.Height - cPictureBox.Size.Height) / 2;
                cPictureBox.Location = now_pos2;


                labelpos.X += imageinfo.GetImageMaxWidth();
                cTextBox.Location = labelpos;
            }

            //背景色設定。ボックス単独の色設定では非常に大きいイメージ変更の時に「枠」が見えるので…
            this.ControlBackColorConfig<AppendControl.AppendLabel>(ref cTextBox, info.color);
            // Label and picture get the same back colour, as the comment above explains.
            this.ControlBackColorConfig<AppendControl.AppendPictureBox>(ref cPictureBox, info.color);

            info.CalcInclusiveRectangle();
        }

        //カーソル
        //ラベル画像へのピクチャーをプリセットしておいて情報のみ制御する場合
        //image_infoからcreatepictureを使用して1つの画像データから複数画像を展開する
        //コントロールコンストラクタ初回起動時に実行する
        public void RefleshCursorGroup(string language, LauncherCommonType.CursorControl info)
        {
            // The cursor picture is built once here; CursorMove later moves it and resets its back
            // colour.
            AppendControl.AppendPictureBox cPictureBox = this.DynamicMakeControlPictureBox(info.GetNameTag(), info.GetPriority());
            info.SetControl(LauncherCommonType.BaseControl.EnControlID.PictureBox, cPictureBox);

            //データ
            if (info.image_info.GetUse() == true)
            {
                Bitmap picdata = (Bitmap)FFType0Launcher.Properties.Resources.ResourceManager.GetObject(info.image_info.GetImageName());
                if (picdata != null)
                {
                    Bitmap copydata = cPictureBox.CreatePicture(picdata, info.image_info.GetRectangleList(), true, language);
                    if (copydata != null)
                    {
                        //透過処理
                        Color c = Color.White;
                        // White pixels in the cut-out bitmap become transparent before it is
                        // stored.
                        copydata.MakeTransparent(c);

                        //セーブ
                        info.image_info.SetBitmap(copydata);
                    }
                }
                cPictureBox.SetupPicture(info.image_info.GetBitmap(), true);
                // This is only a starting location; the first cursor move repositions the picture.
                cPictureBox.Location = new Point(200, 200);

                cPictureBox.BackColor = Color.Transparent;
            }


            info.CalcInclusiveRectangle();
        }


        //グラフィックタブ
        public void RefleshGraphicTabGroup(string language, LauncherCommonType.GraphicTabControl info)
        {
            //座標取得
            Point i_aspect = info.scale.GetPosition();
            // Position and size come from the scale entry, with its offset added to the position,
            // as ControlPosConfig does for other controls.
            Point i_offbase = info.scale.GetOffset();
            Size i_aspect_size = info.scale.GetSize();

            //座標に各座標調整分をプラスで加味しておく
            i_aspect.X += i_offbase.X;
            i_aspect.Y += i_offbase.Y;

            LauncherCommonType.AlignInfo i_info = info.btn_info.GetAlign();

            //ボタン上下div幅
            int divsize = info.btn_info.GetDivSize() > 0 ? i_aspect_size.Height / (100 / info.btn_info.GetDivSize()) : 0;
            //ボタン左右差サイズ
            int cocIntervalSize = i_info.GetAlignBetween() > 0f ? (int)(i_aspect_size.Width / (100.0f / i_info.GetAlignBetween())) : 0;
            //ボタン左端位置サイズ
            int cocLeftmarginSize = i_info.GetAlignLeft() > 0f ? (int)(i_aspect_size.Width / (100.0f / i_info.GetAlignLeft())) : 0;
            //ボタン右端位置サイズ
            int cocRightmarginSize = i_info.GetAlignRight() > 0f ? (int)(i_aspect_size.Width / (100.0f / i_info.GetAlignRight())) : 0;
            //ボタン上端位置サイズ
            int cocUpmarginSize = i_info.GetAlignUp() > 0f ? (int)(i_aspect_size.Height / (100.0f / i_info.GetAlignUp())) : 0;
            //ボタン下端位置サイズ
            int cocBottomMarginSize = i_info.GetAlignBottom() > 0f ? (int)(i_aspect_size.Height / (100.0f / i_info.GetAlignBottom())) : 0;

            //Button座標の算出
            int bUpper_x = cocLeftmarginSize + i_aspect.X;
            // Percentages are taken of the tab's size. With origin (10, 20), size 400×300, div
            // size 20, left, right and between 5, up 10 and bottom 5: divsize = 300 / (100 / 20) =
            // 60 and the button strip runs from (30, 50) to (390, 65). The div size uses integer
            // division first, so 30 gives 300 / 3 = 100, not 90.
            int bUpper_y = cocUpmarginSize + i_aspect.Y;
            int bBottom_x = (i_aspect_size.Width - cocRightmarginSize) + i_aspect.X;
            int bBottom_y = (divsize - cocBottomMarginSize) + i_aspect.Y;

            // Buttons share the strip's width minus the gaps: with 3 pages, (360 − 2 × 20) / 3 =
            // 106 px each, 15 px high.
            int bWidth = ((bBottom_x - bUpper_x) - (cocIntervalSize * (info.tab_page.Count - 1))) / info.tab_page.Count;
            int bheight = (bBottom_y - bUpper_y);

            //パネル座標算出
            int uX = i_aspect.X;
            // Every page's panel fills the area below the div line, here (10, 80) at 400×240.
            int uY = divsize + i_aspect.Y;
            int bX = i_aspect.X + i_aspect_size.Width;
            int bY = i_aspect.Y + i_aspect_size.Height;

            int pWidth = (bX - uX);
            int pHeight = (bY - uY);

            //ラベル下端座標算出
            int lWidth = bWidth;           //上端サイズ
            // The joint label fills the gap between the button bottom and the panel top, 80 − 65 =
            // 15 px in the example, and is as wide as a button.
            int lheight = (uY - bBottom_y);

            //ここまででボタンとパネルのサイズが決まった。
            //イメージロードと画像の調整

            for (int loop = 0; loop < info.tab_page.Count; loop++)
            {
                LauncherCommonType.GraphicTabPageControl tab_page_info = info.tab_page[loop];

                // Pages are numbered by their position in tab_page.
                tab_page_info.page_no = loop;

                //Buttonコントロール生成
                AppendControl.AppendLabel iButton = this.DynamicMakeControlGraphicTabLButton(tab_page_info.GetNameTag(), tab_page_info.GetPriority());
                tab_page_info.SetControl(LauncherCommonType.BaseControl.EnControlID.Label, iButton);

                //フォント設定
                this.ControlFontConfig<AppendControl.AppendLabel>(ref iButton, info.font, language);

                //データ設定
                iButton.Text = tab_page_info.text.GetText(language);

                //ツールチップと機能パーツ
                this.ControlToolTipConfig<AppendControl.AppendLabel>(iButton, info.tooltip, language);

                //位置
                Point i_button_pos = new Point(bUpper_x + (bWidth * loop) + (cocIntervalSize * loop), bUpper_y);
                iButton.Location = i_button_pos;

                //サイズ
                Size i_button_size = new Size(bWidth, bheight);
                iButton.Size = i_button_size;

                //フラットスタイル（大体ボタンはフラットスタイル）
                iButton.FlatStyle = FlatStyle.Flat;

                //色
                this.ControlBackColorConfig<AppendControl.AppendLabel>(ref iButton, tab_page_info.tab_color.SearchColor("tab_active"));

                //画像読み込みの指定があるならstreachで設定
                if (tab_page_info.tab_image.GetUse() == true)
                {
                    iButton.BackgroundImageLayout = ImageLayout.Stretch;
                }

                //ページ画面作成
                AppendControl.AppendPanel pPanel = this.DynamicMakeControlGraphicTabPanel(tab_page_info.GetNameTag(), tab_page_info.GetPriority());
                tab_page_info.SetControl(LauncherCommonType.BaseControl.EnControlID.Panel, pPanel);

                //フォント設定
                this.ControlFontConfig<AppendControl.AppendPanel>(ref pPanel, info.font, language);

                //ツールチップと機能パーツ
                this.ControlToolTipConfig<AppendControl.AppendPanel>(pPanel, info.tooltip, language);

                Point i_panel_pos = new Point(uX, uY);
                // All panels get the same rectangle, so the pages of a tab overlap in one area.
                pPanel.Location = i_panel_pos;

                Size i_panel_size = new Size(pWidth, pHeight);
                pPanel.Size = i_panel_size;

                //色
                this.ControlBackColorConfig<AppendControl.AppendPanel>(ref pPanel, tab_page_info.tab_color.SearchColor("back"));

                //画像読み込みの指定があるならstreachで設定
                if (tab_page_info.tab_image.GetUse() == true)
                {
                    pPanel.BackgroundImageLayout = ImageLayout.Stretch;
                    pPanel.BackgroundImage = (Image)FFType0Launcher.Properties.Resources.ResourceManager.GetObject(tab_page_info.tab_image.SearchImageName("back", language));
                }

                //酷似保護色ラベル作成（あくまでもボタンの色が変わったと見せるための物で機能部品では無い）
                AppendControl.AppendLabel SimilarColor = this.DynamicMakeControlGraphicTabLabelToJoint("joint_" + tab_page_info.GetNameTag(), tab_page_info.GetPriority());
                // The joint label sits directly below its button; it also switches the page when
                // clicked.
                tab_page_info.SetControl(LauncherCommonType.BaseControl.EnControlID.Label_Res1, SimilarColor);

                //フォント設定
                this.ControlFontConfig<AppendControl.AppendLabel>(ref SimilarColor, info.font, language);

                //ツールチップと機能パーツ
                this.ControlToolTipConfig<AppendControl.AppendLabel>(SimilarColor, info.tooltip, language);

                //位置調整（ボタンの下に配置）
                Point i_similarcolor_pos = new Point(bUpper_x + (bWidth * loop) + (cocIntervalSize * loop), bUpper_y + bheight);
                SimilarColor.Location = i_similarcolor_pos;

                //サイズ調整
                Size i_similarcolor_size = new Size(lWidth, lheight);
                SimilarColor.Size = i_similarcolor_size;

                //色
                this.ControlBackColorConfig<AppendControl.AppendLabel>(ref SimilarColor, tab_page_info.tab_color.SearchColor("joint"));

                //画像読み込みの指定があるならstreachで設定
                if (tab_page_info.tab_image.GetUse() == true)
                {
                    SimilarColor.BackgroundImageLayout = ImageLayout.Stretch;
                    SimilarColor.BackgroundImage = (Image)FFType0Launcher.Properties.Resources.ResourceManager.GetObject(tab_page_info.tab_image.SearchImageName("joint", language));
                }
            }

            info.CalcInclusiveRectangle();
        }

        //ウィンドウ
        public void RefleshWindowGroup(string language, LauncherCommonType.WindowControl info)
        {
            //テキスト
            this.Text = info.title_text.GetText(language);

            //フォント
            m_ToolTipNormal.SetFont(info.font.GetFont(language));
            if (info.scale.GetUse())
            {
                //タイトルバーの分を加算する必要あり
                //現在のサイズとクライアントサイズの差分を加算
                int i_delta_X = (this.Size.Width - this.ClientSize.Width);
                int i_delta_Y = (this.Size.Height - this.ClientSize.Height);

                //座標とサイズからRectangleを作成（余白）
                Size aspect_size = info.scale.GetSize();

                aspect_size.Width += i_delta_X;
                aspect_size.Height += i_delta_Y;

                this.Size = aspect_size;
            }

            //色
            if (info.color.GetUse())
            {
                this.BackColor = info.color.GetColor();
            }

            info.CalcInclusiveRectangle();
        }

        //ツールチップ設定
        private void ControlToolTipConfig<T>(T ctrl, LauncherCommonType.ToolTipInfo tip_info, string language) where T : Control
        {
            // Controls whose entry has no tooltip get no hint text.
            if (tip_info.GetUse())
            {
                m_ToolTipNormal.AppendSetToolTip(ctrl, tip_info.GetTipText(language));
            }
        }

        //背景色、コントロールごとに背景色指定で
        private void ControlBackColorConfig<T>(ref T ctrl, LauncherCommonType.ColorInfo col_info) where T : Control
        {
            // Without a configured colour a control is made transparent.
            if (col_info.GetUse())
            {
                ctrl.BackColor = col_info.GetColor();
            }
            else
            {
                ctrl.BackColor = Color.Transparent;
            }
        }

        //サイズ、コントロールごとにサイズ指定で
        private void ControlSizeConfig<T>(ref T ctrl, LauncherCommonType.ScaleInfo scale_info) where T : Control
        {
            //幅調整
            if (scale_info.GetUse())
            {
                // With the scale entry unused, the control keeps the size it was created with.
                Size aspect = scale_info.GetSize();
                ctrl.Size = aspect;
            }
        }

        //座標、コントロールごとに座標指定で
        private void ControlPosConfig<T>(ref T ctrl, LauncherCommonType.ScaleInfo scale_info) where T : Control
        {
            //位置の調整
            if (scale_info.GetUse())
            {
                // The offset is added to the position: position (100, 40) with offset (5, -10)
                // places the control at (105, 30).
                Point scale_pos = scale_info.GetPosition();
                Point scale_offset = scale_info.GetOffset();
                scale_pos.X += scale_offset.X;
                scale_pos.Y += scale_offset.Y;
                ctrl.Location = scale_pos;
            }
        }

        //フォント設定
        private void ControlFontConfig<T>(ref T ctrl, LauncherCommonType.FontInfo font_info, string language) where T : Control
        {
            //フォントの設定
            if (font_info.GetUse() == true)
            {
                ctrl.Font = font_info.GetFont(language);
                ctrl.ForeColor = font_info.GetFontColor();
            }
            else
            {
                ctrl.Font = new Font("Arial Unicode MS", 8f);
                ctrl.ForeColor = Color.Black;
            }
        }

        //テンプレートからの位置補正（タブページ）
        private void ControlTabPagePosCorrect<T>(ref T ctrl, LauncherCommonType.TabRegInfo reg_info) where T : Control
        {
            // Adds the named tab page's start position to the control's current location, so it
            // must run after ControlPosConfig and only once; a second call would add the offset
            // twice.
            if (reg_info.GetUse() == true)
            {
                Point reg_pos = this.m_LauncherConfig.GetGraphicTabPageControlStartPos(reg_info.tab_name);

                reg_pos.X = reg_pos.X + ctrl.Location.X;
                reg_pos.Y = reg_pos.Y + ctrl.Location.Y;

                ctrl.Location = reg_pos;
            }
        }

        //------------------------------------------------------
        // PictureBoxを、設定画面から持ってきたコード
        //Controlを、基本的に登録順に並び替えてみる
        //------------------------------------------------------

        //ControlButton
        private AppendControl.AppendButton DynamicMakeControlButton(string name, int priority)
        {
            // Each generated control starts at (0, 0) with a 10×10 size and a visible error text
            // that remains if the config never sets the text.
            AppendControl.AppendButton Control = new AppendControl.AppendButton();

            Control.Location = new Point(0, 0);
            Control.Name = "button_" + name;
            Control.Size = new Size(10, 10);
            Control.Text = "error config text";
            Control.UseVisualStyleBackColor = true;

            //分かりやすさ重視...初めから有効にしてあるのをやめるので今は設定しない
            Control.TabStop = false;
            //順に表示するはずだが、デフォルト0は怖いので一応0
            Control.TabIndex = 0;

            //押した時と、入った時の追加処理
            Control.Click += LinkControlClick;
            Control.Click += ButtonEnterCallback;
            Control.Enter += ButtonEnterCallback;

            Control.ChangeUICues += ButtonChangeUICuesCallback;

            // Registering here is what gets the control onto the form in the constructor, placed
            // by its priority.
            m_ControlItemList.Add(new ControlItem(priority, Control));

            return Control;
        }

        //ControlCheckBox
        private AppendControl.AppendCheckBox DynamicMakeControlCheckBox(string name, int priority)
        {
            AppendControl.AppendCheckBox Control = new AppendControl.AppendCheckBox();

            // AutoSize lets the checkbox size itself to its text and font, so no size config is
            // applied to it.
            Control.AutoSize = true;
            Control.Location = new Point(0, 0);
            Control.Name = "checkBox_" + name;
            Control.Size = new Size(10, 10);
            Control.Text = "error config text";
            Control.UseVisualStyleBackColor = true;

            //値が変わったらやる処理
            Control.CheckedChanged += LinkControlCheckedChanged;

            //フォーカスが処理
            Control.Click += CheckboxEnterCallback;
            Control.Enter += CheckboxEnterCallback;

            Control.TabStop = false;
            Control.TabIndex = 0;


            m_ControlItemList.Add(new ControlItem(priority, Control));

            return Control;
        }

        //ControlLabel
        private AppendControl.AppendLabel DynamicMakeControlLabel(string name, int priority)
        {
            AppendControl.AppendLabel Control = new AppendControl.AppendLabel();

            // AutoSize is off because the Reflesh*Group methods set label sizes from measured text
            // or fixed widths.
            Control.AutoSize = false;
            Control.Location = new Point(0, 0);
            Control.Name = "label_" + name;
            Control.Size = new Size(10, 10);
            Control.Text = "error config text";

            //フォーカスが処理
            Control.Click += LabelEnterCallback;
            Control.Enter += LabelEnterCallback;

            Control.TabStop = false;
            //順に表示するはずだが、デフォルト0は怖いので一応0
            Control.TabIndex = 0;

            m_ControlItemList.Add(new ControlItem(priority, Control));

            return Control;
        }

        //ControlComboBox
        private AppendControl.AppendComboBox DynamicMakeControlComboBox(string name, int priority)
        {
            AppendControl.AppendComboBox Control = new AppendControl.AppendComboBox();

            // DropDownList lets the user only pick from the items, never type a value.
            Control.DropDownStyle = ComboBoxStyle.DropDownList;
            Control.ForeColor = System.Drawing.SystemColors.WindowText;
            Control.FormattingEnabled = true;
            Control.Location = new Point(0, 0);
            Control.Name = "comboBox_" + name;
            Control.Size = new Size(10, 10);

            //値が変わったらやる処理
            Control.SelectedIndexChanged += LinkControlSelectedIndexChanged;

            //フォーカスが処理
            Control.Enter += ComboboxEnterCallback;

            //初期化は合わせない

            Control.TabStop = false;
            Control.TabIndex = 0;

            m_ControlItemList.Add(new ControlItem(priority, Control));

            return Control;
        }


        //ControlPanel
        private AppendControl.AppendPanel DynamicMakeControlPanel(string name, int priority)
        {
            AppendControl.AppendPanel Control = new AppendControl.AppendPanel();

            Control.Location = new Point(0, 0);
            Control.Name = "panel_" + name;
            Control.Size = new Size(10, 10);
            Control.TabStop = false;
            Control.TabIndex = 0;

            m_ControlItemList.Add(new ControlItem(priority, Control));

            return Control;
        }

        //ControlGraphicTabButton
        private AppendControl.AppendButton DynamicMakeControlGraphicTabButton(string name, int priority)
        {
            // A flat, light grey button with no border and a stretched background whose click
            // switches graphic tab pages; it is registered like the other controls.
            AppendControl.AppendButton Control = new AppendControl.AppendButton();

            Control.BackColor = System.Drawing.Color.LightGray;
            Control.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            Control.FlatAppearance.BorderSize = 0;
            Control.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            Control.Location = new Point(0, 0);
            Control.Name = "button_" + name;
            Control.Size = new Size(10, 10);
            Control.TabStop = false;
            Control.TabIndex = 0;
            Control.Text = "button_" + name;
            Control.UseMnemonic = false;
            Control.UseVisualStyleBackColor = false;

            //押したらページ切り替える処理
            Control.Click += GraphicTabButtonClickCallback;

            m_ControlItemList.Add(new ControlItem(priority, Control));

            return Control;
        }

        //ControlGraphicTabLButton
        private AppendControl.AppendLabel DynamicMakeControlGraphicTabLButton(string name, int priority)
        {
            // Built on a normal label, so the label's own Click and Enter handlers are kept and
            // GraphicTabButtonClickCallback is added after them.
            AppendControl.AppendLabel Control = this.DynamicMakeControlLabel(name, priority);

            //グラフィックタブ（Label使用）

            Control.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            Control.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            Control.AutoSize = false;
            Control.TabIndex = 0;

            //押したらページ切り替える処理
            Control.Click += GraphicTabButtonClickCallback;

            return Control;
        }

        //ControlGraphicTabPanel
        private AppendControl.AppendPanel DynamicMakeControlGraphicTabPanel(string name, int priority)
        {
            // A light grey panel for one tab page, registered like the other controls;
            // RefleshGraphicTabGroup then sets its real position, size and colour.
            AppendControl.AppendPanel Control = new AppendControl.AppendPanel();

            Control.BackColor = System.Drawing.Color.LightGray;
            Control.Location = new Point(0, 0);
            Control.Name = "panel_" + name;
            Control.Size = new Size(10, 10);
            Control.TabStop = false;
            Control.TabIndex = 0;

            m_ControlItemList.Add(new ControlItem(priority, Control));

            return Control;
        }

        //ControlGraphicTabPanelToJoint
        private AppendControl.AppendPanel DynamicMakeControlGraphicTabPanelToJoint(string name, int priority)
        {
            // A light grey panel registered like the other controls, with the "panel_" name
            // prefix.
            AppendControl.AppendPanel Control = new AppendControl.AppendPanel();

            Control.BackColor = System.Drawing.Color.LightGray;
            Control.Location = new Point(0, 0);
            Control.Name = "panel_" + name;
            Control.Size = new Size(10, 10);
            Control.TabStop = false;
            Control.TabIndex = 0;

            m_ControlItemList.Add(new ControlItem(priority, Control));

            return Control;
        }

        //ControlGraphicTabLabelToJoint
        private AppendControl.AppendLabel DynamicMakeControlGraphicTabLabelToJoint(string name, int priority)
        {
            // Built on a normal label with empty text; clicking it also switches the page, like
            // the tab label above it.
            AppendControl.AppendLabel Control = this.DynamicMakeControlLabel(name, priority);

            Control.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            Control.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            Control.AutoSize = false;
            Control.Text = "";
            Control.TabIndex = 0;

            //押したらページ切り替える処理
            Control.Click += GraphicTabButtonClickCallback;

            return Control;
        }

        //ControlTrackBar
        private AppendControl.AppendTrackBar DynamicMakeControlTrackBar(string name, int priority)
        {
            // A LargeChange of 2 moves the value by two steps on a page click or page key.
            AppendControl.AppendTrackBar Control = new AppendControl.AppendTrackBar();

            Control.LargeChange = 2;
            Control.Location = new Point(0, 0);
            Control.Name = "trackBar_" + name;
            Control.Size = new Size(10, 10);
            Control.TabStop = false;

            //順に表示するはずだが、デフォルト0は怖いので一応0
            Control.TabIndex = 0;

            //フォーカスが処理
            Control.MouseDown += TrackbarMouseDownCallback;
            Control.Enter += TrackbarEnterCallback;

            m_ControlItemList.Add(new ControlItem(priority, Control));

            return Control;
        }

        //ControlPictureBox
        private AppendControl.AppendPictureBox DynamicMakeControlPictureBox(string name, int priority)
        {
            // Zoom scales the image to fit the box while keeping its aspect ratio.
            AppendControl.AppendPictureBox Control = new AppendControl.AppendPictureBox();

            Control.Location = new Point(0, 0);
            Control.Name = "pictureBox_" + name;
            Control.Size = new Size(10, 10);
            Control.TabStop = false;
            Control.TabIndex = 0;

            Control.SizeMode = PictureBoxSizeMode.Zoom;

            m_ControlItemList.Add(new ControlItem(priority, Control));

            return Control;
        }

    }
}
