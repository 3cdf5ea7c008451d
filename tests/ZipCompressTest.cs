using System;
using Xunit;

public class ZipCompressTest
{
	[Fact]
	public void CompressedTextBase64DecompressesBack()
	{
		string text = "{\"score\":1234,\"nick\":\"brawler\"}";
		string packed = Convert.ToBase64String(ZipCompress.Compress(text));
		Assert.Equal(text, ZipCompress.Decompress(packed));
	}
}
