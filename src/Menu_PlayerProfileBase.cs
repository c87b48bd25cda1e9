using UnityEngine;
using FrameworkOverlay;
using CoreFramework;

/// <summary>
/// Base for profile panels. Start and Update are virtual so subclasses can replace them.
/// </summary>
public class Menu_PlayerProfileBase : MonoBehaviour
{
	public int playerIndex;

	// Use this for initialization
	protected virtual void Start () {
	}

	// Update is called once per frame
	protected virtual void Update () {
		
	}
}
