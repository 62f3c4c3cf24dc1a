/*
 * Keeps the user's audio toggles, master volume and selected main character in one shared, lazily
 * loaded object. GetInstance reads the encrypted settings file on its first call. If that read
 * throws, it logs the kind of exception and reads again with the flag set to true, which the log
 * messages call the internal Settings file. SaveInstance writes that shared object back.
 */
using System;
using UnityEngine;
using System.IO;
using System.IO.IsolatedStorage;
using JsonFx.Json;

public class Settings
{
    static Settings instance;

    public bool iCloudEnabled;

    /// <summary>
    /// Should background music be played
    /// </summary>
    public bool musicVolume = true;

    /// <summary>
    /// Should sound effects be played
    /// </summary>
    public bool sfxVolume = true;

    /// <summary>
    /// Master volume
    /// </summary>
    public float masterVolume = 80f;

    public string currentSelectedMainCharacter;

    public static Settings GetInstance()
    {
        // Loading happens only on the first call, so later changes stay in memory until
        // SaveInstance writes them.
        if (instance == null)
        {
            try
            {
                instance = FileUtility.ReadEncrypted<Settings>(FileUtility.FileType.Settings, false);
            }
            catch (FileNotFoundException exception)
            {
                Debug.Log("FileNotFoundException caught: " + exception.Message + " Loading internal Settings file.");
                // If this fallback read throws as well, the exception leaves GetInstance and
                // instance stays null, so the next call tries again.
                instance = FileUtility.ReadEncrypted<Settings>(FileUtility.FileType.Settings, true);
            }
            catch (FormatException exception)
            {
                Debug.Log("FormatException caught: " + exception.Message + " Loading internal Settings file.");
                instance = FileUtility.ReadEncrypted<Settings>(FileUtility.FileType.Settings, true);
            }
            catch (IsolatedStorageException exception)
            {
                Debug.Log("IsolatedStorageException caught: " + exception.Message + " Loading internal Settings file.");
                instance = FileUtility.ReadEncrypted<Settings>(FileUtility.FileType.Settings, true);
            }
			catch (Exception)
			{
				Debug.Log("Other exception caught. Loading internal Settings file.");
				instance = FileUtility.ReadEncrypted<Settings>(FileUtility.FileType.Settings, true);
			}
		}
        return instance;
    }

    public void SaveInstance()
    {
        // Writes the static instance, whichever object this is called on.
        FileUtility.WriteEncrypted(instance, FileUtility.FileType.Settings);
    }
}
