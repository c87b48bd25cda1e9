/*
 * Exposes a method, named for animation use, that plays the profile button's outro.
 */
using CoreFramework;
using FrameworkOverlay;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu_JoinGame : BaseMenu
{
	public WaitingRoomButton profileButton;

	public void Animation_AnimateProfileOutro()
	{
		profileButton.AnimateOutro();
	}
}
