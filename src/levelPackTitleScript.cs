/*
 * Sets the pack title text from a theme index 0–2; any other index leaves the current text
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

// Controls the title of the level pack scroll
public class levelPackTitleScript : MonoBehaviour {

	public Text themeName;

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void SetThemeName(string name)
	{
		themeName.text = name;
	}

	public void SetThemeIndex(int index)
	{
		if (index == 2)
		{
			SetThemeName ("'THINGS' PACK");
		}
		if (index == 1)
		{
			SetThemeName ("MOVIE PACK");
		}
		if (index == 0)
		{
			SetThemeName ("VARIETY PACK");
		}
	}
}
