/*
 * Spawns ceremony and popup prefabs as children of this object. Both game-over methods instantiate
 * the same prefab and differ only in the Animator state they play; the finished callback goes to
 * its animationAutoDestroy component. Achievement ceremonies hand the index and callback to
 * popupAchievementScript.
 */
using UnityEngine;

public class ceremonyManager_Script : MonoBehaviour
{
#pragma warning disable 0649
    public GameObject Ceremony_GameOver;
    public GameObject Ceremony_Achievement;
#pragma warning restore 0649

#pragma warning disable 0649
    public GameObject Popup_Tutorial;
#pragma warning restore 0649

        // Use this for initialization
        void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void RunCeremony_GameOver_NoLives(System.Action finishedCallback)
    {
        GameObject newCeremony = Instantiate(Ceremony_GameOver, transform, false);

        newCeremony.GetComponent<Animator>().Play("MP_GameOverCeremonies");
        newCeremony.GetComponent<animationAutoDestroy>().SetFinishedCallback(finishedCallback);
    }

    public void RunCeremony_GameOver_NoTime(System.Action finishedCallback)
    {
        GameObject newCeremony = Instantiate(Ceremony_GameOver, transform, false);

        newCeremony.GetComponent<Animator>().Play("MP_GameOverCeremoniesTimesUp");
        newCeremony.GetComponent<animationAutoDestroy>().SetFinishedCallback(finishedCallback);
    }

    public void RunCeremony_UnlockAchievement(int achIndex, System.Action finishedCallback)
    {
        GameObject newCeremony = Instantiate(Ceremony_Achievement, transform, false);
        // Transform.Find searches direct children by name, so the prefab needs a child called ROOT
        // carrying popupAchievementScript, or this line throws.
        newCeremony.transform.Find("ROOT").GetComponent<popupAchievementScript>().Setup(achIndex, finishedCallback);
    }

    public void RunPopup_Tutorial(int iTutorialStage, System.Action<int> finishedCallback)
    {
        Instantiate(Popup_Tutorial, transform, false);
    }
}
