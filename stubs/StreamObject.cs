// Stand-in for the Dot.StreamObject data layer that the screen was written on (that library is not
// available): the members the screen calls, over SQLite (Mono.Data.Sqlite), values always as parameters.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
    /// <summary>A mapped row; Verified is true once it was loaded from (or written to) the database.</summary>
    public class EntityObject
    {
        public bool Verified { get; set; }
    }

    /// <summary>Maps a property to TABLE.COLUMN; IsKey marks the columns that form the key.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; } = "";
        public string ColumnName { get; set; } = "";
        public string Name { get; set; } = "";
        public bool IsKey { get; set; }

        /// <summary>Checks a column name that may come from a request: only mapped columns, "TABLE." allowed.</summary>
        internal static AttributeMapping Find(IEnumerable<AttributeMapping> columns, string name)
        {
            AttributeMapping mapping = columns.FirstOrDefault(c => name == c.ColumnName || name == c.TableName + "." + c.ColumnName);
            if (mapping == null) throw new ArgumentException("Not a mapped column: " + name);
            return mapping;
        }
    }

    public class LogisticException : Exception
    {
        public LogisticException(string Name, string Logistic, string Refx) : base(Name + " " + Logistic + " " + Refx)
        {
            this.Name = Name;
            this.Logistic = Logistic;
            this.Refx = Refx;
        }

        public string Name { get; }
        public string Logistic { get; }
        public string Refx { get; }
    }

    public static class Util
    {
        public static bool IsNullOrEmpty(string value) { return string.IsNullOrEmpty(value); }
    }

    /// <summary>Trace lines on stderr: Debug only while IXLELIN_DEBUG_LOG is on, Error always.</summary>
    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG = false;

        public static void Debug(string file, string message)
        {
            if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine("DEBUG " + file + ": " + message);
        }

        public static void Error(string file, string message) { Console.Error.WriteLine("ERROR " + file + ": " + message); }

        public static void Error(string file, Exception e) { Error(file, e.ToString()); }
    }

    /// <summary>
    /// The connection named DbName in the application's configuration. A Writeable context keeps one
    /// transaction open until Commit or RollBack (and starts another on its next command); Close rolls
    /// back what was not committed. Any other context opens a connection for each command.
    /// </summary>
    public class StreamContext
    {
        private readonly string _ConnectionString;
        private SqliteConnection _Connection;
        private SqliteTransaction _Transaction;

        /// <summary>Values of the statements that ZZQLite makes; QueryRows binds those its command names.</summary>
        internal readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        public StreamContext(string DbName)
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[DbName ?? ""];
            if (setting == null) throw new ConfigurationErrorsException("No connection string named '" + DbName + "'.");
            _ConnectionString = setting.ConnectionString;
        }

        public bool Writeable { get; set; }

        public void Commit()
        {
            if (_Transaction != null) _Transaction.Commit();
            _Transaction = null;
        }

        public void RollBack()
        {
            if (_Transaction != null) _Transaction.Rollback();
            _Transaction = null;
        }

        public void Close()
        {
            RollBack();
            if (_Connection != null) _Connection.Close();
            _Connection = null;
        }

        internal List<object[]> Select(string sql, IDictionary<string, object> args, List<string> names = null)
        {
            SqliteConnection connection = _Connection ?? new SqliteConnection(_ConnectionString);
            if (connection.State != System.Data.ConnectionState.Open) connection.Open();
            if (Writeable)
            {
                _Connection = connection;
                if (_Transaction == null) _Transaction = connection.BeginTransaction();
            }
            try
            {
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Transaction = _Transaction;
                    foreach (KeyValuePair<string, object> arg in args)
                        command.Parameters.Add(new SqliteParameter(arg.Key, arg.Value ?? DBNull.Value));
                    List<object[]> rows = new List<object[]>();
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        for (int i = 0; names != null && i < reader.FieldCount; i++) names.Add(reader.GetName(i));
                        while (reader.Read())
                        {
                            object[] row = new object[reader.FieldCount];
                            for (int i = 0; i < row.Length; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                            rows.Add(row);
                        }
                    }
                    return rows;
                }
            }
            finally
            {
                if (!Writeable) connection.Close();
            }
        }

        /// <summary>Rows as name → value, the values given in order as @p0, @p1, ...</summary>
        internal List<Dictionary<string, object>> Query(string sql, params object[] args)
        {
            List<string> names = new List<string>();
            return Select(sql, Positional(args), names).Select(row => names.Select((name, i) => new { name, value = row[i] })
                .ToDictionary(c => c.name, c => c.value, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        internal object Scalar(string sql, params object[] args)
        {
            List<object[]> rows = Select(sql, Positional(args));
            return rows.Count > 0 ? rows[0][0] : null;
        }

        private static Dictionary<string, object> Positional(object[] args)
        {
            return args.Select((value, i) => new { value, i }).ToDictionary(a => "@p" + a.i, a => a.value);
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            return Select(criteria.Map.Select + criteria.Sql(args), args).Select(criteria.Map.Load).ToList();
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
        {
            return RetrieveEntitys(criteria).Cast<T>().ToList();
        }

        /// <summary>The first entity that meets the criteria, or null.</summary>
        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            criteria.Top = 1;
            return RetrieveEntitys(criteria).FirstOrDefault();
        }

        /// <summary>Loads the row with the entity's key into it; Verified tells whether there was one.</summary>
        public void RetrieveEntity(EntityObject entity)
        {
            EntityMap map = EntityMap.Of(entity.GetType());
            Dictionary<string, object> args = new Dictionary<string, object>();
            List<object[]> rows = Select(map.Select + " WHERE " + map.KeyWhere(entity, args), args);
            entity.Verified = rows.Count > 0;
            if (entity.Verified) map.Fill(entity, rows[0]);
        }

        /// <summary>Inserts an entity that is not Verified, else updates its row by key.</summary>
        public void SaveChanges(EntityObject entity)
        {
            EntityMap map = EntityMap.Of(entity.GetType());
            Dictionary<string, object> args = new Dictionary<string, object>();
            for (int i = 0; i < map.Columns.Count; i++) args.Add("@c" + i, EntityMap.ToDb(map.Properties[i].GetValue(entity)));
            string sql = entity.Verified
                ? "UPDATE " + map.Table + " SET " + string.Join(", ", map.Columns.Select((c, i) => c.ColumnName + " = @c" + i))
                    + " WHERE " + map.KeyWhere(entity, args)
                : "INSERT INTO " + map.Table + " (" + string.Join(", ", map.Columns.Select(c => c.ColumnName)) + ") VALUES ("
                    + string.Join(", ", map.Columns.Select((c, i) => "@c" + i)) + ")";
            Select(sql, args);
            entity.Verified = true;
        }

        public void DeleteEntity(EntityObject entity)
        {
            EntityMap map = EntityMap.Of(entity.GetType());
            Dictionary<string, object> args = new Dictionary<string, object>();
            Select("DELETE FROM " + map.Table + " WHERE " + map.KeyWhere(entity, args), args);
            entity.Verified = false;
        }
    }

    /// <summary>The mapped properties of an entity type.</summary>
    internal class EntityMap
    {
        public string Table;
        public List<PropertyInfo> Properties = new List<PropertyInfo>();
        public List<AttributeMapping> Columns = new List<AttributeMapping>();
        private Type _Type;

        public static EntityMap Of(Type type)
        {
            EntityMap map = new EntityMap { _Type = type };
            foreach (PropertyInfo property in type.GetProperties())
            {
                AttributeMapping mapping = property.GetCustomAttribute<AttributeMapping>();
                if (mapping == null) continue;
                map.Table = mapping.TableName;
                map.Properties.Add(property);
                map.Columns.Add(mapping);
            }
            return map;
        }

        public string Column(string name) { return AttributeMapping.Find(Columns, name).ColumnName; }

        public string Select { get { return "SELECT " + string.Join(", ", Columns.Select(c => c.ColumnName)) + " FROM " + Table; } }

        public string KeyWhere(EntityObject entity, Dictionary<string, object> args)
        {
            return string.Join(" AND ", Columns.Select((c, i) => new { c, i }).Where(k => k.c.IsKey).Select(k =>
            {
                args.Add("@k" + k.i, EntityMap.ToDb(Properties[k.i].GetValue(entity)));
                return k.c.ColumnName + " = @k" + k.i;
            }).ToList());
        }

        public EntityObject Load(object[] row)
        {
            EntityObject entity = (EntityObject)Activator.CreateInstance(_Type);
            Fill(entity, row);
            entity.Verified = true;
            return entity;
        }

        public void Fill(EntityObject entity, object[] row)
        {
            for (int i = 0; i < Properties.Count; i++) Properties[i].SetValue(entity, FromDb(row[i], Properties[i].PropertyType));
        }

        public static object ToDb(object value)
        {
            if (value is bool) return (bool)value ? 1 : 0;
            if (value is DateTime)
                return (DateTime)value == DateTime.MinValue ? null : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return value;
        }

        private static object FromDb(object value, Type type)
        {
            if (type == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
            if (value == null || "".Equals(value)) return Activator.CreateInstance(type);
            if (type == typeof(bool)) return Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            if (type == typeof(DateTime)) return value is DateTime ? value : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    public class CriteriaRetrieve
    {
        private readonly List<string> _Orders = new List<string>();
        internal readonly EntityMap Map;
        private Condition _Condition;

        public CriteriaRetrieve(Type EntityType)
        {
            Map = EntityMap.Of(EntityType);
        }

        /// <summary>The most rows to retrieve; 0 is no limit.</summary>
        public int Top { get; set; }

        public Condition NewCondition()
        {
            _Condition = new Condition(Map.Column);
            return _Condition;
        }

        public void OrderBy(string column, bool asc)
        {
            _Orders.Add(Map.Column(column) + (asc ? " ASC" : " DESC"));
        }

        internal string Sql(Dictionary<string, object> args)
        {
            string where = _Condition == null ? "" : _Condition.Sql(args);
            return (where != "" ? " WHERE " + where : "") + (_Orders.Count > 0 ? " ORDER BY " + string.Join(", ", _Orders) : "")
                + (Top > 0 ? " LIMIT " + Top : "");
        }
    }

    /// <summary>
    /// Terms AND-ed together; the children made by NewCondition are OR-ed with each other and that group
    /// is AND-ed with the terms. A child with no terms adds nothing.
    /// </summary>
    public class Condition
    {
        private readonly Func<string, string> _Column;
        private readonly List<Tuple<string, string, object>> _Terms = new List<Tuple<string, string, object>>();
        private readonly List<Condition> _Children = new List<Condition>();

        internal Condition(Func<string, string> column) { _Column = column; }

        public Condition NewCondition()
        {
            Condition child = new Condition(_Column);
            _Children.Add(child);
            return child;
        }

        public void Equals(string column, string value) { _Terms.Add(Tuple.Create(_Column(column), "{0} = {1}", (object)value)); }

        public void GreaterThan(string column, string value) { _Terms.Add(Tuple.Create(_Column(column), "{0} > {1}", (object)value)); }

        public void LessThan(string column, string value) { _Terms.Add(Tuple.Create(_Column(column), "{0} < {1}", (object)value)); }

        /// <summary>The column contains the text, ignoring case; an empty column adds nothing.</summary>
        public void Expression(string column, string text)
        {
            if (column != "") _Terms.Add(Tuple.Create(_Column(column), "instr(lower({0}), lower({1})) > 0", (object)text));
        }

        internal string Sql(IDictionary<string, object> args)
        {
            List<string> parts = new List<string>();
            foreach (Tuple<string, string, object> term in _Terms)
            {
                string name = "@w" + args.Count;
                args.Add(name, term.Item3);
                parts.Add(string.Format(term.Item2, term.Item1, name));
            }
            List<string> children = _Children.Select(c => c.Sql(args)).Where(s => s != "").ToList();
            if (children.Count > 0) parts.Add("((" + string.Join(") OR (", children) + "))");
            return string.Join(" AND ", parts);
        }
    }

    /// <summary>The rows of CommandText, read at Open; Top caps them (0 = no cap).</summary>
    public class QueryRows
    {
        private readonly StreamContext _Trans;
        private List<object[]> _Rows = new List<object[]>();
        private int _Index;

        public QueryRows(StreamContext Trans) { _Trans = Trans; }

        public string CommandText { get; set; } = "";
        public int Top { get; set; }

        public void Open()
        {
            Dictionary<string, object> args = _Trans.Parameters.Where(p => Regex.IsMatch(CommandText, p.Key + @"\b"))
                .ToDictionary(p => p.Key, p => p.Value);
            _Rows = _Trans.Select(CommandText, args);
            if (Top > 0 && _Rows.Count > Top) _Rows.RemoveRange(Top, _Rows.Count - Top);
            _Index = 0;
        }

        public bool EOF { get { return _Index >= _Rows.Count; } }

        public object this[int column] { get { return _Rows[_Index][column]; } }

        public void MoveNext() { _Index++; }

        public void Close() { _Rows = new List<object[]>(); }
    }

    /// <summary>A grid: the declared columns and the rows, each with its PK_DATA.</summary>
    public class Wxf
    {
        private Dictionary<string, object> _Row;

        public List<AttributeMapping> Columns { get; } = new List<AttributeMapping>();
        public List<Dictionary<string, object>> Rows { get; } = new List<Dictionary<string, object>>();
        public string PK_DATA { get; set; } = "";

        public void XDeclareStart()
        {
            Columns.Clear();
            Rows.Clear();
        }

        public void XDeclare(AttributeMapping column) { Columns.Add(column); }

        public void XDeclareFinal() { }

        public void AddNew() { _Row = new Dictionary<string, object>(); }

        public object this[string name] { set { _Row[name] = value; } }

        public void Update()
        {
            _Row["PK_DATA"] = PK_DATA;
            Rows.Add(_Row);
        }
    }
}
