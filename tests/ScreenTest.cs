/*
 * Gives each test its own temporary directory, with a database built from schema.sql, plus helpers
 * to seed rows, run the page handler in process and scrape its HTML. The constructor points
 * DataDirectory at that directory, so a |DataDirectory| connection string reaches the same
 * UID02159A.db that Exec opens, and Dispose deletes the directory. Page turns name=value pairs
 * into a query string, installs an HttpContext and calls ProcessRequest, returning what the
 * handler wrote. Form and Field read that HTML back, so one response can feed the next request.
 * The DataDirectory setting is domain-wide, and the assembly attribute runs the tests one at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02159A.Tests
{
    /// <summary>A fresh database from db/schema.sql for each test, and the page driven as the web host drives it.</summary>
    public abstract class ScreenTest : IDisposable
    {
        /// <summary>
        /// Passed as the first pair to Page; Admin and Clerk see different columns.
        /// </summary>
        protected const string Admin = "ZZLiveBlock=ADMIN-LIVE";
        protected const string Clerk = "ZZLiveBlock=CLERK-LIVE";
        /// <summary>
        /// Unique per test instance, so no two tests share a database file.
        /// </summary>
        private readonly string _Dir = Path.Combine(Path.GetTempPath(), "uid02159a-" + Guid.NewGuid().ToString("N"));

        protected ScreenTest()
        {
            Directory.CreateDirectory(_Dir);
            // The trailing separator is needed because a file name follows |DataDirectory|
            // directly, as in "|DataDirectory|UID02159A.db".
            AppDomain.CurrentDomain.SetData("DataDirectory", _Dir + Path.DirectorySeparatorChar);
            // The whole schema script is read from the output directory and goes through Exec as a
            // single command text.
            Exec(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
        }

        public void Dispose() { Directory.Delete(_Dir, true); }

        /// <summary>
        /// Opens a fresh connection on every call and returns the first column of the first row as
        /// a string, or an empty string when there is no row or the value is NULL.
        /// </summary>
        protected string Exec(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(_Dir, "UID02159A.db")))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// ABBR_NAME is the upper-cased name, so "Cash" stores "CASH"; the security code defaults
        /// to empty.
        /// </summary>
        protected void Account(string comp, string acc, string name, string securityCode = "")
        {
            Exec("INSERT INTO ACCDTBM (COMP_CODE, ACC_CODE, ACC_NAME01, ABBR_NAME, ZSECURITY_CODE1) VALUES ('" + comp + "', '" + acc
                + "', '" + name + "', '" + name.ToUpperInvariant() + "', '" + securityCode + "')");
        }

        /// <summary>One request of the page: "name=value" pairs (a later one replaces an earlier), read as the page reads them (Request[name]).</summary>
        protected static string Page(params string[] pairs)
        {
            // Pairs are grouped by the text before the first '=' and the last of each group is
            // kept, in first-seen name order, with only the value URL-encoded: "a=1", "b=x y",
            // "a=2" gives "a=2&b=x+y".
            string query = string.Join("&", pairs.GroupBy(p => p.Split('=')[0]).Select(g => g.Last()).Select(p => p.Substring(0, p.IndexOf('=')) + "=" + HttpUtility.UrlEncode(p.Substring(p.IndexOf('=') + 1))));
            StringWriter output = new StringWriter();
            // Outside a web host, Mono's System.Web swaps in a web configuration system that has no application;
            // the test host keeps its own (App.config) for ConfigurationManager, as a hosted app keeps web.config.
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object clientConfig = configSystem.GetValue(null);
            HttpContext.Current = new HttpContext(new HttpRequest("UID02159A.ashx", "http://localhost/UID02159A.ashx", query), new HttpResponse(output));
            // The saved configuration system is restored after the context is built and before the
            // handler runs.
            configSystem.SetValue(null, clientConfig);
            // A new handler instance serves each call; between calls, these tests carry state only
            // in the database and the posted pairs.
            new Ixlelin.UserPanel.UID02159A().ProcessRequest(HttpContext.Current);
            return output.ToString();
        }

        /// <summary>A request with the record fields: "COMP_CODE=01" posts Txt_ACCDTBM_COMP_CODE.</summary>
        protected static string Post(string liveBlock, string events, string viewStatus, params string[] fields)
        {
            // Fields that do not start with Z or Txt_ get the Txt_ACCDTBM_ prefix, and because
            // Page keeps the last pair per name, a field such as "ZZEventStatus=UPDATE" overrides
            // the default.
            return Page(new[] { liveBlock, "IsPostBack=1", "ZZEventArgs=" + events, "ZZEventStatus=VIEW", "ZZVIEW_STATUS_CODE=" + viewStatus }
                .Concat(fields.Select(f => f.StartsWith("Z") || f.StartsWith("Txt_") ? f : "Txt_ACCDTBM_" + f)).ToArray());
        }

        /// <summary>What the page's form posts, as a browser does (fields, checked boxes, selected options), then the changes.</summary>
        protected static string[] Form(string html, params string[] changes)
        {
            // Only the ZZForm form is read, and without Singleline the pattern needs that form on
            // a single line.
            string form = Regex.Match(html, "<form id=\"ZZForm\".*?</form>").Value;
            // Text-like inputs post whenever their name precedes their value, checkboxes only when
            // checked, and each select posts the first option marked selected.
            IEnumerable<Match> fields = Regex.Matches(form, "<input type=\"(?:hidden|text|number|date)\" name=\"([^\"]*)\" value=\"([^\"]*)\"").Cast<Match>()
                .Concat(Regex.Matches(form, "<input type=\"checkbox\" name=\"([^\"]*)\" value=\"([^\"]*)\" checked").Cast<Match>())
                .Concat(Regex.Matches(form, "<select name=\"([^\"]*)\">.*?<option value=\"([^\"]*)\" selected").Cast<Match>());
            // The changes are appended last, so in Page they replace any form field with the same
            // name.
            return fields.Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value + "=" + m.Groups[2].Value)).Concat(changes).ToArray();
        }

        protected static string Field(string html, string name)
        {
            // Searches the whole page, not just the form, and returns null when no input has that
            // name.
            Match match = Regex.Match(html, "name=\"" + Regex.Escape(name) + "\" value=\"([^\"]*)\"");
            return match.Success ? HttpUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        /// <summary>
        /// Returns an empty string when the page has no messages list.
        /// </summary>
        protected static string Messages(string html) { return Regex.Match(html, "<ul class=\"messages\">(.*?)</ul>").Groups[1].Value; }

        protected static string[] ListRows(string html)
        {
            // Joins the second and third cells of each row with "/", marking the current row with
            // "*", so a current row with cells x, 01, 1000 gives "*01/1000".
            return Regex.Matches(html, "<tr( class=\"current\")?><td>.*?</td><td>(.*?)</td><td>(.*?)</td>").Cast<Match>()
                .Select(m => (m.Groups[1].Success ? "*" : "") + m.Groups[2].Value + "/" + m.Groups[3].Value).ToArray();
        }
    }
}
