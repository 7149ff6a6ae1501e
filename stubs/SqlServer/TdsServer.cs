// Stands in for SQL Server, which these machines do not have and no registry serves: a small TDS 7.4
// server on 127.0.0.1 that runs what it receives on one in-memory SQLite database (Mono.Data.Sqlite),
// shared by all its connections. It answers SQL batches, sp_executesql with parameters, and stored
// procedures created with "create procedure NAME @a type, ... as BODY". T-SQL's convert(type, expr[, style])
// runs as cast(expr as type); nothing else is translated.
// Run: mono SqlServer.exe PORT [script.sql ...] runs each script, then serves until it is stopped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public class TdsServer
    {
        static readonly DateTime Epoch = new DateTime(1900, 1, 1);
        readonly TcpListener listener;
        readonly SqliteConnection db = new SqliteConnection("Data Source=:memory:");
        readonly Dictionary<string, string> procedures = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> declarations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public TdsServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            db.Open();
        }

        public static void Main(string[] args)
        {
            var server = new TdsServer(int.Parse(args[0]));
            for (int i = 1; i < args.Length; i++)
                server.RunScript(File.ReadAllText(args[i]));
            server.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void RunScript(string sql)
        {
            lock (db)
                Execute(sql, new Dictionary<string, object>(), new Response());
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                    // the listener was stopped
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (Stream stream = client.GetStream())
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    var response = new Response();
                    if (type == 0x12)
                        response.Prelogin();
                    else if (type == 0x10)
                        response.LoginAck();
                    else if (type == 0x06)
                        response.Done(0x0020, 0, 0);
                    else
                    {
                        try
                        {
                            lock (db)
                            {
                                if (type == 0x01)
                                    Execute(Encoding.Unicode.GetString(message, Skip(message), message.Length - Skip(message)), new Dictionary<string, object>(), response);
                                else if (type == 0x03)
                                    Call(message, response);
                                else
                                    throw new NotSupportedException("Message type " + type + " is not supported.");
                            }
                        }
                        catch (Exception e)
                        {
                            response.Error(Regex.Replace(e.Message, @"^SQLite error\r?\n", ""));
                        }
                    }
                    response.Send(stream);
                }
            }
        }

        static byte[] ReadMessage(Stream stream, out byte type)
        {
            var body = new MemoryStream();
            type = 0;
            while (true)
            {
                byte[] header = ReadExactly(stream, 8);
                if (header == null)
                    return null;
                type = header[0];
                byte[] payload = ReadExactly(stream, ((header[2] << 8) | header[3]) - 8);
                if (payload == null)
                    return null;
                body.Write(payload, 0, payload.Length);
                if ((header[1] & 0x01) != 0)
                    return body.ToArray();
            }
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) <= 0)
                    return null;
            return buffer;
        }

        // The length of ALL_HEADERS, whose first four bytes hold it.
        static int Skip(byte[] message)
        {
            return BitConverter.ToInt32(message, 0);
        }

        // An RPC: sp_executesql (procedure id 10, or by name) or a stored procedure created earlier.
        void Call(byte[] message, Response response)
        {
            var reader = new BinaryReader(new MemoryStream(message));
            reader.ReadBytes(Skip(message));
            int nameLength = reader.ReadUInt16();
            string name = nameLength == 0xFFFF ? (reader.ReadUInt16() == 10 ? "sp_executesql" : "?") : Encoding.Unicode.GetString(reader.ReadBytes(2 * nameLength));
            reader.ReadUInt16();
            var values = new List<KeyValuePair<string, object>>();
            while (reader.BaseStream.Position < message.Length)
            {
                string parameter = Encoding.Unicode.GetString(reader.ReadBytes(2 * reader.ReadByte()));
                reader.ReadByte();
                values.Add(new KeyValuePair<string, object>(parameter, ReadValue(reader)));
            }
            string body;
            int first = 0;
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                body = (string)values[0].Value;
                // The declaration list that SQL Server checks the parameters against is skipped
                // here, so values bind by name alone, with the types they were sent in.
                first = 2;
            }
            else if (!procedures.TryGetValue(name, out body))
                throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
            var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = first; i < values.Count; i++)
            {
                // A passed name only has to occur in the procedure's declaration text. Missing
                // arguments, defaults and declared types are not checked, and each value keeps the
                // type it was sent with. SQL Server reports a missing argument that has no default
                // and converts values to the declared types.
                if (first == 0 && !Regex.IsMatch(declarations[name], Regex.Escape(values[i].Key) + @"\b", RegexOptions.IgnoreCase))
                    throw new InvalidOperationException("Procedure or function '" + name + "' has too many arguments specified.");
                if (parameters.ContainsKey(values[i].Key))
                    throw new InvalidOperationException("The variable name '" + values[i].Key + "' has already been declared. Variable names must be unique within a query batch or stored procedure.");
                parameters.Add(values[i].Key, values[i].Value);
            }
            Execute(body, parameters, response);
        }

        static object ReadValue(BinaryReader reader)
        {
            byte type = reader.ReadByte();
            if (type == 0xE7)
            {
                int max = reader.ReadUInt16();
                reader.ReadBytes(5);
                if (max != 0xFFFF)
                {
                    int length = reader.ReadUInt16();
                    return length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length));
                }
                if (reader.ReadUInt64() == ulong.MaxValue)
                    return null;
                var text = new MemoryStream();
                for (int chunk; (chunk = reader.ReadInt32()) != 0; )
                    text.Write(reader.ReadBytes(chunk), 0, chunk);
                return Encoding.Unicode.GetString(text.ToArray());
            }
            reader.ReadByte();
            int size = reader.ReadByte();
            if (size == 0)
                return null;
            switch (type)
            {
                case 0x26:
                    return size == 8 ? reader.ReadInt64() : size == 4 ? reader.ReadInt32() : size == 2 ? reader.ReadInt16() : (long)reader.ReadByte();
                case 0x68:
                    return reader.ReadByte() != 0 ? 1 : 0;
                case 0x6D:
                    return size == 8 ? reader.ReadDouble() : reader.ReadSingle();
                case 0x6F:
                    DateTime date = size == 8
                        ? Epoch.AddDays(reader.ReadInt32()).AddMilliseconds(reader.ReadUInt32() * 10 / 3.0)
                        : Epoch.AddDays(reader.ReadUInt16()).AddMinutes(reader.ReadUInt16());
                    return date.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            }
            // Only nvarchar, intn, bitn, floatn and datetimen parameters are read; others, such as
            // decimal, uniqueidentifier or varbinary, throw here, though SQL Server accepts them.
            throw new NotSupportedException("Parameter type " + type + " is not supported.");
        }

        // Runs a batch: a procedure's definition is kept under its name, anything else runs statement by statement.
        void Execute(string sql, Dictionary<string, object> parameters, Response response)
        {
            Match procedure = Regex.Match(sql, @"^\s*create\s+proc(?:edure)?\s+\[?([\w.]+)\]?(.*?)\s+as\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (procedure.Success)
            {
                procedures[procedure.Groups[1].Value] = procedure.Groups[3].Value;
                declarations[procedure.Groups[1].Value] = procedure.Groups[2].Value;
                response.Done(0, 0, 0);
                return;
            }
            List<string> statements = Split(Translate(sql));
            for (int i = 0; i < statements.Count; i++)
                Run(statements[i], parameters, response, i < statements.Count - 1 ? 0x0001 : 0);
        }

        void Run(string sql, Dictionary<string, object> parameters, Response response, int more)
        {
            using (var command = new SqliteCommand(sql, db))
            {
                foreach (var parameter in parameters)
                    if (Regex.IsMatch(sql, Regex.Escape(parameter.Key) + @"\b", RegexOptions.IgnoreCase))
                        command.Parameters.Add(new SqliteParameter(parameter.Key, parameter.Value ?? DBNull.Value));
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    string verb = Regex.Match(sql, @"^\s*(\w+)").Groups[1].Value.ToLowerInvariant();
                    int current = verb == "select" ? 0xC1 : verb == "insert" ? 0xC3 : verb == "delete" ? 0xC4 : verb == "update" ? 0xC5 : 0;
                    int status = (current == 0 ? 0 : 0x0010) | more;
                    if (reader.FieldCount == 0)
                    {
                        response.Done(status, current, Math.Max(reader.RecordsAffected, 0));
                        return;
                    }
                    var declared = new string[reader.FieldCount];
                    var names = new string[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        declared[i] = reader.GetDataTypeName(i) ?? "";
                        names[i] = reader.GetName(i);
                    }
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        rows.Add(row);
                    }
                    response.Rows(names, declared, rows);
                    response.Done(0x0010 | more, 0xC1, rows.Count);
                }
            }
        }

        // convert(type, expr[, style]) becomes cast(expr as type).
        static string Translate(string sql)
        {
            var convert = new Regex(@"\bconvert\s*\(", RegexOptions.IgnoreCase);
            for (Match match = convert.Match(sql); match.Success; match = convert.Match(sql, match.Index))
            {
                int end = match.Index + match.Length, depth = 1;
                var commas = new List<int>();
                for (; depth > 0; end++)
                {
                    char c = sql[end];
                    if (c == '(')
                        depth++;
                    else if (c == ')')
                        depth--;
                    else if (c == ',' && depth == 1)
                        commas.Add(end);
                }
                int open = match.Index + match.Length, expressionEnd = commas.Count > 1 ? commas[1] : end - 1;
                string type = sql.Substring(open, commas[0] - open).Trim();
                string expression = sql.Substring(commas[0] + 1, expressionEnd - commas[0] - 1).Trim();
                // The style argument is dropped, so a value that SQL Server would format with a
                // date or number style comes out here in SQLite's default form.
                sql = sql.Substring(0, match.Index) + "cast(" + expression + " as " + type + ")" + sql.Substring(end);
            }
            return sql;
        }

        // Splits a batch at the semicolons that stand outside quotes and brackets.
        static List<string> Split(string sql)
        {
            var statements = new List<string>();
            char quote = '\0';
            int start = 0;
            for (int i = 0; i <= sql.Length; i++)
            {
                char c = i < sql.Length ? sql[i] : ';';
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '\'' || c == '"')
                    quote = c;
                else if (c == '[')
                    quote = ']';
                else if (c == ';')
                {
                    string statement = Regex.Replace(sql.Substring(start, i - start), @"^(\s|--[^\n]*)+", "");
                    if (statement.Trim().Length > 0)
                        statements.Add(statement);
                    start = i + 1;
                }
            }
            return statements;
        }

        // A message to the client, written as tokens and sent in packets of at most 4096 bytes.
        class Response
        {
            readonly MemoryStream buffer = new MemoryStream();
            readonly BinaryWriter writer;

            public Response()
            {
                writer = new BinaryWriter(buffer);
            }

            public void Prelogin()
            {
                // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID (empty), MARS, then their data.
                byte[] options = { 0x00, 0, 26, 0, 6, 0x01, 0, 32, 0, 1, 0x02, 0, 33, 0, 1, 0x03, 0, 34, 0, 0, 0x04, 0, 34, 0, 1, 0xFF };
                writer.Write(options);
                writer.Write(new byte[] { 16, 0, 0, 0, 0, 0, 0x02, 0x00, 0x00 });
            }

            /// <summary>
            /// Any login is accepted without looking at its user name, password or database, and
            /// the session is always in master; SQL Server checks the credentials and uses the
            /// database the login asks for.
            /// </summary>
            public void LoginAck()
            {
                EnvChange(1, "master", "master");
                // The default collation, which SqlClient sends back with every string parameter.
                writer.Write(new byte[] { 0xE3, 8, 0, 7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0 });
                const string program = "SQL Server stand-in";
                writer.Write((byte)0xAD);
                writer.Write((ushort)(10 + 2 * program.Length));
                writer.Write(new byte[] { 0x01, 0x74, 0x00, 0x00, 0x04 });
                BVarchar(program);
                writer.Write(new byte[] { 16, 0, 0, 0 });
                // The packet size is always reported as 4096, whatever the login asked for, where
                // SQL Server grants the size the client requests.
                EnvChange(4, "4096", "4096");
                Done(0, 0, 0);
            }

            void EnvChange(byte type, string value, string old)
            {
                writer.Write((byte)0xE3);
                writer.Write((ushort)(3 + 2 * (value.Length + old.Length)));
                writer.Write(type);
                BVarchar(value);
                BVarchar(old);
            }

            void BVarchar(string text)
            {
                writer.Write((byte)text.Length);
                writer.Write(Encoding.Unicode.GetBytes(text));
            }

            public void Done(int status, int current, long count)
            {
                writer.Write((byte)0xFD);
                writer.Write((ushort)status);
                writer.Write((ushort)current);
                writer.Write(count);
            }

            public void Error(string message)
            {
                writer.Write((byte)0xAA);
                writer.Write((ushort)(14 + 2 * message.Length));
                writer.Write(50000);
                writer.Write((byte)1);
                writer.Write((byte)16);
                writer.Write((ushort)message.Length);
                writer.Write(Encoding.Unicode.GetBytes(message));
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write(1);
                Done(0x0002, 0, 0);
            }

            // COLMETADATA and ROW tokens: each column's type from its declared type, else from its values.
            public void Rows(string[] names, string[] declared, List<object[]> rows)
            {
                var types = new byte[names.Length];
                var sizes = new int[names.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    object sample = rows.Find(row => row[i] != null)?[i];
                    string type = declared[i].ToLowerInvariant();
                    if (type == "")
                        type = sample is bool ? "bit" : sample is long || sample is int ? "int" : sample is double ? "float" : sample is DateTime ? "datetime" : "";
                    // Types come from substrings of SQLite's declared type. Decimal, numeric and
                    // money columns match none of them and go out as nvarchar text, where SQL
                    // Server sends their own types, so GetDecimal on them fails here.
                    if (type.Contains("bit"))
                        types[i] = 0x68;
                    else if (type.Contains("int"))
                        types[i] = 0x26;
                    else if (type.Contains("real") || type.Contains("floa") || type.Contains("doub"))
                        types[i] = 0x6D;
                    else if (type.Contains("date") || type.Contains("time"))
                        types[i] = 0x6F;
                    else
                        types[i] = 0xE7;
                    sizes[i] = types[i] == 0x68 ? 1 : 8;
                    // Integer columns go out as int whenever every value fits, whatever the
                    // declared type. A bigint column with small values then reads as int and
                    // GetInt64 fails, where SQL Server keeps the declared type.
                    if (types[i] == 0x26 && rows.TrueForAll(row => row[i] == null || Math.Abs(Convert.ToInt64(row[i])) <= int.MaxValue))
                        sizes[i] = 4;
                    else if (types[i] == 0xE7)
                        sizes[i] = rows.TrueForAll(row => row[i] == null || Text(row[i]).Length <= 4000) ? 8000 : 0xFFFF;
                }
                writer.Write((byte)0x81);
                writer.Write((ushort)names.Length);
                for (int i = 0; i < names.Length; i++)
                {
                    writer.Write(0);
                    writer.Write((ushort)0x0001);
                    writer.Write(types[i]);
                    if (types[i] == 0xE7)
                        writer.Write(new byte[] { (byte)sizes[i], (byte)(sizes[i] >> 8), 0x09, 0x04, 0xD0, 0x00, 0x34 });
                    else
                        writer.Write((byte)sizes[i]);
                    BVarchar(names[i]);
                }
                foreach (object[] row in rows)
                {
                    writer.Write((byte)0xD1);
                    for (int i = 0; i < names.Length; i++)
                        Value(types[i], sizes[i], row[i]);
                }
            }

            static string Text(object value)
            {
                return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            void Value(byte type, int size, object value)
            {
                if (type == 0xE7)
                {
                    byte[] text = value == null ? null : Encoding.Unicode.GetBytes(Text(value));
                    if (size != 0xFFFF)
                        writer.Write((ushort)(text == null ? 0xFFFF : text.Length));
                    else
                        writer.Write(text == null ? ulong.MaxValue : (ulong)text.Length);
                    if (text == null)
                        return;
                    if (size == 0xFFFF && text.Length > 0)
                        writer.Write(text.Length);
                    writer.Write(text);
                    if (size == 0xFFFF)
                        writer.Write(0);
                    return;
                }
                if (value == null)
                {
                    writer.Write((byte)0);
                    return;
                }
                writer.Write((byte)size);
                if (type == 0x68)
                    writer.Write((byte)(Convert.ToBoolean(value) ? 1 : 0));
                else if (type == 0x26 && size == 4)
                    writer.Write(Convert.ToInt32(value));
                else if (type == 0x26)
                    writer.Write(Convert.ToInt64(value));
                else if (type == 0x6D)
                    writer.Write(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                else
                {
                    DateTime date = value is DateTime ? (DateTime)value : DateTime.Parse(Text(value), CultureInfo.InvariantCulture);
                    writer.Write((int)(date.Date - Epoch).TotalDays);
                    writer.Write((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 3 / 10));
                }
            }

            public void Send(Stream stream)
            {
                byte[] data = buffer.ToArray();
                byte id = 1;
                for (int offset = 0; offset < data.Length || offset == 0; offset += 4088, id++)
                {
                    int length = Math.Min(4088, data.Length - offset);
                    bool last = offset + length >= data.Length;
                    stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id, 0 }, 0, 8);
                    stream.Write(data, offset, length);
                    if (last)
                        break;
                }
                stream.Flush();
            }
        }
    }
}
