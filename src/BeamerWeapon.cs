/*
 * Drives a continuous beam that damages one target given through SetTarget. Shoot(true) shows the
 * line renderer and starts or resumes the shot sound. While the beam is active, Update damages the
 * target once per second, keeps a particle effect on it and stretches the beam to its distance.
 * When the target's health is no longer above zero, Update calls Shoot(false), which stops the
 * sound, destroys the effect and clears the target, so a new SetTarget is needed for the next
 * burst.
 */
using UnityEngine;

public class BeamerWeapon : WeaponBase
{
    public float damagePerSecond = 0.5f;
    public ParticleSystem damageEffect;
    private bool activated = false;
    private float lastDamageTick = 0.0f;
    ParticleSystem currentDamageEffect;

    public LineRenderer beamer;
    DestroyableObject targetObject;
    Sound shootSoundInstance;

    private Vector3 vBeamerEndPosition;

    protected override void OnStart()
    {
        beamer.renderer.enabled = false;
    }

    public DestroyableObject GetTarget
    {
        get { return targetObject; }
    }

    void Update()
    {
        if( activated && targetObject != null )
        {
            // Ticks are a whole second apart: a tick at 2.5 means the next waits until Time.time
            // reaches 3.5, and the first can land once Time.time reaches 1.
            if( Time.time >= lastDamageTick + 1.0f )
            {
                lastDamageTick = Time.time;
                targetObject.CheckCollision(gameObject, damagePerSecond, targetObject.GetStats().isImmortal);
            }

            if (targetObject.GetStats().health > 0.0f)
            {
                if (currentDamageEffect == null && damageEffect)
                {
                    currentDamageEffect = Instantiate(damageEffect) as ParticleSystem;
                }

                if (currentDamageEffect)
                {
                    currentDamageEffect.transform.position = targetObject.CachedTransform.position;
                    currentDamageEffect.transform.up = targetObject.CachedTransform.up;
                }

                // Only y is ever set, so the second point lies that many units along negative y
                // from the first and the beam's length matches the target distance.
                vBeamerEndPosition.y = Vector3.Distance(transform.position, targetObject.CachedTransform.position);

                beamer.SetPosition(0, Vector3.zero);
                beamer.SetPosition(1, -vBeamerEndPosition);
            }
            else
            {
                Shoot( false );
            }

            
        }
    }

    public void Shoot(bool activate)
    {
        activated = activate;
        beamer.renderer.enabled = activate;

        if(activate )
        {
            if(shootSoundInstance == null )
            {
                shootSoundInstance = SingletonMonoBehaviour<SoundManager>.singleton.Play(shootSoundID);
            }
            else if( shootSoundInstance.audio.isPlaying == false )
            {
                shootSoundInstance.Play();
            }
        }

        if (!activate)
        {
            // stop audio
            if( shootSoundInstance != null )
            {
                shootSoundInstance.Stop();
            }

            if( currentDamageEffect )
            {
                GameObject.Destroy(currentDamageEffect.gameObject);
                currentDamageEffect = null;
            }

            
            targetObject = null;
        }
    }

    public void SetTarget(DestroyableObject target)
    {
        targetObject = target;
    }

    void OnDestroy()
    {
        if (currentDamageEffect)
        {
            GameObject.Destroy(currentDamageEffect.gameObject);
        }
    }
}
