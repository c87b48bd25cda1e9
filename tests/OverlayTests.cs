using CoreFramework;
using FrameworkOverlay;
using TMPro;
using UnityEngine;
using WordBling;
using Xunit;

public class OverlayTests
{
    static string Text(string group, string path)
    {
        return GameObject.Find(group).transform.Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    [Fact]
    public void TheAchievementsOverlayShowsEachGamesGroupWithCountedProgress()
    {
        TestWorld.Fresh();
        new GameObject("GlobalDirector").AddComponent<WordblingGlobalDirector>();
        TestWorld.Frames(3);
        var achievements = GlobalDirector.Service<AchievementService>();
        achievements.LogEvent("CompleteList", 1);
        achievements.LogEvent("CompleteList", 1);
        achievements.LogEventWithValue("Score", 1000, 1);

        var options = new GameObject("Options");
        options.SetActive(false);
        options.AddComponent<Menu_OptionsScript>().OnAchievementPressed();
        TestWorld.Frames(2);

        Assert.Equal("1/4", Text("Group_5E7A1", "Header/Trophies"));
        Assert.Equal("0/2", Text("Group_3C9B2", "Header/Trophies"));
        Assert.Equal("20%", Text("Group_5E7A1", "Achievements/Holder/5E7A12/Progress"));
        Assert.Equal("20%", Text("Group_5E7A1", "Achievements/Holder/5E7A13/Progress"));
        Assert.Empty(Engine.Exceptions);
    }
}
