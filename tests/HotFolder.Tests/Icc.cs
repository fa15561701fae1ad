/*
 * Builds a minimal ICC profile in memory and writes it to a file. The layout is a 128-byte header,
 * then a tag table, then three tag bodies placed end to end. Write first builds the tag bodies,
 * then derives each table offset from the sizes already placed. The header is built last, because
 * its first field is the total length, which is only known after the table loop. Every integer is
 * written big-endian.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>Writes small ICC profiles: a printer profile made on 2019-05-17 on MSFT, with desc, cprt and tech tags.</summary>
static class Icc
{
    static byte[] Ascii(string s) { return Encoding.ASCII.GetBytes(s); }

    /// <summary>
    /// Big-endian order, most significant byte first, as ICC requires; for example 300 becomes 00
    /// 00 01 2C.
    /// </summary>
    static byte[] Int(int i) { return new[] { (byte)(i >> 24), (byte)(i >> 16), (byte)(i >> 8), (byte)i }; }

    static byte[] Join(params byte[][] parts) { return parts.SelectMany(p => p).ToArray(); }

    public static void Write(string file, int major, string description)
    {
        byte[] text = Encoding.BigEndianUnicode.GetBytes(description);
        // Major version 4 and up gets an 'mluc' body with one record: count 1, record size 12,
        // "enUS", byte length, then offset 28 (8-byte type field, 4 count, 4 size, one 12-byte
        // record). Older versions get 'desc' with an ASCII count that includes the terminating
        // zero.
        byte[][] tags =
        {
            major >= 4
                ? Join(Ascii("mluc\0\0\0\0"), Int(1), Int(12), Ascii("enUS"), Int(text.Length), Int(28), text)
                : Join(Ascii("desc\0\0\0\0"), Int(description.Length + 1), Ascii(description + "\0")),
            Ascii("text\0\0\0\0Copyright 2019 Kiosk\0"),
            Ascii("sig \0\0\0\0dsub\0"),
        };
        string[] names = { "desc", "cprt", "tech" };
        // Tag data starts after the header, the 4-byte count and one 12-byte entry per tag: 128 +
        // 4 + 36 = 168 for three tags.
        int offset = 128 + 4 + 12 * tags.Length;
        byte[] table = Int(tags.Length);
        // The increment adds each body's length after its entry is written, so when the loop ends
        // offset equals the whole file size.
        for (int i = 0; i < tags.Length; offset += tags[i].Length, i++)
        {
            table = Join(table, Ascii(names[i]), Int(offset), Int(tags[i].Length));
        }
        // Fields in order: size, CMM "none", version bytes (major, then 0x20), class "prtr",
        // colour space "RGB ", PCS "Lab ", six 16-bit creation-date fields, "acsp", platform
        // "MSFT", and 84 zero bytes, for 4+4+4+12+12+8+84 = 128.
        byte[] header = Join(Int(offset), Ascii("none"), new byte[] { (byte)major, 0x20, 0, 0 }, Ascii("prtrRGB Lab "),
            new byte[] { 0x07, 0xE3, 0, 5, 0, 17, 0, 0, 0, 0, 0, 0 }, Ascii("acspMSFT"), new byte[84]);
        File.WriteAllBytes(file, Join(new[] { header, table }.Concat(tags).ToArray()));
    }
}
