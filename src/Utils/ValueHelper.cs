/*
 * Wraps string.IsNullOrEmpty and reads typed values from a StateBag, returning the caller's
 * default only when the key yields null.
 */
using System.Web.UI;

namespace MiroVel.Utils
{
    /// <summary>
    /// 取值帮助类
    /// </summary>
    public static class ValueHelper
    {
        /// <summary>
        /// 字符串是否为null或空
        /// </summary>
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// 从ViewState取字符串，不存在时返回默认值
        /// </summary>
        public static string GetStringFromViewState(StateBag viewState, string key, string defaultValue)
        {
            object value = viewState[key];
            // A stored value of another type is not converted: the cast throws
            // InvalidCastException instead of falling back to the default.
            return value == null ? defaultValue : (string)value;
        }

        /// <summary>
        /// 从ViewState取整数，不存在时返回默认值
        /// </summary>
        public static int GetIntFromViewState(StateBag viewState, string key, int defaultValue)
        {
            object value = viewState[key];
            // A stored 0 returns 0, not the default; a stored string such as "5" makes the
            // unboxing cast throw.
            return value == null ? defaultValue : (int)value;
        }
    }
}
