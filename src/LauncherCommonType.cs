/*
 * Builds an in-memory model of a launcher's option screens from XML and then drives the WinForms
 * controls built from it. GeneralListInfo is read first and holds named shared colors, fonts,
 * offsets, texts, sizes and rectangles. Each control element is then read into a BaseControl
 * subclass, whose CommonInnerDataDeserialize fills small UseInfo-derived records. Each record
 * reads one child element, resolves any "general" name against those shared lists at that moment,
 * and sets its use flag when it found something usable. So the shared lists must be loaded before
 * any control is read. At run time the controls keep their WinForms controls in fixed slots, save
 * and restore values through APIMethod, and react to other controls' changes by matching the
 * latest reported ids against link tables. Graphic tab pages show and hide their children and step
 * a gamepad focus by forward index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;


namespace SteamLauncher
{
    /// <summary>
    /// Acts as a container for the model types and for GetLanguageString. Because the nested
    /// classes live inside it, they can call GetLanguageString without qualifying it.
    /// </summary>
    public class LauncherCommonType
    {
        //==========================================================================
        // 汎用情報クラス
        //==========================================================================

        /// <summary>ポップアップ用　プルダウンリスト項目</summary>
        public class PulldownItemObject
        {
            /// <summary>
            /// Stays -1 until SetID is called. PulldownControl reads it back through GetID, both to
            /// save the selection and to match link-selected ids.
            /// </summary>
            private int     m_id    = -1;
            private string  m_text  = "";

            public int  GetID() { return m_id; }
            public void SetID(int id) { m_id = id; }
            public void SetText(string text) { m_text = text; }

            /// <summary>
            /// Returns only the text. A ComboBox with no display member shows its items through
            /// ToString, so this is what the user sees, while the ID travels with the item object.
            /// </summary>
            public override string ToString()
            {
                return m_text;
            }
        }

        /// <summary>使用情報クラス</summary>
        public class UseInfo
        {
            /// <summary>
            /// False until a subclass finds usable data. Most Deserialize methods reset it to false
            /// before reading, so reading an element that lacks the data clears an earlier true.
            /// </summary>
            private bool is_use = false;

            /// <summary>
            /// Protected, so only the record classes decide whether their own content counts as
            /// present. Outside code can only read the flag.
            /// </summary>
            protected void SetUse(bool use) { is_use = use; }
            public bool GetUse() { return is_use; }
        }

        //==========================================================================

        /// <summary>テキスト情報クラス</summary>
        public class TextInfo : UseInfo
        {
            /// <summary>
            /// Maps language code strings such as "jp" or "en" to the raw text, with the bracketed
            /// placeholders left in. They are expanded only when GetText is called.
            /// </summary>
            private Hashtable text = new Hashtable();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, string tag, GeneralListInfo general_list)
            {
                // The flag and the table are both reset first, so a second call on the same object
                // does not keep entries from the previous element.
                SetUse(false);

                text.Clear();

                if (elem != null)
                {
                    System.Xml.XmlElement text_elem = XmlCommon.GetXmlElement(elem, tag);

                    if (text_elem != null)
                    {
                        //------------------------------
                        // 汎用テキストリストからの検索
                        // アトリビュートに general を持っていたら、当該リストから探す
                        //------------------------------
                        if (general_list != null && general_list.IsUsedTextList() && XmlCommon.IsXmlElementAttribute(text_elem, "general"))
                        {
                            // Shared-text form: the general attribute names an entry of the shared
                            // text list. SearchGeneralText clears this table, refills it on a hit
                            // and returns whether it found the entry. That result becomes the use
                            // flag, so an unknown name leaves an empty table and GetUse false.
                            string general = XmlCommon.GetXmlElementAttributeText(text_elem, "general", "error not found text");
                            SetUse(general_list.GetTextList().SearchGeneralText(general, ref text));
                        }

                        //------------------------------
                        // 直接記述
                        //------------------------------
                        else
                        {
                            // Direct form: one child element per Language value, named by its
                            // code, for example <jp>, <en>, <ko>. A missing child stores whatever
                            // GetXmlElementInnerText returns for the default marker, and the use
                            // flag is set to true regardless.
                            foreach (Language lang in Enum.GetValues(typeof(Language)))
                            {
                                string elem_tag = GetLanguageString(lang);
                                // Each code appears once because the table was just cleared and
                                // GetLanguageString gives the nine languages distinct codes, so
                                // Hashtable.Add does not meet a duplicate key here.
                                text.Add(elem_tag, XmlCommon.GetXmlElementInnerText(text_elem, elem_tag, "error not found text"));
                            }

                            SetUse(true);
                        }
                    }
                }
            }

            /// <summary>テキスト取得</summary>
            public string GetText(string language)
            {
                // The argument is a language code string, not the enum. Callers convert with
                // GetLanguageString, as in GetLanguageString(GetLanguage()) in the controls.
                if (text.ContainsKey(language))
                {
                    string temp = text[language].ToString();
                    // Turns the literal four-character marker [\n] into a CRLF line break. For
                    // example the stored text A[\n]B becomes A, a line break, then B. This step
                    // runs before the other substitutions.
                    temp = temp.Replace("[\\n]", "\r\n");

                    // The placeholders are replaced on every call rather than at load time, so the
                    // path and the two timestamps reflect their values when the text is fetched.
                    // The timestamps are formatted for the requested language.
                    temp = temp.Replace("[apply path]"      , LauncherUtil.GetApplyPath());
                    temp = temp.Replace("[local timestamp]" , LauncherUtil.GetLocalSystemDataTimestamp(language));
                    temp = temp.Replace("[cloud timestamp]" , LauncherUtil.GetCloudSystemDataTimestamp(language));

                    return temp;
                }

                // An unknown code gives a fixed marker string rather than null, so callers can put
                // the result straight into a control's Text.
                return "error not found text";
            }

            /// <summary>ハッシュテーブル用使いまわし</summary>
            public void TextCopy(ref Hashtable text_hash_table)
            {
                // Copies this object's table into another caller-owned table, one entry per
                // Language value. A code missing here is copied as null, because the Hashtable
                // indexer returns null for an absent key. GeneralTextListInfo.SearchGeneralText
                // uses this to fill a TextInfo that refers to a shared text by name.
                text_hash_table.Clear();

                foreach (Language lang in Enum.GetValues(typeof(Language)))
                {
                    text_hash_table.Add(LauncherCommonType.GetLanguageString(lang), text[LauncherCommonType.GetLanguageString(lang)]);
                }
            }
        }

        //==========================================================================

        /// <summary>可変テキスト情報クラス</summary>
        public class VariableTextInfo : UseInfo
        {
            /// <summary>
            /// One entry of a variable text: an id and the text shown for it. An entry with id -1
            /// is the fallback that GetTextInfo returns when no id matches.
            /// </summary>
            private class VariableText
            {
                public int      id = -1;
                public TextInfo text = new TextInfo();

                /// <summary>XML情報構築</summary>
                public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
                {
                    if (elem != null)
                    {
                        // A missing id attribute gives -1, which turns that item into the fallback
                        // entry.
                        id = XmlCommon.GetXmlElementAttributeInt32(elem, "id", -1);
                        text.Deserialize(elem, "text", general_list);
                    }
                }
            }

            /// <summary>
            /// Kept in document order. The lookups below return the first match in this order.
            /// </summary>
            private List<VariableText> variable_text_list = new List<VariableText>();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetUse(false);

                if (elem != null)
                {
                    // The items sit under a variable_text child of the control element, each as an
                    // item element.
                    System.Xml.XmlElement text_elem = XmlCommon.GetXmlElement(elem, "variable_text");

                    if (text_elem != null)
                    {
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(text_elem, "item");

                        foreach (System.Xml.XmlElement item_elem in list)
                        {
                            VariableText item = new VariableText();
                            item.Deserialize(item_elem, general_list);

                            variable_text_list.Add(item);
                        }

                        // The record counts as used only when at least one item element was found.
                        if (variable_text_list.Count > 0)
                        {
                            SetUse(true);
                        }
                    }
                }
            }

            /// <summary>idを指定したテキスト情報取得</summary>
            public TextInfo GetTextInfo(int id)
            {
                // First pass: the first entry whose id equals the request, in document order.
                foreach (VariableText info in variable_text_list)
                {
                    if (info.id == id)
                    {
                        return info.text;
                    }
                }

                // Second pass: the first id -1 entry. For example, with ids 0, 1 and -1 in the
                // list, GetTextInfo(5) returns the id -1 entry.
                foreach (VariableText info in variable_text_list)
                {
                    if (info.id == -1)
                    {
                        return info.text;
                    }
                }

                // With no match and no fallback, a fresh TextInfo is returned. Its GetUse is false
                // and its GetText returns the not-found marker. PictureLabelControl checks GetUse
                // before it uses the text.
                return new TextInfo();
            }

            /// <summary>可変テキストに存在する最大の文字列幅を算出</summary>
            public Size GetTextMaxSize(Font font, string language)
            {
                // Starts at 0x0, so an empty list gives a zero size.
                Size size = new Size( 0, 0 );
                Size unit_size;

                // Width and height maxima are taken independently and can come from different
                // entries. For example, entries measuring 120x14 and 80x20 give 120x20.
                foreach (VariableText info in variable_text_list)
                {
                    // 文字列の矩形算出
                    unit_size = LauncherUtil.CalcStringDrawSize(font, info.text.GetText(language));
                    
                    // 横幅算出
                    if ( size.Width < unit_size.Width )
                    {
                        size.Width = unit_size.Width;
                    }

                    // 高さ算出
                    if (size.Height < unit_size.Height)
                    {
                        size.Height = unit_size.Height;
                    }
                }

                return size;
            }
        }

        //==========================================================================

        /// <summary>座標・画像用リサイズ情報クラス</summary>
        public class ScaleInfo : UseInfo
        {
            /// <summary>
            /// Stays (-1,-1) when the scale element has no pos child. Inside a pos element, each
            /// missing x or y attribute becomes 0 instead.
            /// </summary>
            private Point   pos = new Point( -1, -1 );
            /// <summary>
            /// Stays (-1,-1) when there is no size child. A size written out directly uses 4 for
            /// each missing w or h.
            /// </summary>
            private Size    size = new Size( -1, -1 );
            /// <summary>
            /// Reset to (0,0) on every read. It is only non-zero when the shared offset list holds
            /// the names given in x_offs or y_offs.
            /// </summary>
            private Point   offs = new Point( 0, 0 );

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                // Cleared first. It is set to true as soon as a scale element exists, even if that
                // element has none of its optional children.
                SetUse(false);

                if (elem != null)
                {
                    System.Xml.XmlElement scale_elem = XmlCommon.GetXmlElement(elem, "scale");

                    if (scale_elem != null)
                    {
                        SetUse(true);

                        // 座標指定
                        System.Xml.XmlElement pos_elem = XmlCommon.GetXmlElement(scale_elem, "pos");

                        if (pos_elem != null)
                        {
                            // Coordinates are read as attributes of the pos element.
                            pos.X = XmlCommon.GetXmlElementAttributeInt32(pos_elem, "x", 0);
                            pos.Y = XmlCommon.GetXmlElementAttributeInt32(pos_elem, "y", 0);
                        }

                        // サイズ指定
                        System.Xml.XmlElement size_elem = XmlCommon.GetXmlElement(scale_elem, "size");

                        if (size_elem != null)
                        {
                            //------------------------------
                            // 汎用サイズリストからの検索
                            // アトリビュートに general を持っていたら、当該リストから探す
                            //------------------------------
                            if (general_list != null && general_list.IsUsedSizeList() && XmlCommon.IsXmlElementAttribute(size_elem, "general"))
                            {
                                // The general attribute names a shared size. SearchSize writes
                                // only on a hit, so an unknown name leaves size unchanged, for
                                // example still at (-1,-1).
                                string general = XmlCommon.GetXmlElementAttributeText(size_elem, "general", "");
                                general_list.GetSizeList().SearchSize(general, ref size);
                            }

                            //------------------------------
                            // 直接記述
                            //------------------------------
                            else
                            {
                                // Direct form: w and h attributes, each defaulting to 4.
                                size.Width  = XmlCommon.GetXmlElementAttributeInt32(size_elem, "w", 4);
                                size.Height = XmlCommon.GetXmlElementAttributeInt32(size_elem, "h", 4);
                            }
                        }

                        // オフセット
                        offs = new Point( 0, 0 );

                        // x_offs and y_offs hold names, not numbers. Each name is looked up in the
                        // shared offset list, and an empty or unknown name leaves that axis at 0,
                        // because SearchPosOffset writes only on a hit.
                        string temp_x_offs = XmlCommon.GetXmlElementInnerText(scale_elem, "x_offs", "");
                        string temp_y_offs = XmlCommon.GetXmlElementInnerText(scale_elem, "y_offs", "");

                        // The two lookups run only when the shared offset list object is present.
                        if (general_list.IsUsedPosOffsetList())
                        {
                            int x_offs = 0;
                            int y_offs = 0;

                            general_list.GetPosOffsetList().SearchPosOffset(temp_x_offs, ref x_offs);
                            general_list.GetPosOffsetList().SearchPosOffset(temp_y_offs, ref y_offs);

                            offs.X = x_offs;
                            offs.Y = y_offs;
                        }
                    }
                }
            }

            /// <summary>座標取得</summary>
            public Point GetPosition()      { return pos; }

            /// <summary>サイズ取得</summary>
            public Size GetSize()           { return size; }

            /// <summary>オフセット取得</summary>
            public Point GetOffset()        { return offs; }
        }

        //==========================================================================

        /// <summary>色情報クラス</summary>
        public class ColorInfo : UseInfo
        {
            /// <summary>
            /// Holds default(Color) until a constructor or a successful Deserialize stores a real
            /// color.
            /// </summary>
            private Color color;

            public ColorInfo() { }
            /// <summary>
            /// Builds an already-used record from a color the caller has already resolved.
            /// TabColorInfo uses this to store colors it found in the shared list.
            /// </summary>
            public ColorInfo(Color copy_color)
            {
                SetUse(false);

                color = copy_color;

                SetUse(true);
            }

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                // The single-argument form reads the child element named color.
                Deserialize(elem, "color", general_list);
            }

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, string tag, GeneralListInfo general_list)
            {
                SetUse(false);

                // The inner text of the tagged child is a color name, which is looked up in the
                // shared color list. SearchColor writes only on a hit, so on a miss color keeps
                // its previous value and the use flag stays false.
                if (elem != null && general_list.IsUsedColorList())
                {
                    string color_name = XmlCommon.GetXmlElementInnerText(elem, tag, "");
                    bool chk = general_list.GetColorList().SearchColor(color_name, ref color);

                    if (chk)
                    {
                        SetUse(true);
                    }
                }
            }

            /// <summary>色情報の取得</summary>
            public Color GetColor() { return color; }
        }

        //==========================================================================

        /// <summary>整列情報クラス</summary>
        public class AlignInfo : UseInfo
        {
            /// <summary>
            /// Five alignment values read from children of an align element; each missing child
            /// gives 0.0.
            /// </summary>
            private float align_left;
            private float align_right;
            private float align_up;
            private float align_bottom;
            private float align_between;

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem)
            {
                // Cleared first, and set again only when an align child exists.
                SetUse(false);

                if (elem != null)
                {
                    System.Xml.XmlElement align_elem = XmlCommon.GetXmlElement(elem, "align");

                    if (align_elem != null)
                    {
                        // Each value is the inner text of a same-named child, read as a
                        // single-precision float.
                        align_left      = XmlCommon.GetXmlElementInnerSingle(align_elem, "left"     , 0.0f);
                        align_right     = XmlCommon.GetXmlElementInnerSingle(align_elem, "right"    , 0.0f);
                        align_up        = XmlCommon.GetXmlElementInnerSingle(align_elem, "up"       , 0.0f);
                        align_bottom    = XmlCommon.GetXmlElementInnerSingle(align_elem, "bottom"   , 0.0f);
                        align_between   = XmlCommon.GetXmlElementInnerSingle(align_elem, "between"  , 0.0f);

                        // Marked used once the align element is present, even if every child was
                        // missing and all values are 0.
                        SetUse(true);
                    }
                }
            }

            public float GetAlignLeft()     { return align_left; }
            public float GetAlignRight()    { return align_right; }
            public float GetAlignUp()       { return align_up; }
            public float GetAlignBottom()   { return align_bottom; }
            public float GetAlignBetween()  { return align_between; }
        }

        //==========================================================================

        /// <summary>フォント情報クラス</summary>
        public class FontInfo : UseInfo
        {
            /// <summary>
            /// A reference to the shared MultiFont returned by SearchFont, not a copy, so every
            /// FontInfo that names the same font shares one object.
            /// </summary>
            private GeneralFontListInfo.MultiFont   font;

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetUse(false);

                // The font child's inner text is a font name in the shared font list.
                if (elem != null && general_list.IsUsedFontList())
                {
                    string font_name = XmlCommon.GetXmlElementInnerText(elem, "font", "");
                    // First checks that the name exists, then fetches it. That is two scans of the
                    // same list by the same name, and the field is assigned only when the name
                    // exists.
                    bool chk = general_list.GetFontList().ContainFont(font_name);

                    if (chk)
                    {
                        // Assigned only on a hit. GetFont and GetFontColor dereference this field,
                        // so callers need GetUse() to be true before calling them.
                        font = general_list.GetFontList().SearchFont(font_name);
                        SetUse(true);
                    }
                }
            }

            /// <summary>フォント情報取得</summary>
            public Font GetFont(string language)
            {
                // Resolves the language code inside MultiFont: the exact language, then "other",
                // then a fixed fallback font.
                return font.GetFont(language);
            }

            /// <summary>フォント色取得</summary>
            public Color GetFontColor()
            {
                return font.GetFontColor();
            }
        }

        //==========================================================================

        /// <summary>トリガー情報クラス</summary>
        public class TriggerInfo : UseInfo
        {
            /// <summary>
            /// One condition of a trigger: the tag it checks, a method name and a list of integer
            /// option arguments, all taken from the XML.
            /// </summary>
            public class Condition
            {
                public string    m_chk_tag = "";
                public string    m_method  = "";
                public List<int> m_option  = new List<int>();

                /// <summary>
                /// True when the index is below the number of options read.
                /// </summary>
                public bool IsOpt(int index)
                {
                    if (m_option.Count > index) { return true; }
                    return false;
                }

                /// <summary>
                /// Returns -1 for an index at or past the end of the options. For example, with
                /// options [3, 7], GetOpt(1) returns 7 and GetOpt(2) returns -1.
                /// </summary>
                public int GetOpt(int index)
                {
                    if (IsOpt(index)) { return m_option[ index ]; }
                    return -1;
                }
            }

            /// <summary>
            /// One trigger: when it fires, the conditions it carries, the popup it holds and a
            /// dispose procedure name, all as strings or records taken from the XML.
            /// </summary>
            public class Trigger
            {
                public string                       m_timing    = "";
                public List<Condition>              m_condition = new List<Condition>();
                public PopupInfo                    m_popup     = new PopupInfo();
                public string                       m_dispose   = "";
            }

            /// <summary>
            /// Public, and filled in document order. Triggers that had no condition element are not
            /// in it.
            /// </summary>
            public List<Trigger> m_trigger   = new List<Trigger>();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                // Emptied and marked unused first, so re-reading replaces the previous triggers
                // entirely.
                m_trigger.Clear();
                SetUse(false);

                if (elem != null)
                {
                    System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(elem, "trigger");

                    // Each trigger child of the control element is considered in turn.
                    foreach (System.Xml.XmlElement unit_trigger_elem in list)
                    {
                        Trigger trigger_unit;

                        // コンディション記述の一覧
                        System.Xml.XmlNodeList condition_list = XmlCommon.GetXmlNodes(unit_trigger_elem, "condition");
                        // A trigger with no condition children is dropped, and nothing from it,
                        // neither its popup nor its dispose procedure, is kept.
                        if (condition_list.Count > 0)
                        {
                            trigger_unit = new Trigger();

                            // トリガーのトリガータイミング
                            trigger_unit.m_timing = XmlCommon.GetXmlElementAttributeText(unit_trigger_elem, "timing", "end");

                            // トリガーのコンディション
                            foreach (System.Xml.XmlElement condition_elem in condition_list)
                            {
                                Condition condition_unit = new Condition();

                                // An empty chk_tag is kept as "" rather than skipping the
                                // condition.
                                condition_unit.m_chk_tag = XmlCommon.GetXmlElementAttributeText(condition_elem, "chk_tag", "");

                                System.Xml.XmlElement method_elem = XmlCommon.GetXmlElement(condition_elem, "method");
                                // The method name comes from the name attribute of a nested method
                                // element, and stays "" when that element is absent.
                                if (method_elem != null)
                                {
                                    condition_unit.m_method = XmlCommon.GetXmlElementAttributeText(method_elem, "name", "");
                                }

                                System.Xml.XmlNodeList option_list = XmlCommon.GetXmlNodes(condition_elem, "option");

                                if (option_list != null)
                                {
                                    foreach (System.Xml.XmlElement option_elem in option_list)
                                    {
                                        // Each option element adds its arg attribute in document
                                        // order, with 0 for a missing arg, so the positions line
                                        // up with GetOpt indexes.
                                        condition_unit.m_option.Add( XmlCommon.GetXmlElementAttributeInt32(option_elem, "arg", 0) );
                                    }
                                }

                                trigger_unit.m_condition.Add(condition_unit);
                            }
                            
                            // トリガーのポップアップ
                            trigger_unit.m_popup.Deserialize(unit_trigger_elem, general_list);

                            // トリガーの後処理
                            System.Xml.XmlElement dispose_elem = XmlCommon.GetXmlElement(unit_trigger_elem, "dispose");
                            // The popup was read from the trigger element itself, so popup text
                            // and choices sit directly under trigger. The dispose procedure comes
                            // from the proc attribute of a dispose child, and stays "" when that
                            // child is absent.
                            if (dispose_elem != null)
                            {
                                trigger_unit.m_dispose = XmlCommon.GetXmlElementAttributeText(dispose_elem, "proc", "");
                            }

                            // Only reached for triggers that had at least one condition.
                            m_trigger.Add(trigger_unit);
                        }
                    }

                    // Used when at least one trigger survived the condition check.
                    if (m_trigger.Count > 0)
                    {
                        SetUse(true);
                    }
                }
            }
        }

        //==========================================================================

        /// <summary>背景画像情報クラス</summary>
        public class BackImageInfo : UseInfo
        {
            /// <summary>
            /// Public. Holds the back_image child's inner text, which stays as the previous value
            /// when elem is null.
            /// </summary>
            public string m_image;

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem)
            {
                SetUse(false);

                if (elem != null)
                {
                    // An empty or missing back_image leaves the record unused.
                    m_image = XmlCommon.GetXmlElementInnerText(elem, "back_image", "");
                    
                    if (!string.IsNullOrEmpty(m_image))
                    {
                        SetUse(true);
                    }
                }
            }
        }

        //==========================================================================

        /// <summary>デフォルト値情報クラス</summary>
        public class DefaultInfo : UseInfo
        {
            /// <summary>
            /// Maps a language code, or "other", to a default integer value.
            /// </summary>
            private Hashtable   def_tbl = new Hashtable();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem)
            {
                SetUse(false);

                // Cleared on every read, so defaults from a previous element do not leak into this
                // one.
                def_tbl.Clear();

                if (elem != null)
                {
                    System.Xml.XmlElement def_elem = XmlCommon.GetXmlElement(elem, "default");

                    if (def_elem != null)
                    {
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(def_elem, "factor");

                        foreach (System.Xml.XmlElement factor_elem in list)
                        {
                            // A factor needs both the language and the value attribute; a factor
                            // with either one empty is skipped.
                            string lang = XmlCommon.GetXmlElementAttributeText(factor_elem, "language", "");
                            string value = XmlCommon.GetXmlElementAttributeText(factor_elem, "value", "");

                            if (!string.IsNullOrEmpty(lang) && !string.IsNullOrEmpty(value))
                            {
                                int unit_value = -1;
                                string lower_value = value.ToLower();

                                // true and false are matched case-insensitively and map to 1 and
                                // 0. For example "True" gives 1 and "false" gives 0. Any other
                                // text goes to int.Parse, which throws FormatException for
                                // something like "yes".
                                if (lower_value == "true")
                                {
                                    unit_value = 1;
                                }
                                else if (lower_value == "false")
                                {
                                    unit_value = 0;
                                }
                                else
                                {
                                    unit_value = int.Parse(value);
                                }

                                // Hashtable.Add throws ArgumentException if two factors name the
                                // same language.
                                def_tbl.Add(lang, unit_value);
                            }
                        }

                        if (def_tbl.Count > 0)
                        {
                            SetUse(true);
                        }
                    }
                }
            }

            /// <summary>デフォルト値獲得</summary>
            public int GetDefault(string language)
            {
                // Resolution order: the exact language code, then the "other" entry, then -1.
                // Values are stored as boxed ints, so the ToString and int.Parse round trip gives
                // back the same number.
                if (def_tbl.ContainsKey(language))
                {
                    return int.Parse(def_tbl[language].ToString());
                }

                if (def_tbl.ContainsKey("other"))
                {
                    return int.Parse(def_tbl["other"].ToString());
                }

                // -1 is what the controls' LinkStateChanged treat as "no value", and it makes them
                // skip the update.
                return -1;
            }
        }

        //==========================================================================

        /// <summary>セーブログ情報クラス</summary>
        public class SaveLogInfo : UseInfo
        {
            /// <summary>
            /// Stays -1 and unused until SetSaveLog, which the controls' SaveDeserialize calls only
            /// after a stored value was found and normalized.
            /// </summary>
            private int m_save_log = -1;

            /// <summary>セーブ情報設定</summary>
            public void SetSaveLog(int save_log) { SetUse(true); m_save_log = save_log; }

            /// <summary>セーブ情報取得</summary>
            public int GetSaveLog() { return m_save_log; }
        }

        //==========================================================================

        //==========================================================================
        // 汎用リスト情報クラス
        //==========================================================================

        //==========================================================================
        // 再帰で取得できないものはこの場で取得する

        /// <summary>ポップアップ用　プルダウンリスト項目</summary>
        public class PulldownItem
        {
            /// <summary>
            /// Defaults to -1 when the item element has no id attribute.
            /// </summary>
            public int      id = -1;
            public TextInfo text = new TextInfo();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, string tag, GeneralListInfo general_list)
            {
                if (elem != null)
                {
                    // The item's own id attribute, and text read from its text child.
                    id = XmlCommon.GetXmlElementAttributeInt32(elem, "id", -1);
                    text.Deserialize(elem, "text", general_list);
                }
            }
        }

        /// <summary>ポップアップ用　プルダウンリスト</summary>
        public class PulldownMenu
        {
            /// <summary>
            /// Public, in document order, which is the order the items reach the combo box.
            /// </summary>
            public List<PulldownItem> pulldown = new List<PulldownItem>();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, string tag, GeneralListInfo general_list)
            {
                // Emptied first, so reading again replaces the menu.
                pulldown.Clear();

                if (elem != null)
                {
                    // The tag names the container element; PulldownControl passes "pull_down".
                    // Each of its item children becomes one PulldownItem.
                    System.Xml.XmlElement pd_elem = XmlCommon.GetXmlElement(elem, tag);

                    if (pd_elem != null)
                    {
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(pd_elem, "item");

                        foreach (System.Xml.XmlElement item_elem in list)
                        {
                            PulldownItem item = new PulldownItem();
                            item.Deserialize(item_elem, "", general_list);

                            pulldown.Add(item);
                        }
                    }
                }
            }
        }

        //==========================================================================

        /// <summary>リンク単位情報クラス</summary>
        public class LinkUnitInfo : UseInfo
        {
            /// <summary>
            /// The result GetLinkType reports. None is also returned when no link row matches the
            /// latest ids, or when the matching row has neither a selected nor an invalid
            /// attribute.
            /// </summary>
            public enum LinkType
            {
                None      = 0,
                Selected  = 1,
                Invalid   = 2,
            }

            /// <summary>
            /// One row of the link table: the ids each linked tag must currently hold, and the
            /// outcome to apply when all of them match.
            /// </summary>
            private class Link
            {
                /// <summary>
                /// Keys are index strings "0" to "9", matching the keys of m_tag_hash. Each value
                /// is the id required from that tag.
                /// </summary>
                public Hashtable     id_hash = new Hashtable();
                public int           selected = -1;
                public bool          invalid = false;
                public LinkType      type; 
                public void Deserialize(System.Xml.XmlElement link_elem)
                {
                    if (link_elem != null)
                    {
                        // Reads id_0 to id_9. An absent attribute or a value of -1 is not stored,
                        // so -1 can never be a required id.
                        for (int ii = 0; ii < s_multi_link_max; ii++)
                        {
                            string tag = "id_" + ii.ToString();
                            int id = XmlCommon.GetXmlElementAttributeInt32(link_elem, tag, -1);
                            if (id != -1)
                            {
                                id_hash.Add(ii.ToString(), id);
                            }
                        }

                        // selected takes precedence over invalid. With neither attribute present,
                        // type keeps the enum default, None.
                        if (XmlCommon.IsXmlElementAttribute(link_elem, "selected"))
                        {
                            type = LinkType.Selected;
                            selected = XmlCommon.GetXmlElementAttributeInt32(link_elem, "selected", -1);
                        }
                        else if (XmlCommon.IsXmlElementAttribute(link_elem, "invalid"))
                        {
                            type = LinkType.Invalid;
                            invalid = XmlCommon.GetXmlElementAttributeBoolean(link_elem, "invalid", false);
                        }
                    }
                }
            }

            /// <summary>
            /// One linked tag: the name of the control it follows, and the last id reported for it,
            /// which stays -1 until the first UpdateLinkTargetID.
            /// </summary>
            private class Tag
            {
                public string target_tag = null;
                public int    target_latest_id = -1;
            }

            /// <summary>
            /// Index string to Tag. tag_N is stored under key "N", so it lines up with id_N in each
            /// Link.
            /// </summary>
            private Hashtable        m_tag_hash      = new Hashtable();
            private bool             m_sync          = false;                   /// <summary>同時に操作できるのか</summary>
            private List<Link>       m_link_list     = new List<Link>();        /// <summary>リンク先IDの一覧</summary>

            /// <summary>
            /// Bounds the numeric suffix of the tag_ and id_ attributes to 0 through 9.
            /// </summary>
            private const int s_multi_link_max = 10;

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem)
            {
                SetUse(false);
                m_link_list.Clear();

                // The element is read only if it has a tag_0 attribute. Without one, the unit
                // stays unused and its link list stays empty.
                if (elem != null && XmlCommon.IsXmlElementAttribute(elem, "tag_0"))
                {
                    //-----------------------------
                    // link内で共通で使うアトリビュートの取得
                    // "sync"は、1ｘには記述されないので汎用で。
                    m_sync = XmlCommon.GetXmlElementAttributeBoolean(elem, "sync", false);                          /// <summary>同時に操作できるのか</summary>

                    //-----------------------------
                    // 連動タグの数だけ取得する
                    for (int ii = 0; ii < s_multi_link_max; ii++)
                    {
                        // Indexes 0 to 9 are scanned independently, so gaps are allowed. For
                        // example, tag_0 and tag_2 produce keys "0" and "2", and id_1 in a link
                        // then refers to no tag.
                        string tag = "tag_" + ii.ToString();
                        if (XmlCommon.IsXmlElementAttribute(elem, tag))
                        {
                            Tag tag_val = new Tag();
                            tag_val.target_tag = XmlCommon.GetXmlElementAttributeText(elem, tag, "");
                            tag_val.target_latest_id = -1;

                            m_tag_hash.Add( ii.ToString(), tag_val );
                        }
                    }

                    //-----------------------------
                    // 操作単位の取得
                    System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(elem, "link");

                    // Each link child becomes one row, in document order. That order decides which
                    // row wins in GetLinkMatchesLatestState.
                    foreach (System.Xml.XmlElement link_elem in list)
                    {
                        Link temp_link = new Link();

                        temp_link.Deserialize(link_elem);

                        //-----------------------------
                        // リストに追加
                        m_link_list.Add(temp_link);
                    }

                    // Used when at least one link row was read.
                    if (m_link_list.Count > 0)
                    {
                        SetUse(true);
                    }
                }
            }

            /// <summary>連動している項目群を取得</summary>
            public bool IsSync() { return m_sync; }

            //-------------------------------------
            // 最新ID情報の更新

            /// <summary>連携先を持っているか</summary>
            public bool IsContainLinkTarget(string tag)
            {
                // True when any tag index follows the given control tag. The controls'
                // LinkStateChanged checks this before recording an id.
                foreach (string key in m_tag_hash.Keys)
                {
                    Tag tag_unit = (Tag)m_tag_hash[key];
                    if (tag_unit.target_tag == tag)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns a new list of followed tag names, in Hashtable enumeration order, which does
            /// not follow the index order.
            /// </summary>
            public List<string> GetLinkTargetList()
            {
                List<string> list = new List<string>();
                list.Clear();

                foreach (string key in m_tag_hash.Keys)
                {
                    Tag tag_unit = (Tag)m_tag_hash[key];

                    list.Add(tag_unit.target_tag);
                }

                return list;
            }

            /// <summary>IDの更新</summary>
            public void UpdateLinkTargetID(string tag, int id)
            {
                // Records the id on every index that follows this tag; other indexes keep their
                // last ids. This is the state that GetLinkMatchesLatestState compares against.
                foreach (string key in m_tag_hash.Keys)
                {
                    Tag tag_unit = (Tag)m_tag_hash[key];

                    if (tag_unit.target_tag == tag)
                    {
                        tag_unit.target_latest_id = id;
                    }
                }

            }

            //-------------------------------------
            // 連動対象の更新

            /// <summary>リンクタイプ取得</summary>
            public LinkType GetLinkType()
            {
                // Evaluates the link table against the latest ids, at call time.
                Link matches = GetLinkMatchesLatestState();

                if (matches != null)
                {
                    return matches.type;
                }

                return LinkType.None;
            }

            /// <summary>リンクタイプ取得</summary>
            public int GetLinkSelected()
            {
                // Returns -1 when no row matches. The callers then fall back to the DefaultInfo
                // value.
                Link matches = GetLinkMatchesLatestState();

                if (matches != null)
                {
                    return matches.selected;
                }

                return -1;
            }

            /// <summary>リンクタイプ取得</summary>
            public bool GetLinkInvalid(int id)
            {
                // The id argument is not consulted; the result comes from the first matching row's
                // invalid attribute, or false when no row matches.
                Link matches = GetLinkMatchesLatestState();

                if (matches != null)
                {
                    return matches.invalid;
                }

                return false;
            }

            /// <summary>
            /// Returns the first row, in document order, whose required ids all equal the latest id
            /// of the same index. For example, take tag_0="A" and tag_1="B", row 1 with id_0=1
            /// id_1=0, and row 2 with id_0=1 only, and suppose A last sent 1 and B last sent 3. Row
            /// 1 fails on index 1 and row 2 matches. A row with no id attributes matches at once.
            /// </summary>
            private Link GetLinkMatchesLatestState()
            {
                foreach (Link link in m_link_list)
                {
                    bool match = true;

                    foreach (string key in link.id_hash.Keys)
                    {
                        // The Hashtable indexer gives null for an index with no tag_ attribute, so
                        // a row requiring such an index never matches.
                        Tag tag = (Tag)m_tag_hash[key];
                        if (tag != null)
                        {
                            // Unboxes the stored required id for the comparison.
                            int id = (int)link.id_hash[key];

                            if (tag.target_latest_id == id)
                            {
                                continue;
                            }
                            else
                            {
                                match = false;
                                break;
                            }
                        }
                        else
                        {
                            match = false;
                            break;
                        }
                    }

                    if (match)
                    {
                        return link;
                    }
                }

                return null;
            }
        }

        //==========================================================================

        /// <summary>リンク制御情報クラス</summary>
        public class LinkControlInfo : UseInfo
        {
            /// <summary>
            /// One LinkUnitInfo per link_control element, kept even when that unit turned out
            /// unused. LinkStateChanged skips those through GetUse.
            /// </summary>
            public List<LinkUnitInfo> m_link_unit_list = new List<LinkUnitInfo>();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem)
            {
                SetUse(false);

                if (elem != null)
                {
                    // Several link_control children are allowed, and each evaluates its own tags
                    // and rows independently.
                    System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(elem, "link_control");

                    foreach (System.Xml.XmlElement link_elem in list)
                    {
                        // Each unit keeps its own latest-id state, so the same source tag can
                        // drive several units differently.
                        LinkUnitInfo temp_link = new LinkUnitInfo();
                        temp_link.Deserialize(link_elem);

                        m_link_unit_list.Add(temp_link);
                    }

                    //-----------------------------
                    // リストに追加
                    if (m_link_unit_list.Count > 0)
                    {
                        // Used when any link_control element was present, whether or not the units
                        // themselves are usable.
                        SetUse(true);
                    }
                }
            }
        }

        //==========================================================================

        /// <summary>タブ登録情報クラス</summary>
        public class TabRegInfo : UseInfo
        {
            /// <summary>
            /// Public. This is the name of the tab page this control belongs to.
            /// GraphicTabPageControl.RegistChildCtrl compares it with the page's own name tag.
            /// </summary>
            public string tab_name = "";

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem)
            {
                SetUse(false);

                if (elem != null)
                {
                    //-----------------------------
                    // タブ名取得
                    tab_name = XmlCommon.GetXmlElementInnerText(elem, "tab_reg", "");
                    
                    // An empty or missing tab_reg leaves the control unregistered, so no page
                    // shows or hides it.
                    if (!string.IsNullOrEmpty(tab_name))
                    {
                        SetUse(true);
                    }
                }
            }

            /// <summary>登録タブ名称を取得</summary>
            public string GetRegistTabName()
            {
                return tab_name;
            }
        }

        //==========================================================================

        /// <summary>グラフィックタブのボタン情報クラス</summary>
        public class GraphicTabBtnInfo
        {
            /// <summary>
            /// The tab_btn element's div_size child, 0 when missing.
            /// </summary>
            private int         div_size = 0;
            private AlignInfo   align = new AlignInfo();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem)
            {
                // Both values are read from the tab_btn element that GraphicTabControl passes in.
                if (elem != null)
                {
                    //-----------------------------
                    // タブ分割数
                    div_size = XmlCommon.GetXmlElementInnerInt32(elem, "div_size", 0);

                    //-----------------------------
                    // 整列
                    align.Deserialize(elem);
                }
            }

            /// <summary>タブの分割数を取得</summary>
            public int GetDivSize()
            {
                return div_size;
            }

            /// <summary>整列情報を取得</summary>
            public AlignInfo GetAlign()
            {
                return align;
            }
        }

        //==========================================================================
        
        /// <summary>ツールチップ情報クラス</summary>
        public class ToolTipInfo : UseInfo
        {
            /// <summary>
            /// Read from a tip_text child. It supports the same direct and shared-text forms as
            /// other texts.
            /// </summary>
            private TextInfo tip_text = new TextInfo();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetUse(false);

                if (elem != null)
                {
                    //-----------------------------
                    // 説明文取得
                    tip_text.Deserialize(elem, "tip_text", general_list);
                    // The tooltip's use flag mirrors the text's, so an unknown shared-text name
                    // leaves the tooltip unused.
                    SetUse(tip_text.GetUse());
                }
            }

            /// <summary>インフォメーションテキストを取得</summary>
            public string GetTipText(string language)
            {
                // Unknown languages give TextInfo's not-found marker.
                return tip_text.GetText(language);
            }
        }

        //==========================================================================

        /// <summary>矩形情報クラス</summary>
        public class RectangleInfo : UseInfo
        {
            /// <summary>
            /// Set when the rect element is marked as text, in which case rect stays at zero.
            /// </summary>
            private bool is_text = false;
            private TextInfo text = new TextInfo();
            private FontInfo font = new FontInfo();
            private Rectangle rect = new Rectangle();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                // Reset on each read, so a reused object does not keep a previous rectangle or
                // text mode.
                is_text     = false;
                rect.X      = 0;
                rect.Y      = 0;
                rect.Width  = 0;
                rect.Height = 0;

                // 文字列形式か？
                if (XmlCommon.GetXmlElementAttributeBoolean(elem, "text", false))
                {
                    // Text mode: text and font are read from children of the same rect element,
                    // and the rectangle stays at zero.
                    text.Deserialize(elem, "text", general_list);
                    font.Deserialize(elem, general_list);
                    is_text = true;
                }

                // 座標形式か
                else
                {
                    //------------------------------
                    // 汎用矩形リストからの検索
                    // アトリビュートに general を持っていたら、当該リストから探す
                    //------------------------------
                    if (general_list != null && general_list.IsUsedRectangleList() && XmlCommon.IsXmlElementAttribute(elem, "general"))
                    {
                        // A shared rectangle by name. SearchRectangle writes only on a hit, so an
                        // unknown name leaves the zero rectangle set above.
                        string general = XmlCommon.GetXmlElementAttributeText(elem, "general", "");
                        general_list.GetRectangleList().SearchRectangle(general, ref rect);
                    }

                    //------------------------------
                    // 直接記述
                    //------------------------------
                    else
                    {
                        // Direct form: x, y, w and h attributes, each defaulting to 0.
                        rect.X      = XmlCommon.GetXmlElementAttributeInt32(elem, "x", 0);
                        rect.Y      = XmlCommon.GetXmlElementAttributeInt32(elem, "y", 0);
                        rect.Width  = XmlCommon.GetXmlElementAttributeInt32(elem, "w", 0);
                        rect.Height = XmlCommon.GetXmlElementAttributeInt32(elem, "h", 0);
                    }
                }

                // Marked used in every case, including a rectangle with no data or an unknown
                // shared name.
                SetUse(true);
            }

            /// <summary>テキスト要素があるかを取得</summary>
            public bool IsText() { return is_text; }

            /// <summary>テキストを取得</summary>
            public string GetText(string language) 
            {
                // Returns null for a coordinate rectangle, so callers can test the result instead
                // of calling IsText.
                if (is_text)
                {
                    return text.GetText(language);
                }

                return null; 
            }

            /// <summary>フォントを取得</summary>
            public FontInfo GetFont() 
            {
                // Null for a coordinate rectangle, because the font record was only read in text
                // mode.
                if (is_text)
                {
                    return font;
                }

                return null; 
            }

            /// <summary>矩形を取得</summary>
            public Rectangle GetRect() { return rect; }
        }

        //==========================================================================

        /// <summary>イメージ情報クラス</summary>
        public class ImageInfo : UseInfo
        {
            /// <summary>
            /// The file attribute of the image element, a name; nothing here loads the file.
            /// </summary>
            private string                  image_name = "";
            /// <summary>
            /// Stays 0x0 unless a max_size child exists. A max_size written out directly defaults
            /// each missing w or h to 0.
            /// </summary>
            private Size                    image_max_size = new Size(0, 0);
            /// <summary>
            /// Rect children in document order. Each may be a text rectangle or a coordinate one.
            /// </summary>
            private List<RectangleInfo>     rect_list = new List<RectangleInfo>();
            /// <summary>
            /// Not created here. It stays null until SetBitmap stores one.
            /// </summary>
            private Bitmap                  bitmap;

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetUse(false);

                if (elem != null)
                {
                    System.Xml.XmlElement image_elem = XmlCommon.GetXmlElement(elem, "image");

                    if (image_elem != null)
                    {
                        //-----------------------------
                        // リソース名を取得
                        image_name = XmlCommon.GetXmlElementAttributeText(image_elem, "file", "");

                        //-----------------------------
                        // 画像合成時の最大サイズを取得
                        System.Xml.XmlElement size_elem = XmlCommon.GetXmlElement(image_elem, "max_size");

                        if (size_elem != null)
                        {
                            //------------------------------
                            // 汎用サイズリストからの検索
                            // アトリビュートに general を持っていたら、当該リストから探す
                            //------------------------------
                            if (general_list != null && general_list.IsUsedSizeList() && XmlCommon.IsXmlElementAttribute(size_elem, "general"))
                            {
                                // The general attribute names a shared size; an unknown name
                                // leaves image_max_size unchanged.
                                string general = XmlCommon.GetXmlElementAttributeText(size_elem, "general", "");
                                general_list.GetSizeList().SearchSize(general, ref image_max_size);
                            }

                            //------------------------------
                            // 直接記述
                            //------------------------------
                            else
                            {
                                // Direct form: w and h attributes of max_size.
                                image_max_size.Width = XmlCommon.GetXmlElementAttributeInt32(size_elem, "w", 0);
                                image_max_size.Height = XmlCommon.GetXmlElementAttributeInt32(size_elem, "h", 0);
                            }
                        }

                        //-----------------------------
                        // 矩形情報を保持
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(image_elem, "rect");

                        // Each rect child becomes a RectangleInfo, which decides for itself
                        // between text mode and coordinate mode.
                        foreach (System.Xml.XmlElement rect_elem in list)
                        {
                            RectangleInfo rect_info = new RectangleInfo();

                            rect_info.Deserialize(rect_elem, general_list);

                            rect_list.Add(rect_info);
                        }

                        //-----------------------------
                        // 正常動作
                        if ( !string.IsNullOrEmpty(image_name) && rect_list.Count > 0)
                        {
                            // Needs both a file name and at least one rectangle; otherwise the
                            // image stays unused.
                            SetUse(true);
                        }
                    }
                }
            }

            /// <summary>イメージ名を取得</summary>
            public string GetImageName() { return image_name; }

            /// <summary>最大幅を取得</summary>
            public int GetImageMaxWidth() { return image_max_size.Width; }

            /// <summary>最大高さを取得</summary>
            public int GetImageMaxHeight() { return image_max_size.Height; }

            /// <summary>矩形リストを取得</summary>
            public List<RectangleInfo> GetRectangleList()   { return rect_list; }

            //-------------------------------------------------
            // ビットマップ情報は、SetupPictureを呼ぶ事で作成するので、その保持
            public Bitmap GetBitmap() { return bitmap; }
            /// <summary>
            /// Stores whatever bitmap the caller built, with no check. PictureLabelControl later
            /// passes GetBitmap to SetupPicture.
            /// </summary>
            public void SetBitmap(Bitmap bmp) { bitmap = bmp; }
        }

        //==========================================================================

        /// <summary>可変イメージ情報クラス</summary>
        public class VariableImageInfo : UseInfo
        {
            /// <summary>
            /// One entry of a variable image: an id and the image shown for it. Id -1 is the
            /// fallback entry.
            /// </summary>
            private class VariableImage
            {
                public int              id = -1;
                public ImageInfo        image = new ImageInfo();

                /// <summary>XML情報構築</summary>
                public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
                {
                    if (elem != null)
                    {
                        // A missing id gives -1, the fallback used by GetImageInfo.
                        id = XmlCommon.GetXmlElementAttributeInt32(elem, "id", -1);
                        image.Deserialize(elem, general_list);
                    }
                }
            }

            /// <summary>
            /// Document order. It decides which entry wins when ids repeat.
            /// </summary>
            private List<VariableImage> variable_image_list = new List<VariableImage>();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetUse(false);

                if (elem != null)
                {
                    System.Xml.XmlElement image_elem = XmlCommon.GetXmlElement(elem, "variable_image");

                    if (image_elem != null)
                    {
                        // Item children of a variable_image element.
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(image_elem, "item");

                        foreach (System.Xml.XmlElement item_elem in list)
                        {
                            VariableImage item = new VariableImage();
                            item.Deserialize(item_elem, general_list);

                            variable_image_list.Add(item);
                        }

                        // Used when at least one item element exists, even if every item's image
                        // is unused.
                        if (variable_image_list.Count > 0)
                        {
                            SetUse(true);
                        }
                    }
                }
            }

            /// <summary>idを指定したイメージ情報取得</summary>
            public ImageInfo GetImageInfo(int id)
            {
                // First pass: exact id match in document order.
                foreach (VariableImage info in variable_image_list)
                {
                    if (info.id == id)
                    {
                        return info.image;
                    }
                }

                // Second pass: the first id -1 entry. For example, with ids 0 and -1,
                // GetImageInfo(3) returns the id -1 image.
                foreach (VariableImage info in variable_image_list)
                {
                    if (info.id == -1)
                    {
                        return info.image;
                    }
                }

                // Otherwise a fresh unused ImageInfo. PictureLabelControl checks GetUse and skips
                // the picture update.
                return new ImageInfo();
            }

            /// <summary>
            /// Returns a new list holding the same ImageInfo objects in document order, so setting
            /// a bitmap on an element affects the stored entry.
            /// </summary>
            public List<ImageInfo> GetImageList()
            {
                List<ImageInfo> list = new List<ImageInfo>();
                list.Clear();

                foreach (VariableImage info in variable_image_list)
                {
                    list.Add(info.image);
                }

                return list;
            }


        }

        //==========================================================================

        /// <summary>タブ色情報クラス</summary>
        public class TabColorInfo : UseInfo
        {
            /// <summary>
            /// Maps a factor name to a used ColorInfo. Only names whose color was found are stored.
            /// </summary>
            private Hashtable m_color = new Hashtable();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetUse(false);
                // Cleared first, so colors from an earlier element are dropped.
                m_color.Clear();

                if (elem != null)
                {
                    System.Xml.XmlElement color_elem = XmlCommon.GetXmlElement(elem, "tab_color");

                    if (color_elem != null)
                    {
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(color_elem, "factor");

                        foreach (System.Xml.XmlElement factor_elem in list)
                        {
                            // A factor without a name attribute is ignored.
                            string name = XmlCommon.GetXmlElementAttributeText(factor_elem, "name", "");

                            if (!string.IsNullOrEmpty(name))
                            {
                                //------------------------------
                                // 汎用色リストからの検索
                                //------------------------------
                                Color unit_color = new Color();
                                // The factor's text, read through this two-argument overload, is
                                // taken as the name of a shared color.
                                string general = XmlCommon.GetXmlElementInnerText(factor_elem, "");
                                // Factors whose color name is not in the shared list are skipped
                                // silently.
                                bool chk = general_list.GetColorList().SearchColor(general, ref unit_color);

                                if (chk)
                                {
                                    ColorInfo info = new ColorInfo(unit_color);
                                    // Hashtable.Add throws ArgumentException if two factors have
                                    // the same name.
                                    m_color.Add(name, info);
                                }
                            }
                        }

                        if (m_color.Count > 0)
                        {
                            SetUse(true);
                        }
                    }
                }
            }

            /// <summary>色情報を名称から取得</summary>
            public ColorInfo SearchColor(string name)
            {
                // Returns null on a miss. GraphicTabPageControl calls GetColor on the result
                // directly, so the names it uses ("tab_active", "tab_unactive", "joint") need
                // factor entries.
                if (m_color.ContainsKey(name))
                {
                    return (ColorInfo)m_color[name];
                }

                return null;
            }
        }

        //==========================================================================

        /// <summary>タブイメージ情報クラス</summary>
        public class TabImageInfo : UseInfo
        {
            /// <summary>
            /// Maps the name attribute of each image element to its per-language image set.
            /// </summary>
            private Hashtable m_images = new Hashtable();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetUse(false);
                m_images.Clear();

                if (elem != null)
                {
                    System.Xml.XmlElement tab_image_elem = XmlCommon.GetXmlElement(elem, "tab_image");

                    if (tab_image_elem != null)
                    {
                        // Image children of a tab_image element.
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(tab_image_elem, "image");

                        foreach (System.Xml.XmlElement image_elem in list)
                        {
                            VariableTabImageInfo info = new VariableTabImageInfo();
                            info.Deserialize(image_elem, general_list);

                            // Only sets that loaded at least one factor are kept. Two sets with
                            // the same name make Hashtable.Add throw ArgumentException.
                            if (info.GetUse())
                            {
                                m_images.Add(info.GetName(), info);
                            }
                        }

                        if (m_images.Count > 0)
                        {
                            SetUse(true);
                        }
                    }
                }
            }

            /// <summary>イメージ名を名称から取得</summary>
            public string SearchImageName(string name, string language)
            {
                // Returns null when the name is unknown, or when the set has neither the language
                // nor "other".
                if (m_images.ContainsKey(name))
                {
                    VariableTabImageInfo img_info = (VariableTabImageInfo)m_images[name];

                    return img_info.SearchImageName(language);
                }

                return null;
            }

            /// <summary>イメージを名称から取得</summary>
            public Bitmap SearchImage(string name, string language)
            {
                // Returns null in the same cases as SearchImageName, and also when the resource
                // lookup found nothing. Assigning null as a BackgroundImage clears it.
                if (m_images.ContainsKey(name))
                {
                    VariableTabImageInfo img_info = (VariableTabImageInfo)m_images[name];

                    return img_info.SearchImage(language);
                }

                return null;
            }
        }

        /// <summary>タブイメージ情報クラス</summary>
        public class VariableTabImageInfo : UseInfo
        {
            /// <summary>
            /// The set's name attribute, "" when missing. TabImageInfo uses it as the key.
            /// </summary>
            private string      m_name;

            /// <summary>
            /// One language's image: the resource name and the bitmap loaded for it.
            /// </summary>
            private class ImageObject
            {
                public string     name = "";
                public Bitmap     bitmap;
            }

            /// <summary>
            /// Maps a language code, or "other", to ImageObject.
            /// </summary>
            private Hashtable    m_images = new Hashtable();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetUse(false);
                m_images.Clear();

                if (elem != null)
                {
                    //-----------------------------
                    // 名称取得
                    m_name = XmlCommon.GetXmlElementAttributeText(elem, "name", "");

                    // Each factor child supplies one language's picture.
                    System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(elem, "factor");

                    foreach (System.Xml.XmlElement factor_elem in list)
                    {
                        //-----------------------------
                        // 言語名取得
                        string language = XmlCommon.GetXmlElementAttributeText(factor_elem, "language", "other");

                        //-----------------------------
                        // カテゴリ作成
                        ImageObject object_info = new ImageObject();

                        // The picture attribute names an embedded resource, not a file path.
                        object_info.name = XmlCommon.GetXmlElementAttributeText(factor_elem, "picture", "");
                        // ResourceManager.GetObject returns null when no resource has that name.
                        // The cast of null succeeds, so the bitmap can be null without an error
                        // here.
                        object_info.bitmap = (Bitmap)FFType0Launcher.Properties.Resources.ResourceManager.GetObject(object_info.name);

                        // Two factors with the same language, including two without a language
                        // attribute, make Hashtable.Add throw ArgumentException.
                        m_images.Add(language, object_info);
                    }

                    if (m_images.Count > 0)
                    {
                        SetUse(true);
                    }
                }
            }

            /// <summary>名称取得</summary>
            public string GetName() { return m_name; }

            /// <summary>イメージ名を言語から取得</summary>
            public string SearchImageName(string language)
            {
                ImageObject info = SearchObject(language);

                if (info != null)
                {
                    return info.name;
                }

                return null;
            }

            /// <summary>イメージを言語から取得</summary>
            public Bitmap SearchImage(string language)
            {
                ImageObject info = SearchObject(language);

                if (info != null)
                {
                    return info.bitmap;
                }

                return null;
            }


            /// <summary>
            /// Resolution order: the exact language code, then "other", then null.
            /// </summary>
            private ImageObject SearchObject(string language)
            {
                if (m_images.ContainsKey(language))
                {
                    return (ImageObject)m_images[language];
                }

                if (m_images.ContainsKey("other"))
                {
                    return (ImageObject)m_images["other"];
                }

                return null;
            }

        }

        /// <summary>特定の制御タグ情報クラス</summary>
        public class SpAttributeInfo : UseInfo
        {
            /// <summary>
            /// The option attribute of an sp_attribute child, stored as text. Its meaning is left
            /// to callers.
            /// </summary>
            private string  m_sp_attribute  = "";

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem)
            {
                SetUse(false);

                if (elem != null)
                {
                    System.Xml.XmlElement attr_elem = XmlCommon.GetXmlElement(elem, "sp_attribute");


                    // Needs both the element and its option attribute; an sp_attribute element
                    // without option leaves the record unused.
                    if (attr_elem != null && XmlCommon.IsXmlElementAttribute(attr_elem, "option"))
                    {
                        m_sp_attribute = XmlCommon.GetXmlElementAttributeText(attr_elem, "option", "");

                        SetUse(true);
                    }
                }
            }

            /// <summary>属性情報取得</summary>
            public string GetSpAttribute()
            {
                return m_sp_attribute;
            }
        }

        //==========================================================================
        // ポップアップ用
        //==========================================================================

        /// <summary>選択肢情報クラス</summary>
        public class ChoicesInfo : UseInfo
        {
            // 選択肢情報
            private class ChooseInfo : UseInfo
            {
                /// <summary>
                /// Defaults to -1 when the choose element has no id attribute. GetChooseId returns
                /// it as-is.
                /// </summary>
                public int        id = -1;
                public TextInfo   text = new TextInfo();

                /// <summary>XML情報構築</summary>
                public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
                {
                    SetUse(false);

                    if (elem != null)
                    {
                        id = XmlCommon.GetXmlElementAttributeInt32(elem, "id", -1);
                        text.Deserialize(elem, "text", general_list);
                    }
                }
            }

            /// <summary>
            /// Document order. Indexes passed to GetChooseId and GetChooseText refer to positions
            /// in this list.
            /// </summary>
            private List<ChooseInfo> choose_list = new List<ChooseInfo>();

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetUse(false);

                choose_list.Clear();

                if (elem != null)
                {
                    // Choose elements are read directly under the given element, which for a popup
                    // is the popup or trigger element itself.
                    System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(elem, "choose");

                    foreach (System.Xml.XmlElement choose_elem in list)
                    {
                        ChooseInfo item = new ChooseInfo();
                        item.Deserialize(choose_elem, general_list);

                        choose_list.Add(item);
                    }

                    // Used when at least one choose element exists.
                    if (choose_list.Count > 0)
                    {
                        SetUse(true);
                    }
                }
            }

            /// <summary>選択肢の個数を算出</summary>
            public int GetChooseNum()
            {
                return choose_list.Count;
            }

            /// <summary>選択肢のIDを検索</summary>
            public int GetChooseId(int index)
            {
                // index が正常値であれば
                if (0 <= index && index < choose_list.Count)
                {
                    // The index is range-checked first, so -1 or an index past the end gives -1
                    // instead of throwing.
                    return choose_list[index].id;
                }

                return -1;
            }

            /// <summary>選択肢のテキストを検索</summary>
            public string GetChooseText(int index, string language)
            {
                // index が正常値であれば
                if (0 <= index && index < choose_list.Count)
                {
                    return choose_list[index].text.GetText(language);
                }

                // An out-of-range index gives a fixed marker string, not TextInfo's.
                return "Not Found Text";
            }
        }

        /// <summary>ポップアップ用　情報クラス</summary>
        public class PopupInfo : UseInfo
        {
            /// <summary>
            /// The popup's name attribute. PopupListInfo.GetPopupInfo looks popups up by it.
            /// </summary>
            private string name = "";
            private TextInfo text = new TextInfo();
            private ChoicesInfo choices = new ChoicesInfo();

            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                // Text and choices are both read from children of this same element. The popup's
                // use flag follows the text only, so a popup with choices but no usable text is
                // unused.
                name = XmlCommon.GetXmlElementAttributeText(elem, "name", "");

                text.Deserialize(elem, "text", general_list);
                choices.Deserialize(elem, general_list);

                SetUse(text.GetUse());
            }

            /// <summary>ポップアップ名称の取得</summary>
            public string GetMessageName()
            {
                return name;
            }

            /// <summary>本文メッセージの取得</summary>
            public string GetMessage(string language)
            {
                return text.GetText(language);
            }

            /// <summary>選択肢の個数を算出</summary>
            public int GetChooseNum()
            {
                // All three choice accessors check choices.GetUse first. With no choose elements
                // they return 0, -1 or the marker without touching the list.
                if (choices.GetUse())
                {
                    return choices.GetChooseNum();
                }

                return 0;
            }

            /// <summary>選択肢のIDを検索</summary>
            public int GetChooseId(int index)
            {
                if (choices.GetUse())
                {
                    return choices.GetChooseId(index);
                }

                return -1;
            }

            /// <summary>選択肢のテキストを検索</summary>
            public string GetChooseMessage(int index, string language)
            {
                if (choices.GetUse())
                {
                    return choices.GetChooseText(index, language);
                }

                return "Not Found Text";
            }
        }

        /// <summary>ポップアップ　リスト情報クラス</summary>
        public class PopupListInfo : UseInfo
        {
            /// <summary>
            /// Document order. GetPopupInfo returns the first popup with a given name.
            /// </summary>
            private List<PopupInfo> popup_list = new List<PopupInfo>();

            /// <summary>情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetUse(false);

                popup_list.Clear();

                if (elem != null)
                {
                    // Each popup child of the window element becomes a PopupInfo, whether or not
                    // its text turned out usable.
                    System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(elem, "popup");

                    foreach (System.Xml.XmlElement popup_elem in list)
                    {
                        PopupInfo item = new PopupInfo();
                        item.Deserialize(popup_elem, general_list);

                        popup_list.Add(item);
                    }

                    if (popup_list.Count > 0)
                    {
                        SetUse(true);
                    }
                }
            }

            /// <summary>ポップアップ情報を名前から取得</summary>
            public PopupInfo GetPopupInfo(string name)
            {
                // Exact, case-sensitive name match; null when no popup has that name.
                foreach (PopupInfo info in popup_list)
                {
                    if (info.GetMessageName() == name)
                    {
                        return info;
                    }
                }

                return null;
            }
        }

        //==========================================================================
        // 任意入力文字列　アトリビュートクラス
        //==========================================================================

        /// <summary>転送入力制御情報クラス</summary>
        public class ForwardCtrlLinkInfo : UseInfo
        {
            /// <summary>
            /// The forward_ctrl_link element's tag attribute. GraphicTabPageControl checks it for
            /// "RegistAllPage".
            /// </summary>
            private string m_tag    = "";
            /// <summary>
            /// The position in the gamepad focus order, -1 when missing. Higher values come later
            /// in MoveForwardControl.
            /// </summary>
            private int    m_index  = -1;

            /// <summary>XML情報構築</summary>
            public void Deserialize(System.Xml.XmlElement elem)
            {
                SetUse(false);

                if (elem != null)
                {
                    System.Xml.XmlElement attr_elem = XmlCommon.GetXmlElement(elem, "forward_ctrl_link");


                    if (attr_elem != null)
                    {
                        m_tag       = XmlCommon.GetXmlElementAttributeText(attr_elem, "tag", "");
                        m_index     = XmlCommon.GetXmlElementAttributeInt32(attr_elem, "index", -1);

                        // Used whenever the element exists, even with index -1; IsEnabled is what
                        // tests the index.
                        SetUse(true);
                    }
                }
            }

            /// <summary>タグ取得</summary>
            public string GetTag()
            {
                return m_tag;
            }

            /// <summary>順序取得</summary>
            public int GetIndex()
            {
                return m_index;
            }

            /// <summary>有効化</summary>
            public bool IsEnabled()
            {
                // Only a non-negative index counts as enabled; 0 is the first valid position.
                if (m_index < 0)
                {
                    return false;
                }

                return true;
            }
        }

        //==========================================================================
        // 汎用情報クラス
        //==========================================================================

        /// <summary>汎用カラー情報クラス</summary>
        public class GeneralColorListInfo
        {
            /// <summary>
            /// One named shared color, stored as separate red, green and blue ints.
            /// </summary>
            private class XmlColor
            {
                public string name      = "";
                public int    r;
                public int    g;
                public int    b;

                public void Deserialize(System.Xml.XmlElement elem)
                {
                    // Entries without a name attribute keep name "" and channels 0.
                    if (elem != null && XmlCommon.IsXmlElementAttribute(elem, "name"))
                    {
                        name = XmlCommon.GetXmlElementAttributeText(elem, "name", "");

                        System.Xml.XmlElement fact_elem = XmlCommon.GetXmlElement(elem, "factor");

                        if (fact_elem != null)
                        {
                            // Channels come from a factor child's r, g and b attributes, each
                            // defaulting to 0, so a missing factor gives black.
                            r = XmlCommon.GetXmlElementAttributeInt32(fact_elem, "r", 0);
                            g = XmlCommon.GetXmlElementAttributeInt32(fact_elem, "g", 0);
                            b = XmlCommon.GetXmlElementAttributeInt32(fact_elem, "b", 0);
                        }
                    }
                }

                public Color GetColor()
                {
                    // The three-argument Color.FromArgb gives alpha 255 and throws
                    // ArgumentException for any channel outside 0 to 255.
                    return Color.FromArgb(r, g, b);
                }
            }

            private List<XmlColor> m_color_list = new List<XmlColor>();

            /// <summary>
            /// The tag names the container element; GeneralListInfo passes "color_config". Each
            /// color child becomes one entry.
            /// </summary>
            public void Deserialize(System.Xml.XmlElement elem, string tag)
            {
                m_color_list.Clear();

                if (elem != null)
                {
                    System.Xml.XmlElement color_elem = XmlCommon.GetXmlElement(elem, tag);

                    if (color_elem != null)
                    {
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(color_elem, "color");

                        foreach (System.Xml.XmlElement info_elem in list)
                        {
                            XmlColor item = new XmlColor();
                            item.Deserialize(info_elem);

                            m_color_list.Add(item);
                        }
                    }
                }
            }

            /// <summary>
            /// Returns the first entry with an exact name match, so a repeated name resolves to its
            /// first definition. On a miss the ref argument is left untouched and false is
            /// returned.
            /// </summary>
            public bool SearchColor(string name, ref Color color)
            {
                foreach (XmlColor color_unit in m_color_list)
                {
                    if (color_unit.name == name)
                    {
                        color = color_unit.GetColor();
                        return true;
                    }
                }

                return false;
            }
        }

        //==========================================================================

        /// <summary>汎用フォント情報クラス</summary>
        public class GeneralFontListInfo
        {
            /// <summary>
            /// One concrete font description for a single language: face name, size and flags.
            /// </summary>
            private class UnitFont
            {
                /// <summary>
                /// Defaults used when the factor element lacks these attributes: a fixed face, size
                /// 8 and no style flags.
                /// </summary>
                public string m_font_name   = "Arial Unicode MS";
                public int    m_font_size   = 8;
                public int    m_font_bold   = 0;
                public int    m_font_italic = 0;

                public void Deserialize(System.Xml.XmlElement elem)
                {
                    // All four values are attributes of the factor element itself.
                    m_font_name    = XmlCommon.GetXmlElementAttributeText(elem, "name", "Arial Unicode MS");
                    m_font_size    = XmlCommon.GetXmlElementAttributeInt32(elem, "size", 8);
                    m_font_bold    = XmlCommon.GetXmlElementAttributeInt32(elem, "bold", 0);
                    m_font_italic  = XmlCommon.GetXmlElementAttributeInt32(elem, "italic", 0);
                }

                /// <summary>
                /// A new Font object is created on every call, so each caller gets its own
                /// instance.
                /// </summary>
                public Font GetFont()
                {
                    FontStyle   style = FontStyle.Regular;

                    // Any non-zero value turns a flag on. For example bold=1 and italic=0 give
                    // Bold, and bold=2 and italic=1 give Bold and Italic.
                    if (m_font_bold   != 0){ style |= FontStyle.Bold; }
                    if (m_font_italic != 0){ style |= FontStyle.Italic; }

                    // This Font constructor measures the size in points.
                    return new Font(m_font_name, m_font_size, style);
                }
            }


            /// <summary>
            /// A named font with one UnitFont per language and a single color shared by all
            /// languages.
            /// </summary>
            public class MultiFont
            {
                private string m_name = "";
                /// <summary>
                /// Maps a language code, or "other", to UnitFont.
                /// </summary>
                private Hashtable m_factors = new Hashtable();
                /// <summary>
                /// Resolved once at load time from the shared color list; Black when the name is
                /// unknown.
                /// </summary>
                private Color m_color = new Color();

                public void Deserialize(System.Xml.XmlElement elem, GeneralColorListInfo color_list)
                {
                    // Emptied first, so factors from an earlier element do not remain.
                    m_factors.Clear();

                    // Without a name attribute nothing is read. Such an entry has name "" and can
                    // only be found by searching for "".
                    if (elem != null && XmlCommon.IsXmlElementAttribute(elem, "name"))
                    {
                        m_name = XmlCommon.GetXmlElementAttributeText(elem, "name", "");

                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(elem, "factor");

                        foreach (System.Xml.XmlElement fact_elem in list)
                        {
                            // A factor without a language attribute becomes the "other" fallback.
                            string language = XmlCommon.GetXmlElementAttributeText(fact_elem, "language", "other");

                            UnitFont info = new UnitFont();
                            info.Deserialize(fact_elem);

                            // For a repeated language the first factor is kept and later ones are
                            // ignored, so there is no duplicate-key exception here.
                            if (!m_factors.ContainsKey(language))
                            {
                                m_factors[language] = info;
                            }
                        }

                        //-----------------------------
                        // 固定　フォントカラー
                        {
                            // The color child's inner text is looked up in the color list passed
                            // in. That list must already be loaded, which
                            // GeneralListInfo.Deserialize ensures by reading colors before fonts.
                            string font_color = XmlCommon.GetXmlElementInnerText(elem, "color", "");

                            if (!color_list.SearchColor(font_color, ref m_color))
                            {
                                m_color = Color.Black;
                            }
                        }
                    }
                }

                public string GetName() { return m_name; }

                /// <summary>
                /// Resolution order: the exact language code, then "other", then the fixed fallback
                /// below.
                /// </summary>
                public Font GetFont(string language)
                {
                    if (m_factors.ContainsKey(language))
                    {
                        return ((UnitFont)m_factors[language]).GetFont();
                    }

                    if (m_factors.ContainsKey("other"))
                    {
                        return ((UnitFont)m_factors["other"]).GetFont();
                    }

                    // The last fallback is the fixed face at size 8 with both Bold and Italic set.
                    FontStyle   style = FontStyle.Regular;

                    style |= FontStyle.Bold;
                    style |= FontStyle.Italic;

                    return new Font("Arial Unicode MS", 8, style);
                }

                public Color GetFontColor()
                {
                    return m_color;
                }
            }
            /// <summary>
            /// Document order. The name lookups below return the first font with a matching name.
            /// </summary>
            private List<MultiFont> m_font_list = new List<MultiFont>();

            /// <summary>
            /// The color list passed in resolves each font's color name during this call.
            /// </summary>
            public void Deserialize(System.Xml.XmlElement elem, string tag, GeneralColorListInfo color_list)
            {
                m_font_list.Clear();

                if (elem != null)
                {
                    System.Xml.XmlElement font_elem = XmlCommon.GetXmlElement(elem, tag);

                    if (font_elem != null)
                    {
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(font_elem, "font");

                        foreach (System.Xml.XmlElement info_elem in list)
                        {
                            MultiFont item = new MultiFont();
                            item.Deserialize(info_elem, color_list);

                            m_font_list.Add(item);
                        }
                    }
                }
            }

            /// <summary>
            /// True when any font has the exact name.
            /// </summary>
            public bool ContainFont(string name)
            {
                foreach (MultiFont font_unit in m_font_list)
                {
                    if (font_unit.GetName() == name)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns the shared MultiFont object itself, or null on a miss.
            /// </summary>
            public MultiFont SearchFont(string name)
            {
                foreach (MultiFont font_unit in m_font_list)
                {
                    if (font_unit.GetName() == name)
                    {
                        return font_unit;
                    }
                }

                return null;
            }
        }

        //==========================================================================

        /// <summary>汎用位置調整情報クラス</summary>
        public class GeneralPosOffsetListInfo
        {
            /// <summary>
            /// One named integer offset, used by ScaleInfo for x_offs and y_offs.
            /// </summary>
            private class XmlPosOffset
            {
                public string name      = "";
                public int    m_offset = 0;

                public void Deserialize(System.Xml.XmlElement pos_offset_elem)
                {
                    if (pos_offset_elem != null && XmlCommon.IsXmlElementAttribute(pos_offset_elem, "name"))
                    {
                        name = XmlCommon.GetXmlElementAttributeText(pos_offset_elem, "name", "" );
                        // The value is the inner text of a pos child, not an attribute; 0 when
                        // missing.
                        m_offset = XmlCommon.GetXmlElementInnerInt32(pos_offset_elem, "pos", 0);
                    }
                }
            }

            private List<XmlPosOffset> m_pos_offset_list = new List<XmlPosOffset>();

            /// <summary>
            /// The tag names the container element; GeneralListInfo passes "pos_offset_config".
            /// Each offset child becomes one entry.
            /// </summary>
            public void Deserialize(System.Xml.XmlElement elem, string tag)
            {
                m_pos_offset_list.Clear();

                if (elem != null)
                {
                    System.Xml.XmlElement offset_elem = XmlCommon.GetXmlElement(elem, tag);

                    if (offset_elem != null)
                    {
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(offset_elem, "offset");

                        foreach (System.Xml.XmlElement info_elem in list)
                        {
                            XmlPosOffset item = new XmlPosOffset();
                            item.Deserialize(info_elem);

                            m_pos_offset_list.Add(item);
                        }
                    }
                }
            }

            /// <summary>
            /// The first match by name wins. On a miss pos_offset is left unchanged and false is
            /// returned.
            /// </summary>
            public bool SearchPosOffset(string name, ref int pos_offset)
            {
                foreach (XmlPosOffset offset_unit in m_pos_offset_list)
                {
                    if (offset_unit.name == name)
                    {
                        pos_offset = offset_unit.m_offset;
                        return true;
                    }
                }

                return false;
            }
        }

        //==========================================================================

        /// <summary>汎用文字列情報クラス</summary>
        public class GeneralTextListInfo
        {
            /// <summary>
            /// One named shared text. Other TextInfo objects copy it by name through the general
            /// attribute.
            /// </summary>
            private class XmlGeneralText
            {
                public string   m_name  = "";
                public TextInfo m_text  = new TextInfo();

                public void Deserialize(System.Xml.XmlElement elem)
                {
                    if (elem != null && XmlCommon.IsXmlElementAttribute(elem, "name"))
                    {
                        m_name = XmlCommon.GetXmlElementAttributeText(elem, "name", "");
                        // Passing a null general list means shared entries must be written
                        // directly per language. A general attribute inside a shared entry is not
                        // followed, so shared texts cannot point to one another.
                        m_text.Deserialize(elem, "text", null);
                    }
                }
            }

            private List<XmlGeneralText> m_general_text_list = new List<XmlGeneralText>();

            /// <summary>
            /// The tag names the container element; GeneralListInfo passes "text_config". Its
            /// text_item children become entries.
            /// </summary>
            public void Deserialize(System.Xml.XmlElement elem, string tag)
            {
                m_general_text_list.Clear();

                if (elem != null)
                {
                    System.Xml.XmlElement text_elem = XmlCommon.GetXmlElement(elem, tag);

                    if (text_elem != null)
                    {
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(text_elem, "text_item");

                        foreach (System.Xml.XmlElement info_elem in list)
                        {
                            XmlGeneralText item = new XmlGeneralText();
                            item.Deserialize(info_elem);

                            m_general_text_list.Add(item);
                        }
                    }
                }
            }

            /// <summary>
            /// Clears the caller's table first, so on a miss it comes back empty. Only entries
            /// whose text was usable can match, and the first such entry with the name wins.
            /// </summary>
            public bool SearchGeneralText(string name, ref Hashtable text)
            {
                text.Clear();

                foreach (XmlGeneralText text_unit in m_general_text_list)
                {
                    if (text_unit.m_name == name && text_unit.m_text.GetUse())
                    {
                        text_unit.m_text.TextCopy(ref text);
                        return true;
                    }
                }

                return false;
            }
        }

        //==========================================================================

        /// <summary>汎用サイズ情報クラス</summary>
        public class GeneralSizeListInfo
        {
            /// <summary>
            /// One named width and height pair, used by ScaleInfo and ImageInfo.
            /// </summary>
            private class XmlSize
            {
                public string m_comm_size_name   = "";
                public int    m_comm_size_width  = 0;
                public int    m_comm_size_height = 0;

                public void Deserialize(System.Xml.XmlElement elem)
                {
                    if (elem != null && XmlCommon.IsXmlElementAttribute(elem, "name"))
                    {
                        m_comm_size_name = XmlCommon.GetXmlElementAttributeText(elem, "name", "" );

                        System.Xml.XmlElement fact_elem = XmlCommon.GetXmlElement(elem, "factor");

                        if (fact_elem != null)
                        {
                            // The width and height are the w and h attributes of a factor child,
                            // each defaulting to 0.
                            m_comm_size_width  = XmlCommon.GetXmlElementAttributeInt32(fact_elem, "w", 0);
                            m_comm_size_height = XmlCommon.GetXmlElementAttributeInt32(fact_elem, "h", 0);
                        }
                    }
                }

                public Size GetSize()
                {
                    return new Size(m_comm_size_width, m_comm_size_height);
                }
            }

            private List<XmlSize> m_size_list = new List<XmlSize>();

            /// <summary>
            /// The tag names the container element; GeneralListInfo passes "size_config".
            /// </summary>
            public void Deserialize(System.Xml.XmlElement elem, string tag)
            {
                m_size_list.Clear();

                if (elem != null)
                {
                    System.Xml.XmlElement size_elem = XmlCommon.GetXmlElement(elem, tag);

                    if (size_elem != null)
                    {
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(size_elem, "size");

                        foreach (System.Xml.XmlElement info_elem in list)
                        {
                            XmlSize item = new XmlSize();
                            item.Deserialize(info_elem);

                            m_size_list.Add(item);
                        }
                    }
                }
            }

            /// <summary>
            /// The first match by name wins. On a miss size is left unchanged and false is
            /// returned.
            /// </summary>
            public bool SearchSize(string name, ref Size size)
            {
                foreach (XmlSize size_unit in m_size_list)
                {
                    if (size_unit.m_comm_size_name == name)
                    {
                        size = size_unit.GetSize();
                        return true;
                    }
                }

                return false;
            }
        }

        //==========================================================================

        /// <summary>汎用矩形情報クラス</summary>
        public class GeneralRectangleListInfo
        {
            /// <summary>
            /// One named rectangle, used by RectangleInfo in coordinate mode.
            /// </summary>
            private class XmlRectangle
            {
                public string   name = "";
                public Rectangle rect = new Rectangle(0, 0, 0, 0);

                public void Deserialize(System.Xml.XmlElement elem)
                {
                    if (elem != null && XmlCommon.IsXmlElementAttribute(elem, "name"))
                    {
                        name = XmlCommon.GetXmlElementAttributeText(elem, "name", "" );

                        System.Xml.XmlElement fact_elem = XmlCommon.GetXmlElement(elem, "factor");

                        if (fact_elem != null)
                        {
                            // The values are the x, y, w and h attributes of a factor child, each
                            // defaulting to 0.
                            rect.X      = XmlCommon.GetXmlElementAttributeInt32(fact_elem, "x", 0);
                            rect.Y      = XmlCommon.GetXmlElementAttributeInt32(fact_elem, "y", 0);
                            rect.Width  = XmlCommon.GetXmlElementAttributeInt32(fact_elem, "w", 0);
                            rect.Height = XmlCommon.GetXmlElementAttributeInt32(fact_elem, "h", 0);
                        }
                    }
                }

                public Rectangle GetRectangle()
                {
                    return rect;
                }
            }

            private List<XmlRectangle> m_rectangle_list = new List<XmlRectangle>();

            /// <summary>
            /// The tag names the container element; GeneralListInfo passes "rect_config".
            /// </summary>
            public void Deserialize(System.Xml.XmlElement elem, string tag)
            {
                m_rectangle_list.Clear();

                if (elem != null)
                {
                    System.Xml.XmlElement rect_elem = XmlCommon.GetXmlElement(elem, tag);

                    if (rect_elem != null)
                    {
                        System.Xml.XmlNodeList list = XmlCommon.GetXmlNodes(rect_elem, "rect");

                        foreach (System.Xml.XmlElement info_elem in list)
                        {
                            XmlRectangle item = new XmlRectangle();
                            item.Deserialize(info_elem);

                            m_rectangle_list.Add(item);
                        }
                    }
                }
            }

            /// <summary>
            /// The first match by name wins. On a miss rect is left unchanged and false is
            /// returned.
            /// </summary>
            public bool SearchRectangle(string name, ref Rectangle rect)
            {
                foreach (XmlRectangle rect_unit in m_rectangle_list)
                {
                    if (rect_unit.name == name)
                    {
                        rect = rect_unit.GetRectangle();
                        return true;
                    }
                }

                return false;
            }
        }

        //==========================================================================

        /// <summary>汎用リスト情報クラス</summary>
        public class GeneralListInfo
        {
            /// <summary>
            /// The six shared lists, created with the object and filled together by Deserialize.
            /// </summary>
            private GeneralColorListInfo        m_color_list        = new GeneralColorListInfo();
            private GeneralFontListInfo         m_font_list         = new GeneralFontListInfo();
            private GeneralPosOffsetListInfo    m_pos_offset_list   = new GeneralPosOffsetListInfo();
            private GeneralTextListInfo         m_text_list         = new GeneralTextListInfo();
            private GeneralSizeListInfo         m_size_list         = new GeneralSizeListInfo();
            private GeneralRectangleListInfo    m_rect_list         = new GeneralRectangleListInfo();
            
            //=============================
            // インターフェース
            //=============================
            public void Deserialize(System.Xml.XmlElement elem)
            {
                // Colors are read first because the font list resolves each font's color name
                // against m_color_list while it loads. The remaining lists do not depend on each
                // other.
                m_color_list.Deserialize(elem, "color_config");
                m_font_list.Deserialize(elem, "font_config", m_color_list);
                m_pos_offset_list.Deserialize(elem, "pos_offset_config");
                m_text_list.Deserialize(elem, "text_config");
                m_size_list.Deserialize(elem, "size_config");
                m_rect_list.Deserialize(elem, "rect_config");
            }

            /// <summary>
            /// The list fields are created with the object and not replaced within this class, so
            /// each of these returns true once the object exists.
            /// </summary>
            public bool IsUsedColorList()           { if (m_color_list == null) { return false; } return true; }
            public bool IsUsedFontList()            { if (m_font_list == null) { return false; } return true; }
            public bool IsUsedPosOffsetList()       { if (m_pos_offset_list == null) { return false; } return true; }
            public bool IsUsedTextList()            { if (m_text_list == null) { return false; } return true; }
            public bool IsUsedSizeList()            { if (m_size_list == null) { return false; } return true; }
            public bool IsUsedRectangleList()       { if (m_rect_list == null) { return false; } return true; }

            /// <summary>
            /// Each getter returns the held instance itself, so a lookup sees whatever the last
            /// Deserialize loaded.
            /// </summary>
            public GeneralColorListInfo GetColorList()      { return m_color_list; }
            public GeneralFontListInfo GetFontList()        { return m_font_list; }
            public GeneralPosOffsetListInfo GetPosOffsetList() { return m_pos_offset_list; }
            public GeneralTextListInfo GetTextList()        { return m_text_list; }
            public GeneralSizeListInfo GetSizeList()        { return m_size_list; }
            public GeneralRectangleListInfo GetRectangleList() { return m_rect_list; }
        }

        //==========================================================================
        // コントロールクラス
        //==========================================================================

        public enum ControlType
        {
            /// <summary>
            /// Counting from None = 0, Information is 1, Window 2, GraphicTab 3, GraphicTabPage 4
            /// and so on up to Label = 12.
            /// </summary>
            None            = 0x00,
            Information,
            Window,
            GraphicTab          ,
            GraphicTabPage      ,
            Panel               ,
            Slider              ,
            Button              ,
            Pulldown            ,
            CheckBox            ,
            PictureLabel        ,
            Cursor              ,
            Label               ,
            /// <summary>
            /// Given the explicit value 3, so it compares equal to GraphicTab.
            /// </summary>
            _NormalControl      = 3,
        }

        /// <summary>基本コントロールクラス</summary>
        public class BaseControl
        {
            //----------------------
            // ローカル定義
            public enum EnControlID
            {
                /// <summary>
                /// These are slot numbers in m_ctrl_array. Each BaseControl holds at most one
                /// WinForms control per slot.
                /// </summary>
                Label,
                Label_Res1,
                Label_Res2,
                ComboBox,
                CheckBox,
                Button,
                Panel,
                JointPanel,
                TrackBar,
                PictureBox,   // このEnumを追加するときはID_Maxを行末まで移動させてください。
                /// <summary>
                /// ID_Max is 10 here. It sizes the array and bounds every loop and range check
                /// below.
                /// </summary>
                ID_Max,
            }

            //----------------------
            // control用基本変数郡

            // コントロールクラス
            private ControlType                 m_ctrl_type;                            /// <summary>コントロールのタイプ</summary>
            /// <summary>
            /// One slot per EnControlID, null when a control has no WinForms control of that kind.
            /// </summary>
            private System.Windows.Forms.Control[] m_ctrl_array = new System.Windows.Forms.Control[ (int)EnControlID.ID_Max ];

            // コントロール情報
            private string                      m_name_tag;
            /// <summary>
            /// The priority attribute, 0 when missing. It is stored for callers and not used in
            /// these classes.
            /// </summary>
            private int                         m_priority;
            /// <summary>
            /// Fixed at construction and passed to child pages. The controls convert it with
            /// GetLanguageString to look up defaults and texts.
            /// </summary>
            private Language                    m_language;

            // 保存データ登録情報
            public SaveLogInfo                  savelog = new SaveLogInfo();

            // リサイズ情報
            public ScaleInfo           scale = new ScaleInfo();
            /// <summary>
            /// These records are filled by CommonInnerDataDeserialize. Each one reports through
            /// GetUse whether its own child element was present and usable.
            /// </summary>
            public ColorInfo           color = new ColorInfo();
            public FontInfo            font = new FontInfo();
            public ToolTipInfo         tooltip = new ToolTipInfo();
            public DefaultInfo         def = new DefaultInfo();

            // リンク情報
            public LinkControlInfo     link = new LinkControlInfo();
            /// <summary>
            /// The trigger, link and forwarding records are public so that the form code and
            /// GraphicTabPageControl can read them directly.
            /// </summary>
            public TriggerInfo         trigger = new TriggerInfo();
            public BackImageInfo       backimage = new BackImageInfo();
            public TabRegInfo          tabreg = new TabRegInfo();
            public SpAttributeInfo     spattr = new SpAttributeInfo();
            public ForwardCtrlLinkInfo forwardlink = new ForwardCtrlLinkInfo();

            // 詳細情報
            public ColorInfo cursor_color = new ColorInfo();
            /// <summary>
            /// The union rectangle computed by CalcInclusiveRectangle; empty until that runs.
            /// </summary>
            private Rectangle           m_inc_rectangle = new Rectangle();

            //----------------------
            // メソッド
            public BaseControl(ControlType type, Language lang)
            {
                m_ctrl_type = type;
                m_language = lang;

                // Every slot starts empty; SetControl fills them as the UI is built.
                for (int ii = 0; ii < (int)EnControlID.ID_Max; ii++)
                {
                    m_ctrl_array[ ii ] = null;
                }
            }
            public ControlType  GetControlType() { return m_ctrl_type; }

            //-------------------
            // コントロールID情報
            public Language    GetLanguage() { return m_language; }
            /// <summary>
            /// Set from the tag attribute in CommonInnerDataDeserialize. Pages compare it with
            /// children's tab_reg names, and save and restore use it as the storage key.
            /// </summary>
            protected void  SetNameTag(string name_tag) { m_name_tag = name_tag; }
            public string   GetNameTag() { return m_name_tag; }
            protected void  SetPriority(int priority) { m_priority = priority; }
            public int      GetPriority() { return m_priority; }

            //-------------------
            // コントロール
            public void SetControl(EnControlID id, System.Windows.Forms.Control ctrl)
            {
                // An id outside 0 to ID_Max-1 is ignored silently rather than throwing.
                if ((int)id >= 0 && (int)id < (int)EnControlID.ID_Max)
                {
                    m_ctrl_array[ (int)id ] = ctrl;
                }
            }

            public T GetControl<T>(EnControlID id) where T : System.Windows.Forms.Control
            {
                if ((int)id >= 0 && (int)id < (int)EnControlID.ID_Max)
                {
                    // A plain cast: an empty slot gives null, and a control that is not a T throws
                    // InvalidCastException.
                    return (T)m_ctrl_array[ (int)id ];
                }

                return null;
            }
            
            /// <summary>
            /// True when any filled slot's control has this hash code. Tab classes use it to find
            /// which page owns a control the caller got a hash code from.
            /// </summary>
            public virtual bool ContainHashCodeControl(int hash_code)
            {
                for (int ii = 0; ii < (int)EnControlID.ID_Max; ii++)
                {
                    if (m_ctrl_array[ ii ] != null && m_ctrl_array[ ii ].GetHashCode() == hash_code)
                    {
                        return true;
                    }
                }
                return false;
            }

            //-------------------
            // 値

            // 共通の情報取得
            protected void CommonInnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                if (elem != null)
                {
                    // The name tag comes from the tag attribute, "" when missing, and the priority
                    // defaults to 0.
                    SetNameTag(XmlCommon.GetXmlElementAttributeText(elem, "tag", ""));
                    SetPriority(XmlCommon.GetXmlElementAttributeInt32(elem, "priority", 0));
                    
                    // Each record looks for its own child element under this control element, so
                    // their order does not matter. Every shared-list lookup happens now, against
                    // the lists already loaded.
                    scale.Deserialize(elem, general_list);
                    color.Deserialize(elem, general_list);
                    font.Deserialize(elem, general_list);
                    tooltip.Deserialize(elem, general_list);
                    def.Deserialize(elem);

                    // The link, trigger, back image, tab registration, sp attribute and forwarding
                    // records are read here too, followed by cursor_color, which is read from a
                    // cursor_color child.
                    link.Deserialize(elem);
                    trigger.Deserialize(elem, general_list);
                    backimage.Deserialize(elem);
                    tabreg.Deserialize(elem);
                    spattr.Deserialize(elem);
                    forwardlink.Deserialize(elem);

                    //詳細項目
                    cursor_color.Deserialize(elem, "cursor_color", general_list);
                }
            }

            // コントロール個別にデータ取得
            public virtual void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            { }

            // 保存データ処理
            public virtual void SaveSerialize() { }
            /// <summary>
            /// The default save and restore do nothing. Pulldown, check box and slider override
            /// both to store one integer per name tag.
            /// </summary>
            public virtual void SaveDeserialize() { }


            //゛コントロール自動判別
            public virtual void LinkStateChanged(string tag_name, int id) { }

            //-------------------
            // アクティブ
            public void CtrlActive()
            {
                // Shows every WinForms control this object holds. GraphicTabPageControl.Active
                // calls it for each registered child.
                for (int ii = 0; ii < (int)EnControlID.ID_Max; ii++)
                {
                    if (m_ctrl_array[ ii ] != null)
                    {
                        m_ctrl_array[ ii ].Show();
                    }
                }
            }

            /// <summary>
            /// Hides every held control. GraphicTabPageControl.Inactive calls it for each
            /// registered child.
            /// </summary>
            public void CtrlInactive()
            {
                for (int ii = 0; ii < (int)EnControlID.ID_Max; ii++)
                {
                    if (m_ctrl_array[ ii ] != null)
                    {
                        m_ctrl_array[ ii ].Hide();
                    }
                }
            }

            //-------------------
            // プライオリティ再設定
            public virtual void ResetCtrlPriority()
            {
                // Each BringToFront puts its control above the previous ones, so the final
                // stacking from top down is Label, Label_Res2, Label_Res1, PictureBox, Button.
                // This keeps the text labels above the picture and the button.
                if ( m_ctrl_array[ (int)EnControlID.Button ] != null )
                {
                    m_ctrl_array[ (int)EnControlID.Button ].BringToFront();
                    m_ctrl_array[ (int)EnControlID.Button ].Refresh();                   
                }

                if ( m_ctrl_array[ (int)EnControlID.PictureBox ] != null )
                {
                    m_ctrl_array[ (int)EnControlID.PictureBox ].BringToFront();
                    m_ctrl_array[ (int)EnControlID.PictureBox ].Refresh();                   
                }

                //フォントのプライオリティを最上に
                if ( m_ctrl_array[ (int)EnControlID.Label_Res1 ] != null )
                {
                    m_ctrl_array[ (int)EnControlID.Label_Res1 ].BringToFront();
                    m_ctrl_array[ (int)EnControlID.Label_Res1 ].Refresh();                   
                }

                if ( m_ctrl_array[ (int)EnControlID.Label_Res2 ] != null )
                {
                    m_ctrl_array[ (int)EnControlID.Label_Res2 ].BringToFront();
                    m_ctrl_array[ (int)EnControlID.Label_Res2 ].Refresh();                   
                }

                if ( m_ctrl_array[ (int)EnControlID.Label ] != null )
                {
                    m_ctrl_array[ (int)EnControlID.Label ].BringToFront();
                    m_ctrl_array[ (int)EnControlID.Label ].Refresh();                   
                }
            }

            //-------------------
            // ユーザー設定を戻す
            public virtual int GetLastSelectedValue()
            {
                // The base returns 0. Subclasses return the ID, check state or slider position the
                // user last chose.
                return 0;
            }

            //-------------------
            // ユーザー入力UI取得
            public virtual Control GetUserOperationCtrl()
            {
                // The base has no input control. MoveForwardControl treats null as "nothing to
                // test" and does not skip the control.
                return null;
            }

            //--------------------
            // 合成矩形取得
            public void CalcInclusiveRectangle()
            {
                // The first filled slot seeds the union; later slots extend it. With no controls
                // the result stays an empty rectangle.
                bool is_calc = true;

                m_inc_rectangle = new Rectangle();

                for (int ii = 0; ii < (int)EnControlID.ID_Max; ii++)
                {
                    if (m_ctrl_array[ ii ] != null)
                    {
                        // Uses each control's client-area size placed at its Location in the
                        // parent.
                        Rectangle rect = m_ctrl_array[ ii ].ClientRectangle;
                        rect.Location = m_ctrl_array[ ii ].Location;

                        if (is_calc)
                        {
                            m_inc_rectangle = rect;
                            is_calc = false;
                        }
                        else
                        {
                            // Takes the smaller left and top and the larger right and bottom. For
                            // example (0,0,10,10) and (5,5,10,10) give left 0, top 0, right 15 and
                            // bottom 15, so the result is (0,0,15,15).
                            int left   = (m_inc_rectangle.Left > rect.Left)     ?  rect.Left   : m_inc_rectangle.Left;
                            int right  = (m_inc_rectangle.Right < rect.Right)   ? rect.Right   : m_inc_rectangle.Right;

                            int top    = (m_inc_rectangle.Top > rect.Top)       ?  rect.Top    : m_inc_rectangle.Top;
                            int bottom = (m_inc_rectangle.Bottom < rect.Bottom) ? rect.Bottom  : m_inc_rectangle.Bottom;

                            m_inc_rectangle = new Rectangle(left, top, right - left, bottom - top);
                        }
                    }
                }
            }
            /// <summary>
            /// Returns the value from the last CalcInclusiveRectangle call; it is not recomputed
            /// here.
            /// </summary>
            public Rectangle GetInclusiveRectangle() { return m_inc_rectangle; }
            
            //--------------------
            // パッド入力
            public virtual void OnPadKey_Enter()
            { }
            /// <summary>
            /// Pad keys do nothing by default. Pulldown, slider, check box and button override the
            /// ones they use.
            /// </summary>
            public virtual void OnPadKey_Up()
            { }
            public virtual void OnPadKey_Down()
            { }
            public virtual void OnPadKey_Left()
            { }
            public virtual void OnPadKey_Right()
            { }
        }

        //==========================================================================

        //==========================================================================
        // グラフィックタブコントロールクラス
        //==========================================================================
        public class GraphicTabPageControl : BaseControl
        {
            /// <summary>
            /// The control that currently holds gamepad focus on this page, chosen from
            /// regist_forward_ctrl. It is null until the first Active, Inactive, Reset or Move
            /// call.
            /// </summary>
            public BaseControl      forward_active_ctrl;

            public TextInfo         text = new TextInfo();

            /// <summary>
            /// Set by GraphicTabControl to the page's position among its page elements, before
            /// InnerDataDeserialize runs.
            /// </summary>
            public int              page_no = -1;                       // 親からの情報設定
            public TabColorInfo     tab_color = new TabColorInfo();
            public TabImageInfo     tab_image = new TabImageInfo();

            /// <summary>
            /// Children whose tab_reg names this page. Active shows them and Inactive hides them.
            /// </summary>
            public List<BaseControl> regist_ctrl = new List<BaseControl>();     // 子供コントロールを登録

            /// <summary>
            /// The gamepad focus candidates. The page itself is entered first, then controls whose
            /// forward link qualifies in RegistChildCtrl.
            /// </summary>
            public List<BaseControl> regist_forward_ctrl = new List<BaseControl>();

            public GraphicTabPageControl(Language lang)
                : base(ControlType.GraphicTabPage, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                // The "" is replaced by CommonInnerDataDeserialize whenever elem is not null, so
                // the page's name tag comes from its tag attribute.
                SetNameTag("");        // 厳密にはいらない

                // Both lists are emptied, so RegistChildCtrl has to be called again after any
                // re-read.
                regist_ctrl.Clear();
                regist_forward_ctrl.Clear();

                if (elem != null)
                {
                    CommonInnerDataDeserialize(elem, general_list);

                    text.Deserialize(elem, "text", general_list);

                    // After these reads the page adds itself as the first forward entry. It takes
                    // part in navigation with its own forward index, which is -1 when the page has
                    // no forward_ctrl_link element.
                    tab_color.Deserialize(elem, general_list);
                    tab_image.Deserialize(elem, general_list);

                    // デフォルト値が存在する
                    regist_forward_ctrl.Add(this);
                }
            }

            /// <summary>アクティブ処理</summary>
            public void Active(string language)
            {
                // パネルの色処理
                AppendControl.AppendPanel     panel = GetControl<AppendControl.AppendPanel>(EnControlID.Panel);

                // The page's panel is shown only for the active page; Inactive hides it.
                if (panel != null)
                {
                    panel.Show();
                }

                // ラベルの色処理
                AppendControl.AppendLabel     label = GetControl<AppendControl.AppendLabel>(EnControlID.Label);

                if (label != null)
                {
                    // Color and image are switched only when tab colors were configured. The label
                    // is disabled while its page is active and enabled again in Inactive.
                    if (tab_color.GetUse())
                    {
                        label.BackColor = tab_color.SearchColor("tab_active").GetColor();
                        label.BackgroundImage = tab_image.SearchImage("tab_active", language);
                    }
                    label.Enabled = false;
                }

                AppendControl.AppendLabel     label_res1 = GetControl<AppendControl.AppendLabel>(EnControlID.Label_Res1);

                if (label_res1 != null)
                {
                    // The res1 label takes the "joint" color and image without checking
                    // tab_color.GetUse, so configurations that have this label need a "joint"
                    // color entry.
                    label_res1.BackColor = tab_color.SearchColor("joint").GetColor();
                    label_res1.BackgroundImage = tab_image.SearchImage("joint", language);

                }

                //-----------------------------
                // 子供をアクティブに
                foreach (BaseControl child_ctrl in regist_ctrl)
                {
                    // Shows each registered child's controls. Children on other pages are left as
                    // they are.
                    child_ctrl.CtrlActive();
                }

                // Focus returns to the page itself, so gamepad navigation restarts from it.
                ResetForwardControl();
            }

            /// <summary>インアクティブ処理</summary>
            public void Inactive(string language)
            {
                // パネルの色処理
                AppendControl.AppendPanel     panel = GetControl<AppendControl.AppendPanel>(EnControlID.Panel);

                if (panel != null)
                {
                    // The panel is hidden while another page is active.
                    panel.Hide();
                }

                // ラベルの色処理
                AppendControl.AppendLabel     label = GetControl<AppendControl.AppendLabel>(EnControlID.Label);

                if (label != null)
                {
                    if (tab_color.GetUse())
                    {
                        // Applies the inactive tab's color and image when tab colors are
                        // configured.
                        label.BackColor = tab_color.SearchColor("tab_unactive").GetColor();
                        label.BackgroundImage = tab_image.SearchImage("tab_unactive", language);
                    }
                    label.Enabled = true;
                }

                AppendControl.AppendLabel     label_res1 = GetControl<AppendControl.AppendLabel>(EnControlID.Label_Res1);

                if (label_res1 != null)
                {
                    // The res1 label gets the inactive color and loses its background image.
                    label_res1.BackColor = tab_color.SearchColor("tab_unactive").GetColor();
                    label_res1.BackgroundImage = null;
                }

                //-----------------------------
                // 子供をインアクティブに
                foreach (BaseControl child_ctrl in regist_ctrl)
                {
                    // Hides each registered child's controls.
                    child_ctrl.CtrlInactive();
                }

                // Focus is reset to the page here as well.
                ResetForwardControl();
            }

            /// <summary>子供コントロール登録</summary>
            public void RegistChildCtrl(BaseControl ctrl)
            {
                // Adds the control to this page's show and hide list only when its tab_reg name
                // equals this page's name tag.
                if (ctrl != null)
                {
                    if (ctrl.tabreg.GetUse() && ctrl.tabreg.GetRegistTabName() == GetNameTag())
                    {
                        regist_ctrl.Add(ctrl);
                    }

                    // A forward-linked control joins this page's focus list if it belongs to the
                    // page. A forward tag of "RegistAllPage" adds it to every page that
                    // GraphicTabControl.RegistChildCtrl offers it to.
                    if (ctrl.forwardlink.GetUse())
                    {
                        if (ctrl.tabreg.GetUse() && ctrl.tabreg.GetRegistTabName() == GetNameTag())
                        {
                            regist_forward_ctrl.Add(ctrl);
                        }
                        else if ( ctrl.forwardlink.GetTag() == "RegistAllPage")
                        {
                            regist_forward_ctrl.Add(ctrl);
                        }
                    }
                }
            }

            /// <summary>ユーザー入力UI取得</summary>
            public override Control GetUserOperationCtrl()
            {
                // For a page, the input control is its tab label.
                AppendControl.AppendLabel label = GetControl<AppendControl.AppendLabel>(EnControlID.Label);

                return label;
            }

            //---------------------------------
            // 順暢制御系
            public BaseControl ResetForwardControl(BaseControl reset_ctrl = null)
            {
                // コントロールがなければ登録処理
                if (reset_ctrl == null)
                {
                    // With no argument, focus goes to the page itself; otherwise to the given
                    // control, which does not have to be in regist_forward_ctrl.
                    forward_active_ctrl = this;
                }
                else
                {
                    forward_active_ctrl = reset_ctrl;
                }

                return forward_active_ctrl;
            }

            /// <summary>
            /// Moves focus to the enabled candidate with the smallest forward index above the
            /// current one, and wraps to the smallest index overall when there is none. For
            /// example, with indexes page -1, A 0, B 2 and C 5, focus on B moves to C, and focus on
            /// C wraps to the page.
            /// </summary>
            public BaseControl MoveForwardControl()
            {
                // Before any focus exists, the first move lands on the page itself.
                if (forward_active_ctrl == null)
                {
                    forward_active_ctrl = this;
                }
                else if (regist_forward_ctrl.Count > 1)     // m_pageコントロールしかなければ
                {
                    BaseControl forward_ctrl = null;

                    // 順序の薄いコントロールを探す
                    foreach (BaseControl regist_ctrl in regist_forward_ctrl)
                    {
                        // 有効か確認する
                        if (regist_ctrl.GetControlType() != ControlType.GraphicTabPage)
                        {
                            // Controls other than pages are skipped while their input control is
                            // disabled. Pages are never skipped, and a control with no input
                            // control is not skipped either.
                            Control ctrl = regist_ctrl.GetUserOperationCtrl();

                            if (ctrl != null && ctrl.Enabled == false)
                            {
                                continue;
                            }
                        }

                        // より順序の高いものを探す
                        if (regist_ctrl.forwardlink.GetIndex() > forward_active_ctrl.forwardlink.GetIndex())
                        {
                            // Keeps the smallest index that is above the current control's index.
                            if (forward_ctrl == null)
                            {
                                forward_ctrl = regist_ctrl;
                            }
                            else if (forward_ctrl.forwardlink.GetIndex() > regist_ctrl.forwardlink.GetIndex())
                            {
                                forward_ctrl = regist_ctrl;
                            }
                        }
                    }

                    if (forward_ctrl == null)
                    {
                        // 基本を探す
                        foreach (BaseControl base_ctrl in regist_forward_ctrl)
                        {
                            // Wrap-around: picks the smallest index among every candidate, with no
                            // enabled check. With equal indexes, the earlier entry in the list is
                            // kept.
                            if (forward_ctrl == null)
                            {
                                forward_ctrl = base_ctrl;
                            }
                            else if (forward_ctrl.forwardlink.GetIndex() > base_ctrl.forwardlink.GetIndex())
                            {
                                forward_ctrl = base_ctrl;
                            }
                        }
                    }
                    // With only the page registered, the branch above is not entered and focus
                    // stays where it is.
                    forward_active_ctrl = forward_ctrl;
                }

                return forward_active_ctrl;
            }

            public BaseControl MoveBackwardControl()
            {
                // Mirrors MoveForwardControl. Before any focus exists, the first move lands on the
                // page.
                if (forward_active_ctrl == null)
                {
                    forward_active_ctrl = this;
                }
                else if (regist_forward_ctrl.Count > 1)     // m_pageコントロールしかなければ
                {
                    BaseControl forward_ctrl = null;

                    // 順序の薄いコントロールを探す
                    foreach (BaseControl regist_ctrl in regist_forward_ctrl)
                    {
                        // 有効か確認する
                        if (regist_ctrl.GetControlType() != ControlType.GraphicTabPage)
                        {
                            // Disabled input controls are skipped, as in the forward direction.
                            Control ctrl = regist_ctrl.GetUserOperationCtrl();

                            if (ctrl != null && ctrl.Enabled == false)
                            {
                                continue;
                            }
                        }

                        // より順序の高いものを探す
                        if (regist_ctrl.forwardlink.GetIndex() < forward_active_ctrl.forwardlink.GetIndex())
                        {
                            // Keeps the largest index that is below the current control's index.
                            // For example, with indexes -1, 0, 2 and 5, focus on 2 moves to 0.
                            if (forward_ctrl == null)
                            {
                                forward_ctrl = regist_ctrl;
                            }
                            else if (forward_ctrl.forwardlink.GetIndex() < regist_ctrl.forwardlink.GetIndex())
                            {
                                forward_ctrl = regist_ctrl;
                            }
                        }
                    }

                    if (forward_ctrl == null)
                    {
                        // 基本を探す
                        foreach (BaseControl base_ctrl in regist_forward_ctrl)
                        {
                            // Wrap-around: the largest index overall, so moving back from the page
                            // at -1 goes to the control with index 5.
                            if (forward_ctrl == null)
                            {
                                forward_ctrl = base_ctrl;
                            }
                            else if (forward_ctrl.forwardlink.GetIndex() < base_ctrl.forwardlink.GetIndex())
                            {
                                forward_ctrl = base_ctrl;
                            }
                        }
                    }
                    forward_active_ctrl = forward_ctrl;
                }

                return forward_active_ctrl;
            }

            /// <summary>
            /// Returns the current focus without moving it, possibly null before any move.
            /// </summary>
            public BaseControl GetForwardActiveControl()
            {
                return forward_active_ctrl;
            }

            /// <summary>
            /// Checks each focus candidate's own WinForms controls, then the candidate object's own
            /// hash code, so callers can pass either kind of hash code.
            /// </summary>
            public bool ContainHashCodeToForwardList(int hash_code)
            {
                if (regist_forward_ctrl != null)
                {
                    foreach (BaseControl regist_ctrl in regist_forward_ctrl)
                    {
                        if (regist_ctrl.ContainHashCodeControl(hash_code))
                        {
                            return true;
                        }
                        else
                        {
                            if (regist_ctrl.GetHashCode() == hash_code)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        //==========================================================================
        // グラフィックタブコントロールクラス
        //==========================================================================
        public class GraphicTabControl : BaseControl
        {
            /// <summary>
            /// Division count and alignment from the tab_btn element; left at their defaults when
            /// that element is absent.
            /// </summary>
            public GraphicTabBtnInfo                btn_info = new GraphicTabBtnInfo();
            /// <summary>
            /// One page per page element in document order. A page's position in this list equals
            /// its page_no.
            /// </summary>
            public List<GraphicTabPageControl>      tab_page = new List<GraphicTabPageControl>();
            /// <summary>
            /// -1 means no page is active. ChangeActive and ResetAllActive maintain it.
            /// </summary>
            public int                              active_page = -1;

            public GraphicTabControl(Language lang)
                : base(ControlType.GraphicTab, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                // The "" is overwritten by CommonInnerDataDeserialize when elem is present.
                SetNameTag("");        // 厳密にはいらない

                tab_page.Clear();

                if (elem != null)
                {
                    CommonInnerDataDeserialize(elem, general_list);

                    //---------------------
                    // タブボタン
                    System.Xml.XmlElement btn_elem = XmlCommon.GetXmlElement(elem, "tab_btn");

                    if (btn_elem != null)
                    {
                        btn_info.Deserialize(btn_elem);
                    }

                    //---------------------
                    // タブページを個数分取得
                    System.Xml.XmlNodeList page_list = XmlCommon.GetXmlNodes(elem, "page");

                    // Pages are numbered 0, 1, 2 and so on in document order, before each page
                    // reads its own element.
                    for(int ii = 0; ii < page_list.Count; ii++)
                    {
                        // Each page shares the tab control's language.
                        GraphicTabPageControl page_ctrl = new GraphicTabPageControl(this.GetLanguage());
                        page_ctrl.page_no = ii;
                        page_ctrl.InnerDataDeserialize((System.Xml.XmlElement)page_list[ii], general_list);

                        tab_page.Add(page_ctrl);
                    }
                }
            }

            /// <summary>
            /// Runs Inactive on every page, then records that no page is active, so the next
            /// ChangeActive on any page, page 0 included, goes through.
            /// </summary>
            public void ResetAllActive(string language)
            {
                for (int ii = 0; ii < tab_page.Count; ii++)
                {
                    tab_page[ii].Inactive(language);
                }

                active_page = -1;
            }

            /// <summary>
            /// Does nothing and returns false when the page is already active. Otherwise it
            /// activates the new page and inactivates the old one, in the order the pages are
            /// stored, and then records the new page.
            /// </summary>
            public bool ChangeActive(int page_no, List<BaseControl> control_list, string language)
            {
                bool is_change = false;

                if (page_no != active_page)
                {
                    is_change = true;

                    for (int cc = 0; cc < tab_page.Count; cc++)
                    {
                        GraphicTabPageControl page_ctrl = tab_page[ cc ];

                        // 新しいページ
                        if (page_no == page_ctrl.page_no)
                        {
                            // A page_no matching no page still updates active_page, so
                            // GetActivePage will then return null.
                            page_ctrl.Active(language);
                        }

                        // 以前のページ
                        if (active_page == page_ctrl.page_no)
                        {
                            page_ctrl.Inactive(language);
                        }
                    }

                    active_page = page_no;
                }

                return is_change;
            }

            /// <summary>
            /// Switches to the first page whose own controls contain the hash code. Children
            /// registered on the page are not searched.
            /// </summary>
            public bool ChangeActiveFromHashCode(int hash_code, List<BaseControl> control_list, string language)
            {
                for (int cc = 0; cc < tab_page.Count; cc++)
                {
                    if (tab_page[cc].ContainHashCodeControl(hash_code))
                    {
                        return ChangeActive(tab_page[cc].page_no, control_list, language);
                    }
                }
                
                return false;
            }

            /// <summary>
            /// Searches the pages' own controls first, then the tab control's own slots.
            /// </summary>
            public override bool ContainHashCodeControl(int hash_code)
            {
                foreach (GraphicTabPageControl page_ctrl in tab_page)
                {
                    if (page_ctrl.ContainHashCodeControl(hash_code))
                    {
                        return true;
                    }
                }
                return base.ContainHashCodeControl(hash_code);
            }

            /// <summary>子供コントロール登録</summary>
            public void RegistChildCtrl(BaseControl ctrl)
            {
                // Offers the control to every page; each page decides for itself through tab_reg
                // and forwardlink.
                foreach (GraphicTabPageControl page_ctrl in tab_page)
                {
                    page_ctrl.RegistChildCtrl(ctrl);
                }
            }

            /// <summary>アクティブタブ取得</summary>
            public GraphicTabPageControl GetActivePage()
            {
                // Null when no page is active or active_page matches no page.
                foreach (GraphicTabPageControl page_ctrl in tab_page)
                {
                    if (page_ctrl.page_no == active_page)
                    {
                        return page_ctrl;
                    }
                }

                return null;
            }

            /// <summary>
            /// Wraps from the first page to the last. For example, with 3 pages, active 0 gives 2
            /// and active 2 gives 1; with no active page it gives 0.
            /// </summary>
            public int GetPrevSendPageIndex()
            {
                int index = active_page;

                if (index == -1)
                {
                    index = 0;
                }
                else
                {
                    index--;

                    if (index < 0)
                    {
                        index = tab_page.Count - 1;
                    }
                }

                return index;
            }

            /// <summary>
            /// Wraps from the last page to the first. For example, with 3 pages, active 2 gives 0;
            /// with no active page it gives 0.
            /// </summary>
            public int GetNextSendPageIndex()
            {
                int index = active_page;

                if (index == -1)
                {
                    index = 0;
                }
                else
                {
                    index++;

                    if (index >= tab_page.Count)
                    {
                        index = 0;
                    }
                }

                return index;
            }
        }

        //==========================================================================
        // プルダウンコントロールクラス
        //==========================================================================
        public class PulldownControl : BaseControl
        {
            /// <summary>
            /// The explanation text is read from an expl_text child; the menu items come from the
            /// pull_down element.
            /// </summary>
            public TextInfo         expl_text = new TextInfo();
            public PulldownMenu     pulldown = new PulldownMenu();

            public PulldownControl(Language lang)
                : base(ControlType.Pulldown, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetNameTag("");        // 厳密にはいらない

                if (elem != null)
                {
                    CommonInnerDataDeserialize(elem, general_list);

                    expl_text.Deserialize(elem, "expl_text", general_list);
                    // The menu's items are item children of a pull_down element.
                    pulldown.Deserialize(elem, "pull_down", general_list);
                }
            }

            //-------------------------------------
            // 保存情報関係の実装
            public override void SaveSerialize()
            {
                // Stores the selected item's ID, not its position, under this control's name tag.
                AppendControl.AppendComboBox combo = GetControl<AppendControl.AppendComboBox>(EnControlID.ComboBox);

                // Indexes Items with SelectedIndex, so a selection must exist when this runs; an
                // index of -1 makes the indexer throw.
                PulldownItemObject item = (PulldownItemObject)combo.Items[ combo.SelectedIndex ];

                APIMethod.SysDataSetLauncherItem(GetNameTag(), item.GetID());
            }

            public override void SaveDeserialize()
            {
                int wk_val = 0;

                // Only when a stored value exists: it is clamped to 0 through item count minus one
                // and kept in savelog. For example, with 3 items a stored 7 becomes 2 and a stored
                // -4 becomes 0.
                if (APIMethod.SysDataGetLauncherItem(GetNameTag(), ref wk_val))
                {
                    if (wk_val < 0) { wk_val = 0; }
                    if (wk_val >= pulldown.pulldown.Count) { wk_val = pulldown.pulldown.Count - 1; }

                    savelog.SetSaveLog(wk_val);
                }
            }

            //-------------------------------------
            // リンク情報関係の実装
            public override void LinkStateChanged(string tag_name, int id)
            {

                //------------------------
                // psc3suppport
                // --- やっつけ仕事になるのでいろいろ怪しい模様 ---
                //-----------------------
                if (link.GetUse())
                {
                    // Each link unit is checked on its own. Only units that follow the tag that
                    // changed react.
                    foreach (LinkUnitInfo link_unit in link.m_link_unit_list)
                    {
                        if (link_unit.GetUse() && link_unit.IsContainLinkTarget(tag_name))
                        {
                            // The new id is recorded before evaluation, so the link table is
                            // matched against this change together with the latest ids from other
                            // tags.
                            link_unit.UpdateLinkTargetID(tag_name, id);

                            switch (link_unit.GetLinkType())
                            {
                                case LinkUnitInfo.LinkType.Selected:
                                    {
                                        int selected_id = link_unit.GetLinkSelected();

                                        // With no matching row, the control's default for its
                                        // language, or "other", is used instead.
                                        if (selected_id < 0 && def.GetUse())
                                        {
                                            selected_id = def.GetDefault(GetLanguageString(GetLanguage()));
                                        }

                                        if (selected_id < 0)
                                        {
                                            // continue moves on to the next link unit and leaves
                                            // the combo box unchanged.
                                            continue;
                                        }


                                        AppendControl.AppendComboBox ctrl = GetControl<AppendControl.AppendComboBox>(EnControlID.ComboBox);

                                        // Selects the item whose ID equals selected_id. If several
                                        // items share that ID, the last one wins, and with no
                                        // match the selection stays.
                                        foreach (PulldownItemObject item in ctrl.Items)
                                        {
                                            if (item.GetID() == selected_id)
                                            {
                                                ctrl.SelectedItem = item;
                                            }
                                        }
                                    }
                                    break;

                                case LinkUnitInfo.LinkType.Invalid:
                                    {
                                        // Both the combo box and its label are enabled or disabled
                                        // together.
                                        bool invalid = link_unit.GetLinkInvalid(id);

                                        AppendControl.AppendComboBox     combo = GetControl<AppendControl.AppendComboBox>(EnControlID.ComboBox);

                                        if (combo != null)
                                        {
                                            combo.Enabled = !invalid;
                                        }

                                        AppendControl.AppendLabel     label = GetControl<AppendControl.AppendLabel>(EnControlID.Label);

                                        if (label != null)
                                        {
                                            label.Enabled = !invalid;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            //-------------------
            // ユーザー設定を戻す
            public override int GetLastSelectedValue()
            {
                // The ID of the current item, or 0 when there is no combo box or no selection.
                AppendControl.AppendComboBox combo = GetControl<AppendControl.AppendComboBox>(EnControlID.ComboBox);

                if (combo != null)
                {
                    PulldownItemObject item = (PulldownItemObject)combo.SelectedItem;

                    if (item != null)
                    {
                        return item.GetID();
                    }
                }

                return 0;
            }

            /// <summary>ユーザー入力UI取得</summary>
            public override Control GetUserOperationCtrl()
            {
                // The combo box is what MoveForwardControl tests for Enabled.
                AppendControl.AppendComboBox pulldown = GetControl<AppendControl.AppendComboBox>(EnControlID.ComboBox);

                return pulldown;
            }

            private void OnPadKey_SelectedIndexAdd()
            {
                AppendControl.AppendComboBox pulldown = GetControl<AppendControl.AppendComboBox>(EnControlID.ComboBox);

                if (pulldown != null)
                {
                    // Steps to the next item, stopping at the last one. For example, with 3 items,
                    // index 2 stays 2 and index 0 becomes 1.
                    pulldown.SelectedIndex = pulldown.Items.Count > pulldown.SelectedIndex + 1 ? pulldown.SelectedIndex + 1 : pulldown.Items.Count - 1;
                }
            }

            private void OnPadKey_SelectedIndexSub()
            {
                AppendControl.AppendComboBox pulldown = GetControl<AppendControl.AppendComboBox>(EnControlID.ComboBox);

                if (pulldown != null)
                {
                    // Steps back, stopping at 0. For example, index 2 becomes 1 and index 1
                    // becomes 0.
                    pulldown.SelectedIndex = 0 < pulldown.SelectedIndex - 1 ? pulldown.SelectedIndex - 1 : 0;
                }
            }

            /// <summary>
            /// Up and Left both step back; Down and Right both step forward.
            /// </summary>
            public override void OnPadKey_Up()
            {
                OnPadKey_SelectedIndexSub();
            }

            public override void OnPadKey_Down()
            {
                OnPadKey_SelectedIndexAdd();
            }

            public override void OnPadKey_Left()
            {
                OnPadKey_SelectedIndexSub();
            }

            public override void OnPadKey_Right()
            {
                OnPadKey_SelectedIndexAdd();
            }
        }

        //==========================================================================
        // チェックボタンコントロールクラス
        //==========================================================================
        public class CheckBoxControl : BaseControl
        {
            /// <summary>
            /// Explanation text for the check box, from an expl_text child.
            /// </summary>
            public TextInfo         expl_text = new TextInfo();

            public CheckBoxControl( Language lang )
                : base(ControlType.CheckBox, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetNameTag("");        // 厳密にはいらない

                if (elem != null)
                {
                    CommonInnerDataDeserialize(elem, general_list);

                    expl_text.Deserialize(elem, "expl_text", general_list);
                }
            }

            //-------------------------------------
            // 保存情報関係の実装
            public override void SaveSerialize()
            {
                AppendControl.AppendCheckBox check = GetControl<AppendControl.AppendCheckBox>(EnControlID.CheckBox);

                // Stores 1 for checked and 0 for unchecked under the name tag.
                APIMethod.SysDataSetLauncherItem(GetNameTag(), ( check.Checked ? 1 : 0 ) );
            }

            public override void SaveDeserialize()
            {
                int wk_val = 0;

                if (APIMethod.SysDataGetLauncherItem(GetNameTag(), ref wk_val))
                {
                    // Any stored non-zero value is treated as 1 before it is kept in savelog.
                    if (wk_val != 0){ wk_val = 1; }

                    savelog.SetSaveLog(wk_val);
                }
            }

            //-------------------------------------
            // リンク情報関係の実装
            public override void LinkStateChanged(string tag_name, int id)
            {

                //------------------------
                // psc3suppport
                // --- やっつけ仕事になるのでいろいろ怪しい模様 ---
                //-----------------------
                if (link.GetUse())
                {
                    // Handled per link unit, as in PulldownControl, against the unit's latest ids.
                    foreach (LinkUnitInfo link_unit in link.m_link_unit_list)
                    {
                        if (link_unit.GetUse() && link_unit.IsContainLinkTarget(tag_name))
                        {
                            link_unit.UpdateLinkTargetID(tag_name, id);

                            switch (link_unit.GetLinkType())
                            {
                                case LinkUnitInfo.LinkType.Selected:
                                    {
                                        AppendControl.AppendCheckBox ctrl = GetControl<AppendControl.AppendCheckBox>(EnControlID.CheckBox);

                                        if (ctrl == null)
                                        {
                                            // Without a check box, continue skips this unit
                                            // without evaluating the selected value.
                                            continue;
                                        }

                                        int selected_id = link_unit.GetLinkSelected();

                                        if (selected_id < 0 && def.GetUse())
                                        {
                                            selected_id = def.GetDefault(GetLanguageString(GetLanguage()));
                                        }

                                        if (selected_id < 0)
                                        {
                                            continue;
                                        }

                                        // 0 unchecks and 1 checks. Any other value, for example 2
                                        // from a default, leaves the box as it is.
                                        switch (selected_id)
                                        {
                                            case 0:
                                                ctrl.Checked = false;
                                                break;

                                            case 1:
                                                ctrl.Checked = true;
                                                break;
                                        }
                                    }
                                    break;

                                case LinkUnitInfo.LinkType.Invalid:
                                    {
                                        // Only the check box's enabled state follows the invalid
                                        // flag.
                                        bool invalid = link_unit.GetLinkInvalid(id);

                                        AppendControl.AppendCheckBox ctrl = GetControl<AppendControl.AppendCheckBox>(EnControlID.CheckBox);

                                        if (ctrl != null)
                                        {
                                            ctrl.Enabled = !invalid;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            //-------------------
            // ユーザー設定を戻す
            public override int GetLastSelectedValue()
            {
                // 1 when checked, otherwise 0, including when no check box is held.
                AppendControl.AppendCheckBox check = GetControl<AppendControl.AppendCheckBox>(EnControlID.CheckBox);

                if (check != null)
                {
                    if (check.Checked)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }

                return 0;
            }

            /// <summary>ユーザー入力UI取得</summary>
            public override Control GetUserOperationCtrl()
            {
                // The check box is the control that MoveForwardControl tests for Enabled.
                AppendControl.AppendCheckBox check = GetControl<AppendControl.AppendCheckBox>(EnControlID.CheckBox);

                return check;
            }

            public override void OnPadKey_Enter()
            {
                AppendControl.AppendCheckBox     check = GetControl<AppendControl.AppendCheckBox>(EnControlID.CheckBox);

                if (check != null)
                {
                    // Enter toggles the check mark, whatever its current state.
                    check.Checked = !check.Checked;
                }
            }
        }

        //==========================================================================
        // ボタンコントロールクラス
        //==========================================================================
        public class ButtonControl : BaseControl
        {
            /// <summary>
            /// Explanation text for the button, from an expl_text child.
            /// </summary>
            public TextInfo         expl_text = new TextInfo();

            public ButtonControl( Language lang )
                : base(ControlType.Button, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetNameTag("");        // 厳密にはいらない

                if (elem != null)
                {
                    CommonInnerDataDeserialize(elem, general_list);

                    expl_text.Deserialize(elem, "expl_text", general_list);
                }
            }

            /// <summary>ユーザー入力UI取得</summary>
            public override Control GetUserOperationCtrl()
            {
                // The button is the control that MoveForwardControl tests for Enabled.
                AppendControl.AppendButton btn = GetControl<AppendControl.AppendButton>(EnControlID.Button);
                
                return btn;
            }
            
            public override void OnPadKey_Enter()
            {
                AppendControl.AppendButton btn = GetControl<AppendControl.AppendButton>(EnControlID.Button);

                if (btn != null)
                {
                    // Enter is passed on to the button through AbsoluteEventClick; other pad keys
                    // do nothing.
                    btn.AbsoluteEventClick();
                }
            }
        }

        //==========================================================================
        // 文字列コントロールクラス
        //==========================================================================
        public class LabelControl : BaseControl
        {
            /// <summary>
            /// Explanation text for the label, from an expl_text child.
            /// </summary>
            public TextInfo         expl_text = new TextInfo();

            public LabelControl(Language lang)
                : base(ControlType.Label, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetNameTag("");        // 厳密にはいらない

                if (elem != null)
                {
                    CommonInnerDataDeserialize(elem, general_list);

                    // A label has no save, link or pad handling; it only carries its text and the
                    // common records.
                    expl_text.Deserialize(elem, "expl_text", general_list);
                }
            }
        }

        //==========================================================================
        // パネルコントロールクラス
        //==========================================================================
        public class PanelControl : BaseControl
        {
            public PanelControl(Language lang)
                : base(ControlType.Panel, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetNameTag("");        // 厳密にはいらない

                if (elem != null)
                {
                    // A panel carries only the common records read from its element.
                    CommonInnerDataDeserialize(elem, general_list);
                }
            }
        }

        //==========================================================================
        // スライダーコントロールクラス
        //==========================================================================
        public class SliderControl : BaseControl
        {
            /// <summary>
            /// Lower end of the stored value range. SaveSerialize adds it to the track position.
            /// </summary>
            public int              range_min = 0;

            public TextInfo         expl_text = new TextInfo();
            public TextInfo         min_text = new TextInfo();
            public TextInfo         max_text = new TextInfo();

            /// <summary>
            /// Without a value_range element these stay max 1, range_num 1 and mag 1.
            /// </summary>
            public int              range_max = 1;
            /// <summary>
            /// The span max minus min. SaveDeserialize clamps restored positions to 0 through this
            /// value.
            /// </summary>
            public int              range_num = 1;
            /// <summary>
            /// A multiplier applied on save and divided out on restore. Values of 0 or below
            /// disable it.
            /// </summary>
            public int              range_mag = 1;

            public SliderControl(Language lang)
                : base(ControlType.Slider, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetNameTag("");        // 厳密にはいらない

                if (elem != null)
                {
                    CommonInnerDataDeserialize(elem, general_list);

                    expl_text.Deserialize(elem, "expl_text", general_list);
                    min_text.Deserialize(elem, "min_text", general_list);
                    max_text.Deserialize(elem, "max_text", general_list);

                    //-----------------------
                    // 値の範囲情報
                    System.Xml.XmlElement range_elem = XmlCommon.GetXmlElement(elem, "value_range");

                    if (range_elem != null)
                    {
                        // min, max and mag are attributes of the value_range element, with
                        // defaults 0, 1 and 1.
                        range_min = XmlCommon.GetXmlElementAttributeInt32(range_elem, "min", 0);
                        range_max = XmlCommon.GetXmlElementAttributeInt32(range_elem, "max", 1);
                        range_num = range_max - range_min;
                        range_mag = XmlCommon.GetXmlElementAttributeInt32(range_elem, "mag", 1);

                        // An empty or inverted range is replaced by 0 to 10. For example, min 5
                        // and max 5 give a span of 0, so the range becomes 0 to 10 with range_num
                        // 10.
                        if (range_num <= 0)
                        {
                            range_min = 0;
                            range_max = 10;
                            range_num = range_max - range_min;
                        }
                    }
                }
            }

            //-------------------------------------
            // 保存情報関係の実装
            public override void SaveSerialize()
            {
                // Needs a track bar in the TrackBar slot.
                AppendControl.AppendTrackBar  track = GetControl<AppendControl.AppendTrackBar>(EnControlID.TrackBar);

                // The stored value is (position + range_min) * range_mag. For example, position 3
                // with min 1 and mag 10 is stored as 40.
                int wk_val = track.Value + range_min;

                if (range_mag > 0)
                {
                    wk_val *= range_mag;
                }

                APIMethod.SysDataSetLauncherItem(GetNameTag(), wk_val);
            }

            public override void SaveDeserialize()
            {
                int wk_val = 0;

                if (APIMethod.SysDataGetLauncherItem(GetNameTag(), ref wk_val))
                {
                    // A negative stored value is ignored and leaves savelog unused. Otherwise the
                    // value is divided by range_mag, truncating, range_min is taken off as
                    // SaveSerialize added it, and then it is clamped to 0..range_num. Example: 55
                    // with mag 10 and min 0 gives 5, and with range_num 4 it becomes 4.
                    if (wk_val >= 0)
                    {
                        if (range_mag > 0)
                        {
                            wk_val /= range_mag;
                        }
                        wk_val -= range_min;

                        if (wk_val < 0) { wk_val = 0; }
                        if (wk_val > range_num) { wk_val = range_num; }

                        savelog.SetSaveLog(wk_val);
                    }
                }
            }

            //-------------------------------------
            // リンク情報関係の実装
            public override void LinkStateChanged(string tag_name, int id)
            {

                //------------------------
                // psc3suppport
                // --- やっつけ仕事になるのでいろいろ怪しい模様 ---
                //-----------------------
                if (link.GetUse())
                {
                    // Handled per link unit against the unit's latest ids, as in the other
                    // controls.
                    foreach (LinkUnitInfo link_unit in link.m_link_unit_list)
                    {
                        if (link_unit.GetUse() && link_unit.IsContainLinkTarget(tag_name))
                        {
                            link_unit.UpdateLinkTargetID(tag_name, id);

                            switch (link_unit.GetLinkType())
                            {
                                case LinkUnitInfo.LinkType.Selected:
                                    {
                                        AppendControl.AppendTrackBar ctrl = GetControl<AppendControl.AppendTrackBar>(EnControlID.TrackBar);

                                        if (ctrl == null)
                                        {
                                            // Without a track bar, this unit is skipped.
                                            continue;
                                        }

                                        int selected_id = link_unit.GetLinkSelected();

                                        if (selected_id < 0 && def.GetUse())
                                        {
                                            selected_id = def.GetDefault(GetLanguageString(GetLanguage()));
                                        }

                                        if (selected_id < 0)
                                        {
                                            continue;
                                        }

                                        // The selected id is used directly as the track position,
                                        // with no offset by range_min.
                                        ctrl.Value = selected_id;
                                    }
                                    break;

                                case LinkUnitInfo.LinkType.Invalid:
                                    {
                                        // The track bar and all three labels are enabled or
                                        // disabled together.
                                        AppendControl.AppendLabel     label = GetControl<AppendControl.AppendLabel>(EnControlID.Label);
                                        AppendControl.AppendLabel     label_res1 = GetControl<AppendControl.AppendLabel>(EnControlID.Label_Res1);
                                        AppendControl.AppendLabel     label_res2 = GetControl<AppendControl.AppendLabel>(EnControlID.Label_Res2);

                                        AppendControl.AppendTrackBar     track = GetControl<AppendControl.AppendTrackBar>(EnControlID.TrackBar);

                                        bool invalid = link_unit.GetLinkInvalid(id);

                                        if (track != null)
                                        {
                                            track.Enabled = !invalid;
                                        }

                                        if (label != null)
                                        {
                                            label.Enabled = !invalid;
                                        }

                                        if (label_res1 != null)
                                        {
                                            label_res1.Enabled = !invalid;
                                        }

                                        if (label_res2 != null)
                                        {
                                            label_res2.Enabled = !invalid;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            //-------------------
            // ユーザー設定を戻す
            public override int GetLastSelectedValue()
            {
                // The raw track position, without range_min or range_mag applied; 0 when no track
                // bar is held.
                AppendControl.AppendTrackBar track = GetControl<AppendControl.AppendTrackBar>(EnControlID.TrackBar);

                if (track != null)
                {
                    return track.Value;
                }

                return 0;
            }

            /// <summary>ユーザー入力UI取得</summary>
            public override Control GetUserOperationCtrl()
            {
                // The track bar is the control that MoveForwardControl tests for Enabled.
                AppendControl.AppendTrackBar track = GetControl<AppendControl.AppendTrackBar>(EnControlID.TrackBar);

                return track;
            }

            private void OnPadKey_SliderValueAdd()
            {
                AppendControl.AppendTrackBar     track = GetControl<AppendControl.AppendTrackBar>(EnControlID.TrackBar);

                if (track != null)
                {
                    // Adds 1, stopping at Maximum. For example, with Maximum 10, 9 becomes 10 and
                    // 10 stays 10.
                    track.Value = track.Maximum > track.Value + 1 ? track.Value + 1 : track.Maximum;
                }
            }

            private void OnPadKey_SliderValueSub()
            {
                AppendControl.AppendTrackBar     track = GetControl<AppendControl.AppendTrackBar>(EnControlID.TrackBar);

                if (track != null)
                {
                    // Subtracts 1, stopping at Minimum. For example, with Minimum 0, 1 becomes 0.
                    track.Value = track.Minimum < track.Value - 1 ? track.Value - 1 : track.Minimum;
                }
            }

            /// <summary>
            /// Up and Left both decrease the value; Down and Right both increase it.
            /// </summary>
            public override void OnPadKey_Up()
            {
                OnPadKey_SliderValueSub();
            }

            public override void OnPadKey_Down()
            {
                OnPadKey_SliderValueAdd();
            }

            public override void OnPadKey_Left()
            {
                OnPadKey_SliderValueSub();
            }

            public override void OnPadKey_Right()
            {
                OnPadKey_SliderValueAdd();
            }
        }

        //==========================================================================
        // ピクチャーラベルコントロールクラス
        //==========================================================================
        public class PictureLabelControl : BaseControl
        {
            /// <summary>
            /// The images chosen by id when a linked control changes.
            /// </summary>
            public VariableImageInfo variable_image_info = new VariableImageInfo();
            /// <summary>
            /// The texts chosen by id when a linked control changes.
            /// </summary>
            public VariableTextInfo  variable_text_info = new VariableTextInfo();

            public PictureLabelControl(Language lang)
                : base(ControlType.PictureLabel, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetNameTag("");        // 厳密にはいらない

                if (elem != null)
                {
                    CommonInnerDataDeserialize(elem, general_list);

                    // Reads variable_image and variable_text from children of this control
                    // element.
                    variable_image_info.Deserialize(elem, general_list);
                    variable_text_info.Deserialize(elem, general_list);
                }
            }

            //-------------------------------------
            // リンク情報関係の実装
            public override void LinkStateChanged(string tag_name, int id)
            {

                //------------------------
                // psc3suppport
                // --- やっつけ仕事になるのでいろいろ怪しい模様 ---
                //-----------------------
                if (link.GetUse())
                {
                    // Handled per link unit against the unit's latest ids.
                    foreach (LinkUnitInfo link_unit in link.m_link_unit_list)
                    {
                        if (link_unit.GetUse() && link_unit.IsContainLinkTarget(tag_name))
                        {
                            link_unit.UpdateLinkTargetID(tag_name, id);

                            switch (link_unit.GetLinkType())
                            {
                                case LinkUnitInfo.LinkType.Selected:
                                    {
                                        AppendControl.AppendLabel label = GetControl<AppendControl.AppendLabel>(EnControlID.Label);
                                        AppendControl.AppendPictureBox pic = GetControl<AppendControl.AppendPictureBox>(EnControlID.PictureBox);

                                        if (label == null)
                                        {
                                            // Without a label, this unit is skipped, and the
                                            // picture is not updated either.
                                            continue;
                                        }

                                        int selected_id = link_unit.GetLinkSelected();

                                        if (selected_id < 0 && def.GetUse())
                                        {
                                            selected_id = def.GetDefault(GetLanguageString(GetLanguage()));
                                        }

                                        if (selected_id < 0)
                                        {
                                            continue;
                                        }

                                        // An exact id match, then the id -1 entry. With neither,
                                        // the text is unused and the label keeps its text.
                                        TextInfo text_info = variable_text_info.GetTextInfo(selected_id);
                                        if (text_info.GetUse())
                                        {
                                            label.Text = text_info.GetText(GetLanguageString(GetLanguage()));
                                        }

                                        // The same lookup for the image. An unused image skips the
                                        // picture update for this unit through continue.
                                        ImageInfo img_info = variable_image_info.GetImageInfo(selected_id);

                                        if (!img_info.GetUse()) continue;

                                        // Passes the bitmap the caller stored earlier through
                                        // ImageInfo.SetBitmap; it is null if nothing was stored.
                                        pic.SetupPicture(img_info.GetBitmap(), false );
                                    }
                                    break;

                                case LinkUnitInfo.LinkType.Invalid:
                                    {
                                        // The label and the picture are enabled or disabled
                                        // together.
                                        AppendControl.AppendLabel     label = GetControl<AppendControl.AppendLabel>(EnControlID.Label);
                                        AppendControl.AppendPictureBox pic = GetControl<AppendControl.AppendPictureBox>(EnControlID.PictureBox);

                                        bool invalid = link_unit.GetLinkInvalid(id);

                                        if (label != null)
                                        {
                                            label.Enabled = !invalid;
                                        }

                                        if (pic != null)
                                        {
                                            pic.Enabled = !invalid;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        //==========================================================================
        // カーソルコントロールクラス
        //==========================================================================
        public class CursorControl: BaseControl
        {
            /// <summary>
            /// The cursor's image, read from an image child of the cursor element.
            /// </summary>
            public ImageInfo image_info = new ImageInfo();

            public CursorControl(Language lang)
                : base(ControlType.Cursor, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetNameTag("");        // 厳密にはいらない

                if (elem != null)
                {
                    CommonInnerDataDeserialize(elem, general_list);

                    // The cursor has no link or save handling; it only carries the image and the
                    // common records.
                    image_info.Deserialize(elem, general_list);
                }
            }
        }

        //==========================================================================
        // ウィンドウ情報クラス
        //==========================================================================
        public class WindowControl : BaseControl
        {
            /// <summary>
            /// The window title, from a title_text child.
            /// </summary>
            public TextInfo         title_text = new TextInfo();
            /// <summary>
            /// The window's popups, from its popup children, found later by name.
            /// </summary>
            public PopupListInfo    popup_list = new PopupListInfo();

            public WindowControl(Language lang)
                : base(ControlType.Window, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetNameTag("");        // 厳密にはいらない

                if (elem != null)
                {
                    // The common records, such as the window's size and colors, come from the same
                    // element as the title and popups.
                    CommonInnerDataDeserialize(elem, general_list);

                    //--------------------------
                    // タイトルテキスト
                    title_text.Deserialize(elem, "title_text", general_list);

                    //--------------------------
                    // ポップアップの情報取得
                    popup_list.Deserialize(elem, general_list);
                }
            }
        }

        //==========================================================================
        // ランチャー情報クラス
        //==========================================================================
        public class LauncherInformation : BaseControl
        {
            /// <summary>
            /// The path attribute of start_game/debug, stored but not returned by any method here.
            /// </summary>
            private string start_game_path_debug    = "";
            /// <summary>
            /// The path attribute of start_game/master; this is what GetStartGamePath returns.
            /// </summary>
            private string start_game_path_master   = "";

            public LauncherInformation(Language lang)
                : base(ControlType.Information, lang)
            { }

            public override void InnerDataDeserialize(System.Xml.XmlElement elem, GeneralListInfo general_list)
            {
                SetNameTag("");        // 厳密にはいらない

                if (elem != null)
                {
                    CommonInnerDataDeserialize(elem, general_list);

                    // ゲームの開始パス
                    System.Xml.XmlElement start_game = XmlCommon.GetXmlElement(elem, "start_game");

                    if (start_game != null)
                    {
                        System.Xml.XmlElement debug_ver = XmlCommon.GetXmlElement(start_game, "debug");
                        
                        if (debug_ver != null)
                        {
                            // Each path is read only when its child element exists, and is ""
                            // otherwise.
                            start_game_path_debug  = XmlCommon.GetXmlElementAttributeText( debug_ver, "path", "" );
                        }

                        System.Xml.XmlElement master_ver = XmlCommon.GetXmlElement(start_game, "master");

                        if (master_ver != null)
                        {
                            start_game_path_master = XmlCommon.GetXmlElementAttributeText( master_ver, "path", "" );
                        }
                    }
                }
            }

            /// <summary>
            /// Returns the master path only, "" when it was absent.
            /// </summary>
            public string GetStartGamePath()
            {
                return start_game_path_master;
            }
        }

        //==========================================================================
        // ランチャー情報クラス
        //==========================================================================

        // エクスプレッション
        public enum Language
        {
            /// <summary>
            /// Enum.GetValues lists these in this order. TextInfo reads and copies one text per
            /// value, so every value needs a code in GetLanguageString.
            /// </summary>
            JP,
            EN,
            FR,
            IT,
            DE,
            ES,
            KO,
            CH,
            CK,
        }

        public enum ParentForm
        {
            /// <summary>
            /// Three values; this class does not use them.
            /// </summary>
            Window,
            Main,
            Option,
        }

        //----------------------------------
        // 言語系Tips

        /// <summary>Enum→多言語テキストの変換</summary>
        public static string GetLanguageString(Language lang)
        {
            // Starts as "jp", so a Language value outside the cases below also maps to "jp". Each
            // case gives the lowercase code used as an XML element name and as a table key.
            string str = "jp";
            switch (lang)
            {
                case Language.JP:
                    str = "jp";
                    break;
                case Language.EN:
                    str = "en";
                    break;
                case Language.FR:
                    str = "fr";
                    break;
                case Language.IT:
                    str = "it";
                    break;
                case Language.DE:
                    str = "de";
                    break;
                case Language.ES:
                    str = "es";
                    break;
                case Language.KO:
                    str = "ko";
                    break;
                case Language.CH:
                    str = "ch";
                    break;
                case Language.CK:
                    str = "ck";
                    break;
            }
            
            return str;
        }
    }
}
