/*
 * Singleton that works out which level to play from the saved progress and loads it through
 * LoadingManager. DecideLevelIndex turns the saved count into a boss flag, a level index and a
 * segment index. It runs once, lazily, on the first read of any of those properties or in Start.
 * CurrentLevel and LoadLevel then use the results to pick a scene from levelOrder.
 */
using UnityEngine;
using GarnoNo;

public class LevelManager : MonoSingleton<LevelManager>
{
	[SerializeField]
	private LevelOrder levelOrder;
	[SerializeField]
	private SceneField pinataLevel; 
	[SerializeField]
	private bool shouldLoadLevels = true;

	private bool isLevelIndexCalculated;

	private SceneField currentLevel;
	public SceneField CurrentLevel
	{
		get
		{
			if (currentLevel == null) {
				// The scene is cached after the first read, so it stays fixed even if the index
				// values change later.
				currentLevel = IsBossLevel ? levelOrder.GetBossLevel(LevelIndex) : levelOrder.GetLevel(LevelIndex);
			}
			return currentLevel;
		}
		private set
		{
			currentLevel = value;
		}
	}

	int levelIndex;
	public int LevelIndex {
		get {
			if (!isLevelIndexCalculated)
				DecideLevelIndex ();
			return levelIndex;
		}
	}

	bool isBossLevel;
	public bool IsBossLevel
	{
		get
		{
			if (!isLevelIndexCalculated)
				DecideLevelIndex ();
			return isBossLevel;
		}
	}

	int segmentIndex;
	public int SegmentIndex {
		get {
			if (!isLevelIndexCalculated)
				DecideLevelIndex ();
			return segmentIndex;
		}
	}

	void Awake () 
	{		
	}
	
	// Use this for initialization
	void Start () {
		if (!isLevelIndexCalculated)
			DecideLevelIndex ();
    }

    // Update is called once per frame
    void Update () {
		
	}

	public void LoadPinataLevel() 
	{
		LoadingManager.Instance.LoadLevel(pinataLevel);
	}

	public void LoadCurrentLevel()
	{
		LoadLevel();
	}

	void LoadLevel()
	{
		CurrentLevel = IsBossLevel ? levelOrder.GetBossLevel(LevelIndex) : levelOrder.GetLevel(LevelIndex);
		LoadingManager.Instance.LoadLevel (CurrentLevel);
	}

	private void DecideLevelIndex()
	{
		// The stored value plus one gives a 1-based position in the full play sequence.
		int savedLevelIndex = UserDataManager.Instance.CurrentLevel + 1;
		if (UserDataManager.Instance.IsLevelOverride)
		{
			savedLevelIndex = UserDataManager.Instance.LevelOverride;
			// The stored progress is rewritten to match the override, so later reads agree with
			// it.
			UserDataManager.Instance.CurrentLevel = savedLevelIndex - 1;
		}

		int levelsPerBossPlus1 = SettingsManager.Settings.LevelsPerBoss + 1;

		// With LevelsPerBoss 4, positions 5, 10 and 15 are boss levels.
		isBossLevel = savedLevelIndex % levelsPerBossPlus1 == 0;

		if (isBossLevel)
		{
			segmentIndex = levelsPerBossPlus1 - 1;
			// Position 10 gives segment 4 and boss index 10/5-1 = 1.
			levelIndex = (savedLevelIndex / (levelsPerBossPlus1)) - 1;
		}
		else
		{
			segmentIndex = savedLevelIndex % levelsPerBossPlus1 - 1;
			// Position 7 gives segment 7%5-1 = 1 and level index 7-1-1 = 5, which skips the one
			// boss before it.
			levelIndex = savedLevelIndex - (savedLevelIndex / (levelsPerBossPlus1)) - 1;
		}

		isLevelIndexCalculated = true;
	}
}
