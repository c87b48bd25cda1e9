/*
 * Tints the Image on this object with the colour passed to SetColour.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerColourIconScript : MonoBehaviour 
{

	void Start () 
	{

	}
	void Update()
	{

	}

    public void SetColour( Color newColour )
    {
        transform.GetComponent<Image>().color = newColour;
    }
}
