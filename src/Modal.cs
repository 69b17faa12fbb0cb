/*
 * Provides a page-level modal window driven by client script. The control renders no markup of its
 * own; at pre-render it registers the embedded script resource followed by a Configure call that
 * passes the style classes, loading image and z-index to the client object. The static Get*Script
 * methods only build JavaScript strings that call Open or Close on that object, for callers to
 * place in links or startup scripts. Close scripts reach the object through window.parent, so they
 * run in the page shown inside the window, while open scripts call it on the current page. All
 * properties persist in view state.
 */
using System;
using System.Web.UI;
using MiroVel.Utils;

[assembly: WebResource("MiroVel.Web.UI.MiroVel_modal.js", "text/javascript")]

namespace MiroVel.Web.UI
{
    /// <summary>
    /// 模式窗体使用帮助
    /// </summary>
    [ParseChildren(false)] 
    public class Modal : Control
    {
        #region 属性

        /// <summary>
        /// Client object name used by every generated Open, Close and Configure call.
        /// </summary>
        private static readonly string JavaScriptVariableName = "MiroVel_Modal";
        /// <summary>
        /// Registration key, so the script block is emitted once per page; with several Modal
        /// controls only the first one's settings reach Configure.
        /// </summary>
        private static readonly string ScriptKey = "MiroVel.Web.UI.Modal";

        /// <summary>
        /// 关闭按钮CSS类名称
        /// </summary>
        public string CloseCssClasses
        {
            get { return ValueHelper.GetStringFromViewState(ViewState, "CloseCssClasses", string.Empty); }
            set { ViewState["CloseCssClasses"] = value; }
        }

        /// <summary>
        /// 窗体内容CSS类名称
        /// </summary>
        public string ContentCssClasses
        {
            get { return ValueHelper.GetStringFromViewState(ViewState, "ContentCssClasses", string.Empty); }
            set { ViewState["ContentCssClasses"] = value; }
        }

        /// <summary>
        /// 模式窗体CSS类名称
        /// </summary>
        public string CssClasses
        {
            get { return ValueHelper.GetStringFromViewState(ViewState, "CssClasses", string.Empty); }
            set { ViewState["CssClasses"] = value; }
        }

        /// <summary>
        /// 尾部CSS类名称
        /// </summary>
        public string FooterCssClasses
        {
            get { return ValueHelper.GetStringFromViewState(ViewState, "FooterCssClasses", string.Empty); }
            set { ViewState["FooterCssClasses"] = value; }
        }

        /// <summary>
        /// 加载图片地址
        /// </summary>
        public string LoadingUrl
        {
            get { return ValueHelper.GetStringFromViewState(ViewState, "LoadingUrl", string.Empty); }
            set { ViewState["LoadingUrl"] = value; }
        }

        /// <summary>
        /// 遮罩CSS类名称
        /// </summary>
        public string MaskCssClasses
        {
            get { return ValueHelper.GetStringFromViewState(ViewState, "MaskCssClasses", string.Empty); }
            set { ViewState["MaskCssClasses"] = value; }
        }

        /// <summary>
        /// 调整大小的图片CSS类名称
        /// </summary>
        public string ResizeCssClasses
        {
            get { return ValueHelper.GetStringFromViewState(ViewState, "ResizeCssClasses", string.Empty); }
            set { ViewState["ResizeCssClasses"] = value; }
        }

        /// <summary>
        /// 窗体标题CSS类名称
        /// </summary>
        public string TitleCssClasses
        {
            get { return ValueHelper.GetStringFromViewState(ViewState, "TitleCssClasses", string.Empty); }
            set { ViewState["TitleCssClasses"] = value; }
        }

        /// <summary>
        /// Z-index属性
        /// </summary>
        public int ZIndex
        {
            // Defaults to 100 when never set.
            get { return ValueHelper.GetIntFromViewState(ViewState, "ZIndex", 100); }
            set { ViewState["ZIndex"] = value; }
        }

        #endregion 属性

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="page">Page</param>
        public static string GetCloseScript(Page page)
        {
            // Produces "window.parent.MiroVel_Modal.Close();", to run in the page loaded inside
            // the window.
            return string.Format("window.parent.{0}.Close();", JavaScriptVariableName);
        }

        /// <summary>
        /// 关闭窗体并指定返回值
        /// </summary>
        /// <param name="page">Page</param>
        /// <param name="returnValue">返回值字符串</param>
        public static string GetCloseScript(Page page, string returnValue)
        {
            // returnValue is inserted as raw script, so a string result must carry its own quotes,
            // e.g. "'ok'".
            return string.Format("window.parent.{0}.Close({1});", JavaScriptVariableName, returnValue);
        }

        /// <summary>
        /// 打开窗体
        /// </summary>
        /// <param name="page">Page</param>
        /// <param name="url">弹出窗口的Url</param>
        /// <param name="width">窗口宽度</param>
        /// <param name="height">窗口高度</param>
        public static string GetOpenScript(Page page, string url, int width, int height)
        {
            // ApplyAppPathModifier adjusts the URL for the application path and any cookieless
            // session; e.g. "Edit.aspx", 400, 300 yields
            // "MiroVel_Modal.Open('Edit.aspx',400,300);".
            return string.Format("{0}.Open('{1}',{2},{3});", JavaScriptVariableName, page.Response.ApplyAppPathModifier(url), width, height);
        }

        /// <summary>
        /// 打开窗体并指定关闭时调用的客户端方法
        /// </summary>
        /// <param name="page">Page</param>
        /// <param name="url">弹出窗口的Url</param>
        /// <param name="width">窗口宽度</param>
        /// <param name="height">窗口高度</param>
        /// <param name="onCloseClientFunction">关闭窗口时调用的客户端方法名</param>
        public static string GetOpenScript(Page page, string url, int width, int height, string onCloseClientFunction)
        {
            // onCloseClientFunction is inserted unquoted, so it must be a client function name or
            // expression.
            return string.Format("{0}.Open('{1}',{2},{3},{4});", JavaScriptVariableName, page.Response.ApplyAppPathModifier(url), width, height, onCloseClientFunction);
        }

        /// <summary>
        /// 在指定位置打开窗体并指定关闭时调用的客户端方法
        /// </summary>
        /// <param name="page">Page</param>
        /// <param name="url">弹出窗口的Url</param>
        /// <param name="width">窗口宽度</param>
        /// <param name="height">窗口高度</param>
        /// <param name="onCloseClientFunction">关闭窗口时调用的客户端方法名</param>
        /// <param name="x">弹出窗口的x位置</param>
        /// <param name="y">弹出窗口的y位置</param>
        public static string GetOpenScript(Page page, string url, int width, int height, string onCloseClientFunction, int x, int y)
        {
            // Position arguments follow the callback, so a caller wanting a position without a
            // callback can pass "null".
            return string.Format("{0}.Open('{1}',{2},{3},{4},{5},{6});", JavaScriptVariableName, page.Response.ApplyAppPathModifier(url), width, height, onCloseClientFunction, x, y);
        }

        /// <summary>
        /// Script tag first, then the Configure call, so the client object exists before it is
        /// configured; each class string is wrapped as a one-element array and LoadingUrl is
        /// resolved to a client URL.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!this.Page.ClientScript.IsClientScriptBlockRegistered(ScriptKey))
            {
                this.Page.ClientScript.RegisterClientScriptBlock(
                    this.GetType(),
                    ScriptKey,
                    string.Format("<script language=\"javascript\" type=\"text/javascript\" src=\"{0}\"></script> <script language=\"javascript\" type=\"text/javascript\">{1}.Configure('{2}',['{3}'],['{4}'],['{5}'],['{6}'],['{7}'],['{8}'],['{9}'],{10});</script>",
                    Page.ClientScript.GetWebResourceUrl(this.GetType(), "MiroVel.Web.UI.MiroVel_modal.js"),
                    JavaScriptVariableName,
                    Page.ResolveUrl(this.LoadingUrl),
                    this.CssClasses,
                    this.TitleCssClasses,
                    this.CloseCssClasses,
                    this.ContentCssClasses,
                    this.FooterCssClasses,
                    this.ResizeCssClasses,
                    this.MaskCssClasses,
                    this.ZIndex)
                );
            }
        }

        /// <summary>
        /// 重写Render方法
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}
