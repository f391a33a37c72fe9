using UnityEngine;

/// <summary>
/// Only colliders on the player's layer trigger this. The roll value is passed on as it is.
/// </summary>
public class RollSwitcher : MonoBehaviour
{
    public bool roll;
    
    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.layer == Layers.Player)
        {
            PlayerDot.instance.Roll(roll);
        }
    }

}
