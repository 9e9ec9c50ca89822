/*
 * Static helpers for reading the launcher XML. An element is found by tag name, taking the first
 * match among all descendants, and then its text, number or boolean is read from the inner text or
 * from an attribute. Each helper returns a fallback given by the caller when the element or
 * attribute is absent. The fallback covers absence only: malformed text makes the Parse calls
 * throw. Text values have their surrounding double quotes stripped.
 */
using System;
using System.Xml;

namespace SteamLauncher
{
    /// <summary>
    /// Has no state; every member is a static lookup or conversion.
    /// </summary>
    public class XmlCommon
    {
        /// <summary>
        /// xmlから指定のタグを取得する
        /// </summary>
        /// <param name="doc">xml</param>
        /// <param name="tag">指定するタグ</param>
        /// <returns>xmlノードデータ, 見つからなかったらnullが返ってくる</returns>
        public static XmlElement GetXmlElement(XmlDocument doc, string tag)
        {
            // GetElementsByTagName searches the whole document in document order, so the first
            // match is returned even if it is deeply nested.
            XmlNodeList node_list = doc.GetElementsByTagName(tag);
            if (node_list.Count > 0)
            {
                // The cast works because tag-name lookup returns only element nodes.
                return (XmlElement)node_list.Item(0);
            }
            return null;
        }

        /// <summary>
        /// xmlノードから指定のタグを取得する
        /// </summary>
        /// <param name="elem">xmlノード</param>
        /// <param name="tag">指定するタグ</param>
        /// <returns>xmlノードデータ, 見つからなかったらnullが返ってくる</returns>
        public static XmlElement GetXmlElement(XmlElement elem, string tag)
        {
            // Only descendants of elem are searched, not elem itself; the first match in document
            // order wins.
            XmlNodeList node_list = elem.GetElementsByTagName(tag);
            if (node_list.Count > 0)
            {
                return (XmlElement)node_list.Item(0);
            }
            return null;
        }


        /// <summary>
        /// xmlノードから指定のタグを取得する
        /// </summary>
        /// <param name="elem">xmlノード</param>
        /// <param name="tag">指定するタグ</param>
        /// <returns>xmlノードリストデータ</returns>
        public static XmlNodeList GetXmlNodes(XmlElement elem, string tag)
        {
            // Returns the list as is, which is empty rather than null when there are no matches.
            return elem.GetElementsByTagName(tag);
        }


        /// <summary>
        /// xmlノードから文字列データ取得
        /// </summary>
        /// <param name="elem">内容</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>内容は失敗した時にはerror</returns>
        public static string GetXmlElementInnerText(XmlElement elem, string error)
        {
            if (elem != null)
            {
                // Trim('"') removes every leading and trailing double quote and keeps inner ones;
                // for example, "\"abc\"" becomes "abc".
                return elem.InnerText.Trim('"');
            }
            return error;
        }


        /// <summary>
        /// xmlノードから数値データ取得
        /// </summary>
        /// <param name="elem">内容</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>内容は失敗した時にはerror</returns>
        public static int GetXmlElementInnerInt32(XmlElement elem, int error)
        {
            if (elem != null)
            {
                // The fallback applies only when elem is null; non-numeric or out-of-range text
                // throws from Int32.Parse.
                return Int32.Parse(elem.InnerText);
            }
            return error;
        }


        /// <summary>
        /// xmlノードから数値データ取得
        /// </summary>
        /// <param name="elem">内容</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>内容は失敗した時にはerror</returns>
        public static Single GetXmlElementInnerSingle(XmlElement elem, Single error)
        {
            if (elem != null)
            {
                // Parsed with the current culture, without the separator rewrite done by the
                // overload that takes a tag.
                return Single.Parse(elem.InnerText);
            }
            return error;
        }

        /// <summary>
        /// xmlノードから数値データ取得
        /// </summary>
        /// <param name="elem">内容</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>内容は失敗した時にはerror</returns>
        public static byte GetXmlElementInnerByte(XmlElement elem, byte error)
        {
            if (elem != null)
            {
                // Accepts only whole numbers from 0 to 255; "256" throws an OverflowException.
                return byte.Parse(elem.InnerText);
            }
            return error;
        }

        /// <summary>
        /// 指定のノードから文字列データ取得
        /// </summary>
        /// <param name="elem">ルートノード</param>
        /// <param name="tag">指定ノード</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>指定のノードが見つからなかった場合にはerrorを返す</returns>
        public static string GetXmlElementInnerText(XmlElement elem, string tag, string error)
        {
            // The first matching descendant is used, with the same quote trimming as the
            // single-element overload.
            XmlElement xml_property = GetXmlElement(elem, tag);
            if (xml_property != null)
            {
                return xml_property.InnerText.Trim('"');
            }
            return error;
        }

        /// <summary>
        /// 指定のノードから数値データ取得
        /// </summary>
        /// <param name="elem">ルートノード</param>
        /// <param name="tag">指定ノード</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>指定のノードが見つからなかった場合にはerrorを返す</returns>
        public static int GetXmlElementInnerInt32(XmlElement elem, string tag, int error)
        {
            XmlElement xml_property = GetXmlElement(elem, tag);
            if (xml_property != null)
            {
                // A missing tag returns the fallback; bad text throws.
                return Int32.Parse(xml_property.InnerText);
            }
            return error;
        }


        /// <summary>
        /// 指定のノードから数値データ取得
        /// </summary>
        /// <param name="elem">ルートノード</param>
        /// <param name="tag">指定ノード</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>指定のノードが見つからなかった場合にはerrorを返す</returns>
        public static float GetXmlElementInnerSingle(XmlElement elem, string tag, float error)
        {
            XmlElement xml_property = GetXmlElement(elem, tag);
            if (xml_property != null)
            {
                // Formatting 0.0 with "0.0" under the current culture gives "0.0" or "0,0", and
                // trimming the zeros leaves just the culture's decimal separator.
                string decimals = 0.0d.ToString("0.0");
                decimals = decimals.Trim('0');

                // Rewrites '.' to that separator so the XML can always use a period. For example,
                // "1.5" becomes "1,5" under a comma culture and then parses as 1.5; under a period
                // culture the text is unchanged.
                string data = xml_property.InnerText.Replace(".", decimals);

                return Single.Parse(data);
            }
            return error;
        }

        /// <summary>
        /// 指定のノードから数値データ取得
        /// </summary>
        /// <param name="elem">ルートノード</param>
        /// <param name="tag">指定ノード</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>指定のノードが見つからなかった場合にはerrorを返す</returns>
        public static byte GetXmlElementInnerByte(XmlElement elem, string tag, byte error)
        {
            XmlElement xml_property = GetXmlElement(elem, tag);
            if (xml_property != null)
            {
                // A missing tag returns the fallback; text outside 0 to 255 throws.
                return byte.Parse(xml_property.InnerText);
            }
            return error;
        }

        /*アトリビュート類に対しての挙動*/
        /// <summary>
        /// 指定のノードに属性が存在するか判定する
        /// </summary>
        /// <param name="elem">ルートノード</param>
        /// <param name="attr">属性名</param>
        /// <returns>属性が空でなく存在する場合にはtrueを返す</returns>
        public static bool IsXmlElementAttribute(XmlElement elem, string attr)
        {
            if (elem != null)
            {
                // GetAttribute returns an empty string for a missing attribute, so missing and
                // empty attributes both give false.
                string attr_text = elem.GetAttribute(attr);
                if (!string.IsNullOrEmpty(attr_text))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 指定のノードから文字列データ取得
        /// </summary>
        /// <param name="elem">ルートノード</param>
        /// <param name="attr">属性名</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>指定の属性が見つからなかった場合にはerrorを返す</returns>
        public static string GetXmlElementAttributeText(XmlElement elem, string attr, string error)
        {
            if (elem != null)
            {
                string attr_text = elem.GetAttribute(attr);
                if (!string.IsNullOrEmpty(attr_text))
                {
                    // Empty and missing attributes both fall through to the fallback string.
                    return attr_text.Trim('"');
                }
            }
            return error;
        }

        /// <summary>
        /// 指定のノードから数値データ取得
        /// </summary>
        /// <param name="elem">ルートノード</param>
        /// <param name="attr">属性名</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>指定の属性が見つからなかった場合にはerrorを返す</returns>
        public static int GetXmlElementAttributeInt32(XmlElement elem, string attr, int error)
        {
            // The fallback is passed in as text, so a missing attribute round-trips through Parse:
            // a fallback of 5 becomes "5" and then 5. Since an int's text is never empty, Parse
            // runs on both paths.
            string attr_text = GetXmlElementAttributeText(elem, attr, error.ToString());
            if (!string.IsNullOrEmpty(attr_text))
            {
                return Int32.Parse(attr_text);
            }
            return error;
        }

        /// <summary>
        /// 指定のノードから数値データ取得
        /// </summary>
        /// <param name="elem">ルートノード</param>
        /// <param name="attr">属性名</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>指定の属性が見つからなかった場合にはerrorを返す</returns>
        public static float GetXmlElementAttributeSingle(XmlElement elem, string attr, float error)
        {
            // Both the fallback's ToString and Single.Parse use the current culture, so the
            // fallback round-trips; attribute text gets no separator rewrite.
            string attr_text = GetXmlElementAttributeText(elem, attr, error.ToString());
            if (!string.IsNullOrEmpty(attr_text))
            {
                return Single.Parse(attr_text);
            }
            return error;
        }

        /// <summary>
        /// 指定のノードからブールデータ取得
        /// </summary>
        /// <param name="elem">ルートノード</param>
        /// <param name="attr">属性名</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>指定の属性が見つからなかった場合にはerrorを返す</returns>
        public static bool GetXmlElementAttributeBoolean(XmlElement elem, string attr, bool error)
        {
            // bool.ToString gives "True" or "False", which bool.Parse accepts; attribute text must
            // be true or false in any letter case, or Parse throws.
            string attr_text = GetXmlElementAttributeText(elem, attr, error.ToString());
            if (!string.IsNullOrEmpty(attr_text))
            {
                return bool.Parse(attr_text);
            }
            return error;
        }

        /// <summary>
        /// 指定のノードから数値データ取得
        /// </summary>
        /// <param name="elem">ルートノード</param>
        /// <param name="attr">属性名</param>
        /// <param name="error">エラー時の値</param>
        /// <returns>指定の属性が見つからなかった場合にはerrorを返す</returns>
        public static byte GetXmlElementAttributeByte(XmlElement elem, string attr, byte error)
        {
            // A missing attribute round-trips through the fallback's text; present text outside 0
            // to 255 throws.
            string attr_text = GetXmlElementAttributeText(elem, attr, error.ToString());
            if (!string.IsNullOrEmpty(attr_text))
            {
                return byte.Parse(attr_text);
            }
            return error;
        }
    }
}
