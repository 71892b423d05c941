/*
 * Drives a crab's body and mouth Animators from gameplay events: shell pickup, eating, stun,
 * shrinking, growing and walking. While these sequences play it sets MoveAnimationDisabled, and it
 * passes claw targets to every child CrabClaw. Eating colours the mouth particles with the food's
 * crumb colours, or red and white for an eaten crab, and holds the eating flag for 0.6 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrabAnimator : MonoBehaviour
{
    [SerializeField]
    private Animator body;
    [SerializeField]
    private SpriteRenderer bodySpriteRenderer;
    [SerializeField]
    private Animator mouth;
    [SerializeField]
    private ParticleSystem mouthParticles;
    [SerializeField]
    private Transform shellsParent;

    public Transform ShellsParent { get { return shellsParent; } }
    public Transform MouthTransform { get { return mouth.transform; } }
    public int MouthSortOrder { get { return mouth.GetComponent<SpriteRenderer>().sortingOrder; } }

    public bool MoveAnimationDisabled { get; set; }

    private CrabClaw[] mCrabClaws;

    bool stunned;
    void Awake()
    {
        mCrabClaws = GetComponentsInChildren<CrabClaw>();
    }

    /// <summary>
    /// This freezes the body animator at speed 0. OnShellReachedParent must follow to restore speed
    /// 1, parent the shell and fire the getshell trigger.
    /// </summary>
    public void StartPickupShell()
    {
        MoveAnimationDisabled = true;
        body.speed = 0;
    }

    public void OnShellReachedParent( Shell shell )
    {
        body.speed = 1;
        shell.transform.SetParent(shellsParent);
        body.SetTrigger("getshell");
        StartCoroutine(CompleteShellAnimation());
    }

    IEnumerator CompleteShellAnimation()
    {
        // Movement animation stays disabled for 0.66 s after the getshell trigger.
        yield return new WaitForSeconds(0.66f);
        MoveAnimationDisabled = false;
    }

    public void OnFoodReachedMouth( Food food )
    {
        var main = mouthParticles.main;
        main.startColor = new ParticleSystem.MinMaxGradient(food.crumbColor1, food.crumbColor2);

        StartCoroutine(EatFoodSequence());
    }

    public void OnCrabReachedMouth()
    {
        var main = mouthParticles.main;
        main.startColor = new ParticleSystem.MinMaxGradient(Color.red, Color.white);

        StartCoroutine(EatFoodSequence());
    }

    IEnumerator EatFoodSequence()
    {
        mouth.SetBool("eating", true);
        yield return new WaitForSeconds(0.60f);
        mouth.SetBool("eating", false);
    }


    void Update()
    {

    }


    public void SetClawsTarget( Vector2 position, bool hasTarget )
    {
        foreach( CrabClaw claw in mCrabClaws )
        {
            claw.SetTarget( position, hasTarget );
        }
    }

    public void SetMoving( bool moving )
    {
        body.SetBool( "moving", moving );
    }

    /// <summary>
    /// The stun trigger fires only on a change from not stunned, so repeated calls during a stun
    /// don't restart it. Both the flag and MoveAnimationDisabled take the new value.
    /// </summary>
    public void SetStunned( bool stunned )
    {
        if( !this.stunned )
        {
            body.SetTrigger( "stun" );
        }
        MoveAnimationDisabled = this.stunned = stunned;
    }

    public void SetShrinking( bool shrinking )
    {
        if( shrinking )
        {
            body.SetTrigger( "shrink" );
        }
        MoveAnimationDisabled = shrinking;
    }

    public void SetGrowing( bool growing )
    {
        if( growing )
        {
            body.SetTrigger( "grow" );
        }
        MoveAnimationDisabled = growing;
    }
}
