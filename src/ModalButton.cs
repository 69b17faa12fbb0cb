/*
 * Renders an HTML button whose click runs a script built by ModalHelper from the button's Url,
 * Width, Height and Callback, and lets server code register a script that closes the current
 * window. ModalButton keeps its settings in ViewState. When it renders, it sets its onclick, class
 * and inner text before the base HtmlButton writes the tag. Every BuildHandler overload funnels
 * into the six-argument form, which resolves the page and url and asks Modal.GetOpenScript for the
 * script text. ClosePage registers one startup script per page under a fixed key.
 */
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using MiroVel.Utils;

namespace MiroVel.Web.UI
{
    /// <summary>
    /// 用于打开窗口的按钮
    /// </summary>
	public class ModalButton : HtmlButton, IModalButton
	{
		/// <summary>
		/// The onclick always comes from BuildHandler with returnFalse true, so the script ends
		/// with return false and the button's default click action is cancelled.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			Attributes.Add("onclick",ModalHelper.BuildHandler(this.Page,this));
			if (!ValueHelper.IsNullOrEmpty(this.CssClass))
			{
				Attributes.Add("class",CssClass);
			}
			// Text replaces InnerText only when non-empty; otherwise any inner content the markup
			// gave the button is kept.
			if (!ValueHelper.IsNullOrEmpty(Text))
			{
				this.InnerText = Text;
			}
			base.Render(writer);
		}
        /// <summary>
        /// 回调方法，默认为null
        /// </summary>
		public string Callback
		{
			get
			{
				// When nothing is stored, the default is the text null, not a C# null reference,
				// and that text goes unchanged to Modal.GetOpenScript.
				return ValueHelper.GetStringFromViewState(this.ViewState,"Callback","null");
			}
			set
			{
				this.ViewState["Callback"]=value;
			}
		}
        /// <summary>
        /// Css类名
        /// </summary>
		public string CssClass
		{
			get
			{
				return ValueHelper.GetStringFromViewState(this.ViewState,"CssClass",string.Empty);
			}
			set
			{
				this.ViewState["CssClass"]=value;
			}
		}
        /// <summary>
        /// 窗口高度，默认为600
        /// </summary>
		public int Height
		{
			get
			{
				return ValueHelper.GetIntFromViewState(this.ViewState,"Height",600);
			}
			set
			{
				this.ViewState["Height"]=value;
			}
		}
        /// <summary>
        /// 图片
        /// </summary>
		public string Image
		{
			get
			{
				return ValueHelper.GetStringFromViewState(this.ViewState,"Image",string.Empty);
			}
			set
			{
				this.ViewState["Image"]=value;
			}
		}
        /// <summary>
        /// 按钮文本
        /// </summary>
		public virtual string Text
		{
			get
			{
				return ValueHelper.GetStringFromViewState(this.ViewState,"Text",string.Empty);
			}
			set
			{
				this.ViewState["Text"]=value;
			}
		}
        /// <summary>
        /// 窗口自定义url
        /// </summary>
		public string Url
		{
			get
			{
				return ValueHelper.GetStringFromViewState(this.ViewState,"Url",string.Empty);
			}
			set
			{
				this.ViewState["Url"]=value;
			}
		}
        /// <summary>
        /// 窗口宽度，默认为600
        /// </summary>
		public int Width
		{
			get
			{
				return ValueHelper.GetIntFromViewState(this.ViewState,"Width",600);
			}
			set
			{
				this.ViewState["Width"]=value;
			}
		}

	}

    /// <summary>
    /// 模态窗口帮助类
    /// </summary>
	public class ModalHelper
	{
		/// <summary>
		/// Private so the class is used only through its static members.
		/// </summary>
		private ModalHelper()
		{

		}
        /// <summary>
        /// 创建js点击处理方法
        /// </summary>
		public static string BuildHandler(Page page,IModalButton modal)
		{
			return BuildHandler(page,modal.Url,modal.Width,modal.Height,modal.Callback,true);
		}
        /// <summary>
        /// 创建js点击处理方法
        /// </summary>
		public static string BuildHandler(Page page,IModalButton modal,bool returnFalse)
		{
			return BuildHandler(page,modal.Url,modal.Width,modal.Height,modal.Callback,returnFalse);
		}
        /// <summary>
        /// 创建js点击处理方法
        /// </summary>
		public static string BuildHandler(Page page,string url,int width,int height,string callback)
		{
			return BuildHandler(page,url,width,height,callback,true);
		}
        /// <summary>
        /// 创建js点击处理方法
        /// </summary>
		public static string BuildHandler(Page page, string url, int width, int height, string callback, bool returnFalse)
		{
			// Example: a url of "~/Edit.aspx" goes through page.ResolveUrl, while an empty url is
			// sent as string.Empty without resolution; returnFalse then decides whether " return
			// false;" is appended to the script.
			string modalJs;
			// A null page falls back to the handler of the current request, cast to Page.
			if (page==null)
			{
				page=HttpContext.Current.Handler as Page;
			}
			if (returnFalse)
			{
				if(ValueHelper.IsNullOrEmpty(url))
				{
					modalJs=Modal.GetOpenScript(page,string.Empty,width,height,callback)+" return false;";
				}
				else
				{
					modalJs=Modal.GetOpenScript(page,page.ResolveUrl(url),width,height,callback)+" return false;";
				}
			}
			else
			{
				if (ValueHelper.IsNullOrEmpty(url))
				{
					modalJs=Modal.GetOpenScript(page,string.Empty,width,height,callback);
				}
				else
				{
					modalJs=Modal.GetOpenScript(page,page.ResolveUrl(url),width,height,callback);
				}
			}
			return modalJs;
		}

        /// <summary>
        /// 关闭页面
        /// </summary>
		public static void ClosePage(Page page)
		{
			// Both ClosePage overloads share this key, so in one request only the first call
			// registers a script; a later call, even with a different returnValue, adds nothing.
			const string CacheKey = "WebLiver.Controls.Utils.ModalHelper.ClosePage";

			if (!page.ClientScript.IsStartupScriptRegistered(CacheKey))
			{
				page.ClientScript.RegisterStartupScript(page.GetType(), CacheKey,string.Format(@"<script language=""javascript"">{0}</script>",Modal.GetCloseScript(page)));
			}
		}
        /// <summary>
        /// 关闭页面
        /// </summary>
		public static void ClosePage(Page page,string returnValue)
		{
			const string CacheKey = "WebLiver.Controls.Utils.ModalHelper.ClosePage";

			if (!page.ClientScript.IsStartupScriptRegistered(CacheKey))
			{
				page.ClientScript.RegisterStartupScript(page.GetType(), CacheKey,string.Format(@"<script language=""javascript"">{0}</script>",Modal.GetCloseScript(page,returnValue)));
			}
		}

	}
}
