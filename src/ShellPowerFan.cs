/*
 * A thrust ability. Each UsePower call pushes the wearing crab along its current velocity, or
 * upward when it is still, and records the time. Update spins m_Rotater faster while calls keep
 * coming and slows it toward zero otherwise. A single fan sound object is spawned and is destroyed
 * along with the component.
 */
using UnityEngine;

public class ShellPowerFan : ShellPower
{
    public Transform m_Rotater;
    public float m_Force;
    public float m_RotationSpeed;
    public float m_MaxRotationSpeed;
    private float m_Rotation;
    private float m_LastInput;

    private GameObject soundEffect;
    
    private void OnDestroy()
    {
        if (soundEffect != null)
        {
            Destroy(soundEffect);
        }
    }

    public override void UsePower()
    {
        if (mShell.mCrab != null)
        {
            Rigidbody2D rigid = mShell.mCrab.GetComponent<Rigidbody2D>();
            if (rigid.velocity.magnitude > 0f)
            {
                rigid.AddForce(rigid.velocity.normalized * m_Force);
            }
            else
            {
                rigid.AddForce(Vector3.up * m_Force);
            }

            m_LastInput = Time.time;

            if (soundEffect == null)
            {
                soundEffect = Instantiate(AudioConfig.instance.FanSFXprefab);
            }
        }
    }

    private void Update()
    {
        // This is true only when UsePower ran within about the last frame, so the fan speeds up
        // only under continuous input.
        if (m_LastInput + Time.deltaTime >= Time.time)
        {
            m_Rotation = Mathf.Min(m_Rotation + Time.deltaTime * m_RotationSpeed, m_MaxRotationSpeed);
        }
        else
        {
            m_Rotation = Mathf.Max(m_Rotation - Time.deltaTime * m_RotationSpeed, 0f);
        }
        m_Rotater.rotation = Quaternion.Euler(0f, 0f, m_Rotater.eulerAngles.z + m_Rotation * Time.deltaTime);
    }
}
