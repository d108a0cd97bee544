/*
 * Launches the web program through start.sh as a child process, on a temporary copy of the
 * application folder that leaves out every .db file and every obj folder. It then waits until the
 * home page answers before any test runs. The constructor finds the folder holding start.sh,
 * copies the application, picks a free loopback port, and hands the copy's path and the port to
 * the script in environment variables. Tests make clients with their own cookies, send requests
 * through Get and Post, read anti-forgery tokens with Token, and query the copy's databases with
 * Sql. Get and Post block and wrap each response in a Reply. Through AppCollection one instance
 * serves every test class in the "app" collection, so they share one server and its data until
 * Dispose kills the process and deletes the copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace EAD_Project.Tests
{
    /// <summary>Starts the program as start.sh does, on a copy of the application with fresh databases.</summary>
    public class AppFixture : IDisposable
    {
        private readonly Process server;
        private readonly string copy;
        public readonly string BaseUrl;
        public readonly string AppDir;

        public AppFixture()
        {
            // Climbs from the test assembly's folder one level at a time until it reaches the
            // folder holding start.sh. The trailing '/' is trimmed first because GetDirectoryName
            // of "/a/b/" answers "/a/b", the same folder, so without the trim the loop would never
            // climb.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start.sh")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            // A new folder named ead-tests- plus 32 hex digits per fixture keeps runs apart; the
            // application sits at src/EAD_Project inside it, as it does under the root.
            copy = Path.Combine(Path.GetTempPath(), "ead-tests-" + Guid.NewGuid().ToString("N"));
            AppDir = Path.Combine(copy, "src", "EAD_Project");
            CopyApp(Path.Combine(root, "src", "EAD_Project"), AppDir);
            // Listening on port 0 makes the system pick a free port; the listener is stopped at
            // once so the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BaseUrl = "http://127.0.0.1:" + port;
            // UseShellExecute must be false for EnvironmentVariables to reach the child, so
            // start.sh gets the copy's folder and the chosen port.
            var info = new ProcessStartInfo("bash", Path.Combine(root, "start.sh")) { UseShellExecute = false };
            info.EnvironmentVariables["APP_DIR"] = AppDir;
            info.EnvironmentVariables["PORT"] = port.ToString();
            info.EnvironmentVariables["SKIP_BUILD"] = "1";
            server = Process.Start(info);
            // At most 120 tries, one second apart plus each request's time. Errors while the
            // server is not yet listening are swallowed, and the first 200 from /Home/Index ends
            // the constructor.
            for (int i = 0; i < 120; i++)
            {
                try
                {
                    if (Get(Client(), "/Home/Index").Status == HttpStatusCode.OK) return;
                }
                catch (Exception) { }
                Thread.Sleep(1000);
            }
            throw new Exception("the program did not start at " + BaseUrl);
        }

        /// <summary>
        /// Recursive copy that drops files ending in .db and folders named obj at every depth;
        /// File.Copy does not overwrite, which holds because the target folder is new.
        /// </summary>
        private static void CopyApp(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from).Where(f => !f.EndsWith(".db")))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (var dir in Directory.GetDirectories(from).Where(d => Path.GetFileName(d) != "obj"))
            {
                CopyApp(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        /// <summary>A browser of its own: its own cookies (session), redirects not followed.</summary>
        public HttpClient Client()
        {
            var handler = new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() };
            return new HttpClient(handler) { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromSeconds(100) };
        }

        public Reply Get(HttpClient client, string url)
        {
            return new Reply(client.GetAsync(url).Result);
        }

        /// <summary>
        /// Fields alternate name and value: ("a","1","b","2") posts a=1&amp;b=2 as a url-encoded
        /// form. An odd count throws IndexOutOfRangeException at the last name.
        /// </summary>
        public Reply Post(HttpClient client, string url, params string[] fields)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                pairs.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            }
            return new Reply(client.PostAsync(url, new FormUrlEncodedContent(pairs)).Result);
        }

        public Reply Post(HttpClient client, string url, MultipartFormDataContent content)
        {
            return new Reply(client.PostAsync(url, content).Result);
        }

        /// <summary>The anti-forgery token of the form on a page.</summary>
        public string Token(HttpClient client, string page)
        {
            // The page must be loaded with the caller's own client, because ASP.NET anti-forgery
            // pairs this token with a cookie on that client. The pattern needs the attributes in
            // this order; with no match it answers "".
            return Regex.Match(Get(client, page).Body, "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        }

        /// <summary>Runs SQL on a database of the copy and answers what sqlite3 prints.</summary>
        public string Sql(string db, string sql)
        {
            var info = new ProcessStartInfo("sqlite3", "\"" + Path.Combine(AppDir, "App_Data", db + ".db") + "\" \"" + sql + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Each step swallows its own exceptions, so a server that has already exited or a file
        /// still in use does not fail teardown.
        /// </summary>
        public void Dispose()
        {
            try { server.Kill(); server.WaitForExit(10000); } catch (Exception) { }
            try { Directory.Delete(copy, true); } catch (Exception) { }
        }
    }

    /// <summary>
    /// The body is read in full when the Reply is built. Location keeps OriginalString, so a
    /// relative target such as "/Admin" stays as sent; it is null when the header is absent.
    /// </summary>
    public class Reply
    {
        public readonly HttpStatusCode Status;
        public readonly string Body;
        public readonly string Location;

        public Reply(HttpResponseMessage response)
        {
            Status = response.StatusCode;
            Body = response.Content.ReadAsStringAsync().Result;
            Location = response.Headers.Location == null ? null : response.Headers.Location.OriginalString;
        }
    }

    /// <summary>
    /// xUnit builds one AppFixture for every class marked [Collection("app")], disposes it after
    /// the last of them, and runs that collection's tests one at a time.
    /// </summary>
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}
