// Stand-in for Microsoft SQL Server's data side: in-memory tables, stored procedures written in C#
// and the plain SELECT that the suite's parts send. Tds.cs speaks the protocol around it.
//
// Adding procedures: put a class that implements IProcedureSet in a file of its own in this folder;
// Program finds it and calls Register once at start. Register creates the tables it needs and adds
// its procedures:
//
//     public class MyProcedures : IProcedureSet
//     {
//         public void Register(Database db)
//         {
//             db.CreateTable("Units", "Id:int", "Name:string");
//             db.AddProcedure("SP_Units", call =>
//             {
//                 var result = call.AddResult("Id:int", "Name:string");
//                 foreach (var row in call.Database.Table("Units").Rows)
//                     result.AddRow(row["Id"], row["Name"]);
//                 call.SetOutput("@Count", result.Rows.Count);
//                 return 0;                                  // RETURN status
//             });
//         }
//     }
//
// A procedure reads its parameters with call["@Name"] (null for NULL or when not sent, typed as sent:
// int, long, bool, double, DateTime, string), adds result sets with named, typed columns, sets output
// parameters (sent back in the type the client declared) and returns the RETURN status. An exception
// becomes an SQL error sent to the client (ProcedureException carries its own number). Column types:
// int, long, bool, double, datetime, string.
//
// Initial data (--data FILE, repeatable): sections of '|'-separated lines; a header names each
// column with its type, the lines under it are rows. An existing table (created by Register) takes
// the rows by column name; otherwise the section creates it.
//
//     [Units]
//     Id:int|Name:string
//     1|WTG 01
//
// Empty cells are NULL; lines starting with '#' are comments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public interface IProcedureSet
    {
        void Register(Database db);
    }

    public delegate int Procedure(ProcedureCall call);

    public class ProcedureException : Exception
    {
        public int Number { get; private set; }

        public ProcedureException(int number, string message) : base(message)
        {
            Number = number;
        }
    }

    public class Column
    {
        public string Name { get; private set; }
        public Type Type { get; private set; }

        public Column(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        /// <summary>"Name:type", e.g. "Id:int".</summary>
        public static Column Parse(string spec)
        {
            var parts = spec.Split(':');
            if (parts.Length != 2)
                throw new FormatException("Column '" + spec + "' needs the form Name:type");
            return new Column(parts[0].Trim(), TypeOf(parts[1].Trim()));
        }

        public static Type TypeOf(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "int": return typeof(int);
                case "long": return typeof(long);
                case "bool": return typeof(bool);
                case "double": return typeof(double);
                case "datetime": return typeof(DateTime);
                case "string": return typeof(string);
            }
            throw new FormatException("Unknown column type '" + name + "'");
        }

        public object Convert(object value)
        {
            if (value == null)
                return null;
            if (Type == typeof(bool) && value is string)
            {
                var s = ((string)value).Trim();
                return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return System.Convert.ChangeType(value, Type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A row maps column names (any case) to values; null is NULL.</summary>
    public class Row : Dictionary<string, object>
    {
        public Row() : base(StringComparer.OrdinalIgnoreCase) { }
    }

    public class Table
    {
        public string Name { get; private set; }
        public List<Column> Columns { get; private set; }
        public List<Row> Rows { get; private set; }

        public Table(string name, IEnumerable<Column> columns)
        {
            Name = name;
            Columns = columns.ToList();
            Rows = new List<Row>();
        }

        public Column Column(string name)
        {
            var column = Columns.FirstOrDefault(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (column == null)
                throw new ProcedureException(207, "Invalid column name '" + name + "'.");
            return column;
        }

        /// <summary>Adds a row from values in column order.</summary>
        public Row Insert(params object[] values)
        {
            var row = new Row();
            for (int i = 0; i < Columns.Count; i++)
                row[Columns[i].Name] = i < values.Length ? Columns[i].Convert(values[i]) : null;
            Rows.Add(row);
            return row;
        }

        /// <summary>Sets a column of a row, converted to the column's type.</summary>
        public void Set(Row row, string column, object value)
        {
            var c = Column(column);
            row[c.Name] = c.Convert(value);
        }
    }

    public class ResultSet
    {
        public List<Column> Columns { get; private set; }
        public List<object[]> Rows { get; private set; }

        public ResultSet(IEnumerable<Column> columns)
        {
            Columns = columns.ToList();
            Rows = new List<object[]>();
        }

        public void AddRow(params object[] values)
        {
            if (values.Length != Columns.Count)
                throw new ArgumentException("A row needs " + Columns.Count + " values");
            Rows.Add(values.Select((v, i) => Columns[i].Convert(v)).ToArray());
        }
    }

    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public bool IsOutput { get; set; }
        /// <summary>The type as the client declared it, kept to send output values back in it.</summary>
        public TdsType Type { get; set; }
    }

    public class ProcedureCall
    {
        public Database Database { get; private set; }
        public string Name { get; private set; }
        public List<Parameter> Parameters { get; private set; }
        public List<ResultSet> Results { get; private set; }

        public ProcedureCall(Database database, string name, List<Parameter> parameters)
        {
            Database = database;
            Name = name;
            Parameters = parameters;
            Results = new List<ResultSet>();
        }

        private Parameter Find(string name)
        {
            name = name.StartsWith("@") ? name : "@" + name;
            return Parameters.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public object this[string name]
        {
            get
            {
                var parameter = Find(name);
                return parameter == null ? null : parameter.Value;
            }
        }

        public void SetOutput(string name, object value)
        {
            var parameter = Find(name);
            if (parameter == null || !parameter.IsOutput)
                throw new ProcedureException(8162, "The formal parameter \"" + name + "\" was not declared as an OUTPUT parameter, but the actual parameter passed in requested output.");
            parameter.Value = value;
        }

        /// <summary>Adds a result set with columns given as "Name:type".</summary>
        public ResultSet AddResult(params string[] columns)
        {
            var result = new ResultSet(columns.Select(Column.Parse));
            Results.Add(result);
            return result;
        }
    }

    public class Database
    {
        private readonly Dictionary<string, Table> tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Procedure> procedures = new Dictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Every call and query runs under this lock, one at a time.</summary>
        public readonly object Sync = new object();

        public Table CreateTable(string name, params string[] columns)
        {
            var table = new Table(name, columns.Select(Column.Parse));
            tables[name] = table;
            return table;
        }

        public Table Table(string name)
        {
            Table table;
            if (!tables.TryGetValue(name, out table))
                throw new ProcedureException(208, "Invalid object name '" + name + "'.");
            return table;
        }

        public void AddProcedure(string name, Procedure procedure)
        {
            procedures[name] = procedure;
        }

        public void RegisterAll()
        {
            foreach (var type in typeof(Database).Assembly.GetTypes()
                .Where(t => typeof(IProcedureSet).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
            {
                ((IProcedureSet)Activator.CreateInstance(type)).Register(this);
            }
        }

        public ProcedureCall Execute(string name, List<Parameter> parameters, out int returnStatus)
        {
            Procedure procedure;
            if (name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase))
                name = name.Substring(4);
            if (!procedures.TryGetValue(name.Trim('[', ']'), out procedure))
                throw new ProcedureException(2812, "Could not find stored procedure '" + name + "'.");
            var call = new ProcedureCall(this, name, parameters);
            returnStatus = procedure(call);
            return call;
        }

        #region Plain SELECT
        private static readonly Regex SelectPattern = new Regex(
            @"^\s*SELECT\s+(?<cols>.+?)\s+FROM\s+(?:dbo\.)?\[?(?<table>\w+)\]?(?:\s+WHERE\s+(?<where>.+?))?\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex ConditionPattern = new Regex(
            @"^\(?\s*\[?(?<col>\w+)\]?\s*=\s*(?:'(?<str>(?:[^']|'')*)'|(?<num>-?[\d.]+))\s*\)?$",
            RegexOptions.Singleline);

        /// <summary>
        /// SELECT columns|* FROM table [WHERE col = literal [AND ...]]; sysobjects lists procedures
        /// (type 'P') and tables (type 'U').
        /// </summary>
        public ResultSet Select(string sql)
        {
            var match = SelectPattern.Match(sql);
            if (!match.Success)
                throw new ProcedureException(102, "Incorrect syntax near '" + sql.Trim().Split(' ')[0] + "'.");

            var table = match.Groups["table"].Value.Equals("sysobjects", StringComparison.OrdinalIgnoreCase)
                ? SysObjects()
                : Table(match.Groups["table"].Value);

            var conditions = new List<KeyValuePair<Column, object>>();
            if (match.Groups["where"].Success)
            {
                foreach (var part in Regex.Split(match.Groups["where"].Value, @"\s+AND\s+", RegexOptions.IgnoreCase))
                {
                    var condition = ConditionPattern.Match(part.Trim());
                    if (!condition.Success)
                        throw new ProcedureException(102, "Incorrect syntax near '" + part.Trim() + "'.");
                    var column = table.Column(condition.Groups["col"].Value);
                    object literal = condition.Groups["str"].Success
                        ? condition.Groups["str"].Value.Replace("''", "'")
                        : (object)decimal.Parse(condition.Groups["num"].Value, CultureInfo.InvariantCulture);
                    conditions.Add(new KeyValuePair<Column, object>(column, column.Convert(literal)));
                }
            }

            var columnList = match.Groups["cols"].Value.Trim();
            var columns = columnList == "*"
                ? table.Columns
                : columnList.Split(',').Select(c => table.Column(c.Trim().Trim('[', ']'))).ToList();

            var result = new ResultSet(columns);
            foreach (var row in table.Rows)
            {
                if (conditions.All(c => Equals(row[c.Key.Name], c.Value)
                    || (row[c.Key.Name] is string && c.Value is string && ((string)row[c.Key.Name]).Equals((string)c.Value, StringComparison.OrdinalIgnoreCase))))
                {
                    result.Rows.Add(columns.Select(c => row[c.Name]).ToArray());
                }
            }
            return result;
        }

        private Table SysObjects()
        {
            var sysobjects = new Table("sysobjects", new[] { "name:string", "type:string" }.Select(Column.Parse));
            foreach (var name in procedures.Keys)
                sysobjects.Insert(name, "P");
            foreach (var name in tables.Keys)
                sysobjects.Insert(name, "U");
            return sysobjects;
        }
        #endregion

        #region Initial data
        public void Load(string path)
        {
            string name = null;
            Table table = null;
            List<Column> header = null;
            foreach (var line in File.ReadAllLines(path))
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    continue;
                if (line.StartsWith("[") && line.TrimEnd().EndsWith("]"))
                {
                    name = line.Trim().Trim('[', ']');
                    header = null;
                    continue;
                }
                if (name == null)
                    throw new FormatException(path + ": a line before the first [Table]");
                var cells = line.Split('|');
                if (header == null)
                {
                    header = cells.Select(Column.Parse).ToList();
                    if (!tables.TryGetValue(name, out table))
                        tables[name] = table = new Table(name, header);
                    continue;
                }
                var row = new Row();
                foreach (var column in table.Columns)
                    row[column.Name] = null;
                for (int i = 0; i < header.Count && i < cells.Length; i++)
                    table.Set(row, header[i].Name, cells[i].Length == 0 ? null : cells[i]);
                table.Rows.Add(row);
            }
        }
        #endregion
    }
}
