/*
 * Checks that Default.aspx includes the modal script before its Configure call and that both a
 * button and a link call MiroVel_Modal.Open with URL, width, height and callback. Also checks that
 * the dialog's postback emits a script that closes the modal in the parent window with a value.
 */
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace MiroVel.Web.UI.Tests
{
    [Collection("example")]
    public class ModalTests
    {
        private readonly ExampleHost host;

        public ModalTests(ExampleHost host)
        {
            this.host = host;
        }

        [Fact]
        public void ButtonAndLinkOpenTheDialogThroughTheServedScript()
        {
            string page = WebUtility.HtmlDecode(host.Get("Default.aspx"));

            // The page is HTML-decoded first so the quotes match. The captured src is the script
            // tag that comes directly before the Configure block.
            string script = Regex.Match(page, "src=\"([^\"]*)\"></script> <script[^>]*>MiroVel_Modal.Configure\\('/loading.svg',\\['window'\\]").Groups[1].Value;
            Assert.Contains("var MiroVel_Modal", host.Get(script));
            Assert.Contains("<button id=\"openButton\"", page);
            // Returning false from onclick cancels the button's default submit, so opening the
            // dialog causes no postback.
            Assert.Contains("onclick=\"MiroVel_Modal.Open('/Dialog.aspx',400,250,showValue); return false;\"", page);
            Assert.Contains("href=\"javascript:MiroVel_Modal.Open('/Dialog.aspx',500,300,showValue);\"", page);
        }

        [Fact]
        public void DialogButtonClosesTheModalWithItsReturnValue()
        {
            string page = host.PostBack("Dialog.aspx", host.Get("Dialog.aspx"), new Dictionary<string, string> { { "closeButton", "Close and return a value" } });

            Assert.Contains("<script language=\"javascript\">window.parent.MiroVel_Modal.Close('Hello from the dialog');</script>", page);
        }
    }
}
