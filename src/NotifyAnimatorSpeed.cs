/*
 * While an activator has enabled it, this sets the Animator's speed each frame from the player's
 * forward input, or from the turn input when forward is at or below minSpeed. That value is scaled
 * by speedMultiplier and floored at minSpeed.
 */
using UnityEngine;

public class NotifyAnimatorSpeed : MonoBehaviour, IActivable
{
    [Tooltip("If left empty it will look for the Animator in this object")]
    public Animator anim;
    public float speedMultiplier = 1f;
	[Range(0.1f, 10f)]
	public float minSpeed = 0.1f;

    PlayerDot player; 

    void Start()
    {
        if(!anim)
            anim = GetComponent<Animator>();

        player = PlayerDot.instance;

        enabled = false;
    }

    void Update()
    {
        anim.speed = Mathf.Max(minSpeed, speedMultiplier * (player.forwardInput > minSpeed ? player.forwardInput : player.turnInput));

        // During layer 0 transitions the speed is forced back to normal.
        if(anim.IsInTransition(0))
            anim.speed = 1f;
    }

    #region IActivable implementation
    public void OnActivatorEnter()
    {
        enabled = true;
    }

    public void OnActivatorRestart()
    {
        enabled = false;
        // Restart also resets the speed, since disabling stops Update from changing it.
        anim.speed = 1f;
    }
    #endregion
}
