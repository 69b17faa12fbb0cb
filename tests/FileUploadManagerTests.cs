/*
 * Exercises the example's upload form through the shared host: an allowed file is saved under
 * Site/Upload and listed, a refused one shows its error and is not saved, and a selected one can
 * be removed. Every test builds its file name from a fresh GUID, so names never collide across
 * tests or runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace MiroVel.Web.UI.Tests
{
    [Collection("example")]
    public class FileUploadManagerTests
    {
        private readonly ExampleHost host;

        public FileUploadManagerTests(ExampleHost host)
        {
            this.host = host;
        }

        /// <summary>
        /// Fetches the page first so the post carries current view state. Sending uploadButton acts
        /// as a click on it, and the file is size zero bytes. savedPath is derived from the name,
        /// not read from the reply.
        /// </summary>
        private string Upload(string fileName, int size, out string savedPath, string path = "Default.aspx")
        {
            savedPath = Path.Combine(host.Site, "Upload", fileName);
            return host.PostBack(path, host.Get(path), new Dictionary<string, string> { { "uploadButton", "上传" } },
                "fileUpload", fileName, new byte[size]);
        }

        [Fact]
        public void AllowedFileIsSavedAndListed_AlsoAfterAReload()
        {
            string name = "allowed-" + Guid.NewGuid().ToString("N") + ".txt";
            string saved;
            try
            {
                string page = Upload(name, 10, out saved);

                Assert.True(File.Exists(saved));
                Assert.Contains(">" + name + "</option>", page);
                // The name must also appear after the uploaded span, not only in the list.
                Assert.Contains(name, page.Substring(page.IndexOf("<span id=\"uploaded\">")));
                // A fresh GET with no view state must still list the file.
                Assert.Contains(">" + name + "</option>", host.Get("Default.aspx"));
            }
            finally
            {
                // Runs even when an assertion fails, so no uploaded file is left behind.
                File.Delete(Path.Combine(host.Site, "Upload", name));
            }
        }

        [Theory]
        [InlineData("Default.aspx", ".exe", 10, "不允许上传文件类型：.exe")]
        [InlineData("Default.aspx", ".txt", 101 * 1024, "上传文件不允许超过100K")]
        [InlineData("UploadDefaults.aspx", ".aspx", 10, "不允许上传文件类型：.aspx")]
        public void RefusedFileShowsItsErrorAndIsNotSaved(string path, string extension, int size, string error)
        {
            string name = "refused-" + Guid.NewGuid().ToString("N") + extension;
            string saved;
            string page = Upload(name, size, out saved, path);

            Assert.Contains("<div>" + error + "</div>", page);
            // The refused name must not appear anywhere in the page, including the list.
            Assert.DoesNotContain(name, page);
            Assert.False(File.Exists(saved));
        }

        [Fact]
        public void SelectedFileIsRemovedFromDiskAndList()
        {
            string name = "removed-" + Guid.NewGuid().ToString("N") + ".txt";
            string saved;
            string page = Upload(name, 10, out saved);
            Assert.True(File.Exists(saved));

            // Posts back exactly the option value the page rendered for the file as the fileList
            // selection, together with a click on removeButton.
            string listed = Regex.Match(page, "<option value=\"([^\"]*)\">" + name + "</option>").Groups[1].Value;
            page = host.PostBack("Default.aspx", page, new Dictionary<string, string> { { "fileList", listed }, { "removeButton", "移除" } });

            Assert.False(File.Exists(saved));
            Assert.DoesNotContain(name, page);
        }
    }
}
