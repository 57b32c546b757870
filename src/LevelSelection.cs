/*
 * Shows the level buttons of the chapter stored under "ChapterNo" and hides the locks of its
 * unlocked levels. StartLevel saves the level's reward and number to PlayerPrefs, then loads its
 * scene.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour {
	public GameObject[] Levels,Locks;
	int noOfLevelsUnlocked,chapterNo;
	public GameObject LoadingScreen;
	public int[,] RewardAmounts;
	int NoOfLevelsInChapter = 10;

	// Use this for initialization
	void Start () {
		// Row is chapter minus 1 and column is level minus 1, with 13 levels per row. For example,
		// chapter 3, level 2 gives 2000.
		RewardAmounts = new int[,] {{200,500,750,800,1000,1200,1500,1800,2000,2500,2800,3000,3500},
			{200,500,750,800,1000,1200,1500,1800,2000,2500,2800,3000,3500},
			{1000,2000,4000,5000,8000,1200,1500,1800,2000,2500,2800,3000,3500},
			{10000,10000,10000,10000,10000,1200,1500,1800,2000,2500,2800,3000,3500}};
		chapterNo = PlayerPrefs.GetInt ("ChapterNo", 1);
		noOfLevelsUnlocked=PlayerPrefs.GetInt("NoOfLevelsUnlocked"+chapterNo,1);
		


		// A chapter other than 1 to 4 keeps the default of 10 levels.
		switch(chapterNo)
		{
		case 1:
			NoOfLevelsInChapter=13;
			break;
		case 2:
			NoOfLevelsInChapter=13;
			break;
		case 3:
			NoOfLevelsInChapter=5;
			break;
		case 4:
			NoOfLevelsInChapter=5;
			break;
		}
		// The inner loop hides the same locks on every pass. Levels must hold NoOfLevelsInChapter
		// entries, and Locks must hold noOfLevelsUnlocked entries.
		for(int i=0;i<NoOfLevelsInChapter;i++)
		{
			Levels[i].gameObject.SetActive(true);
			for(int k=0;k<noOfLevelsUnlocked;k++)
			{
				Locks[k].gameObject.SetActive(false);
			}
		}

	}
	void Update()
	{
		// GetKey stays true while the key is held, so this runs on every such frame.
		if (Input.GetKey(KeyCode.Escape))
		{
			LoadingScreen.gameObject.SetActive (true);
			Application.LoadLevel(1);
		}
	}
	public void StartLevel(int levelNo)
	{
		// Locked levels are ignored. The reward lookup assumes chapterNo is 1 to 4 and levelNo is
		// at least 1.
		if(levelNo <= noOfLevelsUnlocked)
		{
			PlayerPrefs.SetInt("MissionReward",RewardAmounts[chapterNo-1,levelNo-1]);
			Debug.Log(RewardAmounts[chapterNo-1,levelNo-1]);
			LoadingScreen.gameObject.SetActive(true);
			switch (chapterNo)
			{
			case 1:
				PlayerPrefs.SetInt ("LevelNo", levelNo);
				// Chapters 1 and 2 map level n to scene n + 2, so level 1 loads scene 3. Chapters
				// 3 and 4 use n + 6.
				Application.LoadLevel (levelNo + 2);
				break;
			case 2:
				PlayerPrefs.SetInt ("LevelNo", levelNo);
				Application.LoadLevel (levelNo + 2);
				break;
			case 3:
				PlayerPrefs.SetInt ("LevelNo", levelNo);
				Application.LoadLevel (levelNo + 6);
				break;
			case 4:
				PlayerPrefs.SetInt ("LevelNo", levelNo);
				Application.LoadLevel (levelNo + 6);
				break;
			}
		}
	}
	



	public void Back()
	{
		LoadingScreen.gameObject.SetActive (true);
		Application.LoadLevel (1);
	}


}
