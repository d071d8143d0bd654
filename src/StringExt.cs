/*
 * String helpers for capitalizing, numbered name variants, UTF-8 Base64 round trips and SHA-1 hex
 * digests.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public static class StringExt
{
	public static string Capitalize(this string self)
	{
		// self[0] throws on an empty string.
		return char.ToUpper(self[0]) + self.Substring(1);
	}
	
	public static string Variation(this string self, int v)
	{
		// "run".Variation(7) gives "run_0007"; numbers longer than four digits are not cut.
		return self + "_" + v.ToString().PadLeft(4, '0');
	}
	
	public static string ToBase64(this string self)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(self);
		return Convert.ToBase64String(bytes);
	}
	
	public static string FromBase64(this string self)
	{
		byte[] bytes = Convert.FromBase64String(self);
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}
	
	public static string ToSHA1(this string self)
	{
		var sha1 = new SHA1Managed();
		byte[] bytes = Encoding.UTF8.GetBytes(self);
		byte[] hash = sha1.ComputeHash(bytes);
		string hex = string.Empty;
		
		// Each byte becomes two lowercase hex digits, so the 20-byte SHA-1 digest gives 40
		// characters.
		for (int i = 0; i < hash.Length; ++i)
			hex += string.Format("{0:x2}", hash[i]);
		
		return hex;
	}
}
