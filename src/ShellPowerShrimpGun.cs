/*
 * When the shell is worn and off cooldown, fires m_ShrimpSpawned projectiles together along
 * fireDirection. It then restarts the cooldown and stuns the wearing crab.
 */
using UnityEngine;

public class ShellPowerShrimpGun : ShellPower {
    public float m_Cooldown;
    public GameObject shotPrefab;
    public float shotForce;
    public Transform mShotSpawnPosition;
    public Vector3 fireDirection;
    public int m_ShrimpSpawned = 3;
    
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
        mCooldownLeft -= Time.deltaTime;
    }

    private void FireShot()
    {
        // With the default of 3, three projectiles spawn on the same point with identical
        // velocity.
        for (int i = 0; i < m_ShrimpSpawned; i++) {
            GameObject projectile = Instantiate(shotPrefab, mShotSpawnPosition.position, shotPrefab.transform.rotation);
            projectile.GetComponent<Rigidbody2D>().velocity = fireDirection.normalized * shotForce;
        }
        mCooldownLeft = m_Cooldown;
        
        // Every volley stuns the crab that fired it.
        if (mShell != null && mShell.mCrab != null) mShell.mCrab.ApplyStun();


    }
}
