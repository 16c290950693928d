/*
 * A buff that waits for a left or right touch, then once per InRangeKillInterval takes a living
 * target that was in hit range at that touch, puts a clone on it and kills it after KillDelay.
 * When no targets remain and every clone is gone, it spawns a weapon, starts each enemy's
 * instant-hit locker, and stops and destroys itself once that weapon is gone.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AstralProjectionBuff : BuffBase<AstralProjectionBuffProfile>, IInputListener
{
  private float _killTimer;
  private List<IInteractiveObject> _nearTargets;
  private Weapon _astralWeapon;
  private bool _weaponSpawned;
  private bool _isStarted;

  public override bool LockInput
  {
    // Input is locked from Execute until the weapon spawns, which includes the wait for the first
    // touch.
    get => !_weaponSpawned;
  }

  public override bool LockEnemies
  {
    get => !_weaponSpawned && _isStarted;
  }

  public override bool CanStartBossFight
  {
    get => false;
  }

  public override bool IsStarted { get => _isStarted; }

  public override void Execute()
  {
    base.Execute();
    // Registering here is what lets OnLeftTouch and OnRightTouch start the skill; Stop removes the
    // listener again.
    Global.Instance.AddInputListener(this);
  }

  private void StartSkill()
  {
    // Repeated touches do nothing, so the target list is taken only once.
    if (_isStarted)
      return;
    _nearTargets = Character.AllInteractiveObjectsInHitFullRange.Where(e => !e.IsDead).ToList();
    Character.IsWeaponHidden = true;
    MaterialController2.Instance.StartEvent(CommonMaterialPropertiesMap.EventTypeMap.EventType.AstralProjection, this);
    _isStarted = true;
  }

  protected override void Update()
  {
    base.Update();
    if (!_isStarted)
      return;
    // Unity's == makes destroyed objects equal null, so this waits until every clone is destroyed;
    // an empty clone list passes at once.
    if (_nearTargets.Count == 0 && clones.All(c => c == null))
    {
      if (!_weaponSpawned)
      {
        _weaponSpawned = true;
        _astralWeapon = Weapon.SpawnWeapon(Profile.AstralThrower, Character, Character.Pos, Character.transform.rotation, true);
        foreach (var interactiveObject in Global.Instance.AllInteractiveObjects)
        {
          Enemy enemy = interactiveObject as Enemy;
          if (enemy != null)
            enemy.StartInstantHitLocker();
        }
      }
      // Checked every frame after spawning; once the weapon object is gone, the buff stops and
      // destroys itself.
      if (_astralWeapon == null)
      {
        Stop();
        CallDestoy();
      }
      return;
    }
    UpdateKilling();
  }

  private void UpdateKilling()
  {
    _killTimer -= Character.DeltaTime;
    // The timer starts at 0, so the first kill comes on the first frame; adding the interval keeps
    // leftover time, e.g. -0.02 with interval 0.5 becomes 0.48.
    if (_killTimer <= 0 && _nearTargets.Count != 0)
    {
      _killTimer += Profile.InRangeKillInterval;
      // Taking from the end makes removal cheap, so targets go in reverse order of the range
      // query.
      var target = _nearTargets.Last();
      _nearTargets.RemoveAt(_nearTargets.Count - 1);
      // A target may have died since the list was taken; it is skipped, but its interval is still
      // spent.
      if (target != null && !target.IsDead)
      {
        CreateClone(target);
        StartCoroutine(KillDelayed(target));
      }
    }
  }

  private System.Collections.IEnumerator KillDelayed(IInteractiveObject target)
  {
    float timer = Profile.KillDelay;

    // Counts down by Character.DeltaTime once per frame, so the delay follows the time that
    // Character reports.
    while (timer > 0f)
    {
      timer -= Character.DeltaTime;
      yield return null;
    }

    Enemy enemy = target as Enemy;
    Projectile proj = target as Projectile;

    // Only enemies and projectiles are killed; any other kind of target is left alone.
    if (enemy != null)
      enemy.InstantKill(Scoring.HitType.SkillCast);

    if (proj != null)
      proj.InstantKill(Scoring.HitType.SkillCast);
  }

  private List<GameObject> clones = new List<GameObject>();

  private void CreateClone(IInteractiveObject target)
  {
    var clone = (GameObject)Instantiate(Profile.AstralProjectionPrefab, target.Pos, Quaternion.identity);
    // Mirrors the clone to match the character: x scale 1 when facing right, -1 otherwise.
    clone.transform.localScale = new Vector3(Character.Orientation == UnitOrientationType.Right ? 1 : -1, 1, 1);
    AstralClone astralClone = clone.GetComponent<AstralClone>();
    astralClone.SetAnimation(Unit.MainAnimationState.Buff, 5);
    astralClone.Lifetime = Profile.CloneLifetime;
    clones.Add(clone);
  }
  public override void Stop()
  {
    base.Stop();
    MaterialController2.Instance.StopEvent(this);
    Character.IsWeaponHidden = false;
    Global.Instance.RemoveInputListener(this);
  }

  public void OnLeftTouch()
  {
    StartSkill();
  }

  public void OnRightTouch()
  {
    StartSkill();
  }
}
