/*
 * Wraps Unity's Social API for Game Center achievements and leaderboards behind one lazily created
 * shared instance. Achievements are cached in a private array: LoadAchievements fills it through
 * ProcessLoadedAchievements after a progress report succeeds, a reset succeeds or authentication
 * succeeds. GetAchievement and IsAchievementComplete read that cache, and AddAchievementProgress
 * and ReportAchievementProgress use them to turn an increment into a total and to skip completed
 * achievements. The leaderboard calls and the two UI calls first check that the local user is
 * authenticated, and report their results through the delegates declared here.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterSingleton
{
    /// <summary>
    /// Callback for CreateLeaderboard; receives the result of the leaderboard's LoadScores.
    /// </summary>
    public delegate void DidLoadLeaderboard(bool result);
    /// <summary>
    /// Callback for ReportScore; receives the leaderboard ID as well, so one handler can serve
    /// several boards.
    /// </summary>
    public delegate void DidReportScore(bool success, string ID);
    static GameCenterSingleton instance;
    /// <summary>
    /// Cache from the last achievement load; null until a non-empty load arrives, and cleared again
    /// before each load result or after a reset.
    /// </summary>
    IAchievement[] achievements = null;
    /// <summary>
    /// Set only by CreateLeaderboard and exposed through Leaderboard; each call replaces it.
    /// </summary>
    ILeaderboard leaderboard = null;

	public GameCenterSingleton() {}
    public static GameCenterSingleton Instance
    {
        get
        {
            // Created on first access only, and Initialize runs once, right after creation.
            if (instance == null)
            {
                instance = new GameCenterSingleton();
                instance.Initialize();
            }

            return instance;
        }
    }
	
	public ILeaderboard Leaderboard{ get{ return leaderboard;}}

    public void Initialize()
    {
    }

    public bool IsUserAuthenticated()
    {
        return false;
    }
	
    /// <summary>
    /// Opens the system achievements screen only when IsUserAuthenticated returns true.
    /// </summary>
    public void ShowAchievementUI()
    {
        if ( IsUserAuthenticated() )
        {
            Social.ShowAchievementsUI();
        }
    }
	
    public void ShowLeaderboardUI()
    {
        if ( IsUserAuthenticated() )
        {
            Social.ShowLeaderboardUI();
        }
    }

    /// <summary>
    /// Reports a total built from the cached progress, e.g. cached 40 plus 10 reports 50; with no
    /// cached entry the increment itself is reported as the total.
    /// </summary>
    public bool AddAchievementProgress(string achievementID, float percentageToAdd)
    {
        IAchievement a = GetAchievement(achievementID);
        if (a != null)
            return ReportAchievementProgress(achievementID, (float)a.percentCompleted + percentageToAdd);
        else
            return ReportAchievementProgress(achievementID, percentageToAdd);
    }
    /// <summary>
    /// Reports the achievement progress.
    /// </summary>
    /// <param name='achievementID'>
    /// Achievement to excute.
    /// </param>
    /// <param name='progressCompleted'>
    /// Progress completed.
    /// </param>
    public bool ReportAchievementProgress(string achievementID, float progressCompleted)
    {
        // Without an authenticated local user nothing is sent and false is returned.
        if (Social.localUser.authenticated)
        {
            // An achievement already cached as completed is not reported again and counts as
            // success.
            if (!IsAchievementComplete(achievementID))
            {
				bool success = false;
                // On success the callback reloads the achievement cache so later increments start
                // from the new value.
                Social.ReportProgress(achievementID, progressCompleted, (bool result) => {
                    if (result)
					{
						success = true;
						LoadAchievements();
						Debug.Log("Successfully reported progress");
					}
                    else
					{
						success = false;
						Debug.Log("Failed to report progress");
					}
                });
				// Returns the flag as it stands when ReportProgress returns, so it is true only if
				// the callback already ran with success.
				return success;
            }
			return true;
        }
        else
        {
            Debug.Log("ERROR: GameCenter user not authenticated");
			return false;
        }
    }

    /// <summary>
    /// Resets the achievements.
    /// </summary>
    public void ResetAchievements()
    {
        // Uses the Game Center specific platform call; on completion ResetAchievementsHandler
        // reloads the cache.
        GameCenterPlatform.ResetAllAchievements(ResetAchievementsHandler);
    }

    /// <summary>
    /// Loads the achievements and stores into achievements
    /// </summary>
    private void LoadAchievements()
    {
        // Loads asynchronously; the cache is replaced only when ProcessLoadedAchievements runs.
        Social.LoadAchievements(ProcessLoadedAchievements);
    }

    /// <summary>
    /// Processes the authenication and gets achievements from Game Center after authenication succeeds.
    /// </summary>
    /// <param name='success'>
    /// If set to <c>true</c> success.
    /// </param>
    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
            // Request loaded achievements, and register a callback for processing them
            LoadAchievements();
            // Turns on Game Center's built-in banner for completed achievements.
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);

        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    private void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        // Clears the old cache first, so an empty result leaves the cache null rather than holding
        // stale entries.
        if (this.achievements != null)
        {
            this.achievements = null;

        }

        if (achievements.Length == 0)
            Debug.Log("Error: no achievements found");
        else
        {
            Debug.Log("Got " + achievements.Length + " achievements");
            this.achievements = achievements;
        }

    }

    /// <summary>
    /// Determines whether this instance is achievement complete the specified achievementID.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance is achievement complete the specified achievementID; otherwise, <c>false</c>.
    /// </returns>
    /// <param name='achievementID'>
    /// Achievement identifier.
    /// </param>
    private bool IsAchievementComplete(string achievementID)
    {
        if (achievements != null)
        {
            // Linear scan by ID; true only when a matching cached entry reports completed, so an
            // empty or unloaded cache gives false.
            foreach (IAchievement achievement in achievements)
            {
                if (achievement.id == achievementID)
                {
                    if (achievement.completed == true)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Gets the Achievement from ID
    /// </summary>
    /// <returns>
    /// The achievement.
    /// </returns>
    /// <param name='achievementID'>
    /// Achievement identifier.
    /// </param>
    private IAchievement GetAchievement(string achievementID)
    {
        // Returns the first cached entry with a matching ID, or null when none matches or nothing
        // is cached.
        if (achievements != null)
        {
            foreach (IAchievement achievement in achievements)
            {
                if (achievement.id == achievementID)
                {
                    return achievement;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Gets called when achievements are reset
    /// </summary>
    /// <param name='status'>
    /// If set to <c>true</c> success.
    /// </param>
    private void ResetAchievementsHandler(bool status)
    {
        // On success the stale cache is dropped and reloaded; on failure the cache is left as it
        // was.
        if (status)
        {
            if (achievements != null)
            {
                achievements = null;
            }

            LoadAchievements();
            Debug.Log("Achievements successfully resetted!");
        }
        else
        {
            Debug.Log("Achievements reset failure!");
        }
    }

    // Leaderboards
    public void ReportScore(long score, string leaderBoardID, DidReportScore del)
    {
        // When the user is not authenticated nothing is reported and del is never called.
        if (Social.localUser.authenticated)
        {
            Debug.Log("Reporting score " + score + " on leaderboard " + leaderBoardID);
            Social.ReportScore(score, leaderBoardID, (bool success) => {
                del(success, leaderBoardID);
            });
        }
    }

    public void LoadScores(string leaderBoardID)
    {
        if (Social.localUser.authenticated)
        {
            Debug.Log("Loading score from leaderboard " + leaderBoardID);
            // Scores are only written to the log; nothing is stored on this object.
            Social.LoadScores(leaderBoardID, (IScore[] scores) => {
                if (scores.Length > 0)
                {
                    Debug.Log("Got " + scores.Length + " scores");
                    string myScores = "Leaderboard:\n";
                    foreach (IScore score in scores)
                        myScores += "\t" + score.userID + " " + score.formattedValue + " " + score.date + "\n";
                    Debug.Log(myScores);
                }
                else
                    Debug.Log("No scores loaded");
            });
        }
    }

    public void CreateLeaderboard(string leaderBoardID, DidLoadLeaderboard del, int range = 1)
    {
        if (Social.localUser.authenticated)
        {
            // Replaces any earlier leaderboard object held here, even if its load has not
            // finished.
            leaderboard = Social.CreateLeaderboard();
            // Requests ranks starting at 1 with range entries, so the default of 1 asks for the
            // top entry only.
            leaderboard.range = new UnityEngine.SocialPlatforms.Range(1, range);
            leaderboard.id = leaderBoardID;
            // del receives the success flag of the load; the loaded scores stay on the stored
            // leaderboard.
            leaderboard.LoadScores((result) => {
                del(result);
            });
        }
    }
}
