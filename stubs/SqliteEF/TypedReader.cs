// Part of the stand-in EF6 provider over Mono.Data.Sqlite (see SqliteProviderServices.cs).
// SQLite values carry their own types (a COUNT is Int64, a MAX of a date is text), while EF reads each column
// as the CLR type of its model: this command and reader hand every value over converted to that type.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace SqliteEF
{
    sealed class TypedCommand : DbCommand
    {
        readonly DbCommand inner; readonly Type[] types;
        public TypedCommand(SqliteCommand inner, Type[] types) { this.inner = inner; this.types = types; }

        public override string CommandText { get { return inner.CommandText; } set { inner.CommandText = value; } }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        public override bool DesignTimeVisible { get { return inner.DesignTimeVisible; } set { inner.DesignTimeVisible = value; } }
        protected override DbConnection DbConnection { get { return inner.Connection; } set { inner.Connection = value; } }
        protected override DbTransaction DbTransaction { get { return inner.Transaction; } set { inner.Transaction = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        public override void Cancel() { inner.Cancel(); }
        public override void Prepare() { inner.Prepare(); }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }
        public override int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return inner.ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return new TypedReader(inner.ExecuteReader(behavior), types); }
        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
    }

    sealed class TypedReader : DbDataReader
    {
        readonly DbDataReader r; readonly Type[] types;
        public TypedReader(DbDataReader r, Type[] types) { this.r = r; this.types = types; }

        Type Want(int i) { return i < types.Length ? types[i] : null; }

        public override object GetValue(int i)
        {
            var t = Want(i);
            if (t == null || r.IsDBNull(i)) return r.GetValue(i);
            if (t == typeof(DateTime)) return r.GetDateTime(i);
            if (t == typeof(Guid)) return r.GetGuid(i);
            var v = r.GetValue(i);
            if (v.GetType() == t) return v;
            if (t == typeof(byte[]) && v is string) return System.Text.Encoding.UTF8.GetBytes((string)v);
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override bool GetBoolean(int i) { return (bool)GetValue(i); }
        public override byte GetByte(int i) { return (byte)GetValue(i); }
        public override char GetChar(int i) { return Convert.ToChar(GetValue(i)); }
        public override DateTime GetDateTime(int i) { return r.GetDateTime(i); }
        public override decimal GetDecimal(int i) { return Convert.ToDecimal(GetValue(i), CultureInfo.InvariantCulture); }
        public override double GetDouble(int i) { return Convert.ToDouble(GetValue(i), CultureInfo.InvariantCulture); }
        public override float GetFloat(int i) { return Convert.ToSingle(GetValue(i), CultureInfo.InvariantCulture); }
        public override Guid GetGuid(int i) { return r.GetGuid(i); }
        public override short GetInt16(int i) { return Convert.ToInt16(GetValue(i), CultureInfo.InvariantCulture); }
        public override int GetInt32(int i) { return Convert.ToInt32(GetValue(i), CultureInfo.InvariantCulture); }
        public override long GetInt64(int i) { return Convert.ToInt64(GetValue(i), CultureInfo.InvariantCulture); }
        public override string GetString(int i) { return Convert.ToString(GetValue(i), CultureInfo.InvariantCulture); }
        public override long GetBytes(int i, long o, byte[] b, int bo, int len) { return r.GetBytes(i, o, b, bo, len); }
        public override long GetChars(int i, long o, char[] b, int bo, int len) { return r.GetChars(i, o, b, bo, len); }
        public override Type GetFieldType(int i) { return Want(i) ?? r.GetFieldType(i); }
        public override string GetDataTypeName(int i) { return r.GetDataTypeName(i); }
        public override string GetName(int i) { return r.GetName(i); }
        public override int GetOrdinal(string name) { return r.GetOrdinal(name); }
        public override bool IsDBNull(int i) { return r.IsDBNull(i); }
        public override object this[int i] { get { return GetValue(i); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int FieldCount { get { return r.FieldCount; } }
        public override int Depth { get { return r.Depth; } }
        public override bool HasRows { get { return r.HasRows; } }
        public override bool IsClosed { get { return r.IsClosed; } }
        public override int RecordsAffected { get { return r.RecordsAffected; } }
        public override bool Read() { return r.Read(); }
        public override bool NextResult() { return r.NextResult(); }
        public override void Close() { r.Close(); }
        public override DataTable GetSchemaTable() { return r.GetSchemaTable(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        protected override void Dispose(bool disposing) { if (disposing) r.Dispose(); base.Dispose(disposing); }
    }
}
