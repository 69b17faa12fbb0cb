/*
 * Attaches a mouse-over tooltip to another control. At pre-render it registers a startup script
 * tag for wz_tooltip.js from a fixed application folder, once per page, then looks up
 * TargetControlID in the same naming container and sets that control's onmouseover to the string
 * from GetStringForOnMouseOver. That string assigns a T_* field on the hovered element for each
 * setting with a positive or non-empty value and ends by returning the escaped text. Settings live
 * in plain fields, not view state, so they have to be set on every request.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using MiroVel.Utils;

namespace MiroVel.Web.UI
{
    /// <summary>
    /// ToolTip.net控件
    /// </summary>
    public class ToolTip : WebControl
    {
        #region 私有变量

        private int borderWidth;
        private int delay;
        private int fontSize;
        private ToolTip_FontWeight fontWeight;
        private int offsetX;
        private int offsetY;
        /// <summary>
        /// Used only when between 1 and 100; other values leave the field out.
        /// </summary>
        private int opacity;
        private int padding;
        /// <summary>
        /// Flags, so Above and Left can be combined.
        /// </summary>
        private ToolTip_Position position;
        private int shadowWidth;
        private string backgroundColor = string.Empty;
        private string backgroundImage = string.Empty;
        private string borderColor = string.Empty;
        private string fontColor = string.Empty;
        private string fontFace = string.Empty;
        private string shadowColor = string.Empty;
        private string targetControlID = string.Empty;
        /// <summary>
        /// When empty, no tooltip script is produced at all.
        /// </summary>
        private string text = string.Empty;
        private string title = string.Empty;
        private string titleColor = string.Empty;
        private bool sticky;
        private int tempDisplayTime;
        /// <summary>
        /// Pixel width as an int; this property hides WebControl's Unit-typed Width.
        /// </summary>
        private int width;

        #endregion 私有变量

        #region 属性

        #region public

        /// <summary>
        /// 功能：提示框背景色
        /// </summary>
        public string BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }
        /// <summary>
        /// 功能：提示框背景图片路径, 不支持透明 GIF
        /// </summary>
        public string BackgroundImage
        {
            get { return backgroundImage; }
            set { backgroundImage = value; }
        }
        /// <summary>
        /// 功能：提示框边框颜色
        /// </summary>
        public string BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        /// <summary>
        /// 功能：提示框的边框宽度
        /// </summary>
        public int BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; }
        }
        /// <summary>
        /// 功能：显示浮动窗口前的延时时间(毫秒)
        /// </summary>
        public int Delay
        {
            get { return delay; }
            set { delay = value; }
        }
        /// <summary>
        /// 功能：提示框内文字颜色
        /// </summary>
        public string FontColor
        {
            get { return fontColor; }
            set { fontColor = value; }
        }
        /// <summary>
        /// 功能：提示框内文字字体
        /// </summary>
        public string FontFace
        {
            get { return fontFace; }
            set { fontFace = value; }
        }
        /// <summary>
        /// 功能：提示框内文字字号
        /// </summary>
        public int FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }
        /// <summary>
        /// 功能：提示框内文字粗细
        /// </summary>
        public ToolTip_FontWeight FontWeight
        {
            get { return fontWeight; }
            set { fontWeight = value; }
        }
        /// <summary>
        /// 功能：偏离鼠标的水平距离
        /// </summary>
        public int OffsetX
        {
            get { return offsetX; }
            set { offsetX = value; }
        }
        /// <summary>
        /// 功能：偏离鼠标的垂直距离
        /// </summary>
        public int OffsetY
        {
            get { return offsetY; }
            set { offsetY = value; }
        }
        /// <summary>
        /// 功能：提示框透明度, 取值 1~100
        /// </summary>
        public int Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }
        /// <summary>
        /// 功能：提示框内填充距离
        /// </summary>
        public int Padding
        {
            get { return padding; }
            set { padding = value; }
        }
        /// <summary>
        /// 功能：初始显示位置
        /// </summary>
        public ToolTip_Position Position
        {
            get { return position; }
            set { position = value; }
        }
        /// <summary>
        /// 功能：阴影颜色
        /// </summary>
        public string ShadowColor
        {
            get { return shadowColor; }
            set { shadowColor = value; }
        }
        /// <summary>
        /// 功能：阴影宽度
        /// </summary>
        public int ShadowWidth
        {
            get { return shadowWidth; }
            set { shadowWidth = value; }
        }
        /// <summary>
        /// 功能：启用固定显示
        /// </summary>
        public bool Sticky
        {
            get { return sticky; }
            set { sticky = value; }
        }
        /// <summary>
        /// 功能：目标控件的ID
        /// </summary>
        public string TargetControlID
        {
            get { return targetControlID; }
            set { targetControlID = value; }
        }
        /// <summary>
        /// 功能：临时显示的时间(0为不自动隐藏提示)
        /// </summary>
        public int TempDisplayTime
        {
            get { return tempDisplayTime; }
            set { tempDisplayTime = value; }
        }
        /// <summary>
        /// 功能：浮动窗口内的文字
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        /// <summary>
        /// 功能：标题栏内文字
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// 功能：标题栏内文字颜色
        /// </summary>
        public string TitleColor
        {
            get { return titleColor; }
            set { titleColor = value; }
        }
        /// <summary>
        /// 功能：提示框宽度
        /// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        #endregion public


        #region private static string 

        /// <summary>
        /// App-relative folder resolved with ResolveUrl; the script file name is appended in
        /// OnPreRender.
        /// </summary>
        private static readonly string JavaScriptPath = "~/Utility/mirovel_web_ui/";
        /// <summary>
        /// Registration key shared by all ToolTip controls on a page, so the script tag is added
        /// once.
        /// </summary>
        private static readonly string ScriptKey = "MiroVel.Web.UI.ToolTip";

        #endregion private static string 

        #endregion 属性


        #region 方法

        /// <summary>
        /// 功能：生成onmouseover客户端脚本
        /// </summary>
        public string GetStringForOnMouseOver()
        {
            StringBuilder s;
            // Empty text yields an empty string, which still gets set as the target's onmouseover.
            if (ValueHelper.IsNullOrEmpty(this.Text))
            {
                return string.Empty;
            }
            else
            {
                s = new StringBuilder();
                // Numeric settings of zero or less are left out, leaving that field unset on the
                // element.
                if (this.Width > 0)
                {
                    s.AppendFormat("this.T_WIDTH={0};", this.Width);
                }

                // Each flag is tested separately; Above | Left (value 3) emits both assignments.
                if (this.Position != ToolTip_Position.Default)
                {
                    if ((this.Position & ToolTip_Position.Above) > 0)
                    {
                        s.Append("this.T_ABOVE = true;");
                    }

                    if ((this.Position & ToolTip_Position.Left) > 0)
                    {
                        s.Append("this.T_LEFT = true;");
                    }
                }

                if (this.OffsetX > 0)
                {
                    s.AppendFormat("this.T_OFFSETX={0};", this.OffsetX);
                }
                if (this.OffsetY > 0)
                {
                    s.AppendFormat("this.T_OFFSETY={0};", this.OffsetY);
                }

                if (!ValueHelper.IsNullOrEmpty(this.FontColor))
                {
                    s.AppendFormat("this.T_FONTCOLOR='{0}';", this.FontColor);
                }
                if (this.FontSize > 0)
                {
                    // FontSize 12 gives "this.T_FONTSIZE='12px';".
                    s.AppendFormat("this.T_FONTSIZE='{0}px';", this.FontSize);
                }
                if (this.FontWeight == ToolTip_FontWeight.Bold)
                {
                    s.Append("this.T_FONTWEIGHT='bold';");
                }
                if (!ValueHelper.IsNullOrEmpty(this.FontFace))
                {
                    // JavaScriptStringEncode escapes quotes and backslashes so the value stays
                    // inside the single-quoted literal.
                    s.AppendFormat("this.T_FONTFACE='{0}';", HttpUtility.JavaScriptStringEncode(this.FontFace));
                }

                if (!ValueHelper.IsNullOrEmpty(this.BackgroundColor))
                {
                    s.AppendFormat("this.T_BGCOLOR='{0}';", this.BackgroundColor);
                }

                if (!ValueHelper.IsNullOrEmpty(this.BackgroundImage))
                {
                    s.AppendFormat("this.T_BGIMG='{0}';", HttpUtility.JavaScriptStringEncode(this.BackgroundImage));
                }

                if (this.BorderWidth > 0)
                {
                    s.AppendFormat("this.T_BORDERWIDTH={0};", this.BorderWidth);
                }

                if (!ValueHelper.IsNullOrEmpty(this.BorderColor))
                {
                    s.AppendFormat("this.T_BORDERCOLOR='{0}';", this.BorderColor);
                }

                if (!ValueHelper.IsNullOrEmpty(this.ShadowColor))
                {
                    s.AppendFormat("this.T_SHADOWCOLOR='{0}';", this.ShadowColor);
                }

                if (this.ShadowWidth > 0)
                {
                    s.AppendFormat("this.T_SHADOWWIDTH={0};", this.ShadowWidth);
                }

                // Opacity 50 gives "this.T_OPACITY=50;"; 0 or 150 emits nothing.
                if (this.Opacity > 0 && this.Opacity <= 100)
                {
                    s.AppendFormat("this.T_OPACITY={0};", this.Opacity);
                }

                if (this.Padding > 0)
                {
                    s.AppendFormat("this.T_PADDING={0};", this.Padding);
                }

                if (this.Delay > 0)
                {
                    s.AppendFormat("this.T_DELAY={0};", this.Delay);
                }

                if (this.Sticky)
                {
                    // Sticky also turns on click-to-close.
                    s.Append("this.T_STICKY=true;this.T_CLICKCLOSE = true;");
                }

                if (this.TempDisplayTime > 0)
                {
                    // Zero or less leaves the tooltip shown until the pointer leaves.
                    s.AppendFormat("this.T_TEMP={0};", this.TempDisplayTime);
                }

                if (!ValueHelper.IsNullOrEmpty(this.Title))
                {
                    s.AppendFormat("this.T_TITLE='{0}';", HttpUtility.JavaScriptStringEncode(this.Title));
                }

                if (!ValueHelper.IsNullOrEmpty(this.TitleColor))
                {
                    s.AppendFormat("this.T_TITLECOLOR='{0}';", this.TitleColor);
                }

                // Always true here because empty text returned early; this return must stay last,
                // e.g. Width 200 and Text "Hi" give "this.T_WIDTH=200;return escape('Hi')".
                if (!ValueHelper.IsNullOrEmpty(this.Text))
                {
                    s.AppendFormat("return escape('{0}')", HttpUtility.JavaScriptStringEncode(this.Text));
                }

                return s.ToString();
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // A startup script is emitted near the end of the form, once per page however many
            // ToolTips exist.
            if (!this.Page.ClientScript.IsStartupScriptRegistered(ScriptKey))
            {
                this.Page.ClientScript.RegisterStartupScript(typeof(ToolTip), ScriptKey, string.Format("<script language=\"javascript\" type=\"text/javascript\" src=\"{0}\"></script>", this.Page.ResolveUrl(JavaScriptPath + "wz_tooltip.js")));
            }

            if (!ValueHelper.IsNullOrEmpty(this.TargetControlID))
            {
                // Only the naming container is searched, so the target must share the tooltip's
                // page or user control; if it is not found or takes no attributes, nothing
                // happens.
                IAttributeAccessor targetControl = this.NamingContainer.FindControl(this.TargetControlID) as IAttributeAccessor;
                if (targetControl != null)
                {
                    // Replaces any onmouseover the target already had.
                    targetControl.SetAttribute("onmouseover", GetStringForOnMouseOver());
                }
            }
        }

        #endregion 方法

        #region 枚举

        /// <summary>
        /// 提示框初始显示位置
        /// </summary>
        [Flags]
        public enum ToolTip_Position
        {
            /// <summary>
            /// 在鼠标指针的右下角
            /// </summary>
            Default=0,
            /// <summary>
            /// 在鼠标指针的右上角
            /// </summary>
            Above = 1,
            /// <summary>
            /// 在鼠标指针的左下角
            /// </summary>
            Left = 2  
        }

        /// <summary>
        /// 提示框内文字粗细枚举
        /// </summary>
        public enum ToolTip_FontWeight
        {
            /// <summary>
            /// 正常
            /// </summary>
            Normal=0,
            /// <summary>
            /// 粗体
            /// </summary>
            Bold = 1  
        }

        #endregion 枚举
    }
}
