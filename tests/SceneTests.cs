/*
 * Scene tests that load StartGame or GamePlay through Host and check logged init counts and which
 * health bar a posted event updates.
 */
using Observer;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    [Fact]
    public void MenuStartInitsTheCoreAndAdsOnTheFirstLoadOnly()
    {
        // StartGame appears twice in the log, but core and ads init each appear once.
        string output = Host.Run("StartGame", "ChonXong:0", "Escape");
        Assert.Equal(1, Host.Count(output, Host.CoreInit));
        Assert.Equal(1, Host.Count(output, "Advertisement.Initialize YOUR_UNITY_ADS_GAME_ID"));
        Assert.Equal(2, Host.Count(output, "scene StartGame"));
    }

    [Fact]
    public void AfterASceneLoadOnlyItsListenersAreCalled()
    {
        Image oldBar = Host.Load<UIController>("GamePlay").EnemyHp;
        // After Replay, Program.target holds the reloaded UIController, so OnEnemyHit with 100
        // sets its bar to 0.5 while the old bar stays at 1.
        Program.Play("Replay");
        UIController ui = (UIController)Program.target;
        ui.PostEvent(EventID.OnEnemyHit, 100f);
        Assert.Equal(0.5f, ui.EnemyHp.fillAmount);
        Assert.Equal(1f, oldBar.fillAmount);
    }
}
