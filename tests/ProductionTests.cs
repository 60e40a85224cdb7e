/*
 * Plays the main scene to check production: a worker's product rising to the line, jars capped by
 * the line profit and paying equal coins and XP, the tap boost, the XP key, number formatting, the
 * Counter and ListenableProperty helpers, the product pool and the money multiplier.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Game;
using Game.Helpers;
using Game.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProductionTests : SceneTest
{
  [Fact]
  public void WorkerProductShowsItsValueRisesAndFillsTheLine()
  {
    RunUntil(() => Exists("Product value(Clone)"), 4);
    Assert.True(Shows("Product value(Clone): +5"));
    // One frame after the value text appears, a jar is out and a product sits below its start, at
    // a negative y.
    EngineHost.Frame();
    Assert.True(Named("Jar").activeSelf);
    var product = EngineHost.objects.Select(o => o.GetComponent<RawProduct>()).First(p => p != null && p.gameObject.activeInHierarchy);
    var depth = product.rectTransform.anchoredPosition.y;
    Assert.True(depth < 0);
    EngineHost.Frame();
    Assert.True(product.rectTransform.anchoredPosition.y > depth);
    RunUntil(() => !product.gameObject.activeSelf, 3);
  }

  [Fact]
  public void JarsCarryAtMostTheProfitAndPayCoinsAndXp()
  {
    var loads = new List<BigInteger>();
    PoopJar.onLeaveScreen += loads.Add;
    // With a line profit of 10, the 25 stored goods leave in jars of 10 and 10 first, whatever the
    // workers add meanwhile.
    Find<ProductionLine>("Production line").Store(25);
    Play("wait 5");
    PoopJar.onLeaveScreen -= loads.Add;
    Assert.Equal(new BigInteger[] { 10, 10 }, loads.Take(2));
    var total = loads.Aggregate(BigInteger.Add);
    Assert.Equal(total, ApplicationManager.datas.coins);
    Assert.Equal(total, ApplicationManager.datas.xpCurrent);
    Assert.True(Shows($"Coins: ${total}"));
    Assert.True(Shows("Level: Level 1"));
    // The fill is cut to hundredths: a total of 25 gives 2500 / 400 = 6, so 0.06.
    Assert.Equal((float)(total * 100 / 400) / 100, Find<Image>("XP bar").fillAmount);
  }

  [Fact]
  public void TapBoostsAWorkerUntilItsNextProduct()
  {
    RunUntil(() => Exists("Product value(Clone)"), 4);
    Play("tap Farm 1 worker 1");
    var worker = Find<ProductionWorker>("Farm 1 worker 1");
    Assert.True(Shows("Farm 1 worker 1 mask on"));
    Assert.Equal(3f, worker.speed.value);
    // Waits up to 1.1 s for the worker's next product; one more frame then restores speed 1.
    RunUntil(() => Shows("Farm 1 worker 1"), 1.1f);
    EngineHost.Frame();
    Assert.Equal(1f, worker.speed.value);
  }

  [Fact]
  public void KeyIFillsTheXpBarUpToXpMax()
  {
    Play("wait 0.1");
    Play("key I");
    // 400 is the level-1 xpMax, and a second press leaves the XP there.
    Assert.Equal(400, ApplicationManager.datas.xpCurrent);
    Assert.Equal(1f, Find<Image>("XP bar").fillAmount);
    Assert.True(Shows("Level up button"));
    Play("key I");
    Assert.Equal(400, ApplicationManager.datas.xpCurrent);
  }

  [Theory]
  [InlineData(999, 3, "999")]
  [InlineData(123456, 6, "123456")]
  [InlineData(1234, 3, "1.23K")]
  [InlineData(12345, 3, "12.3K")]
  [InlineData(123456, 3, "123K")]
  [InlineData(1000000, 3, "1.00M")]
  [InlineData(1234567890, 3, "1.23B")]
  [InlineData(1000000000000, 3, "1.00T")]
  [InlineData(12345678901234567, 3, "12.3e15")]
  public void EngineeringNotationWritesFullDigitsThenSuffixes(long value, int fullDigits, string expected)
  {
    // Values with at most fullDigits digits print whole. Longer ones keep three significant
    // figures with K, M, B or T, and past that an exponent that is a multiple of 3, as 17 digits
    // give 12.3e15.
    Assert.Equal(expected, MathHelper.ConvertToEngineeringNotation(value, fullDigits));
  }

  [Fact]
  public void CounterKeepsItsOvershoot()
  {
    var counter = new Counter(1);
    counter.Tick(1.5f);
    Assert.True(counter.isEnd);
    // 1 - 1.5 leaves -0.5, and += 3 builds a new Counter at 2.5; ticking 2.4 leaves 0.1, and
    // ticking 0.2 more ends it at -0.1.
    counter += 3;
    counter.Tick(2.4f);
    Assert.False(counter.isEnd);
    counter.Tick(0.2f);
    Assert.True(counter.isEnd);
  }

  [Fact]
  public void ListenablePropertyCallsOnlyOnChange()
  {
    var heard = new List<int>();
    var property = new ListenableProperty<int>(1, heard.Add);
    property.value = 1;
    property.value = 2;
    Assert.Equal(new[] { 2 }, heard);
    Assert.Equal(2, (int)property);
  }

  [Fact]
  public void FullPoolAdmitsNothing()
  {
    EngineHost.Frame();
    var cell = Find<ProductionCell>("Farm 1 cell 1");
    for (var i = 0; i < 6; i++)
      cell.DisplayProduct();
    Assert.Equal(5, EngineHost.objects.Count(o => o.activeInHierarchy && o.GetComponent<RawProduct>() != null));
  }

  [Fact]
  public void CurrencyIsDoubledWhileTheMoneyMultiplierRuns()
  {
    Play("wait 0.1");
    var scoring = Find<ScoringManager>("Scoring");
    ApplicationManager.datas.moneyMultiplierRemainingTime = 5;
    // 10 is doubled to 20 while the multiplier runs, then 10 more is added plain, giving 30.
    scoring.AddCurrency(10);
    ApplicationManager.datas.moneyMultiplierRemainingTime = 0;
    scoring.AddCurrency(10);
    Assert.Equal(30, ApplicationManager.datas.coins);
    Assert.Equal(30, ApplicationManager.datas.xpCurrent);
  }
}
