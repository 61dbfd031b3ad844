// Stand-in for a SQL Server, which can't be had here: the server that program two's
// SqlServerClient reaches by connection string over Mono's System.Data.SqlClient. It is no
// database engine of its own: it listens on 127.0.0.1 at the port given first on its command line
// and runs each SQL batch on the SQLite file given second (for example the OEM sample), through
// ../SqliteCatalog.cs (the INFORMATION_SCHEMA views and TOP (n)), as the other two stand-ins do.
// It speaks only the part of SQL Server's wire protocol (TDS) that SqlConnection.Open and
// SqlDataAdapter.Fill use: the pre-login answer (no encryption), the sign-in answer (any user name
// and password; the catalogue name is not used) and SQL batches. A result column goes back as a
// 64-bit integer, a float, bytes or text, as its values are; a SQLite error goes back as a SQL
// Server error. One thread per client.
//     mono SqlServerStub.exe 1433 /tmp/oem.db
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace Stubs
{
	public static class SqlServerStub
	{
		private const byte SQL_BATCH = 0x01, LOGIN = 0x10, PRE_LOGIN = 0x12, REPLY = 0x04;
		private const byte INTN = 0x26, FLTN = 0x6D, BIGVARBINARY = 0xA5, NVARCHAR = 0xE7;
		private const ushort DONE_ERROR = 0x02, DONE_MORE = 0x01, DONE_COUNT = 0x10;
		private const int PACKET_DATA = 4088;
		private const string NAME = "SqlServerStub";
		private static readonly byte[] VERSION = { 15, 0, 0x07, 0xD0 };
		private static readonly byte[] COLLATION = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

		public static void Main(string[] args)
		{
			var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
			listener.Start();
			Console.WriteLine("listening on 127.0.0.1:" + args[0] + ", running SQL on " + args[1]);
			while (true) {
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => Serve(client, args[1])) { IsBackground = true }.Start();
			}
		}

		private static void Serve(TcpClient client, string file)
		{
			try {
				using (client)
				using (NetworkStream stream = client.GetStream())
				using (var db = new SqliteConnection("Data Source=" + file + ";FailIfMissing=True")) {
					db.Open();
					SqliteCatalog.AttachInformationSchema(db);
					byte type;
					byte[] message;
					while ((message = Receive(stream, out type)) != null) {
						switch (type) {
							case PRE_LOGIN:
								Send(stream, PreLoginAnswer());
								break;
							case LOGIN:
								Send(stream, LoginAnswer());
								break;
							case SQL_BATCH:
								Send(stream, RunBatch(db, message));
								break;
						}
					}
				}
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// One whole message, its packets joined; null when the client has gone.
		/// </summary>
		private static byte[] Receive(Stream stream, out byte type)
		{
			var message = new MemoryStream();
			var header = new byte[8];
			type = 0;
			do {
				if (!ReadFully(stream, header)) {
					return null;
				}
				type = header[0];
				var data = new byte[(header[2] << 8 | header[3]) - header.Length];
				if (!ReadFully(stream, data)) {
					return null;
				}
				message.Write(data, 0, data.Length);
			} while ((header[1] & 1) == 0);
			return message.ToArray();
		}

		private static bool ReadFully(Stream stream, byte[] buffer)
		{
			for (int done = 0, read; done < buffer.Length; done += read) {
				if ((read = stream.Read(buffer, done, buffer.Length - done)) == 0) {
					return false;
				}
			}
			return true;
		}

		private static void Send(Stream stream, byte[] message)
		{
			byte id = 1;
			for (int at = 0; ; at += PACKET_DATA) {
				int size = Math.Min(PACKET_DATA, message.Length - at);
				bool last = at + size == message.Length;
				var packet = new byte[8 + size];
				packet[0] = REPLY;
				packet[1] = (byte)(last ? 1 : 0);
				packet[2] = (byte)(packet.Length >> 8);
				packet[3] = (byte)packet.Length;
				packet[6] = id++;
				Buffer.BlockCopy(message, at, packet, 8, size);
				stream.Write(packet, 0, packet.Length);
				if (last) {
					return;
				}
			}
		}

		/// <summary>
		/// Option headers (id, offset and length, big-endian), 0xFF, then their values: VERSION,
		/// ENCRYPTION 2 (not supported, so no TLS follows), INSTOPT, THREADID (empty) and MARS.
		/// </summary>
		private static byte[] PreLoginAnswer()
		{
			return new byte[] {
				0, 0, 26, 0, 6,
				1, 0, 32, 0, 1,
				2, 0, 33, 0, 1,
				3, 0, 34, 0, 0,
				4, 0, 34, 0, 1,
				0xFF,
				VERSION[0], VERSION[1], VERSION[2], VERSION[3], 0, 0,
				2, 0, 0 };
		}

		private static byte[] LoginAnswer()
		{
			var reply = new BinaryWriter(new MemoryStream());
			Token(reply, 0xAD, w => {
				w.Write((byte)1);
				w.Write(new byte[] { 0x74, 0, 0, 4 });
				WriteName(w, NAME);
				w.Write(VERSION);
			});
			WriteDone(reply, 0, 0);
			return ((MemoryStream)reply.BaseStream).ToArray();
		}

		/// <summary>
		/// The headers' total length (4 bytes, itself included), then the SQL in UTF-16.
		/// </summary>
		private static byte[] RunBatch(SqliteConnection db, byte[] message)
		{
			int headers = BitConverter.ToInt32(message, 0);
			string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
			var reply = new BinaryWriter(new MemoryStream());
			try {
				using (var command = new SqliteCommand(SqliteCatalog.TranslateTop(sql), db))
				using (SqliteDataReader reader = command.ExecuteReader()) {
					do {
						if (reader.FieldCount > 0) {
							WriteResult(reply, reader);
						}
					} while (reader.NextResult());
					WriteDone(reply, DONE_COUNT, Math.Max(reader.RecordsAffected, 0));
				}
			} catch (Exception e) {
				reply = new BinaryWriter(new MemoryStream());
				WriteError(reply, e.Message);
				WriteDone(reply, DONE_ERROR, 0);
			}
			return ((MemoryStream)reply.BaseStream).ToArray();
		}

		private static void WriteResult(BinaryWriter w, SqliteDataReader reader)
		{
			var rows = new List<object[]>();
			while (reader.Read()) {
				var row = new object[reader.FieldCount];
				reader.GetValues(row);
				rows.Add(row);
			}
			var types = new byte[reader.FieldCount];
			w.Write((byte)0x81);
			w.Write((ushort)types.Length);
			for (int i = 0; i < types.Length; i++) {
				types[i] = ColumnType(rows.Select(row => row[i]));
				w.Write(0);
				w.Write((ushort)1);
				w.Write(types[i]);
				if (types[i] == INTN || types[i] == FLTN) {
					w.Write((byte)8);
				} else {
					w.Write(ushort.MaxValue);
					if (types[i] == NVARCHAR) {
						w.Write(COLLATION);
					}
				}
				WriteName(w, reader.GetName(i));
			}
			foreach (object[] row in rows) {
				w.Write((byte)0xD1);
				for (int i = 0; i < types.Length; i++) {
					WriteValue(w, types[i], row[i]);
				}
			}
			WriteDone(w, DONE_COUNT | DONE_MORE, rows.Count);
		}

		/// <summary>
		/// Integers, numbers (integers and floats), bytes, or else text.
		/// </summary>
		private static byte ColumnType(IEnumerable<object> values)
		{
			List<byte> types = values.Where(v => !(v is DBNull)).Select(v =>
				v is byte[] ? BIGVARBINARY
				: v is double || v is float || v is decimal ? FLTN
				: v is long || v is int || v is short || v is byte || v is bool ? INTN
				: NVARCHAR).Distinct().ToList();
			if (types.Count == 1) {
				return types[0];
			}
			return types.Count == 2 && types.Contains(INTN) && types.Contains(FLTN) ? FLTN : NVARCHAR;
		}

		private static void WriteValue(BinaryWriter w, byte type, object value)
		{
			bool isNull = value is DBNull;
			switch (type) {
				case INTN:
				case FLTN:
					w.Write((byte)(isNull ? 0 : 8));
					if (!isNull) {
						if (type == INTN) {
							w.Write(Convert.ToInt64(value));
						} else {
							w.Write(Convert.ToDouble(value));
						}
					}
					break;
				default:
					if (isNull) {
						w.Write(ulong.MaxValue);
						break;
					}
					// Partly length-prefixed: the whole length, one chunk, then a zero chunk length.
					byte[] bytes = type == BIGVARBINARY ? (byte[])value
						: Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
					w.Write((long)bytes.Length);
					if (bytes.Length > 0) {
						w.Write(bytes.Length);
						w.Write(bytes);
					}
					w.Write(0);
					break;
			}
		}

		private static void WriteError(BinaryWriter reply, string message)
		{
			Token(reply, 0xAA, w => {
				w.Write(50000);
				w.Write((byte)1);
				w.Write((byte)16);
				w.Write((ushort)message.Length);
				w.Write(Encoding.Unicode.GetBytes(message));
				WriteName(w, NAME);
				WriteName(w, "");
				w.Write(1);
			});
		}

		private static void WriteDone(BinaryWriter w, int status, long count)
		{
			w.Write((byte)0xFD);
			w.Write((ushort)status);
			w.Write((ushort)0);
			w.Write(count);
		}

		/// <summary>
		/// A token whose body follows its 2-byte length.
		/// </summary>
		private static void Token(BinaryWriter w, byte token, Action<BinaryWriter> writeBody)
		{
			var body = new MemoryStream();
			writeBody(new BinaryWriter(body));
			w.Write(token);
			w.Write((ushort)body.Length);
			w.Write(body.ToArray());
		}

		private static void WriteName(BinaryWriter w, string name)
		{
			w.Write((byte)name.Length);
			w.Write(Encoding.Unicode.GetBytes(name));
		}
	}
}
