/*
 * Holds the fixed list of display names given to AI opponents. PhotonLauncher.SetupAIMatch reads
 * it through the static field, so no instance is needed for that. Start and ResetAI both call
 * GenerateRandomAnswerTime.
 */
using UnityEngine;

public class MultiplayerGameManager : MonoBehaviour {

	/// <summary>
	/// SetupAIMatch indexes this with a saved position that starts at a random entry, moves on by
	/// one per AI match and wraps to 0 at Length, so the names come round in order. A saved index
	/// at or past the end is reset to 0 before use.
	/// </summary>
	public static string[] aiNames = new string[] {"alabama8","w4sher","ashp34","dawn dum","fricker","clonz","alanmct","brettgo","johnnyq","nycgrl",
		"gerard","josiecat","zakzaky","denver3","graemelws","prickler","jen s","brian w","hotlips","woofwoof","daisy d","breez","connor sc","meeko s",
		"paris","troyes12","robotnick","leyla g","kyle ops","yippa","barking","uksmash","lit fingr","jojosmth","dr went","ticklbro","drumkit","queenz",
		"drmack14","wallcrawl","wootwoot","jellyfish","spotter","drmeme","robesmart","peanutbut","hufflpuff","babyday","mightyx","dangerbat","vectron",
		"vudugale","peggreg","redvut","mike6ray","clair83","destin0","fishstick","icefire","popelope","mario 89","deimoser","squeeesh","ribble18",
		"d-nut2000","starter10","pbu5h","oni_e","rep_tep","bones1","topicgrl","wumpd","chirrim","outswa2r","jalhodo","loui3e","chugroom","tc8","hartman",
		"undergrr","pois1vy","evalona","tobe30","hiworld","belfry","dt0x0","swissd","ms desmo","dreeem","ms noir","vint4ge","bryony b","georgia x","sonicpig",
		"nothing2","hallpass","gorillaz","buzztogo","quiz guy","onemorego"};

	float ai_RandomAnswerTime;

	// Use this for initialization
	void Start ()
	{
		GenerateRandomAnswerTime();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void ResetAI()
	{
		GenerateRandomAnswerTime();
	}

	public void GenerateRandomAnswerTime()
	{
	}
}
