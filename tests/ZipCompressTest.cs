using System;
using System.Buffers.Binary;
using System.Text;
using ICSharpCode.SharpZipLib.Checksum;
using Xunit;

public class ZipCompressTest
{
	[Fact]
	public void CompressedTextBase64DecompressesBack()
	{
		string text = "{\"score\":1234,\"nick\":\"brawler\"}";
		byte[] bytes = ZipCompress.Compress(text);
		string packed = Convert.ToBase64String(bytes);
		Assert.Equal(text, ZipCompress.Decompress(packed));
		// The packed form ends with the zlib stream's checksum of the text: nothing of the buffer behind it.
		var adler = new Adler32();
		adler.Update(Encoding.UTF8.GetBytes(text));
		Assert.Equal(adler.Value, BinaryPrimitives.ReadUInt32BigEndian(bytes.AsSpan(bytes.Length - 4)));
	}
}
