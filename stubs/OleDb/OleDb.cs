/*
 * Stand-in for the Jet 4.0 OLE DB provider (System.Data.OleDb over an Access .mdb file), for machines
 * without Jet. It holds only the members the client calls and hands the work to SQLite
 * (Microsoft.Data.Sqlite). The file named by "Data Source" is a SQLite database; one that does not exist
 * yet is made from ecfo.sql in the program's folder. The SQL is read as Jet reads it through OLE DB:
 * #yyyy-MM-dd HH:mm:ss# date literals, "select top n", "?" parameters bound by position, COUNTER
 * columns numbered by the engine, %/_ LIKE wildcards (ANSI-92), a view's clashing column names
 * qualified as "alias.column", and a dotted name whose qualifier is no table of the statement read as
 * the column of that name. Values come back typed by their declared column type, as Jet types them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        private readonly string file;
        internal SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                string[] pair = part.Split('=', 2);
                if (pair.Length == 2 && pair[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    file = pair[1].Trim();
                }
            }
        }

        public ConnectionState State
        {
            get { return Sqlite == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        public void Open()
        {
            bool create = !File.Exists(file);
            Sqlite = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
            Sqlite.Open();
            if (create)
            {
                string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ecfo.sql"));
                foreach (string statement in schema.Split(';').Where(s => s.Trim() != ""))
                {
                    new OleDbCommand(statement, this).ExecuteNonQuery();
                }
            }
        }

        public void Close()
        {
            if (Sqlite != null)
            {
                Sqlite.Dispose();
                Sqlite = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(null, this);
        }
    }

    public sealed class OleDbParameter
    {
        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }

        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    }

    public sealed class OleDbException : DbException
    {
        public OleDbException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class OleDbCommand
    {
        private readonly OleDbConnection connection;

        public OleDbCommand(string sql, OleDbConnection connection)
        {
            CommandText = sql;
            this.connection = connection;
        }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; } = CommandType.Text;

        public List<OleDbParameter> Parameters { get; } = new List<OleDbParameter>();

        public int ExecuteNonQuery()
        {
            return Run(command => command.ExecuteNonQuery());
        }

        public OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            DataTable table = Run(Fill);
            if (behavior == CommandBehavior.CloseConnection)
            {
                connection.Close();
            }
            return new OleDbDataReader(table);
        }

        private T Run<T>(Func<SqliteCommand, T> action)
        {
            using (SqliteCommand command = connection.Sqlite.CreateCommand())
            {
                int count = 0;
                command.CommandText = Jet.ToSqlite(CommandText, () => "@p" + count++);
                for (int i = 0; i < Parameters.Count; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, Parameters[i].Value);
                }
                try
                {
                    return action(command);
                }
                catch (SqliteException e)
                {
                    throw new OleDbException(e.Message, e);
                }
            }
        }

        private static DataTable Fill(SqliteCommand command)
        {
            DataTable table = new DataTable("Table");
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                Type[] types = new Type[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    types[i] = Jet.TypeOf(reader.GetDataTypeName(i));
                    string name = reader.GetName(i);
                    for (int n = 1; table.Columns.Contains(name); n++)
                    {
                        name = reader.GetName(i) + n;
                    }
                    table.Columns.Add(name, types[i]);
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = Jet.Convert(reader.GetValue(i), types[i]);
                    }
                    table.Rows.Add(values);
                }
            }
            table.AcceptChanges();
            return table;
        }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        private readonly OleDbCommand command;

        public OleDbDataAdapter(string sql, OleDbConnection connection)
        {
            command = new OleDbCommand(sql, connection);
        }

        public int Fill(DataSet dataSet)
        {
            using (OleDbDataReader reader = command.ExecuteReader(CommandBehavior.Default))
            {
                dataSet.Load(reader, LoadOption.OverwriteChanges, "Table");
            }
            return dataSet.Tables["Table"].Rows.Count;
        }

        public void Dispose() { }
    }

    /// <summary>Rows already read from SQLite, handed out through a DataTableReader.</summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly DataTableReader rows;

        internal OleDbDataReader(DataTable table)
        {
            rows = table.CreateDataReader();
        }

        public override object this[int ordinal] => rows[ordinal];
        public override object this[string name] => rows[name];
        public override int Depth => 0;
        public override int FieldCount => rows.FieldCount;
        public override bool HasRows => rows.HasRows;
        public override bool IsClosed => rows.IsClosed;
        public override int RecordsAffected => -1;
        public override bool GetBoolean(int ordinal) => rows.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => rows.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => rows.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => rows.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => rows.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => rows.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => rows.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => rows.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => rows.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => rows.GetEnumerator();
        public override Type GetFieldType(int ordinal) => rows.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => rows.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => rows.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => rows.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => rows.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => rows.GetInt64(ordinal);
        public override string GetName(int ordinal) => rows.GetName(ordinal);
        public override int GetOrdinal(string name) => rows.GetOrdinal(name);
        public override DataTable GetSchemaTable() => rows.GetSchemaTable();
        public override string GetString(int ordinal) => rows.GetString(ordinal);
        public override object GetValue(int ordinal) => rows.GetValue(ordinal);
        public override int GetValues(object[] values) => rows.GetValues(values);
        public override bool IsDBNull(int ordinal) => rows.IsDBNull(ordinal);
        public override bool NextResult() => rows.NextResult();
        public override bool Read() => rows.Read();
        public override void Close() => rows.Close();
    }

    /// <summary>Reads Jet SQL and Jet's column types the way the Jet engine does, in SQLite's terms.</summary>
    internal static class Jet
    {
        private static readonly Regex Token = new Regex(@"'(?:[^']|'')*'|""[^""]*""|\[[^\]]*\]|#([^#']+)#|\?|\b([A-Za-z_]\w*)\.([A-Za-z_]\w*)\b");

        public static string ToSqlite(string sql, Func<string> nextParameter)
        {
            Match top = Regex.Match(sql, @"^\s*select\s+(distinct\s+)?top\s+(\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                sql = "select " + top.Groups[1].Value + sql.Substring(top.Length) + " LIMIT " + top.Groups[2].Value;
            }
            if (Regex.IsMatch(sql, @"^\s*create\s+table\s", RegexOptions.IgnoreCase))
            {
                sql = Regex.Replace(sql, @"\bCOUNTER(\s+PRIMARY\s+KEY)?\b", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\bMEMO\b", "TEXT", RegexOptions.IgnoreCase);
            }
            Match view = Regex.Match(sql, @"^(\s*create\s+view\s+\w+\s+as\s+select\s+)(.*?)(\s+from\s.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (view.Success)
            {
                // Jet names a column that two tables give "alias.column".
                string[] items = view.Groups[2].Value.Split(',').Select(i => i.Trim()).ToArray();
                string[] columns = items.Select(i => i.Substring(i.IndexOf('.') + 1)).ToArray();
                sql = view.Groups[1].Value + string.Join(", ", items.Select((item, i) =>
                    columns.Count(c => c.Equals(columns[i], StringComparison.OrdinalIgnoreCase)) > 1 ? item + " AS \"" + item + "\"" : item)) + view.Groups[3].Value;
            }
            string words = Regex.Replace(sql, @"'(?:[^']|'')*'", "''");
            return Token.Replace(sql, m =>
            {
                if (m.Groups[1].Success)
                {
                    return "'" + m.Groups[1].Value.Trim() + "'";
                }
                if (m.Value == "?")
                {
                    return nextParameter();
                }
                if (m.Groups[2].Success && !Regex.IsMatch(words, @"\b" + m.Groups[2].Value + @"\b(?!\.)", RegexOptions.IgnoreCase))
                {
                    return "\"" + m.Value + "\"";
                }
                return m.Value;
            });
        }

        public static Type TypeOf(string declared)
        {
            string type = (declared ?? "").ToUpperInvariant();
            if (type.Contains("INT") || type == "COUNTER")
                return typeof(int);
            if (type.Contains("DATE"))
                return typeof(DateTime);
            if (type.Contains("DOUBLE") || type.Contains("REAL") || type.Contains("FLOAT"))
                return typeof(double);
            if (type.Contains("TEXT") || type.Contains("CHAR") || type.Contains("MEMO"))
                return typeof(string);
            return typeof(object);
        }

        public static object Convert(object value, Type type)
        {
            if (value is DBNull || type == typeof(object))
                return value;
            try
            {
                return System.Convert.ChangeType(value, type, type == typeof(DateTime) ? null : Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return DBNull.Value;
            }
        }
    }
}
