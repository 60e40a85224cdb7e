/*
 * Tracks player XP and level alongside coins. Currency from jars and bonuses always goes to coins,
 * and it goes to XP only while XP is below the requirement, capped at it. Reaching the requirement
 * makes the level-up button available. LevelUp pays half the requirement times a multiplier,
 * resets XP, raises the level and recomputes the requirement. Start subscribes to static events
 * and schedules a flying bonus 60 to 90 s later, and OnDestroy unsubscribes from those events.
 * GetBonus and a lost bonus each schedule the next one.
 */
using System;
using System.Collections;
using System.Numerics;
using Game.Helpers;
using UnityEngine;
using UnityEngine.UI;

// Système managin le calcul de l'XP et de la Thunes, gère la barre d'expérience
namespace Game
{
  public class ScoringManager : MonoBehaviour
  {
    [SerializeField]
    private Text m_levelText = default;
    [SerializeField]
    private Image xpBar = default;
    [SerializeField]
    private Text currentCoins = default;
    [SerializeField]
    private UI.UILevelUpButton m_levelUpButton = default;
    [SerializeField]
    private UpgradeLevelPopup m_levelUpPopup = default;
    [SerializeField]
    private FlyingBonusPopup m_flyingBonusPopup = default;
    [SerializeField]
    private Transform m_flyingBonusParent = default;

    private void Start()
    {
      PoopJar.onLeaveScreen += AddCurrency;
      FlyingBonus.onClick += OpenFlyingBonusPopup;
      FlyingBonus.onDestroy += BonusLost;
      // La valeur d'XP nécessaire à l’display est initialisé
      ApplicationManager.xpMax = ComputeNeededXP();
      ApplicationManager.onCoinsChange += UpdateCoins;
      m_levelUpButton.onClick += OpenLevelUpPopup;
      // Restores the button state from saved XP.
      if (ApplicationManager.datas.xpCurrent >= ApplicationManager.xpMax)
      {
        m_levelUpButton.UpgradeAvailable();
      }
      else
      {
        m_levelUpButton.UpgradeUnavailable();
      }

      UpdateUI();
      UpdateCoins();
      StartCoroutine(SpawnFlyingBonusCoroutine());
    }

    private void OnDestroy()
    {
      PoopJar.onLeaveScreen -= AddCurrency;
      FlyingBonus.onClick -= OpenFlyingBonusPopup;
      FlyingBonus.onDestroy -= BonusLost;
      ApplicationManager.onCoinsChange -= UpdateCoins;
      m_levelUpButton.onClick -= OpenLevelUpPopup;
    }

    private void UpdateCoins()
    {
      currentCoins.text = "$" + MathHelper.ConvertToEngineeringNotation(ApplicationManager.datas.coins, 6, 3);
    }

    /// <summary>
    /// Retourne la quantité d'XP nécessaire pour un level up.
    /// </summary>
    /// <returns>Retourne l'XP.</returns>
    private BigInteger ComputeNeededXP()
    {
      // The number of zeros grows by one every 5 levels, starting at 2.
      var nbZero = ApplicationManager.datas.levelPlayer / 5 + 2;
      var val = ApplicationManager.datas.levelPlayer % 5 * 2;
      // A remainder of 0 would give a leading 0, so it becomes 1; values are always 1, 2, 4, 6 or
      // 8, a single digit.
      val = val == 0 ? 1 : val;
      char[] pattern = new char[nbZero + 1];
      pattern[0] = val.ToString()[0];
      for (var i = 1; i < pattern.Length; i++)
      {
        pattern[i] = '0';
      }
      var str = new string(pattern);
      // For example, level 7 gives "4000" × 7 × 2 = 56000, level 5 gives "1000" × 10 = 10000, and
      // level 0 gives 0.
      return BigInteger.Parse(str) * ApplicationManager.datas.levelPlayer * 2;
    }

    public void LevelUp(int multiplier = 1)
    {
      if (ApplicationManager.datas.xpCurrent >= ApplicationManager.xpMax)
      {
        // Integer division; for example, a requirement of 56000 with multiplier 2 pays 56000.
        BigInteger reward = ApplicationManager.xpMax / 2 * multiplier;
        ApplicationManager.AddCoins(reward);
        ApplicationManager.datas.xpCurrent = 0;
        ApplicationManager.datas.levelPlayer++;
        ApplicationManager.xpMax = ComputeNeededXP();
        m_levelUpButton.UpgradeUnavailable();
        UpdateUI();
      }
    }

    public void GetBonus(int multiplier = 1)
    {
      // For example, a requirement of 56000 with multiplier 1 gives 11200, before any
      // money-multiplier doubling in AddCurrency.
      BigInteger curencyToAdd = ApplicationManager.xpMax * multiplier / 5;
      AddCurrency(curencyToAdd);
      StartCoroutine(SpawnFlyingBonusCoroutine());
    }

    /// <summary>
    /// Ajoute de l'XP lorsque le jeu en fournit
    /// </summary>
    /// <param name="curencyToAdd">la quantité d'XP à ajouter</param>
    public void AddCurrency(BigInteger curencyToAdd)
    {
      if (ApplicationManager.datas.moneyMultiplierRemainingTime > 0 )
      {
        // The doubled amount counts toward both coins and XP.
        curencyToAdd = curencyToAdd * 2;
      }
      ApplicationManager.AddCoins(curencyToAdd);
      // Add only if < max xp
      if (ApplicationManager.datas.xpCurrent < ApplicationManager.xpMax)
      {
        ApplicationManager.datas.xpCurrent += curencyToAdd;
        // si l'xp depasse la borne, display disponible
        if (ApplicationManager.datas.xpCurrent >= ApplicationManager.xpMax)
        {
          ApplicationManager.datas.xpCurrent = ApplicationManager.xpMax; //  remove overflow
          m_levelUpButton.UpgradeAvailable();
        }

        UpdateUI();
      }
    }

    public void OpenLevelUpPopup()
    {
      m_levelUpPopup.gameObject.SetActive(true);
    }

    public void OpenFlyingBonusPopup()
    {
      m_flyingBonusPopup.gameObject.SetActive(true);
    }

    public void BonusLost()
    {
      StartCoroutine(SpawnFlyingBonusCoroutine());
    }

    /// <summary>
    /// Update display
    /// Met à jour l'affichage du level des joueurs ainsi que la barre d’xp en adéquation (pourcentage).
    /// </summary>
    public void UpdateUI()
    {
      m_levelText.text = $"Level {ApplicationManager.datas.levelPlayer.ToString("n0", ApplicationManager.currentCulture.NumberFormat)}";
      // The fill is computed as a whole percentage and then divided by 100, so it moves in 1%
      // steps; for example, 33000 of 56000 gives 58 and then 0.58.
      xpBar.fillAmount = (float)(ApplicationManager.datas.xpCurrent * 100 / ApplicationManager.xpMax) / 100;
    }

    private void Update()
    {
      if (Input.GetKeyDown(KeyCode.I))
        AddCurrency(ApplicationManager.xpMax);
    }

    private IEnumerator SpawnFlyingBonusCoroutine()
    {
      // Waits a random 60 to 90 s before spawning a flying bonus under its parent.
      yield return new WaitForSeconds(UnityEngine.Random.Range(60f, 90f));
      Instantiate(ApplicationManager.assets.flyingBonusPrefab, m_flyingBonusParent);
    }
  }
}
