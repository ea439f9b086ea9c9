// Stand-in for the PL/SQL packages of the central Oracle schema that the ODP DAOs call: carries out
// PCK_<E>_{R,W}_ODP_GEN.SPC_{R,RF,E,P}_<E>[_BYID|_FILTER] and PCK_TAF_BULK_UPDATE on the
// PGEO_* tables of a SQLite file, binding the procedures' parameters by name to the columns they stand for.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Oracle.DataAccess.Types;

namespace Oracle.DataAccess.Client
{
    internal static class Engine
    {
        static readonly Dictionary<string, string> Tables = new Dictionary<string, string>
        {
            { "ATTE", "PGEO_ATTENDIBILITAPF" }, { "BINA", "PGEO_BINARY" }, { "CAUS", "PGEO_CAUSALI" }, { "COLT", "PGEO_COLTURE" },
            { "COMU", "PGEO_COMUNICATASTALI" }, { "LIBR", "PGEO_LIBRETTI" }, { "PFID", "PGEO_PUNTIFIDUCIALI" }, { "PROV", "PGEO_PROVINCE" },
            { "QUAL", "PGEO_QUALIFICHETECNICI" }, { "REDD", "PGEO_REDDITICATASTALI" }, { "STAT", "PGEO_STATILIBRETTI" },
            { "TPLI", "PGEO_TIPOLINEA" }, { "UFFI", "PGEO_UFFICI" }, { "USER", "PGEO_UTENTIUFFICIO" }, { "PFCO", "SLFT_PUNTI_FIDUCIALI" },
        };
        const int StatoValidato = 4, StatoAnnullato = 5; // PGEO_STATILIBRETTI ids (enumStato Validated, Cancelled)
        static readonly string[] Reserved = { "FROM_INDEX", "TO_INDEX", "COUNT", "CURSOR", "SORTINGSET", "OPER_TYPE", "CHECK_RECORD_VER", "ONLYVALIDATABLE", "ONLYDELETABLE", "WOVALIDATED" };

        internal static OracleDataReader Call(string procedure, OracleParameterCollection ps, SqliteConnection db)
        {
            string name = procedure.Trim().ToUpperInvariant();
            var m = Regex.Match(name, @"^PCK_\w+\.SPC_(R|RF|E|P)_([A-Z]{4})(_BYID|_FILTER)?$");
            string table;
            if (!name.EndsWith(".SPC_P_UPDATE_TAF_PF") && (!m.Success || !Tables.TryGetValue(m.Groups[2].Value, out table)))
                throw new OracleException(6550, "ORA-06550: PLS-00201: identifier '" + procedure + "' must be declared");
            string operation = Convert.ToString(Value(ps, "PCHA_OPER_TYPE"));
            try
            {
                if (name.EndsWith(".SPC_P_UPDATE_TAF_PF")) return UpdateTaf(ps, db);
                var t = new Table(m.Groups[2].Value, Tables[m.Groups[2].Value], db);
                if (name.StartsWith("PCK_TAF_BULK_UPDATE.")) return Persist(t, ps, null);
                switch (m.Groups[1].Value + m.Groups[3].Value)
                {
                    case "R_BYID": return Select(t, ps, "SELECT * FROM " + t.Name + " WHERE " + t.Id + " = @v1", Input(ps).First().Value);
                    case "E":
                        Out(ps, "PNUM_COUNT", new OracleDecimal(Convert.ToDecimal(t.Scalar("SELECT COUNT(*) FROM " + t.Name + " WHERE " + t.Id + " = @v1", Input(ps).First().Value))));
                        return Cursor(ps, null, null);
                    case "P": return Persist(t, ps, operation);
                    default: return Filter(t, ps);
                }
            }
            catch (SqliteException e)
            {
                string relation = "(SUPGE01." + (m.Success ? Tables[m.Groups[2].Value] : name) + ")";
                if (e.Message.Contains("FOREIGN KEY")) throw operation == "D"
                    ? new OracleException(2292, "ORA-02292: integrity constraint " + relation + " violated - child record found")
                    : new OracleException(2291, "ORA-02291: integrity constraint " + relation + " violated - parent key not found");
                if (e.Message.Contains("UNIQUE")) throw new OracleException(1, "ORA-00001: unique constraint " + relation + " violated");
                throw new OracleException(20000, "ORA-20000: " + e.Message);
            }
        }

        // Reads: every input parameter naming a column filters on it (text that holds names: contained, any case;
        // anything else: equal), a null value leaves it out; PNUM_COUNT gets the whole count, the cursor the page.
        static OracleDataReader Filter(Table t, OracleParameterCollection ps)
        {
            var where = new List<string>();
            var args = new List<object>();
            foreach (var p in Input(ps))
            {
                string col = t.Column(p.ParameterName);
                object v = Plain(p.Value);
                if (col == null || v == DBNull.Value) continue;
                args.Add(v);
                where.Add(v is string && Regex.IsMatch(col, "DENOMINAZ|NOMINATIVO|TECNICO|UTENTE")
                    ? "UPPER(" + col + ") LIKE '%' || UPPER(@v" + args.Count + ") || '%'" : col + " = @v" + args.Count);
            }
            if (Flag(ps, "PNUM_ONLYVALIDATABLE")) where.Add("LIBR_PROTOCOLLO_UFF_ANNO IS NULL AND LIBR_PROTOCOLLO_UFF_NUMERO IS NULL");
            if (Flag(ps, "PNUM_ONLYDELETABLE")) where.Add("LIBR_STAT_ID NOT IN (" + StatoValidato + ", " + StatoAnnullato + ")");
            if (Flag(ps, "PNUM_WOVALIDATED")) where.Add("LIBR_STAT_ID <> " + StatoValidato);
            string sql = " FROM " + t.Name + (where.Count > 0 ? " WHERE " + string.Join(" AND ", where) : "");
            Out(ps, "PNUM_COUNT", new OracleDecimal(Convert.ToDecimal(t.Scalar("SELECT COUNT(*)" + sql, args.ToArray()))));
            string order = t.Id ?? "COD_CC, NUMERO";
            if (t.Prefix == "COMU" && ps.Contains("PNUM_SORTINGSET"))
                order = Convert.ToInt32(Plain(Value(ps, "PNUM_SORTINGSET")) is DBNull ? 0 : Value(ps, "PNUM_SORTINGSET")) == 1 ? "COMU_DENOMINAZIONE_DE" : "COMU_DENOMINAZIONE_IT";
            object from = Plain(Value(ps, "PNUM_FROM_INDEX")), to = Plain(Value(ps, "PNUM_TO_INDEX"));
            long skip = from is DBNull ? 0 : Convert.ToInt64(from);
            long take = to is DBNull ? -1 : Math.Max(0, Convert.ToInt64(to) - skip);
            return Select(t, ps, "SELECT *" + sql + " ORDER BY " + order + " LIMIT " + take + " OFFSET " + skip, args.ToArray());
        }

        // Writes: 'I' inserts (a new id unless one is given), 'U' updates after the record-version check and steps the
        // version, 'D' deletes; the cursor returns the stored row (none after 'D'). operation null: the TAF bulk upsert by
        // (comune, centinaia, numero).
        static OracleDataReader Persist(Table t, OracleParameterCollection ps, string operation)
        {
            var values = new Dictionary<string, object>();
            foreach (var p in Input(ps))
            {
                string col = t.Column(p.ParameterName);
                if (col != null) values[col] = Plain(p.Value);
            }
            object id = values.ContainsKey(t.Id) ? values[t.Id] : DBNull.Value;
            string ver = t.Prefix + "_RECORD_VER";
            if (operation == null)
            {
                object found = t.Scalar("SELECT PFID_ID FROM PGEO_PUNTIFIDUCIALI WHERE PFID_COMU_ID = @v1 AND PFID_CENTINAIA_PF = @v2 AND PFID_NUMERO = @v3",
                    values["PFID_COMU_ID"], values["PFID_CENTINAIA_PF"], values["PFID_NUMERO"]);
                operation = found == null ? "I" : "U";
                id = values[t.Id] = found ?? DBNull.Value;
            }
            if (operation != "I")
            {
                object stored = t.Scalar("SELECT " + ver + " FROM " + t.Name + " WHERE " + t.Id + " = @v1", id);
                if (stored == null && operation == "U") throw new OracleException(20002, "ORA-20002: record " + t.Name + " " + id + " not found");
                if (Flag(ps, "PNUM_CHECK_RECORD_VER") && stored != null && Convert.ToInt64(stored) != Convert.ToInt64(values[ver]))
                    throw new OracleException(20001, "ORA-20001: record " + t.Name + " " + id + " changed by another user (version " + stored + ")");
                if (operation == "D") t.Execute("DELETE FROM " + t.Name + " WHERE " + t.Id + " = @v1", id);
                else if (operation != "U") throw new OracleException(20003, "ORA-20003: operation '" + operation + "' not valid");
                else values[ver] = Convert.ToInt64(stored) + 1;
            }
            if (operation == "I")
            {
                if (id is DBNull || Convert.ToInt64(id) <= 0) values.Remove(t.Id);
                if (!values.ContainsKey(ver) || values[ver] is DBNull) values[ver] = 0;
                t.Execute("INSERT INTO " + t.Name + " (" + string.Join(", ", values.Keys) + ") VALUES (" + string.Join(", ", values.Keys.Select((k, i) => "@v" + (i + 1))) + ")", values.Values.ToArray());
                if (!values.ContainsKey(t.Id)) id = t.Scalar("SELECT last_insert_rowid()");
            }
            else if (operation == "U")
            {
                var cols = values.Keys.Where(k => k != t.Id).ToList();
                t.Execute("UPDATE " + t.Name + " SET " + string.Join(", ", cols.Select((k, i) => k + " = @v" + (i + 1))) + " WHERE " + t.Id + " = @v" + (cols.Count + 1),
                    cols.Select(k => values[k]).Concat(new[] { id }).ToArray());
            }
            return Select(t, ps, "SELECT * FROM " + t.Name + " WHERE " + t.Id + " = @v1", id);
        }

        // The TAF archive takes over the office's reference points: each point is written into SLFT_PUNTI_FIDUCIALI
        // under its cadastral municipality and number; countok/countfailed report the rows written and refused.
        static OracleDataReader UpdateTaf(OracleParameterCollection ps, SqliteConnection db)
        {
            var t = new Table("PFCO", "SLFT_PUNTI_FIDUCIALI", db);
            var points = Rows(db, "SELECT PFID_COMU_ID, PFID_NUMERO, PFID_ATTE_ID, PFID_X_UTM, PFID_Y_UTM, PFID_Z_UTM, COMU_DENOMINAZIONE_IT FROM PGEO_PUNTIFIDUCIALI LEFT JOIN PGEO_COMUNICATASTALI ON COMU_ID = PFID_COMU_ID").Item2;
            long ok = 0, failed = 0;
            foreach (var p in points)
                try
                {
                    string cc = Convert.ToString(p[0], CultureInfo.InvariantCulture);
                    t.Execute("DELETE FROM SLFT_PUNTI_FIDUCIALI WHERE COD_CC = @v1 AND NUMERO = @v2", cc, p[1]);
                    t.Execute("INSERT INTO SLFT_PUNTI_FIDUCIALI (COD_CC, NUMERO, ATTENDIBILITA, COORD_E, COORD_N, QUOTA_PF, NOME_ITA) VALUES (@v1, @v2, @v3, @v4, @v5, @v6, @v7)", cc, p[1], p[2], p[3], p[4], p[5], p[6]);
                    ok++;
                }
                catch (SqliteException) { failed++; }
            Out(ps, "COUNTOK", new OracleDecimal(ok));
            Out(ps, "COUNTFAILED", new OracleDecimal(failed));
            return Cursor(ps, null, null);
        }

        static OracleDataReader Select(Table t, OracleParameterCollection ps, string sql, params object[] args)
        {
            var r = Rows(t.Db, sql, args);
            return Cursor(ps, r.Item1, r.Item2);
        }

        static OracleDataReader Cursor(OracleParameterCollection ps, string[] names, List<object[]> rows)
        {
            var reader = new OracleDataReader(names, rows);
            foreach (var p in ps.Where(p => p.OracleDbType == OracleDbType.RefCursor && p.Direction != ParameterDirection.Input)) p.Value = reader;
            return reader;
        }

        static Tuple<string[], List<object[]>> Rows(SqliteConnection db, string sql, params object[] args)
        {
            using (var c = Command(db, sql, args))
            using (var r = c.ExecuteReader())
            {
                var names = Enumerable.Range(0, r.FieldCount).Select(r.GetName).ToArray();
                var rows = new List<object[]>();
                while (r.Read())
                {
                    var row = new object[r.FieldCount];
                    r.GetValues(row);
                    rows.Add(row);
                }
                return Tuple.Create(names, rows);
            }
        }

        static SqliteCommand Command(SqliteConnection db, string sql, object[] args)
        {
            var c = new SqliteCommand(sql, db);
            for (int i = 0; i < args.Length; i++) c.Parameters.Add(new SqliteParameter("@v" + (i + 1), Plain(args[i])));
            return c;
        }

        static IEnumerable<OracleParameter> Input(OracleParameterCollection ps) =>
            ps.Where(p => p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput);
        static object Value(OracleParameterCollection ps, string name) => ps.Contains(name) ? ps[name].Value : null;
        static bool Flag(OracleParameterCollection ps, string name) { object v = Plain(Value(ps, name)); return !(v is DBNull) && Convert.ToDecimal(v) != 0; }
        static void Out(OracleParameterCollection ps, string name, object value) { if (ps.Contains(name)) ps[name].Value = value; }

        // Parameter values as SQLite stores them: null as DBNull, booleans as numbers.
        static object Plain(object v) => v == null ? DBNull.Value : v is bool ? (object)((bool)v ? 1 : 0) : v;

        sealed class Table
        {
            public readonly string Prefix, Name, Id;
            public readonly SqliteConnection Db;
            readonly List<string> columns;
            public Table(string prefix, string name, SqliteConnection db)
            {
                Prefix = prefix; Name = name; Db = db;
                columns = Rows(db, "PRAGMA table_info(" + name + ")").Item2.Select(r => (string)r[1]).Where(c => c.StartsWith(prefix + "_")).ToList();
                Id = columns.Contains(prefix + "_ID") ? prefix + "_ID" : null;
            }

            // PNUM_LIBR_PROTOCOLLO_UFF_NUMER -> LIBR_PROTOCOLLO_UFF_NUMERO, PVAR_DEN_DE -> COMU_DENOMINAZIONE_DE: each part of
            // the name after its type prefix begins the matching part of the column name.
            public string Column(string parameter)
            {
                string n = Regex.Replace(parameter.ToUpperInvariant(), "^P[A-Z]{3}_", "");
                if (Reserved.Contains(n)) return null;
                if (n.StartsWith(Prefix + "_")) n = n.Substring(Prefix.Length + 1);
                if (columns.Contains(Prefix + "_" + n)) return Prefix + "_" + n;
                var parts = n.Split('_');
                return columns.FirstOrDefault(c =>
                {
                    var cp = c.Substring(Prefix.Length + 1).Split('_');
                    return cp.Length >= parts.Length && parts.Select((p, i) => cp[i].StartsWith(p)).All(b => b);
                });
            }

            public object Scalar(string sql, params object[] args) { using (var c = Command(Db, sql, args)) { var v = c.ExecuteScalar(); return v is DBNull ? null : v; } }
            public void Execute(string sql, params object[] args) { using (var c = Command(Db, sql, args)) c.ExecuteNonQuery(); }
        }
    }
}
