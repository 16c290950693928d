/*
 * Base for breakable props. Start adds the object to a shared list on
 * DestructibleObjectsController, caches half the screen width at its depth, tags it with a props
 * material handler and may spawn a shadow. Subclasses extend Crash and CallDestroy, and
 * CallDestroy removes the entry from the list again.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class DestructibleObjectBase : MonoBehaviour
{
    protected bool CreateShadow = true;
    public SoundControllerProfile.PropsSounds BreakSound = SoundControllerProfile.PropsSounds.None;
    Collider2D _collider;
    /// <summary>
    /// Default of 4 is used until Start replaces it.
    /// </summary>
    float _screenHalfDist = 4;

    Collider2D Collider { get { return _collider ?? (_collider = GetComponent<Collider2D>()); } }
    public bool IsOnScreen
    {
        get
        {       
            // Example: a screen 10 wide gives a half-width of 5, and a collider 2 wide means the
            // prop counts as on screen while it is less than 7 from the character in x.
            return Mathf.Abs(transform.position.x - Global.Instance.Character.Pos.x) < _screenHalfDist + Collider.bounds.size.x;
        }
    }

    protected virtual void Start()
    {
        DestructibleObjectsController.Instance.AllDestructibleObjects.Add(this);

        _screenHalfDist = CombatCamera.Instance.GetScreenWidth(transform.position.z) / 2;

        gameObject.AddComponent<MaterialHandler2>().ObjectType = CommonMaterialPropertiesMap.TargetTypeMap.TargetObjectType.Props;

        var shadowPrefab = Global.Instance.DestructibleObjectsProfile.ShadowPrefab;
        if (CreateShadow && shadowPrefab != null)
        {
            var shadowInstance = (GameObject)Instantiate(shadowPrefab);
            var shadowComponent = shadowInstance.GetComponent<Shadow>();
            shadowComponent.Init(transform);
        }
    }
    public virtual void Crash(UnitBase.Side flightDirection)
    {
        if (BreakSound != SoundControllerProfile.PropsSounds.None)
            SoundController.Instance.PlaySound(SoundControllerProfile.SoundType.Props, (int)BreakSound);
    }
    public virtual void CallDestroy()
    {
        DestructibleObjectsController.Instance.AllDestructibleObjects.Remove(this);
    }


    public static DestructibleObjectBase CheckPoint(Vector2 point)
    {

        // The mask keeps only the ground layer. It returns null when nothing is within 0.3 or the
        // hit has no such component.
        Collider2D hit = Physics2D.OverlapCircle(point, 0.3f, 1 << DestructibleObject.GroundLayer);
        if (hit != null)
        {
            return hit.GetComponent<DestructibleObjectBase>();
        }
        return null;
    }
}
