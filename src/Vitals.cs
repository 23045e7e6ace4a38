/*
 * Component that holds health as a FractionInt of current over MaxHealth. It turns damage and
 * healing into sounds, particles, a colour flash, screen shake and a bullet effect. Awake loads
 * shared assets into static fields, spawns a regen arrow under this object, and gives all Image
 * components here and in children one copy of the first image's material, so a flash tints them
 * together. ApplyDamage and Regenerate change Health, then notify components on this GameObject
 * through SendMessage. Both methods need Awake to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Staple;
using Staple.Effects;

public class Vitals : MonoBehaviour
{
    private static BulletEffect _bulletEffect = null;
    private static GameObject _deathEffect;
    private static ParticleSystem _regenArrowPrefab;

    /// <summary>
    /// True when a Hero component is on this object or a child. It decides whether the bullet is
    /// turned toward the hero and whether the regen arrow emits.
    /// </summary>
    private bool _isHero;
    private Graphic _image;
    private ParticleSystem _regenArrow;

    public int MaxHealth = 3;
    public AudioClip DeathSound;
    public AudioClip[] DamageSounds;
    public AudioClip[] RegenerateSounds;
    private float _bulletOriginY = 1f;

    [NonSerialized]
    public Staple.FractionInt Health;
    /// <summary>
    /// Dead when the health value, read through the int conversion, is zero or below.
    /// </summary>
    public bool IsDead { get { return (int)Health <= 0; } }

    private void Awake()
    {
        _isHero = (GetComponentInChildren<Hero>() != null);
        // Each ?? keeps an asset already loaded by another instance, so Resources is only queried
        // while the static field is still null.
        _bulletEffect = _bulletEffect ?? Resources.Load<BulletEffect>("bullet_effect");
        _deathEffect = _deathEffect ?? Resources.Load<GameObject>("villain_death");
        _regenArrowPrefab = _regenArrowPrefab ?? Resources.Load<ParticleSystem>("villain_regen_arrow");

        _regenArrow = Instantiate(_regenArrowPrefab);
        _regenArrow.transform.SetParent(transform);
        _regenArrow.transform.localPosition = new Vector3(40, 40, 1);

        var images = GetComponentsInChildren<Image>();
        // At least one Image must exist, or images[0] throws. The first Image found is the one
        // flashed later, and the flash shows on all of them because they share the new material.
        _image = images[0];
        // Copying the material keeps this object's flash from changing the material asset other
        // objects use.
        var mat = new Material(_image.material);
        foreach (var img in images)
        {
            img.material = mat;
        }

        Health = new Staple.FractionInt(MaxHealth, MaxHealth);
    }

    public void ApplyDamage(int amount)
    {
        // Zero or negative amounts do nothing, and so do hits once health reads exactly zero.
        if (amount <= 0 || (int)Health == 0) return;

        Health.Value -= amount;
        if ((int)Health <= 0)
        {
            if (DeathSound != null)
            {
                AudioSource.PlayClipAtPoint(DeathSound, Vector3.zero);
            }
            var effect = Instantiate(_deathEffect, transform.position, Quaternion.identity);
            // The death effect is raised by the same vertical offset as the bullet and moved -5 in
            // z.
            effect.transform.position += new Vector3(0,_bulletOriginY,-5);
            effect.DestroyAfter(1.5f);
        }

        if (DamageSounds.Length > 0)
        {
            // The damage clip is chosen from the health left after this hit.
            PlayDamageSound((int)Health);
        }

        // The white flash runs only while still alive. It fades the _FlashColor property from
        // transparent white to opaque white.
        if ((int)Health > 0)
        {
            var blink = Color.white;
            blink.a = 0;
            _image.BlinkColor("_FlashColor", 0.08f, blink, Color.white, 0.36f);
        }

        ScreenShake.Instance.Shake(0.7f, 0.3f);

        if (_bulletEffect != null)
        {
            var bullet = Instantiate(_bulletEffect);
            bullet.transform.position = transform.position;
            bullet.transform.localPosition += Vector3.up * _bulletOriginY;

            if(_isHero)
            {
                // The bullet is turned toward the hero only when this Vitals belongs to the hero.
                bullet.DirectTowardsHero();
            }
        }

        // Components on this GameObject can react through an OnDamage method; none is required.
        SendMessage("OnDamage", amount, SendMessageOptions.DontRequireReceiver);
    }

    public void Regenerate(int amount)
    {
        // The sound, the health change and the arrow all run before the guard below. So a zero
        // amount, or a heal at full health, still plays a sound and still adjusts Value.
        if (RegenerateSounds.Length > 0)
        {
            AudioSource.PlayClipAtPoint(RegenerateSounds[UnityEngine.Random.Range(0, RegenerateSounds.Length)], Vector3.zero);
        }

        Health.Value += amount;
        if (!_isHero)
        {
            _regenArrow.Emit(amount);
        }

        // OnRegenerate is sent only for positive amounts that leave health unequal to MaxHealth.
        // For example, with MaxHealth 3, healing from 2 to 3 sends nothing.
        if (amount <= 0 || (int)Health == MaxHealth)
        {
            return;
        }

        SendMessage("OnRegenerate", amount, SendMessageOptions.DontRequireReceiver);
    }
    
    private void PlayDamageSound(int health)
    {
        // Lower health picks later clips. With MaxHealth 3 and three clips, health 2 gives
        // 2*(1/3)*3 ≈ 2 and index 0. Health 1 gives index 1, and health 0 gives index 2.
        var pitchIndex = DamageSounds.Length - 1 - (int)(health * (1/(float)MaxHealth) * DamageSounds.Length);
        AudioSource.PlayClipAtPoint(DamageSounds[pitchIndex], Vector3.zero);
    }
}
