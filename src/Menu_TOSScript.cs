/*
 * Terms screen with only the shared MenuBaseScript setup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu_TOSScript : MenuBaseScript {

	protected override void Start()
	{
		base.Start ();
	}
}
