/*
 * Checks that Default.aspx links the tab bar stylesheet and two scripts, and builds a tab bar from
 * its two panels.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace MiroVel.Web.UI.Tests
{
    [Collection("example")]
    public class TabContainerTests
    {
        private readonly ExampleHost host;

        public TabContainerTests(ExampleHost host)
        {
            this.host = host;
        }

        [Fact]
        public void PageStartsTheTabBarWithBothPanelsAndServesItsScripts()
        {
            string page = WebUtility.HtmlDecode(host.Get("Default.aspx"));

            // Captures, in order, the src of the two script tags that directly follow the
            // stylesheet link.
            Match includes = Regex.Match(page, "dhtmlXTabbar.css\"[^>]*/><script[^>]*src=\"([^\"]*)\"></script><script[^>]*src=\"([^\"]*)\"></script>");
            Assert.Contains("function dhtmlXCreate", host.Get(includes.Groups[1].Value));
            Assert.Contains("function dhtmlXTabBar", host.Get(includes.Groups[2].Value));
            Assert.Contains("tabs_tabbar = new dhtmlXTabBar(\"tabs\",\"top\");", page);
            // The element tab uses setContent with its content element ID. The URL tab passes its
            // width "100" and uses setContentHref. setTabActive then marks the URL tab as
            // selected.
            Assert.Contains("tabs_tabbar.addTab(\"element\",\"From the page\");tabs_tabbar.setContent(\"element\",\"elementContent\");"
                + "tabs_tabbar.addTab(\"url\",\"From a URL\",\"100\");tabs_tabbar.setContentHref(\"url\",\"Tab.htm\");tabs_tabbar.setTabActive(\"url\");", page);
        }
    }
}
