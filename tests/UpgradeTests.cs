/*
 * Plays the main scene to check upgrades: farm levels up to the third, unlocking a farm, line
 * levels, the level-up reward with or without the video, the graph that sets button states, and
 * the XP needed per level.
 */
using System.Reflection;
using Game;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : SceneTest
{
  [Fact]
  public void FarmPopupBuysLevelsUntilTheLast()
  {
    // A short wait runs the first frames, so Start has run before any tap.
    Play("wait 0.1");
    Play("tap Farm 1");
    foreach (var line in new[] { "Farm name: Farm 1", "Farm level: 1", "Farm speed: 100%", "Farm production: 5", "Farm production gain: +5", "Upgrade farm: $20 off" })
      Assert.True(Shows(line), line);
    // With no coins the $20 upgrade is refused, so the level stays 1.
    Play("tap Upgrade farm");
    var farm = Find<ProductionFarm>("Farm 1");
    Assert.Equal(1, farm.level);
    ApplicationManager.AddCoins(100);
    Play("tap Upgrade farm");
    // 100 less the $20 cost leaves 80, and level 2 adds a second worker.
    Assert.Equal(80, ApplicationManager.datas.coins);
    Assert.Equal(2, farm.level);
    Assert.True(Exists("Farm 1 worker 2"));
    Play("tap Upgrade farm");
    Assert.Equal(3, farm.level);
    // Level 3 is the last, so the popup closes.
    Assert.False(Named("Farm upgrade popup").activeSelf);
    ApplicationManager.AddCoins(1000);
    farm.Upgrade();
    Assert.Equal(3, farm.level);
    // 80 less the level-3 cost of 40, plus 1000, gives 1040, so Upgrade at the last level spends
    // nothing.
    Assert.Equal(1040, ApplicationManager.datas.coins);
  }

  [Fact]
  public void UnlockingAFarmStartsItsWorkerAndShowsIt()
  {
    Play("wait 0.1");
    Play("tap Farm 2");
    Assert.True(Shows("Unlock farm: $100 off"));
    ApplicationManager.AddCoins(100);
    Play("tap Unlock farm");
    // The unlock costs exactly 100, leaving 0 coins.
    Assert.Equal(0, ApplicationManager.datas.coins);
    Assert.Equal(1, Find<ProductionFarm>("Farm 2").level);
    Assert.True(Exists("Farm 2 worker 1"));
    Assert.True(Shows("Character name: Piglet"));
    Assert.Equal("Piglet idle", Find<Image>("Character sprite").sprite.name);
    ApplicationManager.AddCoins(200);
    // Once the farm is unlocked, the button stays disabled however many coins arrive.
    Assert.False(Find<UIUpgradePopupButton>("Unlock farm").isInteractable);
  }

  [Fact]
  public void LinePopupShowsItsValuesAndBuysALevel()
  {
    Play("wait 0.1");
    Play("tap Production line");
    foreach (var line in new[] { "Line header: Production line - Level 1", "Line profit: $10", "Line profit gain: +$10", "Line speed: 100%", "Line capacity: 10", "Line capacity gain: +10", "Upgrade line: $50 off" })
      Assert.True(Shows(line), line);
    var productionLine = Find<ProductionLine>("Production line");
    // With no coins, Upgrade is refused.
    productionLine.Upgrade();
    Assert.Equal(1, productionLine.level);
    ApplicationManager.AddCoins(50);
    Play("tap Upgrade line");
    Assert.Equal(0, ApplicationManager.datas.coins);
    Assert.True(Shows("Line header: Production line - Level 2"));
    // Level 2 raises the line speed from 100% to 125%.
    Assert.True(Shows("Line speed: 125%"));
  }

  [Fact]
  public void LevelUpPaysHalfOfXpMaxOrAllOfItThroughTheVideo()
  {
    Play("wait 0.1");
    Play("key I");
    Play("tap Level up button");
    Assert.True(Shows("Level up: +$200"));
    // The reward is half of the level-1 xpMax of 400, or all of it through the video.
    Assert.True(Shows("Level up x2: +$400"));
    Play("tap Level up");
    Assert.Equal(600, ApplicationManager.datas.coins);
    Assert.Equal(0, ApplicationManager.datas.xpCurrent);
    Assert.Equal(1600, ApplicationManager.xpMax);
    Assert.True(Shows("Level: Level 2"));
    Play("key I");
    Play("tap Level up button");
    Play("tap Level up x2");
    Assert.Equal(3800, ApplicationManager.datas.coins);
    Assert.True(Shows("Level: Level 3"));
    Play("key I");
    Play("tap Level up button");
    // Passing Closed to the reward callback, with no Rewarded first, must close the popup without
    // a level-up; the final check finds level 3.
    typeof(UpgradeLevelPopup).GetMethod("OnLevelUpVideoRewarded", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<UpgradeLevelPopup>("Level-up popup"), new object[] { AdsManagement.RewardedVideoEvent.Closed });
    Assert.False(Named("Level-up popup").activeSelf);
    Play("tap Level up button");
    AdsManagement.isRewardedVideoAvailable = false;
    // Called directly because its button refuses taps with no video; it must close the popup
    // without a level-up.
    Find<UpgradeLevelPopup>("Level-up popup").LevelUpX2();
    Assert.False(Named("Level-up popup").activeSelf);
    Assert.Equal(3, ApplicationManager.datas.levelPlayer);
  }

  [Fact]
  public void GraphReplaysItsStatesToANewListenerAndForgetsARemovedOne()
  {
    var graph = new UpgradeGraph();
    var button = new GameObject("Button").AddComponent<UIUpgradePopupButton>();
    graph.isAvailable = false;
    graph.AddListener(button, true);
    // The new listener takes the graph's current state at once, so the button starts disabled.
    Assert.False(button.isInteractable);
    graph.isAvailable = true;
    Assert.True(button.isInteractable);
    graph.RemoveListener(button);
    graph.isAvailable = false;
    // After removal the button keeps its last state, enabled.
    Assert.True(button.isInteractable);
  }

  [Fact]
  public void NeededXpFollowsItsCycleThroughLevelUp()
  {
    Play("wait 0.1");
    var scoring = Find<ScoringManager>("Scoring");
    // With XP short of xpMax, LevelUp changes nothing.
    scoring.LevelUp();
    Assert.Equal(1, ApplicationManager.datas.levelPlayer);
    ApplicationManager.datas.levelPlayer = 4;
    ApplicationManager.datas.xpCurrent = ApplicationManager.xpMax;
    scoring.LevelUp();
    // The level is set directly in the data and XP is filled to xpMax so LevelUp goes through:
    // from level 4 xpMax becomes 10000, and from level 6 it becomes 56000.
    Assert.Equal(10000, ApplicationManager.xpMax);
    ApplicationManager.datas.levelPlayer = 6;
    ApplicationManager.datas.xpCurrent = ApplicationManager.xpMax;
    scoring.LevelUp();
    Assert.Equal(56000, ApplicationManager.xpMax);
  }
}
