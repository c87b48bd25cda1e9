using UnityEngine;


/// <summary>
/// Each star holds a child object named "RateStarOn"; starIndex identifies which star this is.
/// </summary>
public class rateStarScript : MonoBehaviour
{
    public int starIndex;

	// Use this for initialization
	void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    /// <summary>
    /// Activate the specified star object by turning on it's rendering 
    /// </summary>
    public void Activate()
    {
        // Find returns null when the child is missing, and .gameObject then throws.
        GameObject star = this.transform.Find("RateStarOn").gameObject;
        star.SetActive(true);
    }
}
