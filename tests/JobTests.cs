using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of ../shared/jobs.md, played through the example's scenes.
public class JobTests
{
    [Fact]
    public void MenuNavigatesRatesAndQuits()
    {
        string output = Host.Run("StartGame", "VaoGame", "Escape", "Rate", "ChonXong:1", "Rate", "Escape", "Escape");
        string[] lines = output.Split('\n').Select(l => l.Trim()).ToArray();
        // The first three menu lines: at load, after VaoGame, after Escape.
        Assert.Equal(new[] { "logo shown, character choice hidden", "logo hidden, character choice shown", "logo shown, character choice hidden" }, lines.Where(l => l.StartsWith("logo")).Take(3));
        // Rate is clicked once on the menu and once in the match, so the store opens twice.
        Assert.Equal(2, Host.Count(output, "Application.OpenURL https://play.google.com/store/apps/details?id=com.example.fighter"));
        Assert.Equal(1, Host.Count(output, "Application.LoadLevel StartGame"));
        Assert.Equal(1, Host.Count(output, "Application.Quit"));
    }

    [Fact]
    public void ChosenFighterEntersWithItsPortraitAgainstTheFirstEnemy()
    {
        Host.Load<StartGame>("StartGame");
        Program.Play("ChonXong:1");
        UIController ui = (UIController)Program.target;
        Assert.Equal("GamePlay", PlayerLoop.scene);
        // Fighter1 is chosen, so portrait1; the first enemy is Enemy0 with portrait0 and delay
        // 0.7.
        Assert.Equal("Fighter1", Host.Player.gameObject.name);
        Assert.Equal(-3.5f, Host.Player.myTranform.position.x);
        Assert.Equal(3.5f, Host.Enemy.myTranform.position.x);
        Assert.Equal(0.7f, Host.Enemy.timeRate);
        Assert.Equal("portrait1", ui.avaPlayer.sprite.name);
        Assert.Equal("portrait0", ui.avaEnemy.sprite.name);
    }

    [Fact]
    public void KeysWalkFaceTheEnemyAttackAndJump()
    {
        Host.Match();
        ActionController player = Host.Player;
        Program.Play("10 D");
        // Ten frames are 0.2 s; moving 0.6 from -3.5 means 3 units a second.
        Assert.Equal(-2.9f, player.myTranform.position.x, 3);
        Assert.True(player.myAnim.GetBool("move"));
        Assert.Equal(-1f, player.transform.GetChild(0).localScale.x);
        Program.Play("10 A");
        Assert.Equal(-3.5f, player.myTranform.position.x, 3);
        Program.Play("D G");
        Program.Play("H");
        Assert.True(player.myAnim.GetBool("frontG"));
        Assert.True(player.myAnim.GetBool("skillH"));
        Program.Play("5 W");
        Assert.True(player.myTranform.position.y > 0.5f);
    }

    [Fact]
    public void ButtonsDriveTheNewPlayerAfterReplay()
    {
        Host.Match();
        Program.Play("Replay");
        ActionController player = Host.Player;
        Program.Play("OnMoveRight AttackH");
        // One frame at 3 units a second: -3.5 + 0.06 = -3.44.
        Assert.Equal(-3.44f, player.myTranform.position.x, 3);
        Assert.True(player.myAnim.GetBool("frontH"));
        Program.Play("AttackG");
        Assert.True(player.myAnim.GetBool("move"));
        Assert.True(player.myAnim.GetBool("frontG"));
        Program.Play("OnMoveLeft OnUpKey AttackG");
        Assert.Equal(-3.5f, player.myTranform.position.x, 3);
        Assert.True(player.myAnim.GetBool("skillG"));
        Assert.False(player.myAnim.GetBool("backG"));
        Program.Play("OnJump");
        Assert.True(player.myTranform.position.y > 0f);
    }

    [Fact]
    public void PlayerHitInReachKnocksTheEnemyBackAndTakesItsHp()
    {
        UIController ui = Host.Match();
        Host.Close();
        float x = Host.Enemy.myTranform.position.x;
        Program.Play("2 G");
        // A hit of 40, the first player's damage: 200 - 40 = 160, and the bar reads 160 / 200 =
        // 0.8.
        Assert.Equal(160f, Host.Enemy.myHP);
        Assert.Equal(0.8f, ui.EnemyHp.fillAmount);
        Assert.True(Host.Enemy.myTranform.position.x > x);
    }

    [Fact]
    public void EnemyWalksInHitsAndWalksOffAfterEveryThirdHit()
    {
        UIController ui = Host.Match();
        EnemyController enemy = Host.Enemy;
        Program.Play("50");
        // Fifty frames are one second: from 3.5 to 1.5 is 2 units a second.
        Assert.Equal(1.5f, enemy.myTranform.position.x, 3);
        // Three enemy hits of 20 each: 200 to 140, then to 80.
        foreach (float hp in new[] { 140f, 80f }) {
            Host.Until(2000, () => Host.Player.myHP <= hp);
            Assert.Equal(hp, Host.Player.myHP);
            Assert.Equal(hp / 200, ui.PlayerHP.fillAmount);
            float x = enemy.myTranform.position.x;
            // Half a second later it must have walked more than 0.5 away.
            Program.Play("25");
            Assert.True(enemy.myTranform.position.x > x + 0.5f);
        }
        // Walks off away from the player also when both stand right of the origin.
        Host.Match();
        Program.Play("150 D");
        Program.Play("40");
        Program.Play("40 A");
        Host.Until(2000, () => Host.Player.myHP <= 140);
        float from = Host.Enemy.myTranform.position.x;
        Program.Play("25");
        Assert.True(Host.Enemy.myTranform.position.x > from + 0.5f);
        // With no delay set, each pick clears the slot picked before it.
        Host.Match();
        Host.Enemy.timeRate = 0;
        Host.Close();
        Program.Play("20");
        Assert.True(new[] { "skillG", "skillH", "backG", "frontG", "backH", "frontH" }.Count(s => Host.Enemy.myAnim.GetBool(s)) <= 1);
    }

    [Fact]
    public void EachDefeatedEnemyBringsTheNextThenTheAdAndWin()
    {
        Host.Load<StartGame>("StartGame");
        Program.Play("ChonXong:0");
        UIController ui = (UIController)Program.target;
        string output = "";
        for (int n = 0; n < 3; n++) {
            EnemyController enemy = Host.Enemy;
            Assert.Equal("Enemy" + n, enemy.gameObject.name);
            // Each next enemy waits less: 0.7, 0.6, then 0.5.
            Assert.Equal(new[] { 0.7f, 0.6f, 0.5f }[n], enemy.timeRate);
            Assert.Equal(1f, ui.EnemyHp.fillAmount);
            Assert.Equal("portrait" + n, ui.avaEnemy.sprite.name);
            // 40 hp falls to one hit of Fighter0.
            enemy.myHP = 40;
            Host.Close();
            output = Host.Said(() => Program.Play("2 G"));
            Assert.Equal("win1", Host.Player.myAnim.state);
            Assert.Equal("Dead", enemy.myAnim.state);
            Assert.False(enemy.gameObject.activeInHierarchy);
        }
        // output holds only the last round, so the ad comes with the third win.
        Assert.Contains("Advertisement.Show video", output);
        Assert.True(ui.GameOver.activeInHierarchy);
        Assert.Equal("Win", ui.GameOver.GetComponent<Animator>().state);
    }

    [Fact]
    public void DefeatedPlayerLosesThenReplayOrMenu()
    {
        UIController ui = Host.Match();
        ActionController player = Host.Player;
        player.myHP = 20;
        // 20 hp is one enemy hit.
        Host.Until(1000, () => player.myHP <= 0);
        Assert.Equal(0f, ui.PlayerHP.fillAmount);
        Assert.Equal("Dead", player.myAnim.state);
        Assert.Equal("win1", Host.Enemy.myAnim.state);
        Assert.True(ui.GameOver.activeInHierarchy);
        Assert.Equal("Lose", ui.GameOver.GetComponent<Animator>().state);
        Program.Play("Replay");
        Assert.Equal(200f, Host.Player.myHP);
        Assert.False(((UIController)Program.target).GameOver.activeInHierarchy);
        Program.Play("BackToMenu");
        Assert.Equal("StartGame", PlayerLoop.scene);
    }

    [Fact]
    public void DemoInitsTheCoreOnceQuitsAndLoadsTheMatch()
    {
        string output = Host.Said(() => {
            Host.Load<DemoScript>("Demo");
            Host.Load<DemoScript>("Demo");
            Program.Play("Escape");
        });
        // Two loads of Demo still init the core once.
        Assert.Equal(1, Host.Count(output, Host.CoreInit));
        Assert.True(PlayerLoop.quit);
        Program.Play("gamePlayOnclick");
        Assert.Equal("GamePlay", PlayerLoop.scene);
    }
}
