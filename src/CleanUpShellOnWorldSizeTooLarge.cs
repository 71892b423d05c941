/*
 * Destroys its Shell once no crab wears it and the player's game size exceeds the shell's
 * MaxSizeToWear; this is checked every frame.
 */
using UnityEngine;

public class CleanUpShellOnWorldSizeTooLarge : MonoBehaviour
{
    private Shell mShell;
    
    private void Awake()
    {
        mShell = GetComponent<Shell>();
    }

    private void Update()
    {
        if (PlayerManager.instance != null && mShell.mCrab == null && PlayerManager.instance.GetGameSize() > mShell.MaxSizeToWear)
        {
            mShell.DetachAndDestroy();
        }
    }
}
