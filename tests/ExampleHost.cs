/*
 * A shared xUnit fixture that starts the example site and talks to it over HTTP. The constructor
 * finds the project root, picks two free loopback ports, starts example/run under bash with them
 * as PORT and FCGI_PORT, and polls Default.aspx until it answers 200. Tests then call Get and
 * PostBack, which block on the async calls and assert a 200 reply. Dispose sends SIGTERM to the
 * script and waits. ExampleCollection makes one instance shared by every test class marked
 * [Collection("example")].
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace MiroVel.Web.UI.Tests
{
    /// <summary>
    /// Starts the example site through example/run on free loopback ports and drives its pages over HTTP.
    /// </summary>
    public sealed class ExampleHost : IDisposable
    {
        public readonly string Site;
        private readonly Process process;
        private readonly HttpClient client;

        public ExampleHost()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up one directory per pass from the test binaries until it reaches the folder
            // holding the project file.
            while (!File.Exists(Path.Combine(root, "MiroVel.Web.UI.csproj")))
            {
                // BaseDirectory ends with a slash, and without TrimEnd GetDirectoryName would
                // return the same folder, so the loop would never move up.
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            Site = Path.Combine(root, "example");

            // Binding to port 0 makes the OS pick a free port. Both listeners stay open together
            // so the two ports differ, and then they are closed so the script can bind them.
            TcpListener first = new TcpListener(IPAddress.Loopback, 0), second = new TcpListener(IPAddress.Loopback, 0);
            first.Start();
            second.Start();
            int port = ((IPEndPoint)first.LocalEndpoint).Port, fcgiPort = ((IPEndPoint)second.LocalEndpoint).Port;
            first.Stop();
            second.Stop();

            // UseShellExecute must be false for EnvironmentVariables to be passed to the child
            // process.
            ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(Site, "run")) { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = port.ToString();
            start.EnvironmentVariables["FCGI_PORT"] = fcgiPort.ToString();
            process = Process.Start(start);

            // Each request may take up to 2 minutes, and startup as a whole gets 4 minutes.
            client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + port + "/"), Timeout = TimeSpan.FromMinutes(2) };
            DateTime deadline = DateTime.Now.AddMinutes(4);
            while (true)
            {
                try
                {
                    // While the server is not listening, .Result throws an AggregateException,
                    // which is swallowed so polling continues; a reply other than 200 also keeps
                    // polling.
                    if (client.GetAsync("Default.aspx").Result.StatusCode == HttpStatusCode.OK)
                        break;
                }
                catch (AggregateException) { }
                // Gives up at once if the script has exited, instead of waiting out the deadline.
                if (process.HasExited || DateTime.Now > deadline)
                    throw new Exception("The example did not start.");
                Thread.Sleep(1000);
            }
        }

        public string Get(string path)
        {
            HttpResponseMessage response = client.GetAsync(path).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Posts the page back as a browser does: its __VIEWSTATE and __EVENTVALIDATION, the given fields and an optional file.
        /// </summary>
        public string PostBack(string path, string page, IDictionary<string, string> fields, string fileField = null, string fileName = null, byte[] file = null)
        {
            MultipartFormDataContent form = new MultipartFormDataContent();
            foreach (string hidden in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
            {
                // Needs the id attribute directly before the value attribute. A field the page
                // lacks is left out of the post, so pages without event validation still post.
                Match match = Regex.Match(page, "id=\"" + hidden + "\" value=\"([^\"]*)\"");
                if (match.Success)
                    form.Add(new StringContent(match.Groups[1].Value), hidden);
            }
            foreach (KeyValuePair<string, string> field in fields)
            {
                form.Add(new StringContent(field.Value), field.Key);
            }
            if (file != null)
            {
                // fileField and fileName are used only when file bytes are given.
                form.Add(new ByteArrayContent(file), fileField, fileName);
            }
            HttpResponseMessage response = client.PostAsync(path, form).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        public void Dispose()
        {
            client.Dispose();
            // Signals the bash process by its id, then waits up to 30 seconds for it to exit.
            Process.Start("kill", "-TERM " + process.Id).WaitForExit();
            process.WaitForExit(30000);
        }
    }

    [CollectionDefinition("example")]
    public class ExampleCollection : ICollectionFixture<ExampleHost>
    {
    }
}
