/*
 * STAND-IN for SQL Server, which cannot be had here. It listens on loopback (127.0.0.1 and, where
 * the machine has it, ::1), port 1433, and speaks only as much of the TDS protocol as the client
 * in Mono's System.Data needs: it answers PRELOGIN saying that encryption is not supported, LOGIN7
 * with a LOGINACK for TDS 7.4, and each SQL batch.
 *
 * Its tables are the files <TABLE>.csv in the folder that its first argument names: the first line
 * holds the column names, each further line one row, values separated by commas. It answers
 * "SELECT [TOP n] <columns or *> FROM <table>" with those rows, each column as NVARCHAR; a table or
 * column that it does not hold gets an error, as SQL Server answers; any other statement is only
 * acknowledged. It prints every statement it receives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServer
{
    class Program
    {
        private static readonly Regex Select = new Regex(@"^\s*SELECT\s+(?:TOP\s+(\d+)\s+)?(.+?)\s+FROM\s+\[?(\w+)\]?\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static string folder;

        static void Main(string[] args)
        {
            folder = args[0];
            foreach (IPAddress address in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
            {
                TcpListener listener = new TcpListener(address, 1433);
                try
                {
                    listener.Start();
                }
                catch (SocketException)
                {
                    continue; // no IPv6 on this machine
                }
                new Thread(() =>
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => Serve(client)).Start();
                    }
                }).Start();
            }
            Console.WriteLine("SQL Server stand-in listening on port 1433");
        }

        /// <summary>Answers each message of one connection until the client closes it.</summary>
        static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                byte type;
                byte[] message;
                while ((message = Receive(stream, out type)) != null)
                {
                    if (type == 0x12)
                    {
                        Send(stream, PreLoginResponse());
                    }
                    else if (type == 0x10)
                    {
                        Send(stream, LoginAck());
                    }
                    else if (type == 0x01)
                    {
                        int headers = BitConverter.ToInt32(message, 0); // ALL_HEADERS, its length included
                        Send(stream, Batch(Encoding.Unicode.GetString(message, headers, message.Length - headers)));
                    }
                    else
                    {
                        Send(stream, Done(0, 0, 0));
                    }
                }
            }
        }

        /// <summary>Reads the packets of one message: its type and the payloads joined, null at the end of the stream.</summary>
        static byte[] Receive(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header, 8))
                {
                    return null;
                }
                type = header[0];
                byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFully(stream, payload, payload.Length))
                {
                    return null;
                }
                message.Write(payload, 0, payload.Length);
            }
            while ((header[1] & 0x01) == 0); // until the end-of-message status
            return message.ToArray();
        }

        static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            for (int read = 0, n; read < count; read += n)
            {
                if ((n = stream.Read(buffer, read, count - read)) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Sends a tabular result in packets of at most 4096 bytes.</summary>
        static void Send(Stream stream, byte[] message)
        {
            byte packet = 1;
            int offset = 0;
            do
            {
                int length = Math.Min(4096 - 8, message.Length - offset);
                bool last = offset + length == message.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packet++, 0 }, 0, 8);
                stream.Write(message, offset, length);
                offset += length;
            }
            while (offset < message.Length);
        }

        static byte[] PreLoginResponse()
        {
            // Options VERSION, ENCRYPTION, INSTOPT, THREADID and MARS, each token, offset and length, then their data.
            byte[][] options = { new byte[] { 15, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
            MemoryStream response = new MemoryStream();
            int offset = options.Length * 5 + 1;
            for (int token = 0; token < options.Length; token++)
            {
                response.Write(new byte[] { (byte)token, (byte)(offset >> 8), (byte)offset, 0, (byte)options[token].Length }, 0, 5);
                offset += options[token].Length;
            }
            response.WriteByte(0xFF);
            foreach (byte[] option in options)
            {
                response.Write(option, 0, option.Length);
            }
            return response.ToArray();
        }

        static byte[] LoginAck()
        {
            MemoryStream ack = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ack);
            writer.Write((byte)0x01); // SQL interface
            writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
            WriteBVarChar(writer, "SQL Server stand-in");
            writer.Write(new byte[] { 15, 0, 0, 0 });
            return Token(0xAD, ack.ToArray()).Concat(Done(0, 0, 0)).ToArray();
        }

        /// <summary>Answers one SQL batch: the rows of a SELECT of a table that it holds, an error or only a DONE.</summary>
        static byte[] Batch(string sql)
        {
            Console.WriteLine(sql);
            Match select = Select.Match(sql);
            if (!select.Success)
            {
                return Done(0, 0, 0);
            }
            string table = select.Groups[3].Value;
            string file = Directory.GetFiles(folder, "*.csv").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(table, StringComparison.OrdinalIgnoreCase));
            if (file == null)
            {
                return Error(208, String.Format("Invalid object name '{0}'.", table));
            }
            string[] lines = File.ReadAllLines(file).Where(line => line.Trim().Length > 0).ToArray();
            List<string> names = lines[0].Split(',').Select(name => name.Trim()).ToList();
            List<int> columns = new List<int>();
            foreach (string column in select.Groups[2].Value.Split(',').Select(c => c.Trim().Trim('[', ']')))
            {
                int index = names.FindIndex(name => name.Equals(column, StringComparison.OrdinalIgnoreCase));
                if (column == "*")
                {
                    columns.AddRange(Enumerable.Range(0, names.Count));
                }
                else if (index < 0)
                {
                    return Error(207, String.Format("Invalid column name '{0}'.", column));
                }
                else
                {
                    columns.Add(index);
                }
            }
            List<string[]> rows = lines.Skip(1).Select(line => line.Split(',')).Take(select.Groups[1].Success ? int.Parse(select.Groups[1].Value) : int.MaxValue).ToList();

            MemoryStream result = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(result);
            writer.Write((byte)0x81); // COLMETADATA
            writer.Write((ushort)columns.Count);
            foreach (int column in columns)
            {
                writer.Write(0); // user type
                writer.Write((ushort)0x0001); // nullable
                writer.Write((byte)0xE7); // NVARCHAR of up to 8000 bytes, collation Latin1_General (LCID 1033)
                writer.Write((ushort)8000);
                writer.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 });
                WriteBVarChar(writer, names[column]);
            }
            foreach (string[] row in rows)
            {
                writer.Write((byte)0xD1); // ROW
                foreach (int column in columns)
                {
                    byte[] value = Encoding.Unicode.GetBytes(column < row.Length ? row[column].Trim() : "");
                    writer.Write((ushort)value.Length);
                    writer.Write(value);
                }
            }
            writer.Write(Done(0x0010, 0xC1, rows.Count)); // DONE_COUNT of a SELECT
            return result.ToArray();
        }

        /// <summary>An ERROR token of severity 16, as SQL Server sends for a name it does not know, and a DONE_ERROR.</summary>
        static byte[] Error(int number, string message)
        {
            MemoryStream error = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(error);
            writer.Write(number);
            writer.Write((byte)1); // state
            writer.Write((byte)16); // class
            writer.Write((ushort)message.Length);
            writer.Write(Encoding.Unicode.GetBytes(message));
            WriteBVarChar(writer, "localhost");
            WriteBVarChar(writer, "");
            writer.Write(1); // line number
            return Token(0xAA, error.ToArray()).Concat(Done(0x0002, 0xC1, 0)).ToArray();
        }

        static byte[] Done(ushort status, ushort command, long rowCount)
        {
            MemoryStream done = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(done);
            writer.Write((byte)0xFD);
            writer.Write(status);
            writer.Write(command);
            writer.Write(rowCount);
            return done.ToArray();
        }

        /// <summary>A token whose data follows its two-byte length.</summary>
        static byte[] Token(byte type, byte[] data)
        {
            return new[] { type, (byte)data.Length, (byte)(data.Length >> 8) }.Concat(data).ToArray();
        }

        static void WriteBVarChar(BinaryWriter writer, string text)
        {
            writer.Write((byte)text.Length);
            writer.Write(Encoding.Unicode.GetBytes(text));
        }
    }
}
