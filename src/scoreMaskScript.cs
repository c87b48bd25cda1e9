using UnityEngine;

public class scoreMaskScript : MonoBehaviour 
{
	RectTransform m_Rect;
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void Init()
	{
		m_Rect = GetComponent<RectTransform> ();
	}

	/// <summary>
	/// fPercentage is a 0 to 1 fraction of a 1360-wide bar; e.g. 0.5 gives a width of 680 and a
	/// height of 100.
	/// </summary>
	public void SetSize( float fPercentage )
	{
		float fWidth = 1360 * fPercentage;
		
		m_Rect.sizeDelta = new Vector2 (fWidth, 100);
	}
}
