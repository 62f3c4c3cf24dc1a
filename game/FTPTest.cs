using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Uploads the play history not sent yet, with the device's details, as one JSON file named after
/// the device and the time, into the folder at the address in the UPLOAD_URL setting (ftp://,
/// http:// or file://). Without the setting the upload fails. done is set either way.
/// </summary>
public class FTPTest
{
	public static bool done;

	public static IEnumerator UploadFile()
	{
		PlayerProgress progress = PlayerProgress.GetInstance();
		string url = Environment.GetEnvironmentVariable("UPLOAD_URL");
		int count = progress.playHistory.Count;
		int timestamp = PlayerInformation.getCurrentTimeInSeconds();
		Dictionary<string, object> upload = new Dictionary<string, object>();
		upload["devicePlatform"] = progress.devicePlatform;
		upload["deviceOS"] = progress.deviceOS;
		upload["gameVersion"] = progress.gameVersion;
		upload["uniqueID"] = progress.uniqueID;
		// The stack enumerates newest first; the entries past the sent length go oldest first.
		upload["playHistory"] = progress.playHistory.Take(count - progress.lastPlayHistoryUploadLength).Reverse().ToArray();
		string json = JsonWriter.Serialize(upload);
		Task task = Task.Run(delegate
		{
			if (url == null)
			{
				throw new InvalidOperationException("UPLOAD_URL is not set");
			}
			new WebClient().UploadString(new Uri(url.TrimEnd('/') + "/" + progress.uniqueID + "_" + timestamp + ".json"), json);
		});
		while (!task.IsCompleted)
		{
			yield return null;
		}
		if (task.Status == TaskStatus.RanToCompletion)
		{
			progress.lastPlayHistoryUploadLength = count;
			progress.uploadTimestamp = timestamp;
		}
		else
		{
			Debug.Log("Upload failed: " + task.Exception.GetBaseException().Message);
		}
		done = true;
	}
}
