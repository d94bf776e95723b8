/*
 * Stores integers in Unity PlayerPrefs as strings, under the given name prefixed by a stable hash
 * of that name, with the value written as "<hash>$<value>". Reads split on '$' and parse the part
 * after it. Strings are stored under their plain key, and every write calls Save at once.
 */
using UnityEngine;
using System;

public static class KTPlayerPrefs
{
	public static void SetInt(string key, int val)

	{
		PlayerPrefs.SetString(GetKey(key), GetValue(val));
		PlayerPrefs.Save();
		
	}
	
	public static int GetInt(string key)
	{
		return GetActualValue(key);
	}
	
	public static void SetString(string key, string val)
	{
		PlayerPrefs.SetString(key, val);
		PlayerPrefs.Save();
	}
	
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}
	
	public static void Reset()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}
	
	
	private static int GetActualValue(string key)
	{
		string encryptedKey = GetKey(key);
		
		string val = PlayerPrefs.GetString(encryptedKey);
		if(val != null)
		{
			string[] split = val.Split(new char[]{'$'});
			
			// A stored string with no '$' reads as 0.
			if(split.Length>1)
			{
				string valString = split[1];
				
				int actualVal = 0;
				// If the text after '$' is not a valid integer, TryParse leaves actualVal at 0, so
				// the method returns 0.
				Int32.TryParse(valString,out actualVal);
				
				return actualVal;
			}
			else return 0;
		}
		else
		{
			return 0;
		}
		
		
	}
	
	private static string GetKey(string key)
	{
		// For example, "a" hashes to 624 and is stored under "624a".
		return string.Empty +StableHash(key)+key;
	}
	
	// string.GetHashCode changes from run to run on .NET, so saved keys take a hash that stays the same
	public static int StableHash(string text)
	{
		int hash = 17;
		// For example, "a" gives 17 * 31 + 97 = 624; unchecked lets long strings wrap around
		// instead of throwing.
		foreach (char c in text) hash = unchecked(hash * 31 + c);
		return hash;
	}
	
	private static string GetValue(int val)
	{
		// An int's hash code is the value itself, so 5 is stored as "5$5".
		return string.Empty +val.GetHashCode()+"$"+val;
	}
	
}
