/*
 * Lazily created singleton that resolves the expansion directory and main OBB path on first
 * access, then offers a coroutine that requests the OBB download if missing and polls until the
 * path resolves.
 */
using UnityEngine;
using System.Collections;

public class ExpansionFileManager
{
    

    #region Fields (3) 

    private string expPath; 
    private static ExpansionFileManager instance; 
    private string mainPath; 
    #endregion Fields 

    #region Constructors (1) 

    private ExpansionFileManager()
    {
        expPath = GooglePlayDownloader.GetExpansionFilePath();
        // A null result means the main OBB is not present yet, which is what DownloadExpac checks.
        mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
    }

    #endregion Constructors 

    #region Properties (1) 

    public static ExpansionFileManager Instance
    {
        get
        {
            if(null == instance)
                instance = new ExpansionFileManager();

            return instance;
        }
    }

    #endregion Properties 

    #region Methods (1) 

    // Public Methods (1) 

    public IEnumerator DownloadExpac()
    {
        if(mainPath == null)
        {
            GooglePlayDownloader.FetchOBB();
        }
            
        // Because this is a do-while, even an already known path costs one half-second wait and a
        // recheck before the coroutine ends.
        do
        {
            yield return new WaitForSeconds(.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        }
        while(mainPath == null);
    }

    #endregion Methods 
}
