/*
 * When the shell is worn and off cooldown, fires one shotPrefab along fireDirection at shotForce,
 * ignoring collisions with the wearer. It then restarts the m_Cooldown timer and can play a sound.
 */
using UnityEngine;

public class ShellPowerGun : ShellPower {
    public float m_Cooldown;
    public GameObject shotPrefab;
    public float shotForce;
    public Transform mShotSpawnPosition;
    public Vector3 fireDirection;
    public bool useSound;

    private float mCooldownLeft;

    public override void UsePower()
    {
        if (mCooldownLeft <= 0f && mShell.mCrab != null)
        {
            FireShot();
        }
    }

    private void Update()
    {
        // The countdown has no floor, so the timer keeps going negative while idle; any value at
        // or below zero allows firing.
        mCooldownLeft -= Time.deltaTime;
    }

    private void FireShot()
    {
        var shot = Instantiate(shotPrefab, mShotSpawnPosition.position, shotPrefab.transform.rotation);
        shot.GetComponent<Rigidbody2D>().velocity = fireDirection.normalized * shotForce;
        shot.GetComponent<NeutralHitbox>().IgnoreCollision(mShell.mCrab.GetComponent<Collider2D>());
        mCooldownLeft = m_Cooldown;

        if (useSound)
            Instantiate(AudioConfig.instance.BulletSFXprefab);
    }
}
