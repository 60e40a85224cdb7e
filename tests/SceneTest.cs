using System;
using System.Linq;
using System.Numerics;
using Game;
using UnityEngine;
using Xunit;

// The game state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new main scene, built by the start.
/// </summary>
public abstract class SceneTest
{
  protected SceneTest()
  {
    AdsManagement.isRewardedVideoAvailable = true;
    MainSceneLoader.Build();
  }

  protected static void Play(string command) => Assert.Equal("", MainSceneLoader.Execute(command));

  protected static bool Shows(string line) => MainSceneLoader.Show().Contains(line);

  protected static bool Exists(string name) => EngineHost.objects.Any(o => o.name == name && o.activeInHierarchy);

  protected static GameObject Named(string name) => EngineHost.objects.First(o => o.name == name);

  protected static T Find<T>(string name) => Named(name).GetComponent<T>();

  /// <summary>
  /// Plays frames until the condition holds, for at most the given seconds of game time.
  /// </summary>
  protected static void RunUntil(Func<bool> condition, float seconds)
  {
    for (var time = 0f; time < seconds && !condition(); time += EngineHost.frameTime)
      EngineHost.Frame();
    Assert.True(condition());
  }

  /// <summary>
  /// The coins that a command pays, less what jars bring meanwhile.
  /// </summary>
  protected static BigInteger CoinsFrom(string command)
  {
    BigInteger loads = 0;
    Action<BigInteger> count = load => loads += load;
    PoopJar.onLeaveScreen += count;
    var coins = ApplicationManager.datas.coins;
    Play(command);
    PoopJar.onLeaveScreen -= count;
    return ApplicationManager.datas.coins - coins - loads;
  }
}
