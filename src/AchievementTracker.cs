/*
 * Drives one achievement tile. The achievement number comes from two digits in the object's name,
 * and three PlayerPrefs flags give the tiers reached. From these the tile chooses which icon to
 * show and which title, description, next-tier text and lock label to display.
 * CheckAchievementUpdate refreshes the icon and then calls CheckFinalAchievement on
 * AchievementsMainTracker, while SetAchievementData fills the text from that tracker's
 * achievementData.
 */
using UnityEngine;

public class AchievementTracker : MonoBehaviour 
{
	[Space(10)]
	public AchievementsMainTracker m_AchievementsMainTracker;
	[Space(10)]
	public TextMesh achievementTitle;
	public TextMesh achievementText;
	public TextMesh achievementNext;
	public TextMesh achievementLocked;
	
	[Space(10)]
	public int achievementIndex;
	public int achievementLevel;
	
	[SerializeField]
	[Space(10)]
	Transform[] achievementIcons;
	
	Transform thisTrans;
	
	// Use this for initialization
	void Start () 
	{
		thisTrans = transform;
		
		string thisName = thisTrans.name;
		// The fourth and fifth characters of the name are read as decimal digits, so a name like
		// "abc12" gives 1*10+2 = 12; a shorter name or non-digit characters throw.
		achievementIndex = (int.Parse(thisName[3].ToString()) * 10) + (int.Parse(thisName[4].ToString()));
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void CheckAchievementUpdate()
	{
		// Recomputed from the name, so the index is right even if this runs before Start.
		achievementIndex = (int.Parse(name[3].ToString()) * 10) + int.Parse(name[4].ToString());
		
		// Keys have no zero padding, so index 7 reads Achievement7Level1 through
		// Achievement7Level3; a missing key reads as 0, meaning that tier is not reached.
		int level1 = PlayerPrefs.GetInt("Achievement" + achievementIndex.ToString() + "Level1");
		int level2 = PlayerPrefs.GetInt("Achievement" + achievementIndex.ToString() + "Level2");
		int level3 = PlayerPrefs.GetInt("Achievement" + achievementIndex.ToString() + "Level3");
		
		// Branches are tested in order, so a set Level3 flag wins whatever the lower flags hold.
		// Icons 0 to 3 match the highest tier reached, which needs at least four icons. Flag
		// values that match no branch leave the icons as they were.
		if(level1 == 0 && level2 == 0 && level3 == 0)
		{
			for(int loop = 0; loop < achievementIcons.Length; loop ++)
			{
				achievementIcons[loop].gameObject.SetActive(false);
			}
			
			achievementIcons[0].gameObject.SetActive(true);
		}
		
		else if(level1 == 1 && level2 == 0 && level3 == 0)
		{
			for(int loop = 0; loop < achievementIcons.Length; loop ++)
			{
				achievementIcons[loop].gameObject.SetActive(false);
			}
			
			achievementIcons[1].gameObject.SetActive(true);
		}
		
		else if(level2 == 1 && level3 == 0)
		{
			for(int loop = 0; loop < achievementIcons.Length; loop ++)
			{
				achievementIcons[loop].gameObject.SetActive(false);
			}
			
			achievementIcons[2].gameObject.SetActive(true);
		}
		
		else if(level3 == 1)
		{
			for(int loop = 0; loop < achievementIcons.Length; loop ++)
			{
				achievementIcons[loop].gameObject.SetActive(false);
			}
			
			achievementIcons[3].gameObject.SetActive(true);		
		}
		
		m_AchievementsMainTracker.CheckFinalAchievement();
	}
	
	public void SetAchievementData()
	{
		achievementIndex = (int.Parse(name[3].ToString()) * 10) + int.Parse(name[4].ToString());
		
		int level1 = PlayerPrefs.GetInt("Achievement" + achievementIndex.ToString() + "Level1");
		int level2 = PlayerPrefs.GetInt("Achievement" + achievementIndex.ToString() + "Level2");
		int level3 = PlayerPrefs.GetInt("Achievement" + achievementIndex.ToString() + "Level3");
		
		// Called before the texts below are read from achievementData at this index.
		m_AchievementsMainTracker.SetAchievementDescriptions(achievementIndex);
		
		// Same tier order as the icons. With nothing reached, the tile shows tier-1 text with
		// LOCKED in red. The top tier shows no next-level line, and the other tiers show the next
		// tier's goal with UNLOCKED in green.
		if(level1 == 0 && level2 == 0 && level3 == 0)
		{
			achievementTitle.text = m_AchievementsMainTracker.achievementData[achievementIndex].achievementTitleLvl1;
			achievementText.text = m_AchievementsMainTracker.achievementData[achievementIndex].achievementDescriptionLvl1;
			achievementNext.text = string.Empty;
			achievementLocked.text = "LOCKED";
			achievementLocked.color = new Color(0.75f, 0.1f, 0.1f);
		}
		
		else if(level1 == 1 && level2 == 0 && level3 == 0)
		{
			achievementTitle.text = m_AchievementsMainTracker.achievementData[achievementIndex].achievementTitleLvl1;
			achievementText.text = m_AchievementsMainTracker.achievementData[achievementIndex].achievementDescriptionLvl1;
			achievementNext.text = "Next level: \n" + m_AchievementsMainTracker.achievementData[achievementIndex].achievementNextLvl1;
			achievementLocked.text = "UNLOCKED";
			achievementLocked.color = new Color(0.2f, 0.9f, 0.1f);
		}
		
		else if(level2 == 1 && level3 == 0)
		{
			achievementTitle.text = m_AchievementsMainTracker.achievementData[achievementIndex].achievementTitleLvl2;
			achievementText.text = m_AchievementsMainTracker.achievementData[achievementIndex].achievementDescriptionLvl2;
			achievementNext.text = "Next level: \n" + m_AchievementsMainTracker.achievementData[achievementIndex].achievementNextLvl2;
			achievementLocked.text = "UNLOCKED";
			achievementLocked.color = new Color(0.2f, 0.9f, 0.1f);
		}
		
		else if(level3 == 1)
		{
			achievementTitle.text = m_AchievementsMainTracker.achievementData[achievementIndex].achievementTitleLvl3;
			achievementText.text = m_AchievementsMainTracker.achievementData[achievementIndex].achievementDescriptionLvl3;
			achievementNext.text = string.Empty;
			achievementLocked.text = "UNLOCKED";
			achievementLocked.color = new Color(0.2f, 0.9f, 0.1f);
		}
	}
}
