/*
 * Renders an anchor that opens a modal window when clicked. Settings live in view state; at render
 * time the control passes itself to ModalHelper.BuildHandler, puts the result behind a
 * "javascript:" href, and applies the class and text.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using MiroVel.Utils;

namespace MiroVel.Web.UI
{
    /// <summary>
    /// Modal Link控件。
    /// </summary>
    public class ModalLink : HtmlAnchor, IModalButton 
    {
        #region 属性

        /// <summary>
        /// 回调
        /// </summary>
        public string Callback
        {
            // Defaults to the text "null" rather than an empty string when never set.
            get { return ValueHelper.GetStringFromViewState(this.ViewState, "Callback", "null"); }
            set { this.ViewState["Callback"] = value; }

        }

        /// <summary>
        /// CssClass
        /// </summary>
        public string CssClass
        {
            get { return ValueHelper.GetStringFromViewState(this.ViewState, "CssClass", string.Empty); }
            set { this.ViewState["CssClass"] = value; }
        }

        /// <summary>
        /// 窗体的高度。
        /// </summary>
        public int Height
        {
            // Defaults to 600 when never set; Width has the same default.
            get { return ValueHelper.GetIntFromViewState(this.ViewState, "Height", 600); }
            set { this.ViewState["Height"] = value; }
        }

        /// <summary>
        /// 图片地址
        /// </summary>
        public string Image
        {
            get { return ValueHelper.GetStringFromViewState(this.ViewState, "Image", string.Empty); }
            set { this.ViewState["Image"] = value; }
        }

        /// <summary>
        /// 显示文本
        /// </summary>
        public virtual string Text
        {
            get { return ValueHelper.GetStringFromViewState(this.ViewState, "Text", string.Empty); }
            set { this.ViewState["Text"] = value; }
        }

        /// <summary>
        /// Url欲打开的目标页面。
        /// </summary>
        /// <remarks>
        /// 相对路径／绝对路径
        /// </remarks>
        public string Url
        {
            get { return ValueHelper.GetStringFromViewState(this.ViewState, "Url", string.Empty); }
            set { this.ViewState["Url"] = value; }
        }

        /// <summary>
        /// 窗体的宽度。
        /// </summary>
        public int Width
        {
            get { return ValueHelper.GetIntFromViewState(this.ViewState, "Width", 600); }
            set { this.ViewState["Width"] = value; }
        }

        #endregion 属性

        #region 方法

        /// <summary>
        /// 重写Render方法，输出打开模式窗体的链接
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // Rebuilt on every render from current property values, so changes made after load
            // still reach the link.
            this.HRef = "javascript:" + ModalHelper.BuildHandler(Page, this, false);

            if (!ValueHelper.IsNullOrEmpty(this.CssClass))
            {
                // The class attribute is written only when CssClass has a value.
                this.Attributes.Add("class", this.CssClass);
            }

            if (!ValueHelper.IsNullOrEmpty(this.Text))
            {
                // InnerText replaces the anchor's contents; when Text is empty, any child content
                // declared in markup is kept.
                this.InnerText = this.Text;
            }

            base.Render(writer);
        }

        #endregion 方法
    }
}
