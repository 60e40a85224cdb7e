/*
 * Runs one clickable worker in a production cell through timed production cycles. Each call to
 * CurencyUpdate advances an idle counter by elapsed time scaled by the farm speed, the global
 * speed multiplier and, while boosted, the boost multiplier. When the counter ends, the method
 * starts the next cycle, fires the "produce" animation trigger, clears the boost and reports true.
 * Animation events then call back in: one spawns a rising "+amount" label and makes the farm
 * produce, and the other shows the product in the cell. Setup must run after Awake and before
 * CurencyUpdate, since it supplies the farm, the animator and the counter.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
  public class ProductionWorker : Graphic, IGameClickable
  {
    public int workerIndex { get; private set; }
    /// <summary>
    /// Read from the game config on every access, so config changes apply to the next cycle.
    /// </summary>
    public float productTime { get { return ApplicationManager.config.game.workerProductTime; } }
    public float boostMultiplier { get { return ApplicationManager.config.game.workerBoostMultiplier; } }

    [SerializeField]
    private Image m_idleSprite = default;
    [SerializeField]
    private Image m_idleSpriteBoosted = default;
    [SerializeField]
    private Mask m_IdleSpriteMask = default;
    [SerializeField]
    private Image m_produceSprite = default;
    [SerializeField]
    private Image m_produceSpriteBoosted = default;
    [SerializeField]
    private Game.UI.UITextMesh m_productValuePrefab = default;

    private ProductionFarm m_parentFarm;
    private ProductionCell m_cell;
    private Animator m_animator;
    private Game.Utils.Counter m_idleTimer;
    /// <summary>
    /// Awake creates speed and isBoosting with OnSpeedChanged and OnBoostChanged as their
    /// listeners, so setting their values drives the animator and the boost effect.
    /// </summary>
    public Game.Utils.ListenableProperty<float> speed;
    public Game.Utils.ListenableProperty<bool> isBoosting;
    private Game.Utils.ListenableProperty<Character> character;

    protected override void Awake()
    {
      base.Awake();
      m_cell = GetComponentInParent<ProductionCell>();
      speed = new Game.Utils.ListenableProperty<float>(1, OnSpeedChanged);
      isBoosting = new Game.Utils.ListenableProperty<bool>(false, OnBoostChanged);
      character = new Game.Utils.ListenableProperty<Character>(new Character(), OnCharacterChange);

      // Alpha 0 keeps this Graphic itself invisible, while raycastTarget still lets it catch the
      // clicks that start a boost.
      color = new Color(color.r, color.g, color.b, 0);
      raycastTarget = true;
    }

    void Update()
    {
      // Keeps each boosted overlay shown or hidden in step with its base sprite.
      m_idleSpriteBoosted.enabled = m_idleSprite.enabled;
      m_produceSpriteBoosted.enabled = m_produceSprite.enabled;
    }

    public void Setup(ProductionFarm farm, int index, Character character = null)
    {
      m_parentFarm = farm;
      workerIndex = index;

      // Without an explicit character, the worker data is looked up from the farm.
      if (character == null)
        this.character.value = ApplicationManager.assets.GetProductionWorkerData(farm);
      else
        this.character.value = character;

      m_animator = GetComponent<Animator>();

      var animationState = m_animator.GetCurrentAnimatorStateInfo(0);
      // Replays the current animator state from a random normalized time between 0 and 1, so
      // workers in one farm do not animate in lockstep.
      m_animator.CrossFade(animationState.fullPathHash, 0, 0, Random.Range(0, 1f));
      m_idleTimer = new Game.Utils.Counter(productTime);
      // Advances the new counter by a random part of one product time, so workers start at
      // staggered points of their cycle.
      m_idleTimer.Tick(Random.Range(0, productTime));
    }

    public bool CurencyUpdate()
    {
      // For example, farm speed 1.5 and global multiplier 2 give 3, and a boost multiplier of 3
      // while boosted gives 9.
      speed.value = m_parentFarm.speed * ApplicationManager.datas.speedMultiplier * (isBoosting ? boostMultiplier : 1);
      m_idleTimer.Tick(Time.deltaTime * speed);

      if (m_idleTimer.isEnd)
      {
        // Only one product time is added, so a single call produces at most once, however far the
        // counter has run past its end.
        m_idleTimer += productTime;

        // The product still counts while the worker is inactive in the hierarchy; only the
        // animation trigger is skipped.
        if (gameObject.activeInHierarchy)
          m_animator.SetTrigger("produce");

        // A boost lasts only until the end of the cycle in which it was started.
        isBoosting.value = false;
        return true;
      }

      return false;
    }

    private void OnAnimationProduceEvent()
    {
      // The label fades out and rises to y 150 over 0.7 s, and it is destroyed at 0.8 s, just
      // after both tweens finish.
      var textMesh = Instantiate(m_productValuePrefab, transform.parent);
      textMesh.group.DOFade(0.0f, .7f).SetEase(Ease.InExpo);
      textMesh.rect.DOAnchorPosY(150.0f, .7f).SetEase(Ease.OutQuart);
      string production = Game.Helpers.MathHelper.ConvertToEngineeringNotation(m_parentFarm.productionPerTime, 3, 3);
      textMesh.text = $"+{production}";
      m_parentFarm.Produce();
      Destroy(textMesh.gameObject, 0.8f);
    }

    private void OnAnimationSpawnProductEvent()
    {
      m_cell.DisplayProduct();
    }

    private void OnCharacterChange(Character newCharacter)
    {
      m_idleSprite.sprite = newCharacter.idle;
      m_produceSprite.sprite = newCharacter.produce;
    }
    /// <summary>
    /// Gets called when the speed value has changed
    /// </summary>
    /// <param name="speed">New speed value</param>
    public void OnSpeedChanged(float speed)
    {
      m_animator.SetFloat("speed", speed);
    }

    private void OnBoostChanged(bool boost)
    {
      ToggleBoostEffect(m_idleSpriteBoosted, m_IdleSpriteMask, boost);
    }

    private void ToggleBoostEffect(Image sprite, Mask mask, bool boost)
    {
      // Fades the boosted sprite to alpha 0.4 over 0.1 s and back, looping without end.
      if (boost)
        sprite.DOFade(.4f, .1f).SetLoops(-1, LoopType.Yoyo);
      else
      {
        // Restarting rewinds the sprite's tweens to their start values, and killing them without
        // completing keeps the sprite there rather than at a mid-fade alpha.
        sprite.DORestart();
        sprite.DOKill(false);
      }

      // The mask is enabled only while boosted.
      mask.enabled = boost;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      // Starts a boost, which ends at the next completed product.
      isBoosting.value = true;
    }
  }
}
