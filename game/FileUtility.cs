using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// Reads and writes the data files. Saved files live in persistentDataPath as AES-encrypted JSON
/// (a fresh IV before the cipher text); internal defaults ship as plain JSON text assets.
/// </summary>
public class FileUtility
{
	public enum FileType { GameConfig, PlayerProgress, Settings }

	static readonly byte[] key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("FileUtility save key"));

	static string SavePath(FileType type)
	{
		return Path.Combine(Application.persistentDataPath, type + ".sav");
	}

	/// <summary>
	/// A missing file throws FileNotFoundException; one that cannot be decrypted or parsed throws
	/// FormatException.
	/// </summary>
	public static T ReadEncrypted<T>(FileType type, bool internalFile)
	{
		string path = SavePath(type);
		TextAsset asset = internalFile ? Resources.Load(type.ToString()) as TextAsset : null;
		if (internalFile ? asset == null : !File.Exists(path))
		{
			throw new FileNotFoundException("No " + type + " file", internalFile ? type.ToString() : path);
		}
		try
		{
			T obj = JsonReader.Deserialize<T>(internalFile ? asset.text : Decrypt(File.ReadAllBytes(path)));
			if (obj == null)
			{
				throw new FormatException("Empty " + type + " file");
			}
			return obj;
		}
		catch (FormatException)
		{
			throw;
		}
		catch (Exception e)
		{
			throw new FormatException("Unreadable " + type + " file: " + e.Message, e);
		}
	}

	public static void WriteEncrypted(object obj, FileType type)
	{
		byte[] plain = Encoding.UTF8.GetBytes(JsonWriter.Serialize(obj));
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
			byte[] data = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(data, 0);
			cipher.CopyTo(data, aes.IV.Length);
			File.WriteAllBytes(SavePath(type), data);
		}
	}

	static string Decrypt(byte[] data)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			aes.IV = new ArraySegment<byte>(data, 0, 16).ToArray();
			return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16));
		}
	}
}
