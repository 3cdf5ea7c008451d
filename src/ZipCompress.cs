/*
 * Deflates UTF-8 text behind a 4-byte length prefix and inflates such data back from Base64 input.
 */
using System;
using System.Text;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

public static class ZipCompress
{
    public static byte[] Compress(string d)
    {
        using (MemoryStream memStream = new MemoryStream())
        {
            byte[] data = Encoding.UTF8.GetBytes(d);

            BinaryWriter bWriter = new BinaryWriter(memStream);
            DeflaterOutputStream s = new DeflaterOutputStream(memStream);

            // The length goes first, uncompressed, as a little-endian int: a 5-character ASCII
            // string writes 5 before the deflated bytes.
            bWriter.Write(data.Length);
            s.Write(data, 0, data.Length);

            s.Flush();
            // Closing the deflater finishes the compressed stream, and ToArray still returns the
            // bytes even if the MemoryStream is closed.
            s.Close();

            return memStream.ToArray();
        }
    }

    public static string Decompress(string data)
    {
        byte[] bytes = null;

        MemoryStream memStream = new MemoryStream(Convert.FromBase64String(data));
        InflaterInputStream s = new InflaterInputStream(memStream);
        BinaryReader reader = new BinaryReader(memStream);

        // Read from the same stream before inflating, so the inflater starts right after the 4
        // prefix bytes.
        int len = reader.ReadInt32();
        if (len < 0)
            throw new InvalidDataException("Invalid length prefix.");

        using (MemoryStream output = new MemoryStream())
        {
            byte[] buffer = new byte[4096];
            int remaining = len;
            int read;
            // Stops once len bytes are read or the stream ends early, so a short stream gives
            // fewer bytes; e.g. len 10000 takes reads of at most 4096, 4096 and 1808.
            while (remaining > 0 && (read = s.Read(buffer, 0, Math.Min(buffer.Length, remaining))) > 0)
            {
                output.Write(buffer, 0, read);
                remaining -= read;
            }
            bytes = output.ToArray();
        }

        s.Close();
        memStream.Close();

        return Encoding.UTF8.GetString(bytes);
    }
}
