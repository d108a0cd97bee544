// STAND-IN: an Entity Framework 6 provider over Mono.Data.Sqlite.
// It exists because no EF6 provider for a database that runs here is served (see shared/STACK.md, "Data").
// It covers what the application does: queries (nested SELECTs from the command tree), INSERT ... RETURNING,
// UPDATE and DELETE. There is no DDL or migration support: the tables come from schema .sql files.
// DateTime values are stored as text "yyyy-MM-dd HH:mm:ss.FFFFFFF" (Mono.Data.Sqlite's own format, also used
// for constants here), so comparisons and MAX/MIN on them work as text comparisons.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Mono.Data.Sqlite;

namespace SqliteEF
{
    public sealed class SqliteProviderServices : DbProviderServices
    {
        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection) { return "3"; }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) { return new SqliteProviderManifest(); }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var gen = new SqlGenerator();
            string sql = gen.Generate(commandTree);
            TypeUsage row = null;
            if (commandTree is DbQueryCommandTree) row = ((CollectionType)((DbQueryCommandTree)commandTree).Query.ResultType.EdmType).TypeUsage;
            else if (commandTree is DbInsertCommandTree) row = ((DbInsertCommandTree)commandTree).Returning?.ResultType;
            else if (commandTree is DbUpdateCommandTree) row = ((DbUpdateCommandTree)commandTree).Returning?.ResultType;
            return new SqliteCommandDefinition(sql, commandTree.Parameters.Select(p => p.Key).ToList(), gen.Constants, ColumnTypes(row));
        }

        // CLR type of each result column, so that the reader hands EF the types it asks for.
        static Type[] ColumnTypes(TypeUsage row)
        {
            if (row == null) return null;
            return SqlGenerator.Leaves(row, "").Select(l => l.Value.EdmType is PrimitiveType ? ((PrimitiveType)l.Value.EdmType).ClrEquivalentType : null).ToArray();
        }
    }

    sealed class SqliteProviderManifest : DbXmlEnabledProviderManifest
    {
        const string Xml = @"<?xml version='1.0' encoding='utf-8'?>
<ProviderManifest Namespace='SQLite' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'>
 <Types>
  <Type Name='int' PrimitiveTypeKind='Int32' />
  <Type Name='smallint' PrimitiveTypeKind='Int16' />
  <Type Name='tinyint' PrimitiveTypeKind='Byte' />
  <Type Name='integer' PrimitiveTypeKind='Int64' />
  <Type Name='bit' PrimitiveTypeKind='Boolean' />
  <Type Name='real' PrimitiveTypeKind='Double' />
  <Type Name='float' PrimitiveTypeKind='Single' />
  <Type Name='decimal' PrimitiveTypeKind='Decimal'><FacetDescriptions>
   <Precision Minimum='1' Maximum='38' DefaultValue='18' Constant='false' />
   <Scale Minimum='0' Maximum='38' DefaultValue='2' Constant='false' /></FacetDescriptions></Type>
  <Type Name='datetime' PrimitiveTypeKind='DateTime'><FacetDescriptions>
   <Precision Minimum='0' Maximum='7' DefaultValue='7' Constant='false' /></FacetDescriptions></Type>
  <Type Name='text' PrimitiveTypeKind='String'><FacetDescriptions>
   <MaxLength Minimum='1' Maximum='2147483647' DefaultValue='2147483647' Constant='false' />
   <Unicode DefaultValue='true' Constant='false' />
   <FixedLength DefaultValue='false' Constant='false' /></FacetDescriptions></Type>
  <Type Name='blob' PrimitiveTypeKind='Binary'><FacetDescriptions>
   <MaxLength Minimum='1' Maximum='2147483647' DefaultValue='2147483647' Constant='false' />
   <FixedLength DefaultValue='false' Constant='false' /></FacetDescriptions></Type>
  <Type Name='guid' PrimitiveTypeKind='Guid' />
 </Types>
</ProviderManifest>";

        public SqliteProviderManifest() : base(XmlReader.Create(new StringReader(Xml))) { }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var edm = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            switch (edm.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.String: return TypeUsage.CreateStringTypeUsage(edm, true, false);
                case PrimitiveTypeKind.Binary: return TypeUsage.CreateBinaryTypeUsage(edm, false);
                case PrimitiveTypeKind.Decimal: return TypeUsage.CreateDecimalTypeUsage(edm);
                default: return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            string name;
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean: name = "bit"; break;
                case PrimitiveTypeKind.Byte: name = "tinyint"; break;
                case PrimitiveTypeKind.Int16: name = "smallint"; break;
                case PrimitiveTypeKind.Int32: name = "int"; break;
                case PrimitiveTypeKind.Int64: name = "integer"; break;
                case PrimitiveTypeKind.Single: name = "float"; break;
                case PrimitiveTypeKind.Double: name = "real"; break;
                case PrimitiveTypeKind.Decimal: name = "decimal"; break;
                case PrimitiveTypeKind.DateTime: name = "datetime"; break;
                case PrimitiveTypeKind.String: name = "text"; break;
                case PrimitiveTypeKind.Binary: name = "blob"; break;
                case PrimitiveTypeKind.Guid: name = "guid"; break;
                default: throw new NotSupportedException("SqliteEF: no store type for " + kind);
            }
            var st = StoreTypeNameToStorePrimitiveType[name];
            Facet f;
            switch (kind)
            {
                case PrimitiveTypeKind.String: return TypeUsage.CreateStringTypeUsage(st, true, false);
                case PrimitiveTypeKind.Binary: return TypeUsage.CreateBinaryTypeUsage(st, false);
                case PrimitiveTypeKind.Decimal:
                    byte p = edmType.Facets.TryGetValue("Precision", false, out f) && f.Value is byte ? (byte)f.Value : (byte)18;
                    byte s = edmType.Facets.TryGetValue("Scale", false, out f) && f.Value is byte ? (byte)f.Value : (byte)2;
                    return TypeUsage.CreateDecimalTypeUsage(st, p, s);
                default: return TypeUsage.CreateDefaultTypeUsage(st);
            }
        }

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter) { escapeCharacter = '~'; return true; }

        public override string EscapeLikeArgument(string argument)
        {
            return argument.Replace("~", "~~").Replace("%", "~%").Replace("_", "~_");
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new ProviderIncompatibleException("SqliteEF: no schema information (" + informationType + ")");
        }
    }

    sealed class SqliteCommandDefinition : DbCommandDefinition
    {
        readonly string sql; readonly List<string> names; readonly List<KeyValuePair<string, object>> constants; readonly Type[] types;

        public SqliteCommandDefinition(string sql, List<string> names, List<KeyValuePair<string, object>> constants, Type[] types)
        { this.sql = sql; this.names = names; this.constants = constants; this.types = types; }

        public override DbCommand CreateCommand()
        {
            var c = new SqliteCommand(sql);
            foreach (var n in names) c.Parameters.Add(new SqliteParameter { ParameterName = n });
            foreach (var k in constants) c.Parameters.Add(new SqliteParameter { ParameterName = k.Key, Value = k.Value ?? DBNull.Value });
            return types == null ? (DbCommand)c : new TypedCommand(c, types);
        }
    }

    // Writes SQLite SQL from an EF command tree. Every relational node becomes a SELECT whose columns are named
    // by the leaf paths of its element type ("Name", or "Extent1.Name" for the rows of a join).
    sealed class SqlGenerator
    {
        public readonly List<KeyValuePair<string, object>> Constants = new List<KeyValuePair<string, object>>();
        readonly Dictionary<string, string> rename = new Dictionary<string, string>();
        string dmlTarget; // in INSERT/UPDATE/DELETE: the target variable, written as bare column names

        static string Q(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }
        static string Path(string a, string b) { return a == "" ? b : b == "" ? a : a + "." + b; }
        static string Col(string path) { return path == "" ? "value" : path; }
        string Alias(string v) { string r; return rename.TryGetValue(v, out r) ? r : v; }

        public static IEnumerable<KeyValuePair<string, TypeUsage>> Leaves(TypeUsage t, string prefix)
        {
            var st = t.EdmType as StructuralType;
            if (st == null) return new[] { new KeyValuePair<string, TypeUsage>(prefix, t) };
            return st.Members.OfType<EdmProperty>().SelectMany(p => Leaves(p.TypeUsage, Path(prefix, p.Name)));
        }

        static string Table(DbExpressionBinding b)
        {
            var set = ((DbScanExpression)b.Expression).Target;
            return Q(set.Table ?? set.Name);
        }

        public string Generate(DbCommandTree tree)
        {
            var q = tree as DbQueryCommandTree;
            if (q != null) return Rel(q.Query);
            var ins = tree as DbInsertCommandTree;
            if (ins != null)
            {
                dmlTarget = ins.Target.VariableName;
                var sb = new StringBuilder("INSERT INTO " + Table(ins.Target));
                if (ins.SetClauses.Count == 0) sb.Append(" DEFAULT VALUES");
                else sb.Append(" (" + string.Join(", ", ins.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Property)))
                    + ") VALUES (" + string.Join(", ", ins.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Value))) + ")");
                return sb + Returning(ins.Returning);
            }
            var upd = tree as DbUpdateCommandTree;
            if (upd != null)
            {
                dmlTarget = upd.Target.VariableName;
                var sets = upd.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Property) + " = " + Scalar(c.Value)).ToList();
                if (sets.Count == 0) // nothing to change, but EF still expects the row to be counted
                {
                    var key = Q(((DbScanExpression)upd.Target.Expression).Target.ElementType.KeyMembers[0].Name);
                    sets.Add(key + " = " + key);
                }
                return "UPDATE " + Table(upd.Target) + " SET " + string.Join(", ", sets) + " WHERE " + Scalar(upd.Predicate) + Returning(upd.Returning);
            }
            var del = (DbDeleteCommandTree)tree;
            dmlTarget = del.Target.VariableName;
            return "DELETE FROM " + Table(del.Target) + " WHERE " + Scalar(del.Predicate);
        }

        string Returning(DbExpression e)
        {
            return e == null ? "" : " RETURNING " + string.Join(", ", Expand(e, "").Select(c => c.Value + " AS " + Q(c.Key)));
        }

        // ---- relational nodes: each returns a complete SELECT ----

        string From(DbExpressionBinding b) { return From(b.Expression, b.VariableName); }

        string From(DbExpression e, string alias)
        {
            var scan = e as DbScanExpression;
            if (scan != null) return Q(scan.Target.Table ?? scan.Target.Name) + " AS " + Q(alias);
            return "(" + Rel(e) + ") AS " + Q(alias);
        }

        string OrderBy(IList<DbSortClause> keys)
        {
            return " ORDER BY " + string.Join(", ", keys.Select(k => Scalar(k.Expression) + (k.Ascending ? "" : " DESC")));
        }

        string Rel(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan: return "SELECT * FROM " + From(e, "t");
                case DbExpressionKind.Filter:
                    { var f = (DbFilterExpression)e; return "SELECT * FROM " + From(f.Input) + " WHERE " + Scalar(f.Predicate); }
                case DbExpressionKind.Project: return Project((DbProjectExpression)e);
                case DbExpressionKind.Sort:
                    { var s = (DbSortExpression)e; return "SELECT * FROM " + From(s.Input) + OrderBy(s.SortOrder); }
                case DbExpressionKind.Skip:
                    { var s = (DbSkipExpression)e; return "SELECT * FROM " + From(s.Input) + OrderBy(s.SortOrder) + " LIMIT -1 OFFSET " + Scalar(s.Count); }
                case DbExpressionKind.Limit:
                    {
                        var l = (DbLimitExpression)e;
                        if (l.Argument is DbSortExpression)
                        { var s = (DbSortExpression)l.Argument; return "SELECT * FROM " + From(s.Input) + OrderBy(s.SortOrder) + " LIMIT " + Scalar(l.Limit); }
                        if (l.Argument is DbSkipExpression)
                        { var s = (DbSkipExpression)l.Argument; return "SELECT * FROM " + From(s.Input) + OrderBy(s.SortOrder) + " LIMIT " + Scalar(l.Limit) + " OFFSET " + Scalar(s.Count); }
                        return "SELECT * FROM (" + Rel(l.Argument) + ") LIMIT " + Scalar(l.Limit);
                    }
                case DbExpressionKind.Distinct: return "SELECT DISTINCT * FROM (" + Rel(((DbDistinctExpression)e).Argument) + ")";
                case DbExpressionKind.UnionAll: return SetOp((DbBinaryExpression)e, " UNION ALL ");
                case DbExpressionKind.Intersect: return SetOp((DbBinaryExpression)e, " INTERSECT ");
                case DbExpressionKind.Except: return SetOp((DbBinaryExpression)e, " EXCEPT ");
                case DbExpressionKind.CrossJoin:
                    {
                        var j = (DbCrossJoinExpression)e;
                        return "SELECT " + JoinColumns(j.Inputs) + " FROM " + string.Join(" CROSS JOIN ", j.Inputs.Select(From));
                    }
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                case DbExpressionKind.FullOuterJoin:
                    {
                        var j = (DbJoinExpression)e;
                        string kind = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : e.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                        return "SELECT " + JoinColumns(new[] { j.Left, j.Right }) + " FROM " + From(j.Left) + kind + From(j.Right) + " ON " + Scalar(j.JoinCondition);
                    }
                case DbExpressionKind.GroupBy: return GroupBy((DbGroupByExpression)e);
                case DbExpressionKind.NewInstance:
                    {
                        var n = (DbNewInstanceExpression)e;
                        if (n.Arguments.Count == 0)
                            return "SELECT " + string.Join(", ", Leaves(((CollectionType)e.ResultType.EdmType).TypeUsage, "").Select(l => "NULL AS " + Q(Col(l.Key)))) + " WHERE 0";
                        return string.Join(" UNION ALL ", n.Arguments.Select(a => "SELECT " + Columns(a)));
                    }
                default: throw new NotSupportedException("SqliteEF: relational expression " + e.ExpressionKind);
            }
        }

        string Columns(DbExpression e) { return string.Join(", ", Expand(e, "").Select(c => c.Value + " AS " + Q(c.Key))); }

        string SetOp(DbBinaryExpression e, string op)
        {
            return "SELECT * FROM (" + Rel(e.Left) + ")" + op + "SELECT * FROM (" + Rel(e.Right) + ")";
        }

        string JoinColumns(IEnumerable<DbExpressionBinding> inputs)
        {
            return string.Join(", ", inputs.SelectMany(b => Leaves(b.VariableType, "").Select(l =>
                Q(b.VariableName) + "." + Q(Col(l.Key)) + " AS " + Q(Path(b.VariableName, l.Key)))));
        }

        string Project(DbProjectExpression p)
        {
            string sql = "SELECT " + Columns(p.Projection) + " FROM " + From(p.Input);
            // keep the order of a sorted input: sort again outside, on the same columns
            var input = p.Input.Expression;
            if (input is DbLimitExpression) input = ((DbLimitExpression)input).Argument;
            var sort = input as DbSortExpression; var skip = input as DbSkipExpression;
            if (sort == null && skip == null) return sql;
            string v = sort != null ? sort.Input.VariableName : skip.Input.VariableName;
            rename[v] = p.Input.VariableName;
            sql += OrderBy(sort != null ? sort.SortOrder : skip.SortOrder);
            rename.Remove(v);
            return sql;
        }

        string GroupBy(DbGroupByExpression g)
        {
            var names = ((RowType)((CollectionType)g.ResultType.EdmType).TypeUsage.EdmType).Properties.Select(p => p.Name).ToList();
            rename[g.Input.GroupVariableName] = g.Input.VariableName; // aggregates refer to the group variable
            var cols = new List<string>();
            for (int i = 0; i < g.Keys.Count; i++) cols.Add(Scalar(g.Keys[i]) + " AS " + Q(names[i]));
            for (int i = 0; i < g.Aggregates.Count; i++) cols.Add(Aggregate(g.Aggregates[i]) + " AS " + Q(names[g.Keys.Count + i]));
            string sql = "SELECT " + string.Join(", ", cols) + " FROM " + From(g.Input.Expression, g.Input.VariableName);
            if (g.Keys.Count > 0) sql += " GROUP BY " + string.Join(", ", g.Keys.Select(Scalar));
            rename.Remove(g.Input.GroupVariableName);
            return sql;
        }

        string Aggregate(DbAggregate a)
        {
            var f = a as DbFunctionAggregate;
            if (f == null) throw new NotSupportedException("SqliteEF: group aggregates");
            string name = f.Function.Name.ToUpperInvariant();
            if (name == "BIGCOUNT") name = "COUNT";
            else if (name != "COUNT" && name != "MAX" && name != "MIN" && name != "SUM" && name != "AVG")
                throw new NotSupportedException("SqliteEF: aggregate " + f.Function.Name);
            return name + "(" + (f.Distinct ? "DISTINCT " : "") + string.Join(", ", f.Arguments.Select(Scalar)) + ")";
        }

        // ---- columns of a structured value: (leaf path, sql) ----

        List<KeyValuePair<string, string>> Expand(DbExpression e, string prefix)
        {
            var cols = new List<KeyValuePair<string, string>>();
            var st = e.ResultType.EdmType as StructuralType;
            if (st == null) { cols.Add(new KeyValuePair<string, string>(Col(prefix), Scalar(e))); return cols; }
            var n = e as DbNewInstanceExpression;
            if (n != null)
            {
                var props = st.Members.OfType<EdmProperty>().ToList();
                for (int i = 0; i < props.Count; i++) cols.AddRange(Expand(n.Arguments[i], Path(prefix, props[i].Name)));
                return cols;
            }
            string alias, path;
            if (e is DbNullExpression) alias = path = null; else Chain(e, out alias, out path);
            foreach (var l in Leaves(e.ResultType, ""))
                cols.Add(new KeyValuePair<string, string>(Col(Path(prefix, l.Key)), alias == null ? "NULL" : Ref(alias, Path(path, l.Key))));
            return cols;
        }

        // a variable or a chain of properties on it: the SQL alias and the column path
        void Chain(DbExpression e, out string alias, out string path)
        {
            var v = e as DbVariableReferenceExpression;
            if (v != null) { alias = Alias(v.VariableName); path = ""; return; }
            var p = e as DbPropertyExpression;
            if (p == null) throw new NotSupportedException("SqliteEF: structured expression " + e.ExpressionKind);
            Chain(p.Instance, out alias, out path);
            path = Path(path, p.Property.Name);
        }

        string Ref(string alias, string path) { return alias == dmlTarget ? Q(Col(path)) : Q(alias) + "." + Q(Col(path)); }

        // ---- scalar expressions ----

        string Scalar(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant: return Constant(((DbConstantExpression)e).Value);
                case DbExpressionKind.Null: return "NULL";
                case DbExpressionKind.ParameterReference: return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.VariableReference:
                case DbExpressionKind.Property:
                    {
                        var p = e as DbPropertyExpression;
                        if (p != null && p.Instance is DbNewInstanceExpression)
                        {
                            var n = (DbNewInstanceExpression)p.Instance;
                            var props = ((StructuralType)n.ResultType.EdmType).Members.OfType<EdmProperty>().ToList();
                            return Scalar(n.Arguments[props.FindIndex(x => x.Name == p.Property.Name)]);
                        }
                        string alias, path; Chain(e, out alias, out path);
                        return Ref(alias, path);
                    }
                case DbExpressionKind.Equals: return Binary(e, " = ");
                case DbExpressionKind.NotEquals: return Binary(e, " <> ");
                case DbExpressionKind.LessThan: return Binary(e, " < ");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, " <= ");
                case DbExpressionKind.GreaterThan: return Binary(e, " > ");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, " >= ");
                case DbExpressionKind.And: return Binary(e, " AND ");
                case DbExpressionKind.Or: return Binary(e, " OR ");
                case DbExpressionKind.Plus: return Arith(e, " + ");
                case DbExpressionKind.Minus: return Arith(e, " - ");
                case DbExpressionKind.Multiply: return Arith(e, " * ");
                case DbExpressionKind.Divide: return Arith(e, " / ");
                case DbExpressionKind.Modulo: return Arith(e, " % ");
                case DbExpressionKind.UnaryMinus: return "(-" + Scalar(((DbArithmeticExpression)e).Arguments[0]) + ")";
                case DbExpressionKind.Not: return "(NOT " + Scalar(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull:
                    {
                        var a = ((DbIsNullExpression)e).Argument;
                        return "(" + (a.ResultType.EdmType is StructuralType ? Expand(a, "")[0].Value : Scalar(a)) + " IS NULL)";
                    }
                case DbExpressionKind.Like:
                    {
                        var l = (DbLikeExpression)e;
                        return "(" + Scalar(l.Argument) + " LIKE " + Scalar(l.Pattern) + (l.Escape is DbNullExpression ? "" : " ESCAPE " + Scalar(l.Escape)) + ")";
                    }
                case DbExpressionKind.Case:
                    {
                        var c = (DbCaseExpression)e;
                        var sb = new StringBuilder("CASE");
                        for (int i = 0; i < c.When.Count; i++) sb.Append(" WHEN " + Scalar(c.When[i]) + " THEN " + Scalar(c.Then[i]));
                        return sb + " ELSE " + Scalar(c.Else) + " END";
                    }
                case DbExpressionKind.Cast: return Cast((DbCastExpression)e);
                case DbExpressionKind.Function: return Function((DbFunctionExpression)e);
                case DbExpressionKind.Element: return "(SELECT * FROM (" + Rel(((DbElementExpression)e).Argument) + ") LIMIT 1)";
                case DbExpressionKind.IsEmpty: return "(NOT EXISTS (" + Rel(((DbIsEmptyExpression)e).Argument) + "))";
                default: throw new NotSupportedException("SqliteEF: expression " + e.ExpressionKind);
            }
        }

        string Binary(DbExpression e, string op)
        {
            var b = (DbBinaryExpression)e;
            return "(" + Scalar(b.Left) + op + Scalar(b.Right) + ")";
        }

        string Arith(DbExpression e, string op)
        {
            var a = ((DbArithmeticExpression)e).Arguments;
            return "(" + Scalar(a[0]) + op + Scalar(a[1]) + ")";
        }

        string Cast(DbCastExpression c)
        {
            string arg = Scalar(c.Argument);
            var pt = c.ResultType.EdmType as PrimitiveType;
            if (pt == null || c.Argument is DbNullExpression) return arg;
            switch (pt.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: case PrimitiveTypeKind.Byte: case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: case PrimitiveTypeKind.Int32: case PrimitiveTypeKind.Int64:
                    return "CAST(" + arg + " AS INTEGER)";
                case PrimitiveTypeKind.Single: case PrimitiveTypeKind.Double: case PrimitiveTypeKind.Decimal:
                    return "CAST(" + arg + " AS REAL)";
                case PrimitiveTypeKind.String: return "CAST(" + arg + " AS TEXT)";
                default: return arg;
            }
        }

        const string DateFormat = "yyyy-MM-dd HH:mm:ss.FFFFFFF"; // what Mono.Data.Sqlite writes for DateTime parameters

        string Constant(object v)
        {
            if (dmlTarget != null) // values of INSERT/UPDATE go as parameters, bound by Mono.Data.Sqlite itself
            {
                string name = "ef_c" + Constants.Count;
                Constants.Add(new KeyValuePair<string, object>(name, v));
                return "@" + name;
            }
            if (v is string) return "'" + ((string)v).Replace("'", "''") + "'";
            if (v is bool) return (bool)v ? "1" : "0";
            if (v is DateTime) return "'" + ((DateTime)v).ToString(DateFormat, CultureInfo.InvariantCulture) + "'";
            if (v is Guid) return Hex(((Guid)v).ToByteArray());
            if (v is byte[]) return Hex((byte[])v);
            if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
            if (v is float) return ((float)v).ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        static string Hex(byte[] b) { return "X'" + BitConverter.ToString(b).Replace("-", "") + "'"; }

        string Function(DbFunctionExpression f)
        {
            var a = f.Arguments.Select(Scalar).ToList();
            if (f.Function.NamespaceName != "Edm") return f.Function.Name + "(" + string.Join(", ", a) + ")";
            switch (f.Function.Name)
            {
                case "Contains": return "(instr(" + a[0] + ", " + a[1] + ") > 0)";
                case "StartsWith": return "(substr(" + a[0] + ", 1, length(" + a[1] + ")) = " + a[1] + ")";
                case "EndsWith": return "(length(" + a[1] + ") = 0 OR substr(" + a[0] + ", -length(" + a[1] + ")) = " + a[1] + ")";
                case "IndexOf": return "instr(" + a[1] + ", " + a[0] + ")";
                case "Length": return "length(" + a[0] + ")";
                case "ToUpper": return "upper(" + a[0] + ")";
                case "ToLower": return "lower(" + a[0] + ")";
                case "Trim": return "trim(" + a[0] + ")";
                case "LTrim": return "ltrim(" + a[0] + ")";
                case "RTrim": return "rtrim(" + a[0] + ")";
                case "Substring": return "substr(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "Left": return "substr(" + a[0] + ", 1, " + a[1] + ")";
                case "Right": return "substr(" + a[0] + ", -(" + a[1] + "))";
                case "Replace": return "replace(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "Concat": return "(" + a[0] + " || " + a[1] + ")";
                case "Abs": return "abs(" + a[0] + ")";
                case "Round": return "round(" + string.Join(", ", a) + ")";
                case "CurrentDateTime": return "strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')";
                case "CurrentUtcDateTime": return "strftime('%Y-%m-%d %H:%M:%f', 'now')";
                case "TruncateTime": return "strftime('%Y-%m-%d 00:00:00', " + a[0] + ")";
                case "Year": return "CAST(strftime('%Y', " + a[0] + ") AS INTEGER)";
                case "Month": return "CAST(strftime('%m', " + a[0] + ") AS INTEGER)";
                case "Day": return "CAST(strftime('%d', " + a[0] + ") AS INTEGER)";
                case "Hour": return "CAST(strftime('%H', " + a[0] + ") AS INTEGER)";
                case "Minute": return "CAST(strftime('%M', " + a[0] + ") AS INTEGER)";
                case "Second": return "CAST(strftime('%S', " + a[0] + ") AS INTEGER)";
                case "BitwiseAnd": return "(" + a[0] + " & " + a[1] + ")";
                case "BitwiseOr": return "(" + a[0] + " | " + a[1] + ")";
                default: throw new NotSupportedException("SqliteEF: function Edm." + f.Function.Name);
            }
        }
    }
}
