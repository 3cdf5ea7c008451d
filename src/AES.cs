using System;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

/// <summary>
/// Rijndael with a 256-bit block in CBC mode, zero padding, Base64 text. Key and IV bytes (UTF-8)
/// are zero-padded (or cut) to 32 bytes.
/// </summary>
public static class AES
{
	public static string EncryptRJ256(string key, string iv, string text)
	{
		byte[] data = Encoding.UTF8.GetBytes(text);
		Array.Resize(ref data, (data.Length + 31) / 32 * 32);
		return Convert.ToBase64String(Run(true, key, iv, data));
	}

	// The zero padding is dropped here; HttpNetwork also cuts everything after the last '}'.
	public static string DecryptRJ256(string key, string iv, string base64)
	{
		return Encoding.UTF8.GetString(Run(false, key, iv, Convert.FromBase64String(base64))).TrimEnd('\0');
	}

	static byte[] Run(bool encrypt, string key, string iv, byte[] data)
	{
		var cbc = new CbcBlockCipher(new RijndaelEngine(256));
		cbc.Init(encrypt, new ParametersWithIV(new KeyParameter(Pad(key)), Pad(iv)));
		for (int i = 0; i + 32 <= data.Length; i += 32)
			cbc.ProcessBlock(data, i, data, i);
		return data;
	}

	static byte[] Pad(string s)
	{
		byte[] b = Encoding.UTF8.GetBytes(s);
		Array.Resize(ref b, 32);
		return b;
	}
}
