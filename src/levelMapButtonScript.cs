using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

// The button in the map screen the player clicks to start a level
public class levelMapButtonScript : MonoBehaviour
{

}
