/*
 * Holds the settings of one tab (header text, content URL or content element ID, width, ID and
 * selected flag) as plain read/write properties with no checks or side effects. Nothing in this
 * class reads the values; they are only stored for whatever code builds the tab bar.
 */
using System.Web.UI;

namespace MiroVel.Web.UI
{
    /// <summary>
    /// TabContainer中的标签
    /// </summary>
    public class TabPanel : Control
    {
        /// <summary>
        /// The string fields start as empty strings, so each getter returns "" rather than null
        /// until it is set; assigning null stores null.
        /// </summary>
        private string headerText = string.Empty;
        private string href = string.Empty;
        /// <summary>
        /// Defaults to false, so a tab is unselected unless set explicitly.
        /// </summary>
        private bool selected;
        private string tabID = string.Empty;
        private string targetID = string.Empty;
        private string width = string.Empty;

        /// <summary>
        /// 标签文本
        /// </summary>
        public string HeaderText
        {
            get { return headerText; }
            set { headerText = value; }
        }

        /// <summary>
        /// 标签内容的Url
        /// </summary>
        public string Href
        {
            get { return href; }
            set { href = value; }
        }

        /// <summary>
        /// 是否为选中的标签
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        /// <summary>
        /// 标签ID
        /// </summary>
        public string TabID
        {
            get { return tabID; }
            set { tabID = value; }
        }

        /// <summary>
        /// 作为标签内容的元素ID
        /// </summary>
        public string TargetID
        {
            get { return targetID; }
            set { targetID = value; }
        }

        /// <summary>
        /// 标签宽度
        /// </summary>
        public string Width
        {
            // Kept as a string and never parsed, so a value such as "100" or "5em" is passed on
            // exactly as given.
            get { return width; }
            set { width = value; }
        }
    }
}
