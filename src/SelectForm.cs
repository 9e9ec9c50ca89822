/*
 * Builds a choice dialog from a popup's message and its choices. The message label is sized by
 * measuring it line by line. One button per choice is laid out left to right under it, and the
 * client area is sized to fit both. The window is centred on the owner, or on the primary screen
 * when there is no owner. A click stores that button's choice id and closes the form, and
 * GetSelectResult then reports it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SteamLauncher
{
    /// <summary>
    /// ポップアップの選択ダイアログ。選択肢ひとつにボタンをひとつ作り、押されたボタンの選択肢IDを返す
    /// </summary>
    public class SelectForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Stays -1 unless a button is clicked, because ButtonClickChoose writes it only just
        /// before closing.
        /// </summary>
        private int m_SelectResult = -1;

        //余白
        private const int k_Margin = 16;

        public SelectForm(LauncherCommonType.PopupInfo popup, Font font, Color font_color, Form owner, LauncherCommonType.Language lang)
        {
            string language = LauncherCommonType.GetLanguageString(lang);

            this.SuspendLayout();

            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Text = (owner != null) ? owner.Text : "";

            //本文（改行を含むので行ごとに測る）
            AppendControl.AppendLabel message = new AppendControl.AppendLabel();
            message.Font = font;
            message.ForeColor = font_color;
            message.Text = popup.GetMessage(language);
            message.Location = new Point(k_Margin, k_Margin);
            Size message_size = new Size(0, 0);
            // Only "\r\n" splits lines, so text using bare "\n" is measured as one line. The width
            // is that of the widest line, and each line adds font.Height: three lines at height 12
            // give 36.
            foreach (string line in message.Text.Split(new string[] { "\r\n" }, StringSplitOptions.None))
            {
                message_size.Width = Math.Max(message_size.Width, LauncherUtil.CalcStringDrawSize(font, line).Width);
                message_size.Height += font.Height;
            }
            message.Size = message_size;
            this.Controls.Add(message);

            //選択肢のボタン
            int button_x = k_Margin;
            // The button row starts one margin below the message's bottom edge.
            int button_y = message.Bottom + k_Margin;
            int button_height = font.Height + k_Margin;
            for (int ii = 0; ii < popup.GetChooseNum(); ii++)
            {
                AppendControl.AppendButton button = new AppendControl.AppendButton();
                button.Font = font;
                button.ForeColor = font_color;
                button.Text = popup.GetChooseMessage(ii, language);
                button.Size = new Size(LauncherUtil.CalcStringDrawSize(font, button.Text).Width + k_Margin, button_height);
                button.Location = new Point(button_x, button_y);
                button.Tag = popup.GetChooseId(ii);
                button.Click += ButtonClickChoose;
                this.Controls.Add(button);

                // After the loop, button_x is the last button's right edge plus a margin, and the
                // client width uses that value. With no choices it stays 16, but a button row's
                // height is still reserved.
                button_x = button.Right + k_Margin;
            }

            // The width is the larger of the message and the button row. For example, a message
            // Right of 200 gives 216, and buttons ending at 180 give button_x 196, so the width is
            // 216.
            this.ClientSize = new Size(Math.Max(message.Right + k_Margin, button_x), button_y + button_height + k_Margin);

            //オーナーの中心に、オーナーがなければ画面の中心に置く
            Rectangle area = (owner != null) ? owner.Bounds : Screen.PrimaryScreen.Bounds;
            this.StartPosition = FormStartPosition.Manual;
            // Width and Height are the outer size that follows from ClientSize, so the whole
            // window, frame included, is centred.
            this.Location = new Point(area.X + (area.Width - this.Width) / 2, area.Y + (area.Height - this.Height) / 2);

            this.ResumeLayout(false);

            //選択肢で答えてもらうので閉じるボタンはなくす
            LauncherUtil.InvalidateClosedIconOfForm(this.Handle);
        }

        //選択肢ボタン
        void ButtonClickChoose(object sender, EventArgs e)
        {
            // The Tag was set from GetChooseId, and the unboxing cast needs it to be an int.
            m_SelectResult = (int)((Control)sender).Tag;
            this.Close();
        }

        /// <summary>
        /// 選ばれた選択肢のID、選ばずに閉じられたときは -1
        /// </summary>
        public int GetSelectResult()
        {
            return m_SelectResult;
        }
    }
}
