/*
 * Runs a Steam-hosted launcher. It refuses to start a second instance, then initializes Steam, the
 * cipher and the native system-data layer. It loads the save data by comparing the cloud and local
 * copies, shows the launcher form, and repeats that load-and-show cycle while a cloud check asks
 * for a reboot. Two 10 ms WinForms timers poll whether Steam Cloud's enabled state changes, one
 * during loading and one while the form is open; they write into the two static status structs
 * that the loading loop and Main read afterwards. If the user chose to play, the data is saved to
 * both places, Steam is shut down, and the game is started through a temporary batch file.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace SteamLauncher
{
    /// <summary>
    /// All launcher state lives in static fields, so the timer handlers, the loading loop and Main
    /// share it without passing references; the status structs are static fields, so handlers
    /// change the stored copy directly.
    /// </summary>
    static class MainProgram
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [MTAThread]
        static void Main(string[] args)
        {
            //多重起動防止
            string proc = Process.GetCurrentProcess().ProcessName;
            // The list includes the current process, so a count above one means another process
            // with the same name is already running; this copy then exits without any message.
            Process[] process_list = Process.GetProcessesByName(proc);
            if (process_list.Length > 1)
            {
                // Returning here skips Steam and cipher setup, so nothing needs to be finalized.
                return;
            }

            //Steam初期化を行う
            if (!SteamInitialize())
            {
                // SteamInitialize returns false when the Steam restart check fails; at that point
                // the cipher and DLL are not yet initialized, so a plain return is enough.
                return;
            }
            //通信用の暗号鍵を作成する
            APIMethod.CipherInit();

            // Set before any form is created, including the popups that LoadSystemData and
            // CheckDestroySystemData may show inside the loop below.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //システムデータ用のＤＬＬ初期化
            APIMethod.SysDataInit();

            //初期値設定
            bool b_run = true;

            // XInput-Init
            APIMethod.XInput_Init();
            // Reads the controller state once, right after initialization and before any form
            // exists.
            APIMethod.XInput_Update();

            //再起動がある限り繰り返す
            do
            {
                //ランチャーXMLを開く
                m_launcher_config = new LauncherConfig();
                // The config is rebuilt on every pass, so a rebooted launcher starts again from
                // freshly deserialized data for the language Steam reported.
                m_launcher_config.InnerDataDeserialize(m_language);

                //システムデータを読み込む
                bool watched = false;
                // LoadSystemData sets watched to true only for the Nothing_Cloud and Nothing_Local
                // comparisons, where a cloud copy may become available later; it never returns
                // Destruct, because that value is turned into Default before its loop exits.
                EnLoadingResult result = LoadSystemData(m_launcher_config, m_language, ref watched);

                //システムデータ読み込みから得た結果からロード画面を作成する
                bool is_cloud_load = (result != EnLoadingResult.Default);
                // is_cloud_load is therefore true only when data came from Local or Cloud. Init
                // also clears m_watched_finish and m_reboot for this pass, so a reboot request
                // from an earlier pass does not carry over.
                m_mainform_watched_status.Init(new LauncherForm(m_launcher_config, m_language, is_cloud_load), result);

                //クラウドの状態を監視する
                Timer timer_watched = new Timer();
                // This is a WinForms timer, so Tick runs on the UI thread, and only while
                // Application.Run below is pumping messages.
                timer_watched.Tick += new EventHandler(MainFormWatchedSteamCloudStatus);
                timer_watched.Interval = 10;
                if (watched)
                {
                    // When watched is false the timer is never started, so the form is never
                    // checked for newer cloud data.
                    timer_watched.Start();
                }

                //ランチャー起動
                Application.Run(m_mainform_watched_status.m_main_form);
                //クラウドの監視を停止する
                if (watched)
                {
                    // Stopped after the form has closed so it cannot fire during the next pass or
                    // after the loop ends.
                    timer_watched.Stop();
                }

                //遊びに行ったかどうかを取得する
                b_run = m_mainform_watched_status.m_main_form.IsStartedPlayGame();

                //次の処理へ
                m_mainform_watched_status.m_main_form = null;

            } while (m_mainform_watched_status.m_reboot);

            //遊びに行っていたらゲームを起動する
            if (b_run)
            {
                //セーブファイル作成
                if(!SaveSystemData())
                {
                    //システムデータの更新に失敗しました
                    LauncherCommonType.BaseControl base_control = m_launcher_config.GetControlFromTagName("sysdata_window", LauncherCommonType.ControlType.Window);
                    // The cast assumes the "sysdata_window" control is a WindowControl; the same
                    // lookup pattern is used for every popup in this class.
                    LauncherCommonType.WindowControl win_control = (LauncherCommonType.WindowControl)base_control;
                    LauncherCommonType.PopupInfo popup_info = win_control.popup_list.GetPopupInfo("failed_save_systemdata");
                    // Shows the save-failure message; after it is closed, the flow still goes on
                    // to shut down Steam and start the game.
                    SelectForm message_window = new SelectForm(popup_info, win_control.font.GetFont(m_language_s), win_control.font.GetFontColor(), null, m_language);
                    // Application.Run blocks until the popup window closes.
                    Application.Run(message_window);
                }

                // Steam is shut down before StartedPlayGame, which blocks until the game's command
                // process exits.
                SteamFinalize();

                //ゲームスタート
                StartedPlayGame(m_launcher_config);
            }
            //終了
            APIMethod.CipherFinalize();
            // Reached whether or not the game was started; the cipher is released before the final
            // Steam shutdown.
            SteamFinalize();
        }


        /// <summary>
        /// Steam初期化を行う
        /// </summary>
        /// <returns>成功の可否</returns>
        static bool SteamInitialize()
        {
            //パスが違ったら起動を受け付けない
            if (!APIMethod.SteamMethodRestartAppIfNecessary(k_SteamAppId))
            {
                // When this returns false, SteamMethodInit is never called and m_language and
                // m_language_s keep their field defaults.
                return false;
            }

            //初期化
            APIMethod.SteamMethodInit();

            //言語情報取得
            m_language = (LauncherCommonType.Language)APIMethod.SteamMethodGameLanguage();
            // m_language_s is the key passed to every font lookup (GetFont) below, so it must be
            // set before any popup is built.
            m_language_s = LauncherCommonType.GetLanguageString(m_language);

            //OK
            return true;
        }

        /// <summary>
        /// Steam終了処理を行う
        /// </summary>
        static void SteamFinalize()
        {
            //必ず呼び出す
            APIMethod.SteamMethodShutdown();
        }


        /// <summary>
        /// メインフォームのクラウド監視関数
        /// </summary>
        static void MainFormWatchedSteamCloudStatus(object sender, EventArgs e)
        {
            // The form field is null between passes, because Main clears it after Application.Run
            // returns.
            LauncherForm mainform = m_mainform_watched_status.m_main_form;
            // Acts at most once per launcher pass. It waits until the form is shown and Steam
            // Cloud is enabled, then sets m_watched_finish so later ticks do nothing. If the cloud
            // never becomes enabled, it never acts.
            if (mainform != null && mainform.IsFormShown() && !m_mainform_watched_status.m_watched_finish && APIMethod.SteamMethodCloudIsCloudEnabled())
            {
                m_mainform_watched_status.m_watched_finish = true;

                //パス取得
                string cloud_path = LauncherUtil.GetCloudSaveDataPath();
                // These are the same two paths LoadSystemData compared, so the checks below see
                // the files as they are now.
                string local_path = LauncherUtil.GetLocalSaveDataPath();

                //popup_window作成用
                LauncherCommonType.BaseControl base_control = m_launcher_config.GetControlFromTagName("sysdata_window", LauncherCommonType.ControlType.Window);
                // This window control supplies both the popup texts and the font for the reboot
                // prompts.
                LauncherCommonType.WindowControl win_control = (LauncherCommonType.WindowControl)base_control;

                //状況に応じてメッセージを出して再起動するか選ばせる
                switch (m_mainform_watched_status.m_loading_result)
                {
                    // Default means nothing was loaded, so any cloud file that now exists is
                    // offered as newer data.
                    case EnLoadingResult.Default:
                        {
                            //ランチャー初期化データなら、クラウドのデータを読み込んでもらう
                            if (APIMethod.SteamMethodCloudExistsFile(cloud_path))
                            {
                                //最新のデータを取得できます
                                LauncherCommonType.PopupInfo popup_info = win_control.popup_list.GetPopupInfo("watched_cloud_sysdat_latest_cloud");
                                // A dialog result of 1 or more counts as acceptance: m_reboot is
                                // set and the form is force-closed, so Application.Run in Main
                                // returns and the do-while loop loads the data again.
                                if (mainform.ShowPopupDialog(popup_info, win_control.font.GetFont(m_language_s), win_control.font.GetFontColor()) >= 1)
                                {
                                    m_mainform_watched_status.m_reboot = true;
                                    mainform.ForcedClose();
                                }
                            }
                        }
                        break;
                    // Data already came from the cloud, so there is nothing to offer.
                    case EnLoadingResult.Cloud:
                        //何もしない
                        break;
                    // Local data is in use, so its timestamp is now compared against the cloud
                    // copy that has become available.
                    case EnLoadingResult.Local:
                        {
                            //ローカルのデータを使っているときには、最新にするか確認する
                            FFType0SteamCLI.EnTimestampCompareResult result = APIMethod.SysDataCompareTimestamp(cloud_path, local_path);
                            // If the cloud copy is newer, the user is offered a reboot that will
                            // load it.
                            if (result == FFType0SteamCLI.EnTimestampCompareResult.Approve_Cloud)
                            {
                                //最新のデータを取得できます
                                LauncherCommonType.PopupInfo popup_info = win_control.popup_list.GetPopupInfo("watched_cloud_sysdat_latest_cloud");
                                if (mainform.ShowPopupDialog(popup_info, win_control.font.GetFont(m_language_s), win_control.font.GetFontColor()) >= 1)
                                {
                                    m_mainform_watched_status.m_reboot = true;
                                    mainform.ForcedClose();
                                }
                            }
                            else if (result == FFType0SteamCLI.EnTimestampCompareResult.Approve_Local)
                            {
                                //クラウドと比べて、ローカルが最新です
                                LauncherCommonType.PopupInfo popup_info = win_control.popup_list.GetPopupInfo("watched_cloud_sysdat_latest_local");
                                // Even when local is newer, acceptance triggers a reboot; on the
                                // next pass LoadSystemData sees Approve_Local and asks whether to
                                // push the local data to the cloud.
                                if (mainform.ShowPopupDialog(popup_info, win_control.font.GetFont(m_language_s), win_control.font.GetFontColor()) >= 1)
                                {
                                    m_mainform_watched_status.m_reboot = true;
                                    mainform.ForcedClose();
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// システムデータの読み込み処理を行う
        /// </summary>
        /// <param name="config">設定</param>
        /// <param name="language">表示する言語</param>
        /// <param name="need_watched">クラウドの状況を監視して復帰情報取得するかどうか</param>
        /// <returns>ローダー状況</returns>
        static EnLoadingResult LoadSystemData(LauncherConfig config, LauncherCommonType.Language language, ref bool need_watched)
        {
            //初期値作成
            EnLoadingResult result = EnLoadingResult.Default;
            // The out flag is cleared at once, so every return path reports a definite value.
            need_watched = false;

            //パス取得
            string cloud_path = LauncherUtil.GetCloudSaveDataPath();
            // The cloud path and the local path are both passed to each native load, save and
            // compare call below.
            string local_path = LauncherUtil.GetLocalSaveDataPath();

            //ディレクトリ（フォルダ）が無かったら作る（エラーは返さない）
            string directory = Path.GetDirectoryName(local_path);
            // Makes sure the local save folder exists before any local read or write.
            Directory.CreateDirectory(directory);

            //クラウド監視用タイマー
            Timer timer_watched = new Timer();
            // This timer only sets b_is_change_status. It fires only while a message loop runs,
            // which here means inside the Application.Run calls for the popups in this loop.
            timer_watched.Tick += new EventHandler(LoadSystemDataWatchedSteamCloudStatus);
            timer_watched.Interval = 10;

            //データチェック
            CheckDestroySystemData(config, cloud_path, local_path);

            //あつかいを間違った場合には、初期化に戻して再チャレンジしてもらう
            while (true)
            {
                //初期値作成
                result = EnLoadingResult.Default;
                // Each retry starts from Default with no watching, so nothing from a failed
                // attempt leaks into the result.
                need_watched = false;

                //システムデータ初期化
                APIMethod.SysDataResetDefault();

                //クラウドの状態を監視する
                m_loading_watched_status.Init(APIMethod.SteamMethodCloudIsCloudEnabled());
                timer_watched.Start();

                //読み込みチェック
                FFType0SteamCLI.EnTimestampCompareResult resultT = APIMethod.SysDataCompareTimestamp(cloud_path, local_path);
                // The timestamp comparison picks which copy is loaded, if any, and whether Main
                // should keep watching the cloud afterwards.
                switch (resultT)
                {
                    // Equal: nothing is loaded, the reset defaults stay in place, and no watching
                    // is needed.
                    case FFType0SteamCLI.EnTimestampCompareResult.Equal:
                        //ロードしない
                        {
                            result = EnLoadingResult.Default;
                            need_watched = false;
                        }
                        break;
                    // Nothing_Cloud: only local data exists, so it is loaded and watching is
                    // enabled in case a cloud copy appears.
                    case FFType0SteamCLI.EnTimestampCompareResult.Nothing_Cloud:
                        //ローカルのデータを読み込む
                        {
                            FFType0SteamCLI.EnLoadingResult resultL = APIMethod.SysDataLoadLocal(local_path);
                            // Maps the native loader result: Wait_For_Load gives Local,
                            // Initial_Data gives Default, SystemData_Destruction gives Destruct;
                            // any other value leaves result at Default.
                            switch (resultL)
                            {
                                case FFType0SteamCLI.EnLoadingResult.Wait_For_Load:
                                    result = EnLoadingResult.Local;
                                    break;
                                case FFType0SteamCLI.EnLoadingResult.Initial_Data:
                                    result = EnLoadingResult.Default;
                                    break;
                                case FFType0SteamCLI.EnLoadingResult.SystemData_Destruction:
                                    result = EnLoadingResult.Destruct;
                                    break;
                            }
                            need_watched = true;
                        }
                        break;
                    // Nothing_Local: with no local copy, the launcher starts from defaults but
                    // watches for cloud data.
                    case FFType0SteamCLI.EnTimestampCompareResult.Nothing_Local:
                        //ロードしない
                        {
                            result = EnLoadingResult.Default;
                            need_watched = true;
                        }
                        break;
                    // Approve_Cloud: the cloud copy is newer and is loaded directly, so no further
                    // watching is needed.
                    case FFType0SteamCLI.EnTimestampCompareResult.Approve_Cloud:
                        //クラウドのデータを読み込む
                        {
                            FFType0SteamCLI.EnLoadingResult resultC = APIMethod.SysDataLoadCloud(cloud_path);
                            switch (resultC)
                            {
                                case FFType0SteamCLI.EnLoadingResult.Wait_For_Load:
                                    result = EnLoadingResult.Cloud;
                                    break;
                                case FFType0SteamCLI.EnLoadingResult.Initial_Data:
                                    result = EnLoadingResult.Default;
                                    break;
                                case FFType0SteamCLI.EnLoadingResult.SystemData_Destruction:
                                    result = EnLoadingResult.Destruct;
                                    break;
                            }
                            need_watched = false;
                        }
                        break;
                    // Approve_Local: the local copy is newer than the cloud one, so the user
                    // chooses between uploading it and just using it.
                    case FFType0SteamCLI.EnTimestampCompareResult.Approve_Local:
                        //クラウドと比べて、ローカルが最新です
                        {
                            LauncherCommonType.BaseControl base_control = config.GetControlFromTagName("sysdata_window", LauncherCommonType.ControlType.Window);
                            LauncherCommonType.WindowControl win_control = (LauncherCommonType.WindowControl)base_control;
                            LauncherCommonType.PopupInfo popup_info = win_control.popup_list.GetPopupInfo("latest_local_text");
                            SelectForm select_form = new SelectForm(popup_info, win_control.font.GetFont(m_language_s), win_control.font.GetFontColor(), null, m_language);
                            // While this popup is open the timer keeps ticking, so toggling Steam
                            // Cloud now is detected.
                            Application.Run(select_form);

                            //ローカルを使用してクラウドに保存するか判定
                            if (select_form.GetSelectResult() >= 1)
                            {
                                //ロードロード（ローカルは壊れていない前提）
                                if (APIMethod.SysDataLoadLocal(local_path) == FFType0SteamCLI.EnLoadingResult.Wait_For_Load)
                                {
                                    //ローカルのシステムデータを使用する
                                    if (APIMethod.SysDataSaveCloud(cloud_path))
                                    {
                                        //変わっていなければ、クラウドのデータを読み込む（成功した場合）
                                        if (!m_loading_watched_status.b_is_change_status && APIMethod.SysDataLoadCloud(cloud_path) == FFType0SteamCLI.EnLoadingResult.Wait_For_Load)
                                        {
                                            // Cloud is reported only when the local load
                                            // succeeded, the cloud save succeeded, the cloud state
                                            // was unchanged and the reload from the cloud
                                            // succeeded. If the local load or the reload fails,
                                            // result stays at the Default set at the top of the
                                            // loop.
                                            result = EnLoadingResult.Cloud;
                                        }
                                    }
                                    else
                                    {
                                        //失敗したので初期化
                                        result = EnLoadingResult.Default;
                                    }
                                }
                                //クラウドを古い状態のままで再起動させる
                                need_watched = false;
                            }
                            else
                            {
                                //クラウドのデータを読み込むのではなく、ローカルデータを読み込む
                                FFType0SteamCLI.EnLoadingResult resultL = APIMethod.SysDataLoadLocal(local_path);
                                // Declining uses the local data as it is, without writing it to
                                // the cloud; the mapping matches the Nothing_Cloud case.
                                switch (resultL)
                                {
                                    case FFType0SteamCLI.EnLoadingResult.Wait_For_Load:
                                        result = EnLoadingResult.Local;
                                        break;
                                    case FFType0SteamCLI.EnLoadingResult.Initial_Data:
                                        result = EnLoadingResult.Default;
                                        break;
                                    case FFType0SteamCLI.EnLoadingResult.SystemData_Destruction:
                                        result = EnLoadingResult.Destruct;
                                        break;
                                }

                                //再起動を呼びかけない
                                need_watched = false;
                            }
                        }
                        break;
                    // Any comparison value not listed above falls back to defaults.
                    default:
                        //読み込みに失敗した時には初期化
                        result = EnLoadingResult.Default;
                        need_watched = false;
                        break;
                }

                //タイマー終了
                timer_watched.Stop();

                //状態を監視して変化がなかった時には
                if (!m_loading_watched_status.b_is_change_status)
                {
                    //エラー通信するか激しく悩んだが飛ばす。 項目には追加しておく
                    if (result == EnLoadingResult.Destruct)
                    {
                        //データが壊れていました。
                        LauncherCommonType.BaseControl base_control = config.GetControlFromTagName("sysdata_window", LauncherCommonType.ControlType.Window);
                        LauncherCommonType.WindowControl win_control = (LauncherCommonType.WindowControl)base_control;
                        LauncherCommonType.PopupInfo popup_info = win_control.popup_list.GetPopupInfo("watched_sysdat_destruct");
                        SelectForm select_form = new SelectForm(popup_info, win_control.font.GetFont(m_language_s), win_control.font.GetFontColor(), null, m_language);
                        Application.Run(select_form);

                        // Corrupt data is replaced by defaults before the launcher continues.
                        APIMethod.SysDataResetDefault();
                        //再起動
                        result = EnLoadingResult.Default;
                    }
                    // Leaves the retry loop only when the cloud-enabled state stayed the same for
                    // the whole attempt.
                    break;
                }

                //もう一回はじめから再起動する
                APIMethod.SysDataResetDefault();

                //状態が変わってしまったので初期化に戻してメッセージを表示させる

                //作業中に状態が変わってしまい何かしらのエラーが発生してしまったので、初期化に戻して
                //もう一回はじめから再起動する
                LauncherCommonType.BaseControl base_control2 = config.GetControlFromTagName("sysdata_window", LauncherCommonType.ControlType.Window);
                // Reached only when the cloud state changed during the attempt. The data has
                // already been reset, the popup is shown, and the loop starts over with a fresh
                // comparison.
                LauncherCommonType.WindowControl win_control2 = (LauncherCommonType.WindowControl)base_control2;
                LauncherCommonType.PopupInfo popup_info2 = win_control2.popup_list.GetPopupInfo("loading_unjust_operate");
                SelectForm select_form2 = new SelectForm(popup_info2, win_control2.font.GetFont(m_language_s), win_control2.font.GetFontColor(), null, m_language);
                // After this popup closes, the while loop repeats; it ends only after an attempt
                // with no change in the cloud state.
                Application.Run(select_form2);
            }

            //読み込みの結果を返す
            return result;
        }

        /// <summary>
        /// データが壊れていないかをチェックする
        /// </summary>
        /// <param name="config">システムデータ</param>
        /// <param name="cloud_path">クラウドパス</param>
        /// <param name="local_path">ローカルパス</param>
        static void CheckDestroySystemData(LauncherConfig config, string cloud_path, string local_path)
        {
            // One window control supplies the texts for every corruption popup shown here.
            LauncherCommonType.BaseControl base_control = config.GetControlFromTagName("sysdata_window", LauncherCommonType.ControlType.Window);
            LauncherCommonType.WindowControl win_control = (LauncherCommonType.WindowControl)base_control;

            // These flags are negated, so true means the file is missing.
            bool b_cloud_noexist = !APIMethod.SysDataExistsCloud(cloud_path);
            bool b_local_noexist = !APIMethod.SysDataExistsLocal(local_path);

            // Each flag becomes true only when its file exists and the native check reports it as
            // destroyed; if neither file exists, nothing is checked or deleted.
            bool deleteCloud = false;
            bool deleteLocal = false;

            //どちらも存在しない場合には、どうあがいても何かがおかしいのでスルー

            //壊れているかチェック
            if (!b_cloud_noexist && !b_local_noexist)
            {
                //両方存在する場合には、両方ともチェック
                deleteCloud = APIMethod.SysDataCheckCloudDestroy(cloud_path);
                deleteLocal = APIMethod.SysDataCheckLocalDestroy(local_path);
                // When both copies are corrupt, a single combined message is shown instead of two
                // separate ones.
                if (deleteCloud && deleteLocal)
                {
                    LauncherCommonType.PopupInfo popup_info = win_control.popup_list.GetPopupInfo("watched_both_sysdat_destruct");
                    SelectForm select_form = new SelectForm(popup_info, win_control.font.GetFont(m_language_s), win_control.font.GetFontColor(), null, m_language);
                    Application.Run(select_form);
                }
                else if (deleteCloud)
                {
                    LauncherCommonType.PopupInfo popup_info = win_control.popup_list.GetPopupInfo("watched_cloud_sysdat_destruct");
                    SelectForm select_form = new SelectForm(popup_info, win_control.font.GetFont(m_language_s), win_control.font.GetFontColor(), null, m_language);
                    Application.Run(select_form);
                }
                else if (deleteLocal)
                {
                    LauncherCommonType.PopupInfo popup_info = win_control.popup_list.GetPopupInfo("watched_local_sysdat_destruct");
                    SelectForm select_form = new SelectForm(popup_info, win_control.font.GetFont(m_language_s), win_control.font.GetFontColor(), null, m_language);
                    Application.Run(select_form);
                }
            }
            else if (!b_cloud_noexist)
            {
                //クラウドのチェック
                deleteCloud = APIMethod.SysDataCheckCloudDestroy(cloud_path);
                // When only the cloud copy exists, the generic corruption message is used, the
                // same text as for a lone local copy.
                if (deleteCloud)
                {
                    LauncherCommonType.PopupInfo popup_info = win_control.popup_list.GetPopupInfo("watched_sysdat_destruct");
                    SelectForm select_form = new SelectForm(popup_info, win_control.font.GetFont(m_language_s), win_control.font.GetFontColor(), null, m_language);
                    Application.Run(select_form);
                }
            }
            else if (!b_local_noexist)
            {
                //ローカルのチェック
                deleteLocal = APIMethod.SysDataCheckLocalDestroy(local_path);
                // When only the local copy exists, its corruption is reported with that same
                // generic message.
                if (deleteLocal)
                {
                    LauncherCommonType.PopupInfo popup_info = win_control.popup_list.GetPopupInfo("watched_sysdat_destruct");
                    SelectForm select_form = new SelectForm(popup_info, win_control.font.GetFont(m_language_s), win_control.font.GetFontColor(), null, m_language);
                    Application.Run(select_form);
                }
            }


            //壊れていたデータを削除する
            if (deleteCloud)
            {
                // Deletion happens after the message is closed, so the timestamp comparison in
                // LoadSystemData then sees this copy as missing.
                APIMethod.SysDataDeleteCloud(cloud_path);
            }
            if (deleteLocal)
            {
                // The same rule applies to the local copy: it is removed only when it was found to
                // be destroyed.
                APIMethod.SysDataDeleteLocal(local_path);
            }
        }

        /// <summary>
        /// システムデータ読み込み時のクラウド監視関数
        /// </summary>
        static void LoadSystemDataWatchedSteamCloudStatus(object sender, EventArgs e)
        {
            //監視中で変化があった時には処理を終了する、 状態が変わった時点で特に何かを行うわけではない
            if (!m_loading_watched_status.b_is_change_status && m_loading_watched_status.b_begin_status != APIMethod.SteamMethodCloudIsCloudEnabled())
            {
                // Latches the flag: once set, it stays true until the next Init at the start of a
                // retry.
                m_loading_watched_status.b_is_change_status = true;
            }
        }

        /// <summary>
        /// 保存処理を行う
        /// </summary>
        /// <returns>成功の可否</returns>
        static bool SaveSystemData()
        {
            // ローカルあるいはクラウドのデータが壊れているときに、内部的に復元ができるように
            // 常にクラウドとローカルファイルを完全に同じにする
            //
            // クラウドOFF時にはクラウド保存の失敗を無視する
            //
            //ファイル内部データ
            string cloud_path = LauncherUtil.GetCloudSaveDataPath();
            // These are the same paths used by LoadSystemData, so the next start compares exactly
            // the files written here.
            string local_path = LauncherUtil.GetLocalSaveDataPath();

            //保存の前に情報を更新する
            APIMethod.UpdateChecksumAndTimestamp();

            // Both saves are always attempted; a failure in one does not skip the other.
            bool result = true;
            // Because of short-circuiting, the cloud save always runs, and the enabled state is
            // checked only after a failure; a failure while cloud is disabled does not count.
            if (!APIMethod.SysDataSaveCloud(cloud_path) && APIMethod.SteamMethodCloudIsCloudEnabled())
            {
                result = false;
            }
            // A local save failure always makes the result false.
            if (!APIMethod.SysDataSaveLocal(local_path))
            {
                result = false;
            }
            // A false result makes Main show the failed_save_systemdata popup.
            return result;
        }


        /// <summary>
        /// ゲームを開始する
        /// </summary>
        /// <param name="config">設定データ</param>
        static void StartedPlayGame(LauncherConfig config)
        {
            // If no Information control with this tag exists, the method returns without starting
            // anything.
            LauncherCommonType.BaseControl base_control = config.GetControlFromTagName("luncher_information", LauncherCommonType.ControlType.Information);
            if (base_control != null)
            {
                // The cast assumes the control found under this tag is a LauncherInformation.
                LauncherCommonType.LauncherInformation launcher_info = (LauncherCommonType.LauncherInformation)base_control;
                string file = launcher_info.GetStartGamePath();

                //相対パスの時は変換する
                if (!Path.IsPathRooted(file))
                {
                    // A relative path is resolved against the current directory. For example, if
                    // the game path is "C:\G\Game.exe", directory becomes "C:\G" and filename
                    // "Game.exe".
                    file = Path.GetFullPath(file);
                }

                // If the file does not exist, nothing is started and no message is shown.
                if (File.Exists(file))
                {
                    //ディレクトリ移動
                    string directory = Path.GetDirectoryName(file);
                    string filename = Path.GetFileName(file);
                    // Changing into the game folder lets cmd find both starter.bat and the game by
                    // their bare names.
                    Directory.SetCurrentDirectory(directory);

                    //バッチファイル書き込み
                    string starter_filename = "starter.bat";
                    // The batch file is written into the game folder; FileMode.Create replaces any
                    // existing file of that name.
                    string starter_fullpath = directory + "/" + starter_filename;
                    byte[] starter_bat = FFType0Launcher.Properties.Resources.starter_bat;
                    FileStream starter_fs = new FileStream(starter_fullpath, FileMode.Create);
                    starter_fs.Write(starter_bat, 0, starter_bat.Length);
                    // The stream is closed before cmd runs, so the file is complete and not locked
                    // when cmd reads it.
                    starter_fs.Dispose();

                    //プロセス起動設定
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    // ComSpec holds the command interpreter path.
                    startInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");  //cmd.exe のパスを取得
                    startInfo.CreateNoWindow = true;    //コンソール・ウィンドウを開かない
                    startInfo.UseShellExecute = false;  //シェル機能を使用しない
                    // /c makes cmd exit after the batch finishes. With the example above, the
                    // arguments are "/c starter.bat Game.exe".
                    startInfo.Arguments = string.Format("/c {0} {1}", starter_filename, filename);

                    //プロセス起動
                    Process process = Process.Start(startInfo);
                    // The launcher blocks here until cmd exits, and only then deletes the batch
                    // file.
                    process.WaitForExit();

                    //バッチファイル消去
                    File.Delete(starter_fullpath);
                }
            }
        }

        /// <summary>
        /// This is the app id passed to the Steam restart check in SteamInitialize.
        /// </summary>
        static uint k_SteamAppId = 340170;

        //システムデータ（初期化&クラウド）監視用クラス
        struct DuringSystemLoadingWatchedCloudStatus
        {
            // 監視開始時に、Steam崩壊などで再起動が正常に作動しない時のチェックを行うため、初期化で状態を何かしら渡すようにしておく
            public void Init(bool begin_status)
            {
                // The starting state is stored so the timer can detect any later change, in either
                // direction.
                this.b_begin_status = begin_status;
                // Clearing the flag here starts a fresh attempt with no change recorded.
                this.b_is_change_status = false;
            }

            /// <summary>
            /// This is the cloud-enabled state sampled when the current loading attempt began.
            /// </summary>
            public bool b_begin_status;
            /// <summary>
            /// Set by LoadSystemDataWatchedSteamCloudStatus, and read by LoadSystemData to decide
            /// between accepting the attempt and retrying.
            /// </summary>
            public bool b_is_change_status;
        }

        //起動初期ダイアログ監視用
        struct  DuringMainFormWatchedCloudStatus
        {
            public void Init(LauncherForm main_form, EnLoadingResult loading_result)
            {
                // The form reference lets the main-form timer show popups on it and close it.
                this.m_main_form = main_form;
                // Clearing this re-arms the one-shot cloud check for the new form.
                this.m_watched_finish = false;
                // The loading result decides which comparison the main-form timer makes.
                this.m_loading_result = loading_result;
                // Main's do-while repeats only if a cloud prompt later sets this to true.
                this.m_reboot = false;
            }

            /// <summary>
            /// Main sets this to null after the form closes, which makes the timer handler skip.
            /// </summary>
            public LauncherForm m_main_form;
            /// <summary>
            /// Once set to true, the timer handler does nothing for the rest of this pass.
            /// </summary>
            public bool m_watched_finish;
            /// <summary>
            /// Holds the result of the LoadSystemData call made for this pass.
            /// </summary>
            public EnLoadingResult m_loading_result;
            /// <summary>
            /// Read by Main's loop condition after Application.Run returns.
            /// </summary>
            public bool m_reboot;
        }

        //クラウドある前提のシステムデータ
        static DuringSystemLoadingWatchedCloudStatus m_loading_watched_status;
        /// <summary>
        /// Filled by Init at each pass of Main's loop and read by MainFormWatchedSteamCloudStatus.
        /// </summary>
        static DuringMainFormWatchedCloudStatus m_mainform_watched_status;

        /// <summary>
        /// JP is used only until SteamInitialize replaces it with the language Steam reports.
        /// </summary>
        static LauncherCommonType.Language m_language = LauncherCommonType.Language.JP;
        /// <summary>
        /// Empty until SteamInitialize sets it; every font lookup uses it.
        /// </summary>
        static string m_language_s = "";
        /// <summary>
        /// Set at the start of each launcher pass; the timer handler and the code after the loop
        /// read it.
        /// </summary>
        static LauncherConfig m_launcher_config = null;

        //どのような処理を行ったのか
        enum EnLoadingResult
        {
            /// <summary>
            /// Default is also the value used when loading fails or the cloud state changed during
            /// an attempt.
            /// </summary>
            Default,        //初期値を作成した
            /// <summary>
            /// Local is the value Main treats as a reason to compare timestamps again once cloud is
            /// enabled.
            /// </summary>
            Local,          //ローカルからデータを読み込んだ
            /// <summary>
            /// Cloud tells the main-form timer that nothing needs checking.
            /// </summary>
            Cloud,          //クラウドからデータを読み込んだ
            /// <summary>
            /// Destruct is used only inside LoadSystemData, which turns it into Default before
            /// returning.
            /// </summary>
            Destruct,       //読み込みに失敗したが壊れていた
        }
    }
}
