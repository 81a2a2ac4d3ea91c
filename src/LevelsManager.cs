/*
 * Keeps level settings in a ScriptableObject loaded from Resources and stores each level's unlock
 * status and progress in PlayerPrefs. Every static settings property goes through Instance.
 * Instance loads the asset named LevelsManager on first use and falls back to a new instance with
 * default field values when no asset is found. The current level number is static state, set by
 * LoadLevel or LoadGameLevel.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class LevelsManager : ScriptableObject
{
    #region Constants
    private const string LevelsManagerPath = "Resources";
    private const string LevelsManagerAssetName = "LevelsManager";
    private const string LevelsManagerAssetExtension = ".asset";
    #endregion

    #region Members
    private static LevelsManager instance;

    [SerializeField]
    private bool oneSceneForAllLevels;
    [SerializeField]
    private int levelsCount;
    [SerializeField]
    private bool useStars;

    private static int currentLevel;

    #endregion

    #region Properties
    public static LevelsManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Resources.Load takes a name relative to a Resources folder, without extension,
                // so the asset must be named LevelsManager at the root of one.
                instance = Resources.Load<LevelsManager>(LevelsManagerAssetName);
                if (instance == null)
                    instance = CreateInstance<LevelsManager>();
            }

            return instance;
        }
    }

    public static bool OneSceneForAllLevels
    {
        get { return Instance.oneSceneForAllLevels; }
        private set { Instance.oneSceneForAllLevels = value; }
    }

    public static int LevelsCount
    {
        get { return Instance.levelsCount; }
        private set { Instance.levelsCount = value; }
    }

    public static bool HasLevels
    {
        // True only with two or more levels; a single level counts as having no level list.
        get { return Instance.levelsCount > 1; }
    }

    public static bool UseStars
    {
        get { return Instance.useStars; }
        private set { Instance.useStars = value; }
    }

    public static int CurrentLevel
    {
        get { return currentLevel; }
        private set { currentLevel = value; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// levelID is only checked for containing "Level". The number comes from the active scene's
    /// name after its first five characters, e.g. "Level12" gives 12. A non-numeric remainder or a
    /// value of 0 or less leaves currentLevel unchanged.
    /// </summary>
    public static void LoadLevel(string levelID)
    {
        if (levelID.IndexOf("Level") > -1)
        {
            int level;
            int.TryParse(SceneManager.GetActiveScene().name.Substring(5), out level);
            if(level>0)
                currentLevel = level;
        }
    }

    /// <summary>
    /// levelID is zero-based while scene names are one-based, so levelID 0 loads "Level1". With one
    /// shared scene every level loads "Level1", and only CurrentLevel differs between levels.
    /// </summary>
    public static void LoadGameLevel(int levelID)
    {
        string levelSceneName = string.Empty;
        if (!OneSceneForAllLevels)
            levelSceneName = "Level" + (levelID + 1).ToString();
        else
            levelSceneName = "Level1";

        currentLevel = levelID;        
        LevelLoader.LoadLevel(levelSceneName);
    }

    /// <summary>
    /// Status is stored as the string "true" or "false" under "levelStatus" plus the id; a missing
    /// key reads as locked.
    /// </summary>
    public static bool GetStatus(int levelID)
    {
        string levelStatusKey = "levelStatus" + levelID.ToString();

        if(PlayerPrefs.GetString(levelStatusKey, "false") == "true")
            return true;
        return false;
    }

    public static int GetProgress(int levelID)
    {
        string levelProgressKey = "levelProgress" + levelID.ToString();
        // A level with no saved progress reads as 0.
        return PlayerPrefs.GetInt(levelProgressKey, 0);
    }

    public static void SetStatus(int levelID, bool unlocked)
    {
        string unlockedStr = unlocked ? "true" : "false";
        // Uses the same key format as GetStatus; Save writes PlayerPrefs to disk right away.
        PlayerPrefs.SetString("levelStatus" + levelID, unlockedStr);
        PlayerPrefs.Save();
    }

    public static void SetProgress(int levelID, int progress)
    {
        PlayerPrefs.SetInt("levelProgress" + levelID.ToString(), progress);
        PlayerPrefs.Save();
    }

    #endregion
    }
