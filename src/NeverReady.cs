/*
 * Reports never finished, so an IReady check on it never passes.
 */
using UnityEngine;

public class NeverReady : MonoBehaviour, IReady
{
    #region IReady implementation

    public bool HasFinished()
    {
        return false;
    }

    public void OnFinish()
    {
    }

    #endregion
}
