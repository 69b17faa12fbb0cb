namespace MiroVel.Web.UI
{
    /// <summary>
    /// 打开模式窗体的按钮
    /// </summary>
    public interface IModalButton
    {
        /// <summary>
        /// 窗口的Url
        /// </summary>
        string Url { get; }

        /// <summary>
        /// 窗口宽度
        /// </summary>
        int Width { get; }

        /// <summary>
        /// 窗口高度
        /// </summary>
        int Height { get; }

        /// <summary>
        /// 关闭时调用的客户端方法
        /// </summary>
        string Callback { get; }
    }
}
