using UnityEngine;
using UnityEngine.UI;

public class Menu_AchievementsButtonScript : MonoBehaviour
{
    GameObject lockedTile;
    GameObject unlockedTile;
    int m_iAchievementIndex = 0;

    // Use this for initialization
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The tile's name, description and locked or unlocked look all come from the reordered index.
    /// </summary>
    public void Setup(int iAchievementIndex)
    {
		// The normal index is the order in which the achievements are loaded in - we need to reverse this so the
		// achievements which are greyed out are then at the bottom of the page
		m_iAchievementIndex = achievementManager.Instance.GetAchOrder(iAchievementIndex);

		lockedTile = transform.Find("LockedTile").gameObject;
        unlockedTile = transform.Find("UnlockedTile").gameObject;

        bool bUnlocked = achievementManager.Instance.IsUnlocked(m_iAchievementIndex);

        if(bUnlocked)
        {
            lockedTile.SetActive(false);

            unlockedTile.transform.Find("TEXTBOX").transform.Find("LARGE_TEXT").GetComponent<Text>().text = achievementManager.Instance.GetAchievementName(m_iAchievementIndex);

            unlockedTile.transform.Find("TEXTBOX").transform.Find("SMALLER_TEXT").GetComponent<Text>().text = achievementManager.Instance.GetAchievementDesc(m_iAchievementIndex);
        }
        else
        {
            unlockedTile.SetActive(false);

            lockedTile.transform.Find("TEXTBOX").transform.Find("LARGE_TEXT").GetComponent<Text>().text = achievementManager.Instance.GetAchievementName(m_iAchievementIndex);

            lockedTile.transform.Find("TEXTBOX").transform.Find("SMALLER_TEXT").GetComponent<Text>().text = achievementManager.Instance.GetAchievementDesc(m_iAchievementIndex);
        }
    }
}
