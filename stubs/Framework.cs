// Stand-in for the Ixlelin.Framework parts that the screen was written on (that framework is not
// available): named values, conversion, request helpers and the business-side parts, each backed by its
// framework table in db/schema.sql.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
    /// <summary>Named values; a missing name reads as "".</summary>
    public class VContexts
    {
        private readonly Dictionary<string, string> _Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string this[string name]
        {
            get { string value; return _Values.TryGetValue(name ?? "", out value) ? value : ""; }
            set { _Values[name] = value ?? ""; }
        }

        public int Count { get { return _Values.Count; } }

        public string getValue(string name) { return this[name]; }

        public int getInteger(string name)
        {
            int value;
            int.TryParse(this[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public bool getBoolean(string name) { return XConvert.IsTrue(this[name]); }

        /// <summary>The pairs as Base64("name=value") joined by '|', read back by Spliter.</summary>
        public override string ToString()
        {
            return string.Join("|", _Values.Select(p => ZZGeneral.Base64Encoder(p.Key + "=" + p.Value)));
        }

        internal static List<VContexts> Rows(StreamContext trans, string sql, params object[] args)
        {
            return trans.Query(sql, args).Select(row =>
            {
                VContexts values = new VContexts();
                foreach (KeyValuePair<string, object> column in row) values[column.Key] = Convert.ToString(column.Value, CultureInfo.InvariantCulture);
                return values;
            }).ToList();
        }
    }

    public class XEventArgs
    {
        public string UDEF_CODE { get; set; } = "";
        public string Events { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string Sender { get; set; } = "";
        public int Top { get; set; }
        public VContexts Data { get; } = new VContexts();
    }

    public class XConvert : Business.BLogic
    {
        public string ToString(object value) { return Convert.ToString(value, CultureInfo.InvariantCulture) ?? ""; }

        public bool ToBoolean(string value) { return IsTrue(value); }

        /// <summary>"" for an unset date.</summary>
        public string ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        internal static bool IsTrue(string value)
        {
            return new[] { "YES", "Y", "TRUE", "1" }.Contains((value ?? "").Trim().ToUpperInvariant());
        }
    }

    /// <summary>Captions from ZZCAPTION; a missing caption shows the label id.</summary>
    public class ZZCaptions
    {
        private readonly Dictionary<string, string> _Captions = new Dictionary<string, string>();

        public string DbName { get; set; } = "";

        public void LoadCaption()
        {
            foreach (VContexts row in VContexts.Rows(new StreamContext(DbName), "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
                _Captions[row["UID_CODE"] + "." + row["LABEL_ID"]] = row["CAPTION"];
        }

        public string Caption(string UID_CODE, string LABEL_ID)
        {
            string caption;
            return _Captions.TryGetValue(UID_CODE + "." + LABEL_ID, out caption) ? caption : LABEL_ID;
        }
    }

    /// <summary>The entries (value, name) of the option list OPT_CODE, from ZZOPTION.</summary>
    public class XOption : Business.BLogic
    {
        public string OPT_CODE { get; set; } = "";
        public List<KeyValuePair<string, string>> Option { get; private set; } = new List<KeyValuePair<string, string>>();

        public void Process()
        {
            Option = VContexts.Rows(Trans, "SELECT OPT_VALUE, OPT_NAME FROM ZZOPTION WHERE OPT_CODE = @p0 ORDER BY ORDINAL", OPT_CODE)
                .Select(row => new KeyValuePair<string, string>(row["OPT_VALUE"], row["OPT_NAME"])).ToList();
        }
    }

    /// <summary>The remarks of the screen, from ZZDEPEND.</summary>
    public class XDepend : Business.BLogic
    {
        public List<VContexts> Depends { get; private set; } = new List<VContexts>();

        public void Process() { Depends = VContexts.Rows(Trans, "SELECT * FROM ZZDEPEND WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE); }
    }

    /// <summary>The custom fields of the screen, from ZZCDF.</summary>
    public class ZZCDF : Business.BLogic
    {
        public List<VContexts> ZZCDFS { get; private set; } = new List<VContexts>();

        public void Process() { ZZCDFS = VContexts.Rows(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE); }
    }

    /// <summary>
    /// Sign-in stand-in: the live block given in the request is looked up in ZZLIVEBLOCK. An unknown
    /// block gives empty values, so every right is refused.
    /// </summary>
    public class XLiveManagement
    {
        private static readonly XLiveManagement _Instance = new XLiveManagement();

        public static XLiveManagement getInstance() { return _Instance; }

        public string DbName { get; set; } = "";

        public VContexts this[string ZZLiveBlock]
        {
            get
            {
                List<VContexts> rows = VContexts.Rows(new StreamContext(DbName),
                    "SELECT LOGON_ID, LOGON_LANG FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0", ZZLiveBlock);
                return rows.Count > 0 ? rows[0] : new VContexts();
            }
        }
    }
}

namespace Ixlelin.Framework.Util
{
    public static class ZZGeneral
    {
        public static string Base64Encoder(string text) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? "")); }

        /// <summary>The appSettings DbName: the name of the connection string.</summary>
        public static string DbName() { return ConfigurationManager.AppSettings["DbName"] ?? ""; }

        /// <summary>A value of the current request (form or query string); "" when missing.</summary>
        public static string XRequest(string name)
        {
            return HttpContext.Current == null ? "" : HttpContext.Current.Request[name] ?? "";
        }
    }

    /// <summary>Splits "name=value" pairs; an unknown name reads as "".</summary>
    public class Spliter
    {
        private readonly string _Text;

        public Spliter(string text) { _Text = text ?? ""; }

        public char Separator { get; set; } = '|';
        public char Separatorb { get; set; } = '=';
        public bool DecodeBase64 { get; set; }
        internal VContexts Values { get; } = new VContexts();

        public void Split()
        {
            foreach (string part in _Text.Split(Separator))
            {
                string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
                int at = pair.IndexOf(Separatorb);
                if (at > 0) Values[pair.Substring(0, at)] = pair.Substring(at + 1);
            }
        }

        public string this[string name] { get { return Values[name]; } }
    }
}

namespace Ixlelin.Framework.Business
{
    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";
        public string ZZLOGON_ID { get; set; } = "";
        public string UID_CODE { get; set; } = "";
    }

    /// <summary>Rights on a screen, from ZZDOCS_AUTH.</summary>
    public class ZZDocsPermission : BLogic
    {
        public bool AccessRight(string UID_CODE, string LOGON_ID, string RIGHT_CODE)
        {
            return Trans.Scalar("SELECT 1 FROM ZZDOCS_AUTH WHERE LOGON_ID = @p0 AND UID_CODE = @p1 AND RIGHT_CODE = @p2",
                LOGON_ID, UID_CODE, RIGHT_CODE) != null;
        }
    }

    /// <summary>
    /// The security codes the user holds on TABLE_NAME (ZZDATA_AUTH). The conditions read them for the
    /// current TABLE_NAME and restrict the rows to those stamped with each code.
    /// </summary>
    public class ZZDataPermission : BLogic
    {
        public string TABLE_NAME { get; set; } = "";
        public VContexts ACCESS_AUTH { get; private set; } = new VContexts();

        public void DataAccessRight()
        {
            List<VContexts> rows = VContexts.Rows(Trans, "SELECT * FROM ZZDATA_AUTH WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1",
                ZZLOGON_ID, TABLE_NAME);
            ACCESS_AUTH = rows.Count > 0 ? rows[0] : new VContexts();
        }

        public void AccessCondition(Condition condition)
        {
            DataAccessRight();
            for (int n = 1; n <= 6; n++)
            {
                string code = ACCESS_AUTH.getValue("SECURITY_CODE" + n);
                if (code != "") condition.Equals("ZSECURITY_CODE" + n, code);
            }
        }

        public void UpdateCondition(Condition condition) { AccessCondition(condition); }

        public void DeleteCondition(Condition condition) { AccessCondition(condition); }
    }

    /// <summary>Settings from ZZSETTING; YES, Y, TRUE and 1 are true, a missing one takes the default.</summary>
    public class ZZSetting : BLogic
    {
        public bool getBoolean(string SETTING_CODE, string defaultValue)
        {
            object value = Trans.Scalar("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", SETTING_CODE);
            return XConvert.IsTrue(value == null ? defaultValue : value.ToString());
        }
    }

    /// <summary>Column defaults of the screen UID_CODE, from ZZDEFAULT.</summary>
    public class ZZDefault : BLogic
    {
        public string getDefault(string COLUMN_NAME, string value)
        {
            object defaultValue = Trans.Scalar("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1",
                UID_CODE, COLUMN_NAME);
            return defaultValue == null ? value : defaultValue.ToString();
        }

        public bool getDefault(string COLUMN_NAME, bool value)
        {
            string defaultValue = getDefault(COLUMN_NAME, (string)null);
            return defaultValue == null ? value : XConvert.IsTrue(defaultValue);
        }
    }

    /// <summary>The query USQL_CODE: its columns from ZZSQL, in ORDINAL order.</summary>
    public class ZZSQLStatement : BLogic
    {
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; private set; }

        public void Process(string USQL_CODE)
        {
            oZZQLite = new ZZQLite(Trans) { Restrict = Restrict };
            foreach (VContexts row in VContexts.Rows(Trans, "SELECT TABLE_NAME, COLUMN_NAME FROM ZZSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL", USQL_CODE))
                oZZQLite.AttributeMappings.Add(new AttributeMapping { TableName = row["TABLE_NAME"], ColumnName = row["COLUMN_NAME"], Name = row["COLUMN_NAME"] });
        }
    }

    /// <summary>
    /// Makes the SELECT of a query. Each where clause matches its text in any of its ';'-separated
    /// columns; the clauses are AND-ed. The values are held by the StreamContext, which QueryRows binds.
    /// </summary>
    public class ZZQLite
    {
        private readonly StreamContext _Trans;
        private readonly List<Condition> _Clauses = new List<Condition>();

        internal ZZQLite(StreamContext trans) { _Trans = trans; }

        public int Restrict { get; set; }
        public List<AttributeMapping> AttributeMappings { get; } = new List<AttributeMapping>();
        public string SQLStatement { get; private set; } = "";

        public void AddXWhereClause(string key, string columns, string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            Condition clause = new Condition(Column);
            foreach (string column in (columns ?? "").Split(';')) clause.NewCondition().Expression(column, text);
            _Clauses.Add(clause);
        }

        private string Column(string name)
        {
            AttributeMapping mapping = AttributeMapping.Find(AttributeMappings, name);
            return mapping.TableName + "." + mapping.ColumnName;
        }

        public void Make()
        {
            string where = string.Join(" AND ", _Clauses.Select(c => c.Sql(_Trans.Parameters)).Where(s => s != "").ToList());
            SQLStatement = "SELECT " + string.Join(", ", AttributeMappings.Select(m => m.TableName + "." + m.ColumnName))
                + " FROM " + AttributeMappings[0].TableName + (where != "" ? " WHERE " + where : "")
                + " ORDER BY " + string.Join(", ", Enumerable.Range(1, AttributeMappings.Count))
                + (Restrict > 0 ? " LIMIT " + Restrict : "");
        }
    }

    /// <summary>Whether TABLE.COLUMN is a key column, from ZZCOLUMN.</summary>
    public class ZZCOLUMN : BLogic
    {
        public bool PK_COLUMN_BIT { get; private set; }

        public void getDefault(string TABLE_NAME, string COLUMN_NAME)
        {
            PK_COLUMN_BIT = XConvert.IsTrue(Convert.ToString(Trans.Scalar(
                "SELECT PK_COLUMN_BIT FROM ZZCOLUMN WHERE TABLE_NAME = @p0 AND COLUMN_NAME = @p1", TABLE_NAME, COLUMN_NAME)));
        }
    }

    /// <summary>Key numbering; the screen only hands it the context.</summary>
    public class ZZHDKeyLib : BLogic
    {
    }
}
