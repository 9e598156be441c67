using System.Security.Cryptography;
using System.Text;

public static class Utilities {

	/// <summary>
	/// PlayerPrefs key of the coin balance's hash.
	/// </summary>
	public static string moneyVerifyField = "moneyVerify";

	/// <summary>
	/// Lower-case hex MD5 of the text's UTF-8 bytes.
	/// </summary>
	public static string Md5Sum(string strToEncrypt) {
		byte[] hashBytes = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		StringBuilder hashString = new StringBuilder();
		foreach (byte b in hashBytes) {
			hashString.Append(b.ToString("x2"));
		}
		return hashString.ToString();
	}
}
