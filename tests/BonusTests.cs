/*
 * Plays the main scene to check the timed bonuses: the flying bonus pays 80 coins, or 160 through
 * the video, and the speed bonus holds the multiplier at 2 for 30 seconds, or 60. Each bonus
 * returns whether it is taken, declined or ignored, and the video buttons follow the video's
 * availability.
 */
using System.Linq;
using Game;
using Game.UI;
using UnityEngine;
using Xunit;

public class BonusTests : SceneTest
{
  [Fact]
  public void FlyingBonusPaysAFifthOfXpMaxOrTwiceThatAndComesBack()
  {
    RunUntil(() => Exists("Flying bonus(Clone)"), 91);
    Assert.True(EngineHost.time >= 60);
    Play("tap Flying bonus(Clone)");
    Assert.False(Exists("Flying bonus(Clone)"));
    // CoinsFrom takes away what jars deliver during the tap, so 80 is the bonus alone, a fifth of
    // the level-1 xpMax of 400.
    Assert.Equal(80, CoinsFrom("tap Get bonus"));
    Assert.False(Named("Flying bonus popup").activeSelf);
    RunUntil(() => Exists("Flying bonus(Clone)"), 91);
    Play("tap Flying bonus(Clone)");
    Assert.Equal(160, CoinsFrom("tap Get bonus x2"));
    RunUntil(() => Exists("Flying bonus(Clone)"), 91);
    // Left untapped, the bonus must vanish within 11 seconds and then come back.
    RunUntil(() => !Exists("Flying bonus(Clone)"), 11);
    RunUntil(() => Exists("Flying bonus(Clone)"), 91);
  }

  [Fact]
  public void SpeedBonusSpeedsUpForItsDurationOrTwiceThat()
  {
    RunUntil(() => Exists("Speed bonus"), 91);
    Play("tap Speed bonus");
    Play("tap Get speed bonus");
    Assert.False(Named("Speed bonus popup").activeSelf);
    Assert.Equal(2f, Find<ProductionWorker>("Farm 1 worker 1").speed.value);
    Play("wait 29.9");
    Assert.Equal(2f, ApplicationManager.datas.speedMultiplier);
    // Checks at 29.9 and 30.1 seconds after the tap bracket the 30-second end of the boost.
    Play("wait 0.2");
    Assert.Equal(1f, ApplicationManager.datas.speedMultiplier);
    RunUntil(() => Exists("Speed bonus"), 91);
    Play("tap Speed bonus");
    Play("tap Get speed bonus x2");
    Play("wait 59.9");
    Assert.Equal(2f, ApplicationManager.datas.speedMultiplier);
    Play("wait 0.2");
    Assert.Equal(1f, ApplicationManager.datas.speedMultiplier);
    RunUntil(() => Exists("Speed bonus"), 91);
    Play("tap Speed bonus");
    AdsManagement.isRewardedVideoAvailable = false;
    // Called directly because the button refuses taps while no video is available; the popup must
    // close and give no boost.
    Find<SpeedBonusPopup>("Speed bonus popup").GetBonusX2();
    Assert.False(Named("Speed bonus popup").activeSelf);
    Assert.Equal(1f, ApplicationManager.datas.speedMultiplier);
    RunUntil(() => Exists("Speed bonus"), 91);
    RunUntil(() => !Exists("Speed bonus"), 11);
    RunUntil(() => Exists("Speed bonus"), 91);
  }

  [Fact]
  public void VideoButtonsFollowTheVideoAvailability()
  {
    AdsManagement.isRewardedVideoAvailable = false;
    Play("key I");
    Play("tap Level up button");
    FlyingBonus.onClick();
    SpeedBonus.onClick();
    Play("wait 0.1");
    var buttons = new[] { "Level up x2", "Get bonus x2", "Get speed bonus x2" }.Select(Find<PushButton>).ToList();
    Assert.All(buttons, button => Assert.False(button.isInteractable));
    AdsManagement.isRewardedVideoAvailable = true;
    // No frame runs between the setter and this check, so the buttons must follow the change as
    // soon as it happens.
    Assert.All(buttons, button => Assert.True(button.isInteractable));
  }
}
