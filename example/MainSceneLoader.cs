/*
 * Builds the whole main scene from code, wires its serialized references by reflection, and then
 * drives it with text commands. Build resets the engine and the player data, makes inactive prefab
 * objects, then the managers, popups, line and farms, and fills their fields with Set, which finds
 * each field by name up the class chain. The scene root stays inactive until every field is set
 * and is switched on last. Execute plays one command per call, and Show lists the visible state
 * one line per object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Game;
using Game.Scene.MainScene;
using Game.Scene.MainScene.UI;
using Game.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the main scene in code and sets the serialized fields as the
/// engine would on loading it (sprites are blank placeholders), then plays the commands.
/// </summary>
public static class MainSceneLoader
{
  /// <summary>
  /// Destroys the scene that runs, if any, and builds and activates a new one.
  /// </summary>
  public static void Build()
  {
    // Clears any earlier scene first, then replaces the player data with a fresh PlayerData, so
    // coins start at zero and the player level at 1.
    EngineHost.DestroyAll();
    ApplicationManager.datas = new ApplicationManager.PlayerData();
    // Prefab objects sit under an inactive root, so they are never active in the hierarchy: Show
    // skips them, and only clones made from them take part in play.
    var prefabs = Make("Prefabs", null, false).transform;
    // The root starts inactive so that no component wakes before its fields are set below; it is
    // activated at the very end of Build.
    var root = Make("Main scene", null, false);
    var scene = root.transform;
    // workers is indexed by a farm's index, so the first character serves the farm with index 0
    // and the second the farm with index 1.
    ApplicationManager.assets = new ApplicationManager.Assets
    {
      flyingBonusPrefab = Make("Flying bonus", prefabs).AddComponent<FlyingBonus>(),
      workers = new[] { Character("Chick"), Character("Piglet") },
    };
    var product = Make("Raw product", prefabs);
    // Set returns its target, so the configured RawProduct itself is kept as the prefab that the
    // cells clone.
    var productPrefab = Set(product.AddComponent<RawProduct>(), "speed", 50f, "m_sprite", product.AddComponent<Image>());
    var productValue = Make("Product value", prefabs);
    productValue.AddComponent<CanvasGroup>();
    productValue.AddComponent<Text>();
    // The CanvasGroup and Text go on the same object because UITextMesh looks them up on itself
    // with GetComponent.
    var productValuePrefab = productValue.AddComponent<UITextMesh>();

    var uiManager = Make("UI manager", scene).AddComponent<MainSceneUIManager>();
    var scoring = Make("Scoring", scene).AddComponent<ScoringManager>();
    var mainPanel = Make("Main panel", scene).AddComponent<MainPanel>();
    var line = Make("Production line", scene).AddComponent<ProductionLine>();
    // The seven popups are made inactive and open only when something activates them.
    var levelPopup = Popup<UpgradeLevelPopup>("Level-up popup", scene);
    var flyingPopup = Popup<FlyingBonusPopup>("Flying bonus popup", scene);
    var speedPopup = Popup<SpeedBonusPopup>("Speed bonus popup", scene);
    var framePopup = Popup<UpgradeFramePopup>("Farm upgrade popup", scene);
    var unlockPopup = Popup<UnlockFramePopup>("Farm unlock popup", scene);
    var characterPopup = Popup<UnlockCharacterPopup>("Unlock character popup", scene);
    var linePopup = Popup<UpgradeLinePopup>("Line upgrade popup", scene);

    // Each name below must match a field declared on the target's class or one of its base
    // classes, and each value must fit that field's type, or SetValue throws.
    Set(scoring, "m_levelText", Label("Level", scoring), "xpBar", Make("XP bar", scoring.transform).AddComponent<Image>(),
      "currentCoins", Label("Coins", scoring), "m_levelUpButton", Button<UILevelUpButton>("Level up button", scoring),
      "m_levelUpPopup", levelPopup, "m_flyingBonusPopup", flyingPopup, "m_flyingBonusParent", scene);
    Set(levelPopup, "m_levelUpButton", Button<PushButton>("Level up", levelPopup), "m_levelUpX2Button", Button<PushButton>("Level up x2", levelPopup),
      "scoringManager", scoring, "m_uiManager", uiManager);
    Set(flyingPopup, "m_getBonusButton", Button<PushButton>("Get bonus", flyingPopup), "m_getBonusButtonX2", Button<PushButton>("Get bonus x2", flyingPopup),
      "m_scoringManager", scoring, "m_uiManager", uiManager);
    Set(speedPopup, "m_getSpeedBonusButton", Button<PushButton>("Get speed bonus", speedPopup),
      "m_getSpeedBonusButtonX2", Button<PushButton>("Get speed bonus x2", speedPopup), "m_mainPanel", mainPanel);
    // The farm upgrade button sits inside its own section object, and the popup receives that
    // object as m_UpgradeSection.
    var section = Make("Upgrade section", framePopup.transform);
    Set(framePopup, "m_upgradeButton", Button<UIUpgradePopupButton>("Upgrade farm", section.transform), "m_UpgradeSection", section,
      "m_frameNameText", Label("Farm name", framePopup), "m_cellsCountText", Label("Farm level", framePopup),
      "m_cellsCountAddedValueText", Label("Farm level gain", framePopup), "m_cellsSpeedText", Label("Farm speed", framePopup),
      "m_cellsSpeedAddedValueText", Label("Farm speed gain", framePopup), "m_cellsProfitText", Label("Farm production", framePopup),
      "m_cellsProfitAddedValueText", Label("Farm production gain", framePopup));
    Set(unlockPopup, "m_unlockButton", Button<UIUpgradePopupButton>("Unlock farm", unlockPopup), "m_unlockCharacterPopup", characterPopup);
    Set(characterPopup, "m_workerImage", Make("Character sprite", characterPopup.transform).AddComponent<Image>(),
      "m_workerNameText", Label("Character name", characterPopup));
    Set(linePopup, "m_upgradeButton", Button<UIUpgradePopupButton>("Upgrade line", linePopup), "productionLine", line,
      "m_headerText", Label("Line header", linePopup), "m_profitText", Label("Line profit", linePopup),
      "m_profitAddValueText", Label("Line profit gain", linePopup), "m_speedText", Label("Line speed", linePopup),
      "m_capacityText", Label("Line capacity", linePopup), "m_capacityAddValueText", Label("Line capacity gain", linePopup));
    // With a base cost of 25, the line's first upgrade costs 25 × 2^1 = 50. The jar starts
    // inactive, which the line reads as idle.
    Set(line, "m_baseCost", 25, "m_jar", Set(Make("Jar", line.transform, false).AddComponent<PoopJar>(), "m_speed", 540f),
      "m_upgradePopup", linePopup);
    // m_popups holds the game objects of all seven popups, and CloseActivePopup deactivates them
    // together.
    Set(uiManager, "m_sceneManager", Make("Scene manager", scene).AddComponent<MainSceneManager>(),
      "m_upgradeFramePopup", framePopup, "m_unlockFramePopup", unlockPopup,
      "m_popups", new Component[] { levelPopup, flyingPopup, speedPopup, framePopup, unlockPopup, characterPopup, linePopup }.Select(p => p.gameObject).ToArray());
    // The speed bonus starts inactive until MainPanel switches it on after its random delay.
    Set(mainPanel, "m_speedBonus", Make("Speed bonus", mainPanel.transform, false).AddComponent<SpeedBonus>(),
      "m_speedBonusPopup", speedPopup, "m_uiManager", uiManager);
    // Farm 1 starts at level 1 with one working cell, and its upgrade costs 10 × 2^1 = 20. Farm 2
    // starts at level 0, locked, with an unlock price of 100 × 2^0 = 100.
    Farm("Farm 1", 0, 1, 5, 10, line, uiManager, productPrefab, productValuePrefab);
    Farm("Farm 2", 1, 0, 20, 100, line, uiManager, productPrefab, productValuePrefab);
    // Activating the root last brings the whole scene live at once, with every reference already
    // in place.
    root.SetActive(true);
  }

  /// <summary>
  /// Builds one farm with three cells, so its levelMax is 3. The farm goes under the line's parent,
  /// beside the line, and each cell stays inactive until the farm's level starts it.
  /// </summary>
  private static void Farm(string label, int index, int level, int baseProduction, int baseCost, ProductionLine line,
    MainSceneUIManager uiManager, RawProduct productPrefab, UITextMesh productValuePrefab)
  {
    var farm = Make(label, line.transform.parent).AddComponent<ProductionFarm>();
    var cells = new ProductionCell[3];
    for (var i = 0; i < cells.Length; i++)
    {
      var cell = Make($"{label} cell {i + 1}", farm.transform, false);
      var worker = Make($"{label} worker {i + 1}", cell.transform);
      // The four images are made in the order of the four sprite fields set below: idle, idle
      // boosted, produce, produce boosted.
      var images = new[] { "idle", "idle boosted", "produce", "produce boosted" }
        .Select(part => Make($"{worker.name} {part}", worker.transform).AddComponent<Image>()).ToArray();
      worker.AddComponent<Animator>().events["produce"] = new[] { "OnAnimationProduceEvent", "OnAnimationSpawnProductEvent" };
      var productionWorker = Set(worker.AddComponent<ProductionWorker>(), "m_idleSprite", images[0], "m_idleSpriteBoosted", images[1],
        "m_produceSprite", images[2], "m_produceSpriteBoosted", images[3], "m_IdleSpriteMask", Set(worker.AddComponent<Mask>(), "enabled", false),
        "m_productValuePrefab", productValuePrefab);
      cells[i] = Set(cell.AddComponent<ProductionCell>(), "m_worker", productionWorker, "m_productPrefab", productPrefab);
    }
    // index also selects the farm's Character from ApplicationManager.assets.workers, so it must
    // stay below the length of that array.
    Set(farm, "m_farmLabel", label, "m_index", index, "m_level", level, "m_baseProduction", baseProduction, "m_baseCost", baseCost,
      "m_cells", cells, "m_productionLine", line, "m_uiManager", uiManager);
  }

  private static Character Character(string name)
  {
    return new Character { name = name, idle = new Sprite { name = name + " idle" }, produce = new Sprite { name = name + " produce" } };
  }

  /// <summary>
  /// Every object of the scene is made here; a null parent makes a root object.
  /// </summary>
  private static GameObject Make(string name, Transform parent, bool active = true)
  {
    var gameObject = new GameObject(name);
    gameObject.transform.parent = parent;
    gameObject.SetActive(active);
    return gameObject;
  }

  private static T Popup<T>(string name, Transform parent) where T : Component, new()
  {
    return Make(name, parent, false).AddComponent<T>();
  }

  private static Text Label(string name, Component parent)
  {
    return Make(name, parent.transform).AddComponent<Text>();
  }

  /// <summary>
  /// The label Text sits on the button's own object and is set as its m_text, so PushButton.text
  /// reads and writes it.
  /// </summary>
  private static T Button<T>(string name, Component parent) where T : PushButton, new()
  {
    var gameObject = Make(name, parent.transform);
    return Set(gameObject.AddComponent<T>(), "m_text", gameObject.AddComponent<Text>());
  }

  /// <summary>
  /// Sets serialized fields, given as pairs of a name and a value.
  /// </summary>
  private static T Set<T>(T target, params object[] fields)
  {
    // Entries are read two at a time. For example, with ("speed", 50f, "m_sprite", image) the loop
    // runs with i = 0 and i = 2. An odd number of entries makes the last name read past the end of
    // the array.
    for (var i = 0; i < fields.Length; i += 2)
      Field(target.GetType(), (string)fields[i]).SetValue(target, fields[i + 1]);
    return target;
  }

  private static FieldInfo Field(Type type, string name)
  {
    // GetField with NonPublic does not return private fields declared in base classes, so the
    // search climbs BaseType one class at a time. For example, m_text of a UIUpgradePopupButton is
    // found on PushButton. A name found nowhere reaches a null BaseType, and the call on it
    // throws.
    return type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(type.BaseType, name);
  }

  /// <summary>
  /// Plays one command: wait S, tap NAME, key K or show. Returns what it has to say.
  /// </summary>
  public static string Execute(string command)
  {
    // Only the first space splits, so the argument keeps its inner spaces: "tap Level up x2" gives
    // the command tap and the argument "Level up x2".
    var words = command.Trim().Split(' ', 2);
    var argument = words.Length > 1 ? words[1] : "";
    switch (words[0])
    {
      // A wait or key whose argument fails to parse matches no case and falls through to the
      // unknown-command reply.
      case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
        EngineHost.Run(seconds);
        return "";
      case "tap":
        return EngineHost.Tap(argument) ? "" : $"no object named {argument}";
      case "key" when Enum.TryParse<KeyCode>(argument, out var key):
        EngineHost.Press(key);
        EngineHost.Frame();
        return "";
      case "show":
        // The lines are joined with the platform's newline, so they print as one block.
        return string.Join(Environment.NewLine, Show());
      default:
        // An empty line also lands here, because its first word is the empty string.
        return $"unknown command: {command}";
    }
  }

  /// <summary>
  /// A line for each live active object that has something to show or can be tapped.
  /// </summary>
  public static IEnumerable<string> Show()
  {
    // Only objects active in the hierarchy are listed, so anything under an inactive parent, such
    // as the prefabs or a closed popup, is left out.
    foreach (var gameObject in EngineHost.objects.Where(o => o.activeInHierarchy))
    {
      var text = gameObject.GetComponent<Text>();
      var image = gameObject.GetComponent<Image>();
      var mask = gameObject.GetComponent<Mask>();
      var button = gameObject.GetComponent<PushButton>();
      var line = gameObject.name;
      if (!string.IsNullOrEmpty(text?.text))
        line += ": " + text.text;
      // A partial fill is written with at most two decimals: 0.256 gives fill 0.26 and 0.5 gives
      // fill 0.5. A full image adds nothing.
      if (image != null && image.fillAmount < 1)
        line += " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
      if (mask != null && mask.enabled)
        line += " mask on";
      if (button != null && !button.isInteractable)
        line += " off";
      // An object is listed if it has a Text (even an empty one), if any suffix was added, or if
      // it handles pointer clicks or presses; a plain container gives no line.
      if (text != null || line != gameObject.name || gameObject.GetComponent<IPointerClickHandler>() != null || gameObject.GetComponent<IPointerDownHandler>() != null)
        yield return line;
    }
  }
}
