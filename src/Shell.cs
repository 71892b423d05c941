/*
 * Lets a crab with no shell pick this one up when the crab's Size lies between MinSizeToWear and
 * MaxSizeToWear. StartInteraction links crab and shell both ways, removes the rigidbody, and runs
 * a pop-scale tween plus a 0.15 s coroutine that moves the shell to the crab's ShellsParent. The
 * interaction lasts while that coroutine runs. DetachAndDestroy unlinks the crab, releases the
 * shatter particles and removes the shell.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Size))]
public class Shell : MonoBehaviour, IInteractable
{
    public string ShellLayer;
    public string OnCrabLayer;
    
    public int MinSizeToWear;
    public int MaxSizeToWear;

    private bool mGrabbing = false;
    public Crab mCrab = null;
    private bool mAttaching = false;
    private Rigidbody2D mRigid;
    private Transform mTransform;

    private void Awake()
    {
        mRigid = GetComponent<Rigidbody2D>();
        // Every shell gets the cleanup component, which destroys the shell when no crab wears it
        // and the world size has outgrown it.
        gameObject.AddComponent<CleanUpShellOnWorldSizeTooLarge>();
        mTransform = transform;
    }
    
    [SerializeField]
    private ParticleSystem mShatterParticles;

    public bool CanInteract(GameObject interactor)
    {
        // Refused while a pickup is under way, when the shell is already worn, when the interactor
        // is not a Crab, or when that crab already wears a shell.
        if (mGrabbing || mCrab != null || interactor.GetComponent<Crab>() == null || interactor.GetComponent<Crab>().Shell != null)
        {
            return false;
        }
        Size interactorSize = interactor.GetComponent<Size>();
        // Both bounds are inclusive: with 2..5, sizes 2 and 5 qualify but 6 does not.
        return interactorSize != null && MinSizeToWear <= interactorSize.Value && MaxSizeToWear >= interactorSize.Value;
    }

    public IInteractable StartInteraction(GameObject interactor)
    {
        mGrabbing = true;
        mCrab = interactor.GetComponent<Crab>();
        mCrab.Shell = this;
        
        UpdateShellLayer();
        MoveToCrab(mCrab);
        Destroy(mRigid);
        return this;
    }

    public bool ContinueInteraction(GameObject interactor)
    {
        return mAttaching;
    }

    public void CancelInteraction(GameObject interactor)
    {
        // Undoes the link on both sides and stops the attach coroutine.
        mAttaching = false;
        mGrabbing = false;
        mCrab.Shell = null;
        mCrab = null;
        StopAllCoroutines();
    }

    public Transform GetTransform()
    {
        return mTransform;
    }

    const float TWEEN_LENGTH = 0.15f;

    private void MoveToCrab(Crab crab)
    {
        var crabAnim = crab.GetComponentInChildren<CrabAnimator>();
        crabAnim.StartPickupShell();
        Vector2 startScale = transform.localScale;
        // Scales up to 1.5x over 0.075 s; the second tween starts after a 0.06 s delay and scales
        // back over 0.075 s.
        Pixelplacement.Tween.LocalScale(transform, startScale * 1.5f, TWEEN_LENGTH * 0.5f, 0f, Pixelplacement.Tween.EaseIn, Pixelplacement.Tween.LoopType.None, null, null, true);
        Pixelplacement.Tween.LocalScale(transform, startScale, TWEEN_LENGTH * 0.5f, TWEEN_LENGTH * 0.4f, Pixelplacement.Tween.EaseInOut, Pixelplacement.Tween.LoopType.None, null, null, true);
        // StartCoroutine runs WaitThenAttach up to its first yield at once, so mAttaching is
        // already true when StartInteraction returns.
        StartCoroutine(WaitThenAttach(crabAnim, transform.position, crabAnim.ShellsParent));
    }
    IEnumerator WaitThenAttach(CrabAnimator crabAnim, Vector3 startPos, Transform targetTransform)
    {
        mAttaching = true;
        var timePassed = 0f;
        while (timePassed < TWEEN_LENGTH)
        {
            if (targetTransform != null)
            {
                transform.position = Vector3.Lerp(startPos, targetTransform.position, Pixelplacement.Tween.EaseOut.Evaluate(timePassed / TWEEN_LENGTH));
            }
            timePassed += Time.deltaTime;
            yield return null;
        }
        Instantiate(AudioConfig.instance.ShellNewSFXprefab);
        crabAnim.OnShellReachedParent(this);
        mAttaching = false;
        // Frees the crab's interaction slot once the shell is attached, so the crab can interact
        // again.
        if (mCrab != null)
        {
            mCrab.GetComponent<UnitInteractionHandler>().ClearInteraction(this);
        }
    }

    private void Update()
    {
        UpdateShellLayer();
    }

    private void UpdateShellLayer()
    {
        // The layer follows the wearing state: OnCrabLayer while linked to a crab, otherwise
        // ShellLayer.
        gameObject.layer = LayerMask.NameToLayer((mCrab != null ? OnCrabLayer : ShellLayer));
    }

    public void DetachAndDestroy()
    {
        Instantiate(AudioConfig.instance.ShellDetroySFXprefab); //AUDIO
        if (mShatterParticles != null)
        {
            // The particles are unparented so the burst survives the shell's destruction; they are
            // removed after 1 s.
            mShatterParticles.transform.parent = null;
            mShatterParticles.gameObject.SetActive(true);
            Destroy(mShatterParticles.gameObject, 1f);
        }        
        if (mCrab != null)
        {
            mCrab.Shell = null;
            // Frees the crab when the shell breaks during the pickup.
            mCrab.GetComponent<UnitInteractionHandler>().ClearInteraction(this);
        }
        mCrab = null;
        Destroy(gameObject);
    }
}
