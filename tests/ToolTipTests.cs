/*
 * Checks that the tooltip target carries its settings and escaped text, and that the tooltip
 * script is served.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace MiroVel.Web.UI.Tests
{
    [Collection("example")]
    public class ToolTipTests
    {
        private readonly ExampleHost host;

        public ToolTipTests(ExampleHost host)
        {
            this.host = host;
        }

        [Fact]
        public void TargetCarriesTheSettingsAndEscapedTextAndTheScriptIsServed()
        {
            string page = WebUtility.HtmlDecode(host.Get("Default.aspx"));

            Assert.Contains("<span id=\"tipTarget\" onmouseover=\"this.T_WIDTH=220;this.T_FONTCOLOR='#333';this.T_FONTSIZE='12px';this.T_BGCOLOR='#ffc';"
                + "this.T_BORDERWIDTH=1;this.T_BORDERCOLOR='#963';this.T_SHADOWCOLOR='#999';this.T_SHADOWWIDTH=4;this.T_OPACITY=95;this.T_PADDING=6;"
                + "this.T_DELAY=200;this.T_TITLE='The tip\\u0027s title';this.T_TITLECOLOR='#fff';return escape('It\\u0027s the \\\"tooltip\\\" text.')\">", page);
            // The regex fixes the exact script path, and T_STICKY in the served file confirms it
            // is the tooltip library.
            string script = Regex.Match(page, "src=\"(/Utility/mirovel_web_ui/wz_tooltip.js)\"").Groups[1].Value;
            Assert.Contains("T_STICKY", host.Get(script));
        }
    }
}
