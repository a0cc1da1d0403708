// Stand-in for SQL Server, which these machines can't run. It listens on 127.0.0.1:1433, where
// SqlClient connects for "Data Source=.", accepts any login, speaks the part of TDS 7.4 that the
// site's SqlClient uses (PRELOGIN, LOGIN7, RPC of sp_executesql) and hands every statement to
// SQLite in the database file named by its first argument; a new database runs the schema file
// named by the second. Usage: mono SqlServerStandIn.exe DATABASE_FILE SCHEMA_FILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

/// <summary>
/// Serves every accepted connection on its own thread: it joins each incoming message from its
/// packets, answers PRELOGIN and LOGIN7 with fixed tokens, and for an RPC binds the parameters to
/// one SQLite command. It runs that command under a lock on the one shared connection and splits
/// the reply into packets of at most 4096 bytes.
/// </summary>
class SqlServerStandIn
{
    static readonly DateTime Epoch = new DateTime(1900, 1, 1);
    static SqliteConnection db;

    static void Main(string[] args)
    {
        bool isNew = !File.Exists(args[0]);
        db = new SqliteConnection("Data Source=" + args[0]);
        db.Open();
        if (isNew)
            new SqliteCommand(File.ReadAllText(args[1]), db).ExecuteNonQuery();
        var listener = new TcpListener(IPAddress.Loopback, 1433);
        listener.Start();
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => Serve(client.GetStream())).Start();
        }
    }

    static void Serve(NetworkStream s)
    {
        try
        {
            while (true)
            {
                int type;
                var r = new BinaryReader(new MemoryStream(ReadMessage(s, out type)));
                if (type == 0x12)       // PRELOGIN: version 15.0.2000, ENCRYPTION = NOT_SUP
                    Send(s, new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 7, 0xD0, 0, 0, 2 });
                else if (type == 0x10)  // LOGIN7
                    Send(s, LoginReply());
                else if (type == 0x03)  // RPC
                    Send(s, Execute(r));
                else
                    throw new NotSupportedException("TDS message type " + type);
            }
        }
        catch (Exception e)
        {
            // Any failure, such as an unsupported message or type or a failing SQLite statement,
            // is logged and then closes the connection. SQL Server instead answers a failed
            // statement with an ERROR token and keeps the session open.
            if (!(e is EndOfStreamException))
                Console.Error.WriteLine(e);
            s.Close();
        }
    }

    static byte[] ReadMessage(Stream s, out int type)
    {
        var r = new BinaryReader(s);
        var message = new MemoryStream();
        byte[] header;
        do
        {
            header = r.ReadBytes(8);
            if (header.Length < 8)
                throw new EndOfStreamException();
            var body = r.ReadBytes((header[2] << 8 | header[3]) - 8);
            message.Write(body, 0, body.Length);
        } while ((header[1] & 1) == 0);
        type = header[0];
        return message.ToArray();
    }

    static void Send(Stream s, byte[] message)
    {
        int offset = 0;
        do
        {
            int n = Math.Min(message.Length - offset, 4088);
            var packet = new byte[n + 8];
            packet[0] = 4;
            packet[1] = (byte)(offset + n == message.Length ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            Array.Copy(message, offset, packet, 8, n);
            s.Write(packet, 0, packet.Length);
            offset += n;
        } while (offset < message.Length);
    }

    static byte[] LoginReply()
    {
        var m = new MemoryStream();
        var w = new BinaryWriter(m);
        w.Write((byte)0xE3);    // ENVCHANGE: collation
        w.Write((short)8);
        w.Write((byte)7);
        w.Write((byte)5);
        w.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 });    // SQL_Latin1_General_CP1_CI_AS
        w.Write((byte)0);
        string name = "SQLite stand-in";
        w.Write((byte)0xAD);    // LOGINACK: TDS 7.4
        w.Write((short)(10 + 2 * name.Length));
        w.Write((byte)1);
        w.Write(new byte[] { 0x74, 0, 0, 4 });
        WriteName(w, name);
        w.Write(new byte[] { 15, 0, 7, 0xD0 });
        WriteDone(w, 0);
        return m.ToArray();
    }

    static byte[] Execute(BinaryReader r)
    {
        r.ReadBytes(r.ReadInt32() - 4);     // ALL_HEADERS
        if (r.ReadUInt16() == 0xFFFF)       // sp_executesql by its id
            r.ReadUInt16();
        r.ReadUInt16();                     // option flags
        string sql = null;
        var cmd = new SqliteCommand(db);
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(2 * r.ReadByte()));
            r.ReadByte();                   // status flags
            object value = ReadValue(r);
            if (sql == null)
                sql = (string)value;        // then the unnamed declarations, then the named values
            else if (name.Length > 0)
                cmd.Parameters.AddWithValue(name, value);
        }
        cmd.CommandText = Regex.Replace(sql, @"(\w+)\s*\+=", "$1=$1+");
        var m = new MemoryStream();
        var w = new BinaryWriter(m);
        lock (db)
        {
            using (var reader = cmd.ExecuteReader())
            {
                if (reader.FieldCount == 0)
                {
                    WriteDone(w, reader.RecordsAffected);
                    return m.ToArray();
                }
                var rows = new List<object[]>();
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
                var types = new byte[reader.FieldCount];
                w.Write((byte)0x81);        // COLMETADATA
                w.Write((short)types.Length);
                for (int i = 0; i < types.Length; i++)
                {
                    object sample = rows.Select(v => v[i]).FirstOrDefault(v => !(v is DBNull));
                    // A column's type comes from its first non-null value. A DateTime gives
                    // DATETIMN, and every other column goes out as an 8-byte INTN, unlike SQL
                    // Server, which describes each column by its declared type.
                    types[i] = (byte)(sample is DateTime ? 0x6F : 0x26);
                    w.Write(0);
                    w.Write((short)1);      // nullable
                    w.Write(types[i]);
                    w.Write((byte)8);
                    WriteName(w, reader.GetName(i));
                }
                foreach (var row in rows)
                {
                    w.Write((byte)0xD1);    // ROW
                    for (int i = 0; i < types.Length; i++)
                        WriteValue(w, types[i], row[i]);
                }
                WriteDone(w, rows.Count);
            }
        }
        return m.ToArray();
    }

    // NVARCHAR, INTN and DATETIMN: the types that StateSite's statements and values take.
    static object ReadValue(BinaryReader r)
    {
        byte type = r.ReadByte();
        if (type == 0xE7)
        {
            r.ReadBytes(7);                 // max length, collation
            return Encoding.Unicode.GetString(r.ReadBytes(r.ReadUInt16()));
        }
        r.ReadBytes(2);                     // max length, length
        if (type == 0x26)
            return r.ReadInt32();
        if (type != 0x6F)
            throw new NotSupportedException("TDS type " + type);
        var d = Epoch.AddDays(r.ReadInt32()).AddTicks(r.ReadInt32() * 100000L / 3);
        return d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss");
    }

    // INTN for numbers, DATETIMN for dates: the types of StateSite's columns and sums.
    static void WriteValue(BinaryWriter w, byte type, object v)
    {
        if (v is DBNull)
            w.Write((byte)0);
        else if (type == 0x26)
        {
            w.Write((byte)8);
            w.Write(Convert.ToInt64(v));
        }
        else
        {
            var t = (DateTime)v - Epoch;
            w.Write((byte)8);
            w.Write(t.Days);
            w.Write((int)(t.Ticks % TimeSpan.TicksPerDay * 3 / 100000));
        }
    }

    static void WriteName(BinaryWriter w, string name)
    {
        w.Write((byte)name.Length);
        w.Write(Encoding.Unicode.GetBytes(name));
    }

    static void WriteDone(BinaryWriter w, long rows)
    {
        w.Write((byte)0xFD);
        w.Write((short)0x10);   // DONE_COUNT
        w.Write((short)0);
        w.Write(rows);
    }
}
