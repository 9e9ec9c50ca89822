/*
 * Windows Forms subclasses that change how standard controls behave. Several of them paint
 * themselves with double buffering, never take keyboard focus and hide focus and keyboard cues.
 * The combo box widens its drop-down list to fit its longest item when its handle is created. The
 * picture box builds a bitmap by placing areas cut from a source image and rendered text side by
 * side, each centred vertically, and then shows it. The tooltip keeps its own caption table keyed
 * by each control's hash code, so a caption can be looked up or shown on demand even when the
 * standard tooltip binding is skipped.
 */
using System;
using System.Collections;				// [Hashtable]
using System.ComponentModel;			// [CancelEventArgs]
using System.Drawing;					// [Point,Color,Image,Graphics,Rectangle,Size]
using System.Windows.Forms;				// [Control]
using System.Collections.Generic;		// [List]

namespace SteamLauncher
{
	/// <summary>
	/// 既存のコントロールから機能を追加する
	/// </summary>
	public class AppendControl
	{
		/// <summary>
		/// 共通情報
		/// </summary>
		public class AppendCommon
		{
			/// <summary>
			/// The only constructor is private, so only code inside AppendCommon can create an
			/// instance.
			/// </summary>
			private AppendCommon()
			{
			}
		}

		/// <summary>
		/// テキストボックス
		/// </summary>
		public class AppendRichTextBox : RichTextBox
		{
			public AppendRichTextBox()
				: base()
			{
			}

			/// <summary>
			/// FontHeight is a protected member of Control, so this public wrapper is how outside
			/// code can set it.
			/// </summary>
			public void SetFontHeight(int h)
			{
				this.FontHeight = h;
			}
		}

		/// <summary>
		/// ボタン
		/// </summary>
		public class AppendButton : Button
		{
			/// <summary>
			/// With Selectable off the button does not take focus when clicked, and the cue
			/// properties below also return false, so no focus rectangle is drawn.
			/// </summary>
			public AppendButton()
				: base()
			{
				// スタイルを設定
				this.SetStyle(ControlStyles.UserPaint, true);
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				this.SetStyle(ControlStyles.Selectable, false);
			}

			#region メソッド
			/// <summary>
			/// クリックイベントを強制的に発生させる
			/// </summary>
			public void AbsoluteEventClick()
			{
				// Calls OnClick directly, which raises Click for the registered handlers without
				// any mouse or keyboard input.
				this.OnClick(new EventArgs());
			}
			#endregion

			#region オーバーライド
			/// <summary>
			/// ボタンの焦点のUICuesの状態を変更するときに発生する
			/// </summary>
			/// <param name="e"></param>
			protected override void OnChangeUICues(UICuesEventArgs e)
			{
				// Hands the event straight to the base class, so ChangeUICues still fires as
				// usual.
				base.OnChangeUICues(e);
			}
			#endregion

			#region プロパティ
			/// <summary>
			/// 図示されている場合はtrue、それ以外の場合はfalseに設定します。
			/// </summary>
			protected override bool ShowFocusCues
			{
				// Both cue properties return false, which stops the control from drawing focus
				// rectangles and keyboard-accelerator underlines.
				get { return false; }
			}
			protected override bool ShowKeyboardCues
			{
				get { return false; }
			}
			#endregion
		}

		/// <summary>
		/// チェックボックス
		/// </summary>
		public class AppendCheckBox : CheckBox
		{
			/// <summary>
			/// Uses the same style flags as AppendButton and also sets the DoubleBuffered property.
			/// A click does not move focus to the check box.
			/// </summary>
			public AppendCheckBox()
				: base()
			{
				// スタイルを設定
				this.SetStyle(ControlStyles.UserPaint, true);				// [UserPaint > true]				コントロールを独自に作画する(OnPaintメソッドで作画)
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);	// [OptimizedDoubleBuffer > true]	コントロール独自でダブルバッファリングを実行(ただし、親コントロールがない場合には常用すると作画が乱れることがある)
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);	// [AllPaintingInWmPaint > true]	アプリケーションメッセージで消去メッセージが発生したときの動作を設定(真:消去動作なし)
				this.DoubleBuffered = true;
				this.SetStyle(ControlStyles.Selectable, false);				// [Selectable = false]				フォーカスをコントロールに取らせないようにする
			}

			#region プロパティ
			/// <summary>
			/// 図示されている場合はtrue、それ以外の場合はfalseに設定します。
			/// </summary>
			protected override bool ShowFocusCues
			{
				get { return false; }
			}
			protected override bool ShowKeyboardCues
			{
				get { return false; }
			}
			#endregion
		}

		/// <summary>
		/// コンボボックス
		/// </summary>
		public class AppendComboBox : ComboBox
		{
			/// <summary>
			/// 初期リストボックスの幅
			/// </summary>
			private int initialDropDownWidth;

			/// <summary>
			/// The drop-down width is computed only once, in the HandleCreated handler, from
			/// whatever items exist at that moment. Items added later do not widen the list unless
			/// the handle is created again.
			/// </summary>
			public AppendComboBox()
				: base()
			{
				// 初期リストボックスの幅
				this.initialDropDownWidth = 0;

				// 作成時の設定
				this.HandleCreated += new EventHandler(this.AppendComboBox_HandleCreated);

				// スタイルを設定
				this.SetStyle(ControlStyles.Selectable, false);				// [Selectable = false]				フォーカスをコントロールに取らせないようにする
			}

			#region メソッド
			/// <summary>
			/// リストボックスの幅を更新
			/// </summary>
			private void UpdateDropDownWidth()
			{
				// リストボックスのピクセル計測用
				Graphics graph = this.CreateGraphics();

				// The loop keeps the widest measured item. With no items the width stays 0 and
				// becomes 8 after the margin is added.
				float maxStringWidth = 0f;

				// リストボックスの項目文字列で最も長い文字列を取得
				foreach (object item in this.Items)
				{
					// Each item is measured through ToString with the control's own font, giving
					// its width in pixels for that font.
					maxStringWidth = Math.Max(maxStringWidth, graph.MeasureString(item.ToString(), this.Font).Width);
				}

				// 表示領域との間の余白として「X軸ピクセル値:8」を加算しておく
				maxStringWidth += 8;

				// 四捨五入する
				int width = (int)decimal.Round((decimal)maxStringWidth, 0);

				// 現在のスクリーンのサイズを調べて、画面からはみ出し空かを計算
				if (width > Screen.GetWorkingArea(this).Width)
				{
					// はみ出していれば、スクリーンサイズの横幅に収める
					width = Screen.GetWorkingArea(this).Width;
				}

				// ドロップダウン項目の横幅が初期状態より大きければ、横幅のサイズ補正を行う
				// (個別指定で幅が大きくなっているなら、下手に触れない)
				if (width > this.initialDropDownWidth)
				{
					// initialDropDownWidth is set to 0 and nothing in this class changes it, so
					// any positive width replaces DropDownWidth. Example: a widest item of 141.6
					// px plus the 8 px margin gives 149.6, which rounds to 150, and that is
					// applied unless the screen's working area is narrower.
					this.DropDownWidth = width;
				}

				graph.Dispose();
			}
			#endregion

			#region イベント受信
			/// <summary>
			/// 作成時
			/// </summary>
			/// <param name="sender"></param>
			/// <param name="e"></param>
			private void AppendComboBox_HandleCreated(object sender, EventArgs e)
			{
				this.UpdateDropDownWidth();
			}
			#endregion

			#region オーバーライド
			/// <summary>
			/// コントロールの焦点のユーザーインターフェイス (UI) の状態を変更するときに発生します
			/// </summary>
			public void SetFocusCues()
			{
				// Builds event args that ask to show focus and keyboard cues and report a focus
				// change, then raises ChangeUICues with them. The ShowFocusCues and
				// ShowKeyboardCues overrides below still return false.
				UICuesEventArgs evargs = new UICuesEventArgs(
												UICues.ShowFocus |
												UICues.ShowKeyboard |
												UICues.ChangeFocus);

				this.OnChangeUICues(evargs);
			}
			#endregion

			#region プロパティ
			/// <summary>
			/// 図示されている場合はtrue、それ以外の場合はfalseに設定します。
			/// </summary>
			protected override bool ShowFocusCues
			{
				get { return false; }
			}
			protected override bool ShowKeyboardCues
			{
				get { return false; }
			}
			#endregion
		}

		/// <summary>
		/// トラックバー
		/// </summary>
		public class AppendTrackBar : TrackBar
		{
			/// <summary>
			/// Unlike the other classes here, the track bar stays selectable and returns true for
			/// both cue properties, so it can take focus and show its focus cues.
			/// </summary>
			public AppendTrackBar()
				: base()
			{
				this.SetStyle(ControlStyles.Selectable, true);				// [Selectable = true]				フォーカスをコントロールに取らせる
			}

			#region オーバーライド
			/// <summary>
			/// 制御を検証した後に発生。
			/// </summary>
			protected override void OnValidated(EventArgs e)
			{
			}

			/// <summary>
			/// Like OnValidated above, this override and the three after it have empty bodies and
			/// do not call the base method, so the Validated, Validating, Enter, GotFocus and
			/// ChangeUICues events are not raised for this control.
			/// </summary>
			protected override void OnValidating(CancelEventArgs e)
			{
			}

			protected override void OnEnter(EventArgs e)
			{
			}

			protected override void OnGotFocus(EventArgs e)
			{
			}

			protected override void OnChangeUICues(UICuesEventArgs e)
			{
			}
		#endregion

			#region プロパティ
			protected override bool ShowFocusCues
			{
				get { return true; }
			}
			protected override bool ShowKeyboardCues
			{
				get { return true; }
			}
			#endregion
		}

		/// <summary>
		/// ラベル
		/// </summary>
		public class AppendLabel : Label
		{
			public AppendCommon cmn_info;

			public AppendLabel()
				: base()
			{
				// スタイルを設定
				this.SetStyle(ControlStyles.UserPaint, true);				// [UserPaint > true]				コントロールを独自に作画する(OnPaintメソッドで作画)
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);	// [OptimizedDoubleBuffer > true]	コントロール独自でダブルバッファリングを実行(ただし、親コントロールがない場合には常用すると作画が乱れることがある)
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);	// [AllPaintingInWmPaint > true]	アプリケーションメッセージで消去メッセージが発生したときの動作を設定(真:消去動作なし)
				this.DoubleBuffered = true;
				this.SetStyle(ControlStyles.Selectable, false);				// [Selectable = false]				フォーカスをコントロールに取らせないようにする

				// テキストで自動的にサイズが変わらないようにする
				this.AutoSize = false;
			}
		}

		/// <summary>
		/// パネル
		/// </summary>
		public class AppendPanel : Panel
		{
			/// <summary>
			/// SupportsTransparentBackColor must be enabled before BackColor can be given an alpha
			/// below 255; without it, Windows Forms throws when a transparent back colour is set.
			/// </summary>
			public AppendPanel()
				: base()
			{
				// スタイルを設定
				this.SetStyle(ControlStyles.UserPaint, true);				// [UserPaint > true]				コントロールを独自に作画する(OnPaintメソッドで作画)
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);	// [OptimizedDoubleBuffer > true]	コントロール独自でダブルバッファリングを実行(ただし、親コントロールがない場合には常用すると作画が乱れることがある)
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);	// [AllPaintingInWmPaint > true]	アプリケーションメッセージで消去メッセージが発生したときの動作を設定(真:消去動作なし)
				this.DoubleBuffered = true;
				this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);  // [SupportsTransparentBackColor = true]	透明背景をサポートする
				this.SetStyle(ControlStyles.Selectable, false);				// [Selectable = false]				フォーカスをコントロールに取らせないようにする
			}
		}

		/// <summary>
		/// ピクチャーボックス
		/// </summary>
		public class AppendPictureBox : PictureBox
		{
			public AppendPictureBox()
				: base()
			{
				// スタイルを設定
				this.SetStyle(ControlStyles.UserPaint, true);				// [UserPaint > true]				コントロールを独自に作画する(OnPaintメソッドで作画)
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);	// [OptimizedDoubleBuffer > true]	コントロール独自でダブルバッファリングを実行(ただし、親コントロールがない場合には常用すると作画が乱れることがある)
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);	// [AllPaintingInWmPaint > true]	アプリケーションメッセージで消去メッセージが発生したときの動作を設定(真:消去動作なし)
				this.DoubleBuffered = true;
				this.SetStyle(ControlStyles.Selectable, false);				// [Selectable = false]				フォーカスをコントロールに取らせないようにする
				this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);  // [SupportsTransparentBackColor = true]	透明背景をサポートする
			}

			/// <summary>
			/// 指定したピクチャーを実際に貼り付ける
			/// </summary>
			/// <param name="pic"></param>
			public void SetupPicture(Bitmap pic, bool auto_size)
			{
				// 画像を設定
				this.Image = pic;

				// 必要なら、画像のサイズをそのままPictureBoxのサイズにしてしまう
				if (auto_size)
				{
					// The bitmap is assigned to Image by reference. With auto_size the control
					// takes the bitmap's pixel size; without it the control keeps its current
					// size.
					this.Size = new Size(pic.Width, pic.Height);
				}
			}

			/// <summary>
			/// 指定した領域のピクチャーを作成して貼り付ける
			/// </summary>
			/// <param name="srcPic">クリッピング対象元画像</param>
			/// <param name="rect">クリッピング領域</param>
			public void CreatePicture(Bitmap srcPic, Rectangle rect, bool auto_size)
			{
				// クリッピング結果用の画像
				Bitmap setPic = new Bitmap(rect.Width, rect.Height);

				// 抽出するピクチャー範囲(コピー元範囲)
				Rectangle rectSrc = new Rectangle(
										rect.X,
										rect.Y,
										rect.Width,
										rect.Height);

				// 切り抜いたピクチャーの画像範囲(コピー先範囲)
				Rectangle rectDest = new Rectangle(
										0,
										0,
										rect.Width,
										rect.Height);


				// ビットマップの切り取りクリッピング
				this.ClipingPicture(ref setPic, srcPic, rectDest, rectSrc);

				// 貼り付けピクチャーに作成したピクチャーを貼り付ける
				this.SetupPicture(setPic, auto_size);
			}

			/// <summary>
			/// 文字列とピクチャー(RECTANGLE)を元に、画像を作成する
			/// </summary>
			/// <param name="srcPic">クリッピングするベースピクチャー</param>
			public Bitmap CreatePicture(Bitmap srcPic, List<LauncherCommonType.RectangleInfo> rect_list, bool auto_size, string language)
			{
				// Works in two passes over rect_list. The first pass adds up the widths and takes
				// the largest height to size the output bitmap. The second pass draws each entry
				// left to right at a running X, centred vertically. An empty list returns null and
				// leaves the current Image as it is.
				if (rect_list.Count > 0)
				{
					// 最後の最後で作られるピクチャー生成サイズ(RectangleList合計)
					Size PictureSize = new Size(0, 0);
					// Example: an image area 40×20, a text entry measuring 55.7 wide with font
					// height 16, and an image area 30×24 give a picture 40+55+30 = 125 wide and 24
					// high.
					foreach (LauncherCommonType.RectangleInfo rectInfo in rect_list)
					{
						// RECTANGLEのサイズ
						int src_width = 0;
						int src_height = 0;

						// 文字か領域かでサイズを取り出し分ける
						if (rectInfo.IsText())
						{
							// この文字でどれくらいのフォント情報なのか
							LauncherCommonType.FontInfo fontSrcInfo = rectInfo.GetFont();
							// A text entry whose FontInfo is null adds no width or height here and
							// is also skipped in the second pass, so the two passes stay in step.
							if (fontSrcInfo != null)
							{
								Font font = fontSrcInfo.GetFont(language);

								// 文字の横幅を計測
								Bitmap bmp_font = new Bitmap(300, font.Height);
								Graphics graph_font = Graphics.FromImage(bmp_font);
								StringFormat strFmt = new StringFormat();
								graph_font.DrawString(rectInfo.GetText(language), font, Brushes.Black, 0.0f, 0.0f, strFmt);
								// From this pass only the measured size is used; the scratch
								// drawing is disposed along with its bitmap.
								SizeF StrSize = graph_font.MeasureString(rectInfo.GetText(language), font, 300, strFmt);
								graph_font.Dispose();
								strFmt.Dispose();
								bmp_font.Dispose();

								// The width is floored (55.7 becomes 55) and the height is
								// font.Height, not the measured height. This matches the source
								// rectangle the second pass cuts from its scratch bitmap.
								src_width = (int)Math.Floor(StrSize.Width);
								src_height = font.Height;
							}
						}
						else
						{
							Rectangle rectSrc = rectInfo.GetRect();
							src_width = rectSrc.Width;
							src_height = rectInfo.GetRect().Height;
						}

						// Entries sit side by side, so widths add up while the height takes the
						// maximum.
						PictureSize.Width += src_width;
						if (src_height > PictureSize.Height)
						{
							// 高さは一番高くなる文字に合わせたサイズに設定
							PictureSize.Height = src_height;
						}
					}

					// ----------------
					// 取得したサイズを基準にして静止画を作成
					// -----------------
					// サイズ分のビットマップを作成
					Bitmap setPic = new Bitmap(PictureSize.Width, PictureSize.Height);

					// 座標の初期化
					Point position = new Point(0, 0);

					foreach (LauncherCommonType.RectangleInfo rectInfo in rect_list)
					{
						// 文字か領域かで動きを分ける
						if (rectInfo.IsText())
						{
							// この文字でどれくらいのフォント情報なのか
							LauncherCommonType.FontInfo fontSrcInfo = rectInfo.GetFont();
							if (fontSrcInfo != null)
							{
								Font font = fontSrcInfo.GetFont(language);

								// 文字の横幅を計測
								Bitmap bmp_font = new Bitmap(300, font.Height);
								Graphics graph_font = Graphics.FromImage(bmp_font);
								StringFormat strFmt = new StringFormat();
								// Text is rendered in black at the scratch bitmap's origin. The
								// floored width and the font height are then copied from there to
								// the running position on the canvas.
								graph_font.DrawString(rectInfo.GetText(language), font, Brushes.Black, 0.0f, 0.0f, strFmt);
								SizeF StrSize = graph_font.MeasureString(rectInfo.GetText(language), font, 300, strFmt);

								// RECTANGLEのサイズ
								Rectangle rectSrc = new Rectangle(
														0,
														0,
														(int)Math.Floor(StrSize.Width),
														font.Height);

								// Centres the text vertically. With a picture height of 24 and a
								// font height of 16, Y = (24 − 16) / 2 = 4; integer division drops
								// an odd leftover pixel.
								position.Y = (PictureSize.Height - rectSrc.Height) / 2;

								Rectangle rectDest = new Rectangle(
																position.X,
																position.Y,
																rectSrc.Width,
																rectSrc.Height);

								// 次の文字列の開始位置を計算
								position.X += rectSrc.Width;

								// 切り抜いたピクチャーの画像範囲(コピー先範囲)
								this.ClipingPicture(ref setPic, bmp_font, rectDest, rectSrc);
								graph_font.Dispose();
								strFmt.Dispose();
								bmp_font.Dispose();
							}
						}
						else
						{
							//取得したRECTANGLEの範囲を切り取る
							Rectangle srcRect = rectInfo.GetRect();

							// RECTANGLEのサイズ
							Rectangle rectSrc = new Rectangle(
														srcRect.X,
														srcRect.Y,
														srcRect.Width,
														srcRect.Height);

							// An image entry copies its own source rectangle out of srcPic. For
							// example, a 20 px high area in a 24 px picture lands at Y = 2.
							position.Y = (PictureSize.Height - srcRect.Height) / 2;

							// 矩形のサイズ
							Rectangle rectDest = new Rectangle(
															position.X,
															position.Y,
															srcRect.Width,
															srcRect.Height);

							//RECTANGLEの横幅分を足して次の開始値を作る
							position.X += srcRect.Width;

							// 切り抜いたピクチャーの画像範囲(コピー先範囲)
							this.ClipingPicture(ref setPic, srcPic, rectDest, rectSrc);
						}
					}

					// 貼り付けピクチャーに作成したピクチャーを貼り付ける
					this.SetupPicture(setPic, auto_size);

					// The same bitmap that was assigned to Image is returned, so the caller and
					// the control share one instance.
					return setPic;
				}
				else
				{
					return null;
				}
			}

			/// <summary>
			/// ビットマップの切り取りクリッピング
			/// </summary>
			/// <param name="canvas">描き込むキャンバス</param>
			/// <param name="srcPic">クリッピング元画像</param>
			/// <param name="desRect">領域描き込む範囲</param>
			/// <param name="srcRect">領域を取り出す範囲</param>
			private void ClipingPicture(ref Bitmap canvas, Bitmap srcPic, Rectangle desRect, Rectangle srcRect)
			{
				// If either bitmap is null nothing is drawn and the canvas is left unchanged.
				// DrawImage scales srcRect into desRect, and every caller here passes rectangles
				// of equal size, so pixels copy one to one.
				if (canvas != null && srcPic != null)
				{
					Graphics graph = Graphics.FromImage(canvas);

					// 切り抜いたピクチャーの画像範囲(コピー先範囲)
					graph.DrawImage(
										srcPic,
										desRect,
										srcRect,
										GraphicsUnit.Pixel);
					graph.Dispose();
				}
			}
		}

		/// <summary>
		/// ツールチップ
		/// </summary>
		public class AppendToolTip : ToolTip
		{
			/// <summary>
			/// ツールチップの一意キーと対成すテキスト
			/// </summary>
			private Hashtable m_caption_tbl = new Hashtable();
			/// <summary>
			/// フォント
			/// </summary>
			private Font m_font;
			/// <summary>
			/// カーソル表示かどうか
			/// </summary>
			private bool m_is_cursor;
			/// <summary>
			/// ***IContainerのControlにツールチップを関連付ける
			///  ContainerControlを作って、それに関連付けて、
			///  後から、Controlを指定するとそれに紐づいたToolTipが表示される***
			/// </summary>
			/// <param name="cont"></param>
			/// <param name="is_cursor"></param>
			public AppendToolTip(IContainer cont, bool is_cursor)
				: base(cont)
			{
				// Init runs before m_is_cursor is set. The parameterless constructor below leaves
				// m_is_cursor false, so that form always binds captions through SetToolTip.
				this.Init();
				this.m_is_cursor = is_cursor;
			}

			public AppendToolTip() : base()
			{
				this.Init();
			}

			/// <summary>
			/// 初期化
			/// </summary>
			private void Init()
			{
				// 色を独自に塗る
				this.OwnerDraw = true;

				// フォントは不使用にしておく
				this.m_font = null;

				// ツールチップキャプション用のハッシュテーブルを初期化
				this.m_caption_tbl.Clear();
			}

			/// <summary>
			/// フォントを設定
			/// </summary>
			/// <param name="font"></param>
			public void SetFont(Font font)
			{
				// Only stores the font. GetFont hands it back and returns null until this is
				// called, because Init clears it.
				this.m_font = font;
			}

			/// <summary>
			/// フォントを取得
			/// </summary>
			/// <returns>フォント</returns>
			public Font GetFont()
			{
				return this.m_font;
			}

			/// <summary>
			/// コントロールにキャプションを関連付ける
			/// </summary>
			public void AppendSetToolTip(Control control, string caption)
			{
				if (control != null)
				{
					// Captions are keyed by the control's hash code, so a later lookup with the
					// same control finds them, and a repeat call replaces the caption instead of
					// adding a second entry.
					int key = control.GetHashCode();

					// ツールチップキャプションの設定
					if (this.m_caption_tbl.ContainsKey(key))
					{
						this.m_caption_tbl[key] = caption;
					}
					else
					{
						this.m_caption_tbl.Add(key, caption);
					}

					// カーソル表示
					if (!this.m_is_cursor)
					{
						// In cursor mode the caption is only recorded, not bound to the control,
						// so it appears only when AbsoluteShow is called.
						this.SetToolTip(control, caption);
					}
				}
			}

			public string GetHintText(Control control)
			{
				if (control != null &&
					this.m_caption_tbl.ContainsKey(control.GetHashCode()))
				{
					return (string)this.m_caption_tbl[control.GetHashCode()];
				}
				// A null or unregistered control gives an empty string, not null.
				return "";
			}

			/// <summary>
			/// 指定したコントロールに対応するツールチップテキストが設定されているかどうか
			/// </summary>
			/// <param name="control"></param>
			/// <returns></returns>
			public bool ContainHintText(Control control)
			{
				if (control != null &&
					this.m_caption_tbl.ContainsKey(control.GetHashCode()))
				{
					return true;
				}
				return false;
			}

			public void AbsoluteShow(Control control)
			{
				// コントロールが登録されていれば、
				if (control != null && ContainHintText(control))
				{
					// 対応するテキストを探してツールチップを表示
					string caption = this.GetHintText(control);
					// Shows the stored caption at the control for 2000 ms. A null or unregistered
					// control shows nothing.
					this.Show(caption, control, 2000);
				}
			}
		}
	}
}
