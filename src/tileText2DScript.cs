using UnityEngine;

/// <summary>
/// This component defines no fields or behaviour of its own.
/// </summary>
public class tileText2DScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
