/*
 * Loads the launcher's control layout from an embedded XML resource into one flat list of control
 * objects, then answers lookups and drives link and tab-page changes over that list.
 * InnerDataDeserialize must run first; until then both lists are empty, lookups return null and
 * the tab methods do nothing. Controls are read one element kind at a time, and every control is
 * then offered to every graphic tab so each tab can collect its children. The tab-page changers
 * end with ReverseLinkStateChangedOnlySyncCtrl, so sync-linked controls re-read their targets'
 * values after each page switch.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Drawing;


namespace SteamLauncher
{
	// ランチャー設定情報
	public class LauncherConfig
	{
		// General情報
		public LauncherCommonType.GeneralListInfo m_general_list_info = new LauncherCommonType.GeneralListInfo();

		// 各項目情報
		private List<LauncherCommonType.BaseControl> m_base_control_list = new List<LauncherCommonType.BaseControl>();
		/// <summary>
		/// Holds the same tab objects that are also in m_base_control_list, so a tab changed
		/// through one list is changed in the other.
		/// </summary>
		private List<LauncherCommonType.GraphicTabControl> m_graphic_tab_list = new List<LauncherCommonType.GraphicTabControl>();	// タブコントロールはリンクコントロールに飛ばすためリストを持つ

		// 初期化
		public LauncherConfig()
		{
		}

		// データ内容の取得 内部ファイルから
		public void InnerDataDeserialize( LauncherCommonType.Language language )
		{
			// XMLパーサ
			XmlDocument xml_document = new XmlDocument();

			// データ取得
			m_base_control_list.Clear();
			// Clearing both lists makes a repeated load rebuild everything instead of appending
			// duplicate controls.
			m_graphic_tab_list.Clear();

			// Resourceから取得                
			byte[] data_memory = FFType0Launcher.Properties.Resources.LauncherConfig_xml;
			System.Text.Encoding data_encoding = System.Text.Encoding.UTF8;
			// The resource bytes are decoded as UTF-8 before parsing.
			string data_string = data_encoding.GetString( data_memory );

			System.IO.StringReader data_string_reader = new System.IO.StringReader( data_string );

			System.Xml.XmlReaderSettings reader_settings = new System.Xml.XmlReaderSettings();
			// Fragment conformance relaxes the reader's document-level checks; the whitespace and
			// comment settings keep those nodes out of the loaded document.
			reader_settings.ConformanceLevel = System.Xml.ConformanceLevel.Fragment;	// ここを外部指定にして、XMLにタグを追加可能にしてあります
			reader_settings.IgnoreWhitespace = true;	// 無視
			reader_settings.IgnoreComments = true;		// 無視

			// The reader pulls from the string reader, so the whole resource is parsed from
			// memory.
			System.Xml.XmlReader data_reader = System.Xml.XmlReader.Create( data_string_reader, reader_settings );

			// リーダーを取得
			xml_document.Load( data_reader );

			// ルーツノードを取得
			System.Xml.XmlElement xml_root = XmlCommon.GetXmlElement( xml_document, "root" );

			// general_listの取得
			m_general_list_info.Deserialize( xml_root );

			// ctrl_declareの取得
			System.Xml.XmlElement xml_ctrl_declare = XmlCommon.GetXmlElement( xml_root, "control_declare" );

			{
				// すべてのinformationの取得
				System.Xml.XmlNodeList xml_information_list = XmlCommon.GetXmlNodes( xml_ctrl_declare, "ctrl_information" );
				// The loops run in a fixed kind order, which becomes the list order. Lookups
				// return the first match, so if an information element and a panel share a tag
				// name, the information control wins.
				foreach( System.Xml.XmlElement xml_information in xml_information_list )
				{
					// Each control gets the language, and its own element is read together with
					// the shared general info.
					LauncherCommonType.LauncherInformation information = new LauncherCommonType.LauncherInformation(language);
					information.InnerDataDeserialize( xml_information, m_general_list_info );

					m_base_control_list.Add( information );
				}

				// すべてのwindowの取得
				System.Xml.XmlNodeList xml_window_list = XmlCommon.GetXmlNodes( xml_ctrl_declare, "ctrl_window" );
				foreach( System.Xml.XmlElement xml_window in xml_window_list )
				{
					LauncherCommonType.WindowControl window = new LauncherCommonType.WindowControl(language);
					window.InnerDataDeserialize( xml_window, m_general_list_info );

					m_base_control_list.Add( window );
				}

				// すべてのtabの取得
				System.Xml.XmlNodeList xml_tab_list = XmlCommon.GetXmlNodes( xml_ctrl_declare, "ctrl_tabmain" );
				foreach( System.Xml.XmlElement xml_tab in xml_tab_list )
				{
					LauncherCommonType.GraphicTabControl tab = new LauncherCommonType.GraphicTabControl(language);
					tab.InnerDataDeserialize( xml_tab, m_general_list_info );

					m_base_control_list.Add( tab );
					// Tabs go into both lists so the later tab-only passes don't have to scan
					// every control.
					m_graphic_tab_list.Add( tab );
				}

				// すべてのpanelの取得
				System.Xml.XmlNodeList xml_panel_list = XmlCommon.GetXmlNodes( xml_ctrl_declare, "ctrl_panel" );
				foreach( System.Xml.XmlElement xml_panel in xml_panel_list )
				{
					LauncherCommonType.PanelControl panel = new LauncherCommonType.PanelControl(language);
					panel.InnerDataDeserialize( xml_panel, m_general_list_info );

					m_base_control_list.Add( panel );
				}

				// すべてのsliderの取得
				System.Xml.XmlNodeList xml_slider_list = XmlCommon.GetXmlNodes( xml_ctrl_declare, "ctrl_slider" );
				foreach( System.Xml.XmlElement xml_slider in xml_slider_list )
				{
					LauncherCommonType.SliderControl slider = new LauncherCommonType.SliderControl(language);
					slider.InnerDataDeserialize( xml_slider, m_general_list_info );

					m_base_control_list.Add( slider );
				}

				// すべてのpulldownの取得
				System.Xml.XmlNodeList xml_pulldown_list = XmlCommon.GetXmlNodes( xml_ctrl_declare, "ctrl_pulldown" );
				foreach( System.Xml.XmlElement xml_pulldown in xml_pulldown_list )
				{
					LauncherCommonType.PulldownControl pulldown = new LauncherCommonType.PulldownControl(language);
					pulldown.InnerDataDeserialize( xml_pulldown, m_general_list_info );

					m_base_control_list.Add( pulldown );
				}

				// すべてのcheckboxの取得
				System.Xml.XmlNodeList xml_checkbox_list = XmlCommon.GetXmlNodes( xml_ctrl_declare, "ctrl_checkbox" );
				foreach( System.Xml.XmlElement xml_checkbox in xml_checkbox_list )
				{
					LauncherCommonType.CheckBoxControl checkbox = new LauncherCommonType.CheckBoxControl(language);
					checkbox.InnerDataDeserialize( xml_checkbox, m_general_list_info );

					m_base_control_list.Add( checkbox );
				}

				// すべてのbuttonの取得
				System.Xml.XmlNodeList xml_button_list = XmlCommon.GetXmlNodes( xml_ctrl_declare, "ctrl_button" );
				foreach( System.Xml.XmlElement xml_button in xml_button_list )
				{
					LauncherCommonType.ButtonControl button = new LauncherCommonType.ButtonControl(language);
					button.InnerDataDeserialize( xml_button, m_general_list_info );

					m_base_control_list.Add( button );
				}

				// すべてのpicturelabelの取得
				System.Xml.XmlNodeList xml_picturelabel_list = XmlCommon.GetXmlNodes( xml_ctrl_declare, "ctrl_picturelabel" );
				foreach( System.Xml.XmlElement xml_picturelabel in xml_picturelabel_list )
				{
					LauncherCommonType.PictureLabelControl picturelabel = new LauncherCommonType.PictureLabelControl(language);
					picturelabel.InnerDataDeserialize( xml_picturelabel, m_general_list_info );

					m_base_control_list.Add( picturelabel );
				}

				// すべてのlabelの取得
				System.Xml.XmlNodeList xml_label_list = XmlCommon.GetXmlNodes( xml_ctrl_declare, "ctrl_label" );
				foreach( System.Xml.XmlElement xml_label in xml_label_list )
				{
					LauncherCommonType.LabelControl label = new LauncherCommonType.LabelControl(language);
					label.InnerDataDeserialize( xml_label, m_general_list_info );

					m_base_control_list.Add( label );
				}

				// すべてのcursorの取得
				System.Xml.XmlNodeList xml_cursor_list = XmlCommon.GetXmlNodes( xml_ctrl_declare, "ctrl_cursor" );
				foreach( System.Xml.XmlElement xml_cursor in xml_cursor_list )
				{
					LauncherCommonType.CursorControl cursor = new LauncherCommonType.CursorControl(language);
					cursor.InnerDataDeserialize( xml_cursor, m_general_list_info );

					m_base_control_list.Add( cursor );
				}

				// 各タブに子コントロールを登録
				foreach( LauncherCommonType.BaseControl ctrl in m_base_control_list )
				{
					// This runs only after every kind is loaded, so a tab can receive controls
					// declared after it. Every control, tabs included, is offered to every tab;
					// RegistChildCtrl decides what to keep.
					foreach( LauncherCommonType.GraphicTabControl tab in m_graphic_tab_list )
					{
						tab.RegistChildCtrl( ctrl );
					}
				}
			}
		}

		// 操作反映処理 全体のリンク取得
		public System.Collections.Generic.List<LauncherCommonType.BaseControl> GetControlList()
		{
			// Returns the live list, so a caller's additions or removals change this
			// configuration.
			return m_base_control_list;
		}


		// 操作反映処理 タグネーム指定で操作を体型に反映 指定できるのは上の操作が反映されるだけで、下にはされない
		public LauncherCommonType.BaseControl GetControlFromTagName( string tag_name, LauncherCommonType.ControlType type = LauncherCommonType.ControlType.None )
		{
			// Linear scan in load order, returning the first control whose tag and type both
			// match. With type None any type is accepted. For example, if a window and a panel are
			// both tagged "x", asking with the panel type skips the window and returns the panel.
			foreach( LauncherCommonType.BaseControl ctrl in m_base_control_list )
			{
				if( ctrl.GetNameTag() == tag_name )
				{
					if( type == LauncherCommonType.ControlType.None || type == ctrl.GetControlType() )
					{
						return ctrl;
					}
				}
			}

			return null;
		}


		// 操作反映処理 ハッシュコード指定で操作を体型に反映 指定できるのは上の操作が反映されるだけで、下にはされない
		public LauncherCommonType.BaseControl GetControlFromHashCode( int hash_code, LauncherCommonType.ControlType type = LauncherCommonType.ControlType.None )
		{
			// Same first-match scan, but matching by whether the control contains a control with
			// this hash code.
			foreach( LauncherCommonType.BaseControl ctrl in m_base_control_list )
			{
				if( ctrl.ContainHashCodeControl( hash_code ) )
				{
					if( type == LauncherCommonType.ControlType.None || type == ctrl.GetControlType() )
					{
						return ctrl;
					}
				}
			}
		
			return null;
		}



		// 操作反映処理 指定のコントロールに反映し、それに対するリンクを行う
		public void LinkStateChanged( string tag_name, int id )
		{
			// Broadcast: every control receives the change and decides for itself whether the tag
			// concerns it.
			foreach( LauncherCommonType.BaseControl ctrl in m_base_control_list )
			{
				ctrl.LinkStateChanged( tag_name, id );
			}
		}

		// リンク処理 基本入力ではないリンクによるみセットされたパラメータによる反映 逆から戻すときに使用する。
		public void ReverseLinkStateChangedOnlySyncCtrl()
		{
			foreach( LauncherCommonType.BaseControl ctrl in m_base_control_list )
			{
				// リンク先から影響を受けないならそれに対する処理は省略する
				if( ctrl.link.GetUse() )
				{
					// For each sync link unit, every target's last selected value is replayed into
					// this control, as if that target had just changed.
					foreach( LauncherCommonType.LinkUnitInfo link in ctrl.link.m_link_unit_list )
					{
						if( link.IsSync() )
						{
							// 同期コントロールのリンクターゲットリストを取得し
							// それを操作する
							List<string> link_list = link.GetLinkTargetList();
							foreach( string link_target_name in link_list )
							{
								// 指定のリンクだけ
								LauncherCommonType.BaseControl link_target = GetControlFromTagName( link_target_name );
								if( link_target != null )
								{
									ctrl.LinkStateChanged( link_target.GetNameTag(), link_target.GetLastSelectedValue() );
								}
							}						
						}
					}
				}
			}
		}

		// 優先順位リセット
		public void ResetControlPriority()
		{
			foreach( LauncherCommonType.BaseControl ctrl in m_base_control_list )
			{
				// Resets the priority of every control in load order.
				ctrl.ResetCtrlPriority();
			}
		}

		// 表示のリセット 全タグを非表示にして、デフォルトパラメータを起こす
		public LauncherCommonType.BaseControl ResetGraphicTabPage( string language )
		{
			// The return inside the loop means only the first tab is reset and switched to its
			// default page for the language. With no tabs the method returns null.
			foreach( LauncherCommonType.GraphicTabControl ctrl in m_graphic_tab_list )
			{
				ctrl.ResetAllActive( language );

				// 上の一つ目だけで次処理を止める
				return ChangeGraphicTabPage( ctrl.GetNameTag(), ctrl.def.GetDefault(language),language );
			}

			return null;
		}

		// 表示の変更 指定したタブ内容を変更する
		public LauncherCommonType.BaseControl ChangeGraphicTabPage( string tab_name, int page_no,string language )
		{
			LauncherCommonType.BaseControl on_active_ctrl = null;

			// The type filter skips non-tab controls that share the tab's tag.
			LauncherCommonType.BaseControl ctrl = GetControlFromTagName( tab_name, LauncherCommonType.ControlType.GraphicTab );
			if( ctrl != null )
			{
				LauncherCommonType.GraphicTabControl tab = (LauncherCommonType.GraphicTabControl)ctrl;
				tab.ChangeActive( page_no, m_base_control_list,language );
				
				// The result is the newly active page, or stays null when no tab has that name.
				on_active_ctrl = tab.GetActivePage();
			}

			// The sync pass runs even when no tab matched.
			ReverseLinkStateChangedOnlySyncCtrl();
			return on_active_ctrl;
		}

		// 変更 指定したタブ内容を変更する
		public LauncherCommonType.BaseControl ChangeGraphicTabPage( int hash_code, string language )
		{
			// Unlike the tag overload, this returns the tab that contains the hash code, not its
			// active page.
			LauncherCommonType.BaseControl ctrl = GetControlFromHashCode( hash_code, LauncherCommonType.ControlType.GraphicTab );
			if( ctrl != null )
			{
				LauncherCommonType.GraphicTabControl tab = (LauncherCommonType.GraphicTabControl)ctrl;
				tab.ChangeActiveFromHashCode( hash_code, m_base_control_list ,language);
			}

			ReverseLinkStateChangedOnlySyncCtrl();
			return ctrl;
		}

		// 指定したページのパネルの開始位置を取得する
		public System.Drawing.Point GetGraphicTabPageControlStartPos( string tab_name )
		{
			// Returns the panel position of the first page with this tag that has a panel. A
			// matching page without a panel keeps the search going, and no panel anywhere gives
			// (0,0).
			foreach( LauncherCommonType.GraphicTabControl ctrl in m_graphic_tab_list )
			{
				foreach( LauncherCommonType.GraphicTabPageControl page in ctrl.tab_page )
				{
					if( page.GetNameTag() == tab_name )
					{
						// パネルがないなら左上の座標を使う
						AppendControl.AppendPanel page_panel = page.GetControl<AppendControl.AppendPanel>( LauncherCommonType.BaseControl.EnControlID.Panel );
						if( page_panel != null )
						{
							return page_panel.Location;
						}
					}
				}
			}

			return new System.Drawing.Point( 0, 0 );
		}

		// GraphicTabリストの取得
		public List<LauncherCommonType.GraphicTabControl> GetGraphicTabList()
		{
			// Returns the live list, not a copy.
			return m_graphic_tab_list;
		}
	}
}
