using UnityEngine;

public class tileTextScript : MonoBehaviour
{
    public string SortingLayerName = "Board";
    public int SortingOrder = 2;

    // Use this for initialization
    void Start()
    {

        // Both values come from the inspector fields, which default to layer "Board" at order 2.
        GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
        GetComponent<MeshRenderer>().sortingOrder = SortingOrder;

        SetText("B");    
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SetText(string text)
    {
        GetComponent<TextMesh>().text = text;
    }
}
