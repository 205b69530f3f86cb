using System;
using System.Text.RegularExpressions;

namespace Zalronia.Core
{
    public class HtmlStringHelper
    {
        /// <summary>
        /// The lazy match stops at the first '&gt;', so "&lt;b&gt;x&lt;/b&gt;" loses both tags and
        /// keeps "x".
        /// </summary>
        private const string HTML_TAG_PATTERN = "<.*?>";

        /// <summary>
        /// Used to get the html for a html tag
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public string Get_Tag(HtmlTag tag)
        {
            // Each optional property already includes its own leading space, or is empty, so they
            // can be placed side by side. Attributes has no leading space, so one is added when it is set.
            return string.Format("<{0}{1}{2}{3}{4}{5}{6}>{7}</{0}>", tag.Tag, tag.Class, tag.Style, tag.Href, tag.Title, tag.Alt, !string.IsNullOrWhiteSpace(tag.Attributes) ? " " + tag.Attributes : "", tag.Content);
        }

        /// <summary>
        /// Return MVC string for tag
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public string Get_Tag(string tag, string content="", string classes="", string styles="", string attributes="" )
        {
            // Empty options still leave their separating spaces, so "div" with no options renders
            // as "<div   ></div>".
            return string.Format("<{0} {1} {2} {3}>{4}</{0}>", tag, 
                !string.IsNullOrWhiteSpace(classes) ? "class='" + classes + "'" : "",
                !string.IsNullOrWhiteSpace(styles) ? "style='" + styles + "'" : "",
                !string.IsNullOrWhiteSpace(attributes) ? attributes : "",
                content);
        }

        /// <summary>
        /// Return MVC string for tag start
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public string Get_TagStart(string tag, string classes = "", string styles = "", string attributes = "")
        {
            // Produces only the opening tag; pair it with Get_TagEnd using the same tag name.
            return string.Format("<{0} {1} {2} {3}>", tag,
                !string.IsNullOrWhiteSpace(classes) ? "class='" + classes + "'" : "",
                !string.IsNullOrWhiteSpace(styles) ? "style='" + styles + "'" : "",
                !string.IsNullOrWhiteSpace(attributes) ? attributes : "");
        }

        /// <summary>
        /// Return MVC string for tag end
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public string Get_TagEnd(string tag)
        {
            return string.Format("</{0}>",
                tag.ToString());
        }

        /// <summary>
        /// Throws ArgumentNullException on null input, because Regex.Replace rejects a null string.
        /// </summary>
        public static string StripHTML(string inputString)
        {
            return Regex.Replace(inputString, HTML_TAG_PATTERN, string.Empty);
        }

        /// <summary>
        /// Describes one element for Get_Tag(HtmlTag); values are inserted without encoding.
        /// </summary>
        public class HtmlTag
        {
            public HtmlTag(string tag)
            {
                Tag = tag;
            }

            /// <summary>
            /// The Type of html element ie "div"
            /// </summary>
            public string Tag { get; set; }

            /// <summary>
            /// The content
            /// </summary>
            public object Content { get; set; }

            #region Customizable properties

            private string _Class { get; set; }
            public string Class
            {
                get
                {
                    // Returns the full attribute text with its leading space, not the raw value
                    // that was set.
                    return !string.IsNullOrWhiteSpace(_Class) ? string.Format(" class='{0}'", _Class) : "";
                }
                set { _Class = value; }
            }

            private string _Style { get; set; }
            public string Style
            {
                get
                {
                    return !string.IsNullOrWhiteSpace(_Style) ? string.Format(" style='{0}'", _Style) : "";
                }
                set { _Style = value; }
            }

            private string _Title { get; set; }
            public string Title
            {
                get
                {
                    return !string.IsNullOrWhiteSpace(_Title) ? string.Format(" title='{0}'", _Title) : "";
                }
                set { _Title = value; }
            }

            private string _Alt { get; set; }
            public string Alt
            {
                get
                {
                    return !string.IsNullOrWhiteSpace(_Alt) ? string.Format(" alt='{0}'", _Alt) : "";
                }
                set { _Alt = value; }
            }

            private string _Href { get; set; }
            public string Href
            {
                get
                {
                    return !string.IsNullOrWhiteSpace(_Href) ? string.Format(" href='{0}'", _Href) : "";
                }
                set { _Href = value; }
            }

            /// <summary>
            /// A complete string of attributes seperated by spaces ie: attr='val' attr='val'            
            /// </summary>
            public string Attributes { get; set; }

            #endregion
        }
    }
}
