// Stands in for the Google Play expansion-file (OBB) downloader plug-in: the expansion folder is
// EXPANSION_FILE_PATH or a folder under the temp dir; nothing is downloaded.
using System;
using System.IO;

public static class GooglePlayDownloader
{
	public static string GetExpansionFilePath()
	{
		string path = Environment.GetEnvironmentVariable("EXPANSION_FILE_PATH");
		return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "expansion") : path;
	}

	// The main expansion file (main.<version>.<package>.obb) in that folder, or null while there is none.
	public static string GetMainOBBPath(string expansionPath)
	{
		if (!Directory.Exists(expansionPath))
			return null;
		string[] files = Directory.GetFiles(expansionPath, "main.*.obb");
		return files.Length > 0 ? files[0] : null;
	}

	public static void FetchOBB()
	{
	}
}
