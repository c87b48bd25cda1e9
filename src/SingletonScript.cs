using UnityEngine;



public class SingletonScript: MonoBehaviour {
	
	void Awake () 
	{
		// Deferred until the framework is ready. Word data loads once per run, while the managers
		// are initialised on every Awake.
		CoreFramework.GlobalDirector.CallWhenReady (() =>
		{
			if(!globals.initialized)
			{
				globals.initalise(); 
				dataStore.Instance.LoadWordList(); 
				dataStore.Instance.LoadPuzzleOrder(); 
			}

			saveDataManager.Instance.Init (); 
			AudioManager.Instance.Init (); 
		}); 
	}

	// Use this for initialization
	void Start () {

	}



	// Update is called once per frame
	void Update () {
	
	}
}
