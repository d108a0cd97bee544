// STAND-IN: an Entity Framework 6 provider over Mono.Data.Sqlite.
// It exists because no EF6 provider for a database that runs here is served (see shared/STACK.md, "Data").
// It covers the forms the application's queries produce (nested SELECTs from the command tree: scans, filters,
// projections, ordering, limits, groups with COUNT and MAX), INSERT ... RETURNING, UPDATE and DELETE. There is no
// DDL or migration support: the tables come from schema .sql files. Every value, constants included, goes as a
// parameter; Mono.Data.Sqlite stores DateTime values as text "yyyy-MM-dd HH:mm:ss.FFFFFFF", so comparisons and MAX
// on them work as text comparisons.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using Mono.Data.Sqlite;

namespace SqliteEF
{
    /// <summary>
    /// Only query, insert, update and delete trees become SQL. Database creation, existence checks
    /// and deletion are not overridden, so they fall to DbProviderServices' defaults, which throw
    /// ProviderIncompatibleException, whereas SqlProviderServices implements them.
    /// </summary>
    public sealed class SqliteProviderServices : DbProviderServices
    {
        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

        /// <summary>
        /// A fixed token "3" whatever the connection holds, while SqlProviderServices reads the
        /// server version from the connection.
        /// </summary>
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
                // Kinds not listed, such as DateTimeOffset, Time or spatial types, have no store
                // type here and throw, where the SQL Server provider maps them.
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
            // No store schema definition or mapping is given, so any EF feature that asks for them
            // fails; full providers return these documents.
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
    // by the leaf paths of its element type.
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
                return "INSERT INTO " + Table(ins.Target) + " (" + string.Join(", ", ins.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Property)))
                    + ") VALUES (" + string.Join(", ", ins.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Value))) + ")" + Returning(ins.Returning);
            }
            var upd = tree as DbUpdateCommandTree;
            if (upd != null)
            {
                dmlTarget = upd.Target.VariableName;
                var sets = upd.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Property) + " = " + Scalar(c.Value));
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
                case DbExpressionKind.Limit:
                    {
                        var l = (DbLimitExpression)e;
                        var s = l.Argument as DbSortExpression;
                        if (s != null) return "SELECT * FROM " + From(s.Input) + OrderBy(s.SortOrder) + " LIMIT " + Scalar(l.Limit);
                        return "SELECT * FROM (" + Rel(l.Argument) + ") LIMIT " + Scalar(l.Limit);
                    }
                case DbExpressionKind.GroupBy: return GroupBy((DbGroupByExpression)e);
                // Joins, Skip, Distinct, set operations, element and apply nodes, and every other
                // relational kind not listed above throw here, whereas SqlProviderServices
                // translates them.
                default: throw new NotSupportedException("SqliteEF: relational expression " + e.ExpressionKind);
            }
        }

        string Project(DbProjectExpression p)
        {
            string sql = "SELECT " + string.Join(", ", Expand(p.Projection, "").Select(c => c.Value + " AS " + Q(c.Key))) + " FROM " + From(p.Input);
            // keep the order of a sorted input: sort again outside, on the same columns
            var input = p.Input.Expression;
            if (input is DbLimitExpression) input = ((DbLimitExpression)input).Argument;
            var sort = input as DbSortExpression;
            if (sort == null) return sql;
            rename[sort.Input.VariableName] = p.Input.VariableName;
            sql += OrderBy(sort.SortOrder);
            rename.Remove(sort.Input.VariableName);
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
            var f = (DbFunctionAggregate)a;
            string name = f.Function.Name.ToUpperInvariant();
            if (name == "BIGCOUNT") name = "COUNT";
            else if (name != "COUNT" && name != "MAX") throw new NotSupportedException("SqliteEF: aggregate " + f.Function.Name);
            return name + "(" + string.Join(", ", f.Arguments.Select(Scalar)) + ")";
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
            Chain(e, out alias, out path);
            foreach (var l in Leaves(e.ResultType, ""))
                cols.Add(new KeyValuePair<string, string>(Col(Path(prefix, l.Key)), Ref(alias, Path(path, l.Key))));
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
                // Each constant becomes a fresh parameter ef_c0, ef_c1 and so on, in the order
                // met, where SqlProviderServices writes most constants as SQL literals.
                case DbExpressionKind.Constant: // bound as a parameter, by Mono.Data.Sqlite itself
                    {
                        string name = "ef_c" + Constants.Count;
                        Constants.Add(new KeyValuePair<string, object>(name, ((DbConstantExpression)e).Value));
                        return "@" + name;
                    }
                case DbExpressionKind.Null: return "NULL";
                case DbExpressionKind.ParameterReference: return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.VariableReference:
                case DbExpressionKind.Property:
                    { string alias, path; Chain(e, out alias, out path); return Ref(alias, path); }
                case DbExpressionKind.Equals: return Binary(e, " = ");
                case DbExpressionKind.NotEquals: return Binary(e, " <> ");
                case DbExpressionKind.LessThan: return Binary(e, " < ");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, " <= ");
                case DbExpressionKind.GreaterThan: return Binary(e, " > ");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, " >= ");
                case DbExpressionKind.And: return Binary(e, " AND ");
                case DbExpressionKind.Or: return Binary(e, " OR ");
                case DbExpressionKind.IsNull: return "(" + Scalar(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Like:
                    {
                        var l = (DbLikeExpression)e;
                        return "(" + Scalar(l.Argument) + " LIKE " + Scalar(l.Pattern) + (l.Escape is DbNullExpression ? "" : " ESCAPE " + Scalar(l.Escape)) + ")";
                    }
                // NOT, arithmetic, CASE, CAST, IN, EXISTS and canonical function calls, such as
                // string or date functions, all throw here, while a full provider translates them.
                default: throw new NotSupportedException("SqliteEF: expression " + e.ExpressionKind);
            }
        }

        string Binary(DbExpression e, string op)
        {
            var b = (DbBinaryExpression)e;
            return "(" + Scalar(b.Left) + op + Scalar(b.Right) + ")";
        }
    }
}
