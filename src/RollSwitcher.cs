using UnityEngine;

/// <summary>
/// Only colliders on layer 8 trigger this. The roll value is passed on as it is.
/// </summary>
public class RollSwitcher : MonoBehaviour
{
    public bool roll;
    
    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.layer == 8)
        {
            PlayerDot.instance.Roll(roll);
        }
    }

}
