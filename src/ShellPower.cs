/*
 * Base class for shell abilities. AttemptUsePower calls the virtual UsePower only while the shell
 * is worn and the wearer's BlockingSpecial collection is empty.
 */
using UnityEngine;

public class ShellPower : MonoBehaviour
{
    protected Shell mShell;
    
    private void Awake()
    {
        mShell = GetComponent<Shell>();
    }

    public void AttemptUsePower()
    {
        if (mShell.mCrab != null && mShell.mCrab.BlockingSpecial.Count == 0)
        {
            UsePower();
        }
    }
    
    public virtual void UsePower()
    {
        
    }
}
