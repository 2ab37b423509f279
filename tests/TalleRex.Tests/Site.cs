/*
 * Runs the built site as a separate process and gives the tests helpers. Sql and Insert read and
 * write the SQLite file directly, while Page and Submit go through HTTP. The constructor copies
 * src into a temporary Root, picks a port, starts start.sh with PORT and SITE, and polls until "/"
 * answers with success. SiteCollection makes xUnit build one Site for every class in the "site"
 * collection and dispose it after all of them have run. All those tests therefore share one server
 * and one database, and each must tolerate the others' rows.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

namespace TalleRex.Tests
{
    /// <summary>
    /// Starts the site as the README does (start.sh), on a free loopback port, on a copy of the built site whose
    /// database start.sh makes fresh from schema.sql; stops it by process id at the end.
    /// </summary>
    public sealed class Site : IDisposable
    {
        /// <summary>
        /// The bash process running start.sh; Dispose stops it by its id.
        /// </summary>
        readonly Process server;
        /// <summary>
        /// A new temporary folder for each Site, holding the copied site and its database; Dispose
        /// removes it.
        /// </summary>
        public readonly string Root = Directory.CreateTempSubdirectory("tallerex").FullName;
        /// <summary>
        /// The default handler keeps cookies and follows redirects. Submit's anti-forgery cookie is
        /// therefore sent back, and a response's RequestMessage.RequestUri is the last page
        /// reached.
        /// </summary>
        public readonly HttpClient Http;

        public Site()
        {
            // Walks up from the test binaries to the folder that holds start.sh. If there is none,
            // repo becomes null and Path.Combine throws.
            string repo = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "start.sh")))
            {
                repo = Path.GetDirectoryName(repo);
            }
            string src = Path.Combine(repo, "src");
            foreach (string file in Directory.EnumerateFiles(src, "*", SearchOption.AllDirectories))
            {
                string name = Path.GetRelativePath(src, file);
                // Leaves out paths under obj and any .db file, so no database from a local run is
                // carried over.
                if (!name.StartsWith("obj") && !name.EndsWith(".db"))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Root, name)));
                    File.Copy(file, Path.Combine(Root, name));
                }
            }
            // Port 0 lets the OS pick a free loopback port; the listener is stopped again so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // start.sh reads the port and the site folder from these environment variables.
            var start = new ProcessStartInfo("bash", Path.Combine(repo, "start.sh"));
            start.Environment["PORT"] = port.ToString();
            start.Environment["SITE"] = Root;
            server = Process.Start(start);
            Http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + port), Timeout = TimeSpan.FromMinutes(2) };
            // Polls "/" once a second. Connection errors are swallowed for the first 120 tries,
            // and a non-success answer just waits. After about two minutes, the 121st failure
            // either throws or fails the assertion.
            for (int i = 0; ; i++)
            {
                try
                {
                    if (Http.GetAsync("/").Result.IsSuccessStatusCode) break;
                }
                catch (AggregateException) when (i < 120) { }
                Assert.True(i < 120, "the site did not start");
                Thread.Sleep(1000);
            }
        }

        /// <summary>Runs parameterized SQL ($0, $1, ...) on the site's database and returns the first value.</summary>
        public object Sql(string sql, params object[] values)
        {
            // Opens a new connection for each call on the same file the server uses; the using
            // statement closes it again.
            using var db = new SqliteConnection("Data Source=" + Path.Combine(Root, "App_Data", "TalleRex.db"));
            db.Open();
            var command = db.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                // null becomes DBNull.Value so the parameter binds SQL NULL.
                command.Parameters.AddWithValue("$" + i, values[i] ?? DBNull.Value);
            }
            // Returns the first column of the first row. SQLite gives long for integers, double
            // for reals and DBNull.Value for NULL, which is why tests compare with 1L or 450000.0.
            return command.ExecuteScalar();
        }

        /// <summary>Inserts a row made of row's properties and returns its id.</summary>
        public int Insert(string table, object row)
        {
            // Anonymous-type properties come in declaration order, so new { ten = "A", gia = 1 }
            // on c4 gives "INSERT INTO c4 (ten, gia) VALUES ($0, $1)"; the trailing SELECT returns
            // the new rowid.
            var columns = row.GetType().GetProperties();
            return Convert.ToInt32(Sql("INSERT INTO " + table + " (" + string.Join(", ", columns.Select(c => c.Name)) + ") VALUES ("
                + string.Join(", ", columns.Select((c, i) => "$" + i)) + "); SELECT last_insert_rowid()", columns.Select(c => c.GetValue(row)).ToArray()));
        }

        /// <summary>GETs a page, expects 200, and returns it decoded.</summary>
        public string Page(string url)
        {
            var response = Http.GetAsync(url).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return Text(response);
        }

        public static string Text(HttpResponseMessage response)
        {
            // Decoded so that assertions can use plain accented text, however the page encodes it.
            return WebUtility.HtmlDecode(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// GETs the form at url and posts it back as a browser would (its fields and anti-forgery token, with the
        /// cookie), with the given fields changed, to url or to another action; returns the response that the redirects end on.
        /// </summary>
        public HttpResponseMessage Submit(string url, Dictionary<string, string> changes, string file = null, string action = null)
        {
            // The GET sets the anti-forgery cookie and yields the form's current values and token.
            var page = Http.GetAsync(url).Result;
            string html = page.Content.ReadAsStringAsync().Result;
            var fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(html, "<input ([^>]*)>"))
            {
                string a = input.Groups[1].Value;
                string name = Regex.Match(a, "name=\"(\\w+)\"").Groups[1].Value, type = Regex.Match(a, "type=\"(\\w+)\"").Groups[1].Value;
                // Skips file inputs, which are handled below, and unchecked checkboxes, as a
                // browser would. Only names made of word characters are picked up.
                if (name != "" && type != "file" && (type != "checkbox" || a.Contains("checked")))
                {
                    // A later input with the same name overwrites an earlier one, and an input
                    // without a value gives "".
                    fields[name] = WebUtility.HtmlDecode(Regex.Match(a, "value=\"([^\"]*)\"").Groups[1].Value);
                }
            }
            // Matches only textareas whose sole attribute is name and whose text holds no '<'.
            foreach (Match area in Regex.Matches(html, "<textarea name=\"(\\w+)\">([^<]*)</textarea>"))
            {
                fields[area.Groups[1].Value] = WebUtility.HtmlDecode(area.Groups[2].Value);
            }
            foreach (Match select in Regex.Matches(html, "<select name=\"(\\w+)\">(.*?)</select>", RegexOptions.Singleline))
            {
                var options = Regex.Matches(select.Groups[2].Value, "<option value=\"(\\w*)\"( selected)?");
                // Takes the selected option, or else the first, as a browser does; a select with
                // no options makes options[0] throw.
                fields[select.Groups[1].Value] = (options.FirstOrDefault(o => o.Groups[2].Success) ?? options[0]).Groups[1].Value;
            }
            var form = new MultipartFormDataContent();
            // Changed fields replace the page's values and new names are added; a change whose
            // value is null drops the field.
            foreach (var field in fields.Where(f => !changes.ContainsKey(f.Key)).Concat(changes.Where(c => c.Value != null)))
            {
                form.Add(new StringContent(field.Value), field.Key);
            }
            if (file != null)
            {
                // Sends a fixed four-byte body as the image_nho part under the given file name.
                // The tests check only the saved name and that the file exists.
                form.Add(new ByteArrayContent(new byte[] { 137, 80, 78, 71 }), "image_nho", file);
            }
            // action posts the page's fields to another address, as a button with formaction does.
            return Http.PostAsync(action ?? url, form).Result;
        }

        public void Dispose()
        {
            // kill sends the default termination signal to the bash process. If the process is
            // still running after 20 s, the whole process tree is killed, and then the site copy
            // is deleted.
            Process.Start("kill", server.Id.ToString()).WaitForExit();
            if (!server.WaitForExit(20000))
            {
                server.Kill(true);
            }
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// xUnit makes one Site for all classes tagged "site", passes it to their constructors and
    /// disposes it after the last test.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }
}
