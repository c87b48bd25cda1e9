/*
 * Builds the objects the achievement list screen finds or is bound to. An inactive Templates
 * object holds the tile prefab, and both its LockedTile and UnlockedTile branches carry TEXTBOX
 * with LARGE_TEXT and SMALLER_TEXT labels. The scroll snap's script points at that tile, and the
 * exit button and the screen's own script stand as separate root objects.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The legacy achievement list scene.
/// </summary>
public static class AchievementScenes
{
    /// <summary>
    /// Menu_Achievements: the screen's script, the "Vertical Scroll Snap" with its tile prefab and the "ExitButton".
    /// </summary>
    public static void BuildAchievementList()
    {
        var templates = new GameObject("Templates");
        // Keeping the template root inactive keeps the prefab tile from running as a live object
        // in the scene.
        templates.SetActive(false);
        var tile = new GameObject("AchievementTile");
        tile.transform.SetParent(templates.transform, false);
        tile.AddComponent<Menu_AchievementsButtonScript>();
        foreach (string state in new[] { "LockedTile", "UnlockedTile" })
        {
            Transform box = Child(Child(tile.transform, state), "TEXTBOX");
            Child(box, "LARGE_TEXT").gameObject.AddComponent<Text>();
            Child(box, "SMALLER_TEXT").gameObject.AddComponent<Text>();
        }

        var snap = new GameObject("Vertical Scroll Snap", typeof(RectTransform));
        snap.AddComponent<VerticalScrollSnap>();
        snap.AddComponent<Menu_AchievmentsScrollScript>().achievementPrefab = tile;
        var exit = new GameObject("ExitButton");
        exit.AddComponent<EventTrigger>();
        exit.AddComponent<MainMenu_ButtonScript>();
        new GameObject("Menu_Achievements").AddComponent<Menu_Achievements>();
    }

    /// <summary>
    /// Creates an empty named child, keeping its local transform because worldPositionStays is
    /// false.
    /// </summary>
    static Transform Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.transform;
    }
}
