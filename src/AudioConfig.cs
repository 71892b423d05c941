/*
 * Holds the music and sound-effect prefabs set in the inspector, reachable through a static
 * instance set in Awake. Other scripts play a sound by calling Instantiate on one of these
 * prefabs.
 */
using UnityEngine;

public class AudioConfig : MonoBehaviour
{
    public static AudioConfig instance;

    public GameObject MusicPrefab;

    public GameObject BulletSFXprefab;
    public GameObject EatenSFXprefab;
    public GameObject EatSFXprefab;
    public GameObject FanSFXprefab;
    public GameObject ShellDetroySFXprefab;
    public GameObject ShellNewSFXprefab;
    public GameObject SizeDownSFXprefab;
    public GameObject SizeUpSFXprefab;
    public GameObject StunnedSFXprefab;
    public GameObject WinSFXprefab;

    void Awake()
    {
        instance = this;
    }
}
