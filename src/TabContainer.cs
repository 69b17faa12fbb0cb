/*
 * Server control that renders an empty div and builds client script to turn it into a
 * dhtmlXTabBar, with one tab per TabPanel declared inside it. AddParsedSubObject captures child
 * TabPanel markup into TabPanels. In OnPreRender, a stylesheet link and the two embedded script
 * files are registered once per page for this control type. A startup script from GetInitialScript
 * is then registered per ClientID; it constructs the tab bar, applies the configuration properties
 * and finally adds the tabs through GetFormattedTabPanels. Render writes only the div whose id
 * that script targets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using MiroVel.Utils;

[assembly: WebResource("MiroVel.Web.UI.dhtmlXCommon.js", "text/javascript")]
[assembly: WebResource("MiroVel.Web.UI.dhtmlXTabbar.js", "text/javascript")]

namespace MiroVel.Web.UI
{
    /// <summary>
    /// TabContainer
    /// </summary>
    [ParseChildren(false)]
    public class TabContainer : WebControl
    {
        /// <summary>
        /// Created on first access through TabPanels and filled from markup by AddParsedSubObject.
        /// </summary>
        private List<TabPanel> _tabPanels;
        /// <summary>
        /// These settings are plain fields, not ViewState, so values set in code last only for the
        /// current request; markup sets them again on each request.
        /// </summary>
        private Enum_Align align = Enum_Align.Left;
        /// <summary>
        /// The default is built from the static TabbarClientPath, which is initialized before any
        /// instance exists; OnPreRender passes it through ApplyAppPathModifier.
        /// </summary>
        private string cssFileName = TabbarClientPath + "/css/dhtmlXTabbar.css";
        private bool enableContentZone = false;
        private Enum_HrefMode hrefMode = Enum_HrefMode.IFrames;
        private string imgPath = string.Empty;
        private int margin = 1;
        private Enum_Mode mode = Enum_Mode.Top;
        private int offset = 5;
        /// <summary>
        /// App-relative root for the stylesheet and the default image folder; the two script files
        /// are embedded resources and are not served from here.
        /// </summary>
        private static readonly string TabbarClientPath = "~/Utility/mirovel_web_ui/TabStrip";
        private string skinColors = string.Empty;
        private string styleString = string.Empty;
        private Enum_Theme theme = Enum_Theme.Default;

        /// <summary>
        /// 排列方式
        /// </summary>
        public Enum_Align Align
        {
            get { return align; }
            set { align = value; }
        }

        /// <summary>
        /// CssFileName
        /// </summary>
        public string CssFileName
        {
            get { return cssFileName; }
            set { cssFileName = value; }
        }

        /// <summary>
        /// 是否启用内容区域
        /// </summary>
        public bool EnableContentZone
        {
            get { return enableContentZone; }
            set { enableContentZone = value; }
        }

        /// <summary>
        /// 超链接模式。可选：none，iframes，ajax
        /// </summary>
        public Enum_HrefMode HrefMode
        {
            get { return hrefMode; }
            set { hrefMode = value; }
        }

        /// <summary>
        /// 用于在客户端加载皮肤图片的文件夹路径
        /// </summary>
        public string ImgPath
        {
            get { return imgPath; }
            set { imgPath = value; }
        }

        /// <summary>
        /// Margin
        /// </summary>
        public int Margin
        {
            get { return margin; }
            set { margin = value; }
        }

        /// <summary>
        /// 方向
        /// </summary>
        public Enum_Mode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>
        /// 偏移
        /// </summary>
        public int Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// 客户端脚本对象名
        /// </summary>
        public string ScriptClassName
        {
            // Also the name of the global script variable the tab bar is assigned to, so each
            // instance gets its own; for example, ClientID "Tabs1" gives "Tabs1_tabbar".
            get { return ClientID + "_tabbar"; }
        }

        /// <summary>
        /// 皮肤上已经定义的颜色主题，格式为被逗号分隔的颜色列表。
        /// </summary>
        public string SkinColors
        {
            get { return skinColors; }
            set { skinColors = value; }
        }

        /// <summary>
        /// 样式字符串
        /// </summary>
        public string StyleString
        {
            get { return styleString; }
            set { styleString = value; }
        }

        /// <summary>
        /// TabPanels
        /// </summary>
        public List<TabPanel> TabPanels
        {
            get
            {
                if (_tabPanels == null)
                    _tabPanels = new List<TabPanel>();

                return _tabPanels;
            }

        }

        /// <summary>
        /// 主题
        /// </summary>
        public Enum_Theme Theme
        {
            get { return theme; }
            set { theme = value; }
        }

        /// <summary>
        /// With ParseChildren(false), each parsed child of the markup arrives here; TabPanel
        /// objects go into TabPanels instead of the control tree, and anything else is handed to
        /// the base.
        /// </summary>
        protected override void AddParsedSubObject(object obj)
        {
            if (obj is TabPanel)
            {
                TabPanel panel = (TabPanel)obj;
                this.TabPanels.Add(panel);
            }
            else
            {
                base.AddParsedSubObject(obj);
            }

        }

        /// <summary>
        /// 获取添加标签的脚本
        /// </summary>
        private string GetFormattedTabPanels()
        {
            // An empty list throws, so a container with no TabPanel fails when OnPreRender builds
            // its startup script.
            if (this.TabPanels.Count == 0)
            {
                throw new Exception("not some tabPanel");
            }

            StringBuilder sb = new StringBuilder();
            bool isExistActive = false;

            // Per panel, in list order, the script calls addTab (passing Width as a third argument
            // only when it is set). It then calls setContentHref for an Href, or otherwise
            // setContent with TargetID. Example: "Tabs1_tabbar", TabID "t1", HeaderText "Home",
            // TargetID "p1" and no Width or Href give
            // Tabs1_tabbar.addTab("t1","Home");Tabs1_tabbar.setContent("t1","p1");
            foreach (TabPanel panel in this.TabPanels)
            {
                if (!ValueHelper.IsNullOrEmpty(panel.Width))
                {
                    sb.AppendFormat("{0}.addTab(\"{1}\",\"{2}\",\"{3}\");", ScriptClassName, panel.TabID, panel.HeaderText, panel.Width);
                }
                else
                {
                    sb.AppendFormat("{0}.addTab(\"{1}\",\"{2}\");", ScriptClassName, panel.TabID, panel.HeaderText);
                }

                if (!ValueHelper.IsNullOrEmpty(panel.Href))
                {
                    sb.AppendFormat("{0}.setContentHref(\"{1}\",\"{2}\");", ScriptClassName, panel.TabID, panel.Href);
                }
                else
                {
                    sb.AppendFormat("{0}.setContent(\"{1}\",\"{2}\");", ScriptClassName, panel.TabID, panel.TargetID);

                }

                // Each Selected panel emits its own setTabActive call in list order, so several
                // selected panels produce several calls.
                if (panel.Selected)
                {
                    isExistActive = true;
                    sb.AppendFormat("{0}.setTabActive(\"{1}\");", ScriptClassName, panel.TabID);
                }
            }


            // When no panel is Selected, the first panel in the list is made active.
            if (!isExistActive)
            {
                sb.AppendFormat("{0}.setTabActive(\"{1}\");", ScriptClassName, TabPanels[0].TabID);
            }
            return sb.ToString();
        }
        /// <summary>
        /// 获取始化脚本
        /// </summary>
        /// <returns>初始化脚本字符串</returns>
        private string GetInitialScript()
        {
            #region 获取字符串

            string mode = null;
            // Any unmapped Mode value falls back to "top", the same as Enum_Mode.Top.
            switch (Mode)
            {
                case Enum_Mode.Top:
                    mode = "top";
                    break;
                case Enum_Mode.Bottom:
                    mode = "bottom";
                    break;
                case Enum_Mode.Left:
                    mode = "left";
                    break;
                case Enum_Mode.Right:
                    mode = "right";
                    break;
                default:
                    mode = "top";
                    break;
            }

            #endregion

            StringBuilder sb = new StringBuilder();

            // Construction must come first because every later call is made on ScriptClassName;
            // the second argument is the id that Render writes on the div.
            sb.AppendFormat("{0} = new dhtmlXTabBar(\"{1}\",\"{2}\");", ScriptClassName, ClientID, mode);

            #region 设置超链接模式

            // None emits no setHrefMode call; a value other than IFrames or Ajax leaves hrefMode
            // null and is skipped by the check below.
            if (HrefMode != Enum_HrefMode.None)
            {
                string hrefMode = null;
                switch (HrefMode)
                {
                    case Enum_HrefMode.IFrames:
                        hrefMode = "iframes";
                        break;
                    case Enum_HrefMode.Ajax:
                        hrefMode = "ajax";
                        break;
                }

                if (!ValueHelper.IsNullOrEmpty(hrefMode))
                {
                    sb.AppendFormat("{0}.setHrefMode(\"{1}\");", ScriptClassName, hrefMode);
                }
            }

            #endregion

            #region 先进行图片路径的处理操作

            string imgPath;

            // There are three cases. An empty value uses TabbarClientPath + "/imgs/". A value
            // starting with "~" goes through Response.ApplyAppPathModifier. Any other value is
            // emitted as given.
            if (ValueHelper.IsNullOrEmpty(this.ImgPath))
            {

                imgPath = this.Page.Response.ApplyAppPathModifier(TabbarClientPath + "/imgs/");
            }
            else
            {
                if (this.ImgPath.StartsWith("~"))
                {
                    imgPath = this.Page.Response.ApplyAppPathModifier(this.ImgPath);
                }
                else
                {
                    imgPath = this.ImgPath;
                }
            }
            #endregion

            #region Add remained part of script.

            sb.AppendFormat("{0}.setImagePath(\"{1}\");", ScriptClassName, imgPath);

            #region EnableAutoReSize(true)
            sb.AppendFormat("{0}.enableAutoReSize(true);", ScriptClassName);
            #endregion

            #region 设置皮肤已经定义的颜色主题
            if (!ValueHelper.IsNullOrEmpty(SkinColors))
            {
                // Commas and spaces both separate colors, and empty entries are dropped; at least
                // two colors are needed and only the first two are used. Example: "#FFF,
                // #EEE,#DDD" gives setSkinColors("#FFF", "#EEE"), while a single color emits
                // nothing.
                string[] colors = SkinColors.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (colors.Length >= 2)
                {
                    sb.AppendFormat("{0}.setSkinColors(\"{1}\", \"{2}\");", ScriptClassName, colors[0], colors[1]);
                }
            }
            #endregion

            #region 设置皮肤
            // Default emits no setStyle call; a value missing from the switch also leaves theme
            // null and emits nothing.
            if (Theme != Enum_Theme.Default)
            {
                string theme = null;
                switch (Theme)
                {
                    case Enum_Theme.WinDflt:
                        theme = "winDflt";
                        break;
                    case Enum_Theme.WinScarf:
                        theme = "winScarf";
                        break;
                    case Enum_Theme.WinBiScarf:
                        theme = "winBiScarf";
                        break;
                    case Enum_Theme.WinRound:
                        theme = "winRound";
                        break;
                    case Enum_Theme.Silver:
                        theme = "silver";
                        break;
                    case Enum_Theme.Modern:
                        theme = "modern";
                        break;
                }

                if (!ValueHelper.IsNullOrEmpty(theme))
                {
                    sb.AppendFormat("{0}.setStyle(\"{1}\");", ScriptClassName, theme);
                }
            }
            #endregion

            #region 设置内容区域
            // bool.ToString gives "True" or "False", which is lowered to "true" or "false" and
            // emitted inside quotes, as Offset and Margin are below.
            sb.AppendFormat("{0}.enableContentZone(\"{1}\");", ScriptClassName, EnableContentZone.ToString().ToLower());
            #endregion

            #region 设置位置


            // Only Left and Right exist, so any non-Left value emits "right", and Left emits
            // nothing.
            if (Align != Enum_Align.Left)
            {
                sb.AppendFormat("{0}.setAlign(\"{1}\");", ScriptClassName, "right");
            }

            #endregion

            #region 设置偏移
            sb.AppendFormat("{0}.setOffset(\"{1}\");", ScriptClassName, Offset);
            #endregion

            #region 设置标签边距
            sb.AppendFormat("{0}.setMargin(\"{1}\");", ScriptClassName, Margin);
            #endregion

            #region 添加标签
            // The tab calls are appended last, after construction and every configuration call.
            return sb.ToString() + GetFormattedTabPanels();
            #endregion
            #endregion
        }
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Keyed by the control's type name, so with several containers on a page the
            // stylesheet and script files are included once.
            if (!Page.ClientScript.IsClientScriptBlockRegistered(GetType().FullName))
            {
                StringBuilder blockString = new StringBuilder();

                #region 脚本文件和样式文件的添加

                #region 添加样式文件

                blockString.AppendFormat(
                    "<link rel=\"stylesheet\" href=\"{0}\" type=\"text/css\" media=\"screen\" />",
                    this.Page.Response.ApplyAppPathModifier(CssFileName));
                #endregion

                #region 添加Js文件
                // Resource names are built from TabContainer's namespace so that they match the
                // WebResource attributes declared at the top of the file.
                blockString.AppendFormat("<script language=\"javascript\" type=\"text/javascript\" src=\"{0}\"></script>",
                    Page.ClientScript.GetWebResourceUrl(this.GetType(), typeof(TabContainer).Namespace + ".dhtmlXCommon.js"));

                blockString.AppendFormat("<script language=\"javascript\" type=\"text/javascript\" src=\"{0}\"></script>",
                    Page.ClientScript.GetWebResourceUrl(this.GetType(), typeof(TabContainer).Namespace + ".dhtmlXTabbar.js"));
                #endregion
                #endregion

                #region 加载标签脚本


                Page.ClientScript.RegisterClientScriptBlock(GetType(), GetType().FullName, blockString.ToString());
                #endregion
            }

            if (!Page.ClientScript.IsStartupScriptRegistered(ClientID))
            {

                // Keyed by ClientID, so each container registers its own initialization; true
                // makes ASP.NET wrap the text in script tags, and startup scripts are written near
                // the end of the form, after the div from Render.
                Page.ClientScript.RegisterStartupScript(GetType(), ClientID, GetInitialScript(), true);
            }
        }

        #region 呈现
        /// <summary>
        /// Does not call the base, so only id, CssClass and StyleString reach the markup; the Style
        /// collection, other attributes and child controls are not written here.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            StringBuilder rendHtml = new StringBuilder();

            rendHtml.AppendFormat("\r\n<div id=\"{0}\" ", ClientID);

            if (!ValueHelper.IsNullOrEmpty(CssClass))
            {
                rendHtml.AppendFormat("class = \"{0}\" ", CssClass);
            }
            if (!ValueHelper.IsNullOrEmpty(StyleString))
            {
                rendHtml.AppendFormat("style = \"{0}\" ", StyleString);
            }
            rendHtml.AppendFormat("></div>\r\n");
            writer.Write(rendHtml.ToString());
        }
        #endregion

        #region 枚举类型

        #region 超链接模式
        /// <summary>
        /// 超链接模式。可选：none，iframes，ajax
        /// </summary>
        public enum Enum_HrefMode
        {
            None,

            IFrames,

            Ajax
        }
        #endregion

        #region 方向
        /// <summary>
        /// 方向
        /// </summary>
        public enum Enum_Mode
        {
            /// <summary>
            /// Each value maps to the lowercase name passed as the third constructor argument in
            /// GetInitialScript.
            /// </summary>
            Top,

            Bottom,

            Left,

            Right
        }
        #endregion

        #region 皮肤
        /// <summary>
        /// 皮肤
        /// </summary>
        public enum Enum_Theme
        {
            Default,

            WinDflt,

            WinScarf,

            WinBiScarf,

            WinRound,

            Silver,
            Modern
        }
        #endregion

        #region 排列方式
        /// <summary>
        /// 排列方式
        /// </summary>
        public enum Enum_Align
        {
            /// <summary>
            /// 如果超出宽度，则滚动条出现在右边。
            /// </summary>
            Left,

            /// <summary>
            /// 如果超出宽度，则滚动条出现在左边。
            /// </summary>
            Right
        }
        #endregion
        #endregion

    }
}
