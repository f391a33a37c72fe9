/*
 * Bends a branch under a falling player and throws them up on the rebound. Identify turns a
 * landing into a negative bend target, and FixedUpdate eases currentBending toward it, flipping
 * and shrinking the target by bendElasticity at each turn. The first upswing through zero calls
 * MakePlayerJump, and the Animator's Bending float mirrors the bend.
 */
using UnityEngine;

public class BranchPlatform : MonoBehaviour, ITriggerIdentifier
{
	Vector3 prevVelocity;
	Rigidbody playerRig;
	RamaState state;
	float _nextBendValue;
	float nextBendValue { get { return _nextBendValue; } set { _nextBendValue = Mathf.Clamp(value, -1, 1);} }
	float currentBending;

	bool makePlayerJump;
	bool playerIsInside;

	public float maxBendVelocity = 10;
	public float bendSpeed = 5;
	public float jumpPower = 60;
	public float bendElasticity = -0.4f;
	public float firstBendSpeed = 0.5f;
	public float minBendSpeed = -10;
	public float maxJumpVelY = 35;

	float currentBendSpeed;

	public Animator anim;
	static int bendHash = Animator.StringToHash("Bending");
	static int sizeHash = Animator.StringToHash("Size");
	float currentSize;
	public IdentifyTrigger jump;
	public IdentifyTrigger collide;

	void Start(){
		playerRig = PlayerDot.instance.rig;
		jump.AddTriggerIdentifier(this);
		collide.AddTriggerIdentifier(this);
	}
	
	void FixedUpdate(){
		if(Mathf.Abs(nextBendValue) < 0.05f && state != RamaState.Idle){
			state = RamaState.Idle;
			nextBendValue = 0;
		}

		// With elasticity -0.4, a landing at -1 runs the targets -1, 0.4, -0.16, 0.064 and
		// -0.0256, where the check above returns it to Idle; a jump clears makePlayerJump, so
		// later swings do not throw again.
		currentBending = Mathf.MoveTowards(currentBending, nextBendValue, Time.deltaTime * currentBendSpeed);
		switch(state){
			case RamaState.Downward:
				if(currentBending <= nextBendValue){
					state = RamaState.Upward;
					currentBending = nextBendValue;
					nextBendValue *= bendElasticity;
					if(makePlayerJump){
						currentBendSpeed = bendSpeed;
					}
				}
				break;
			case RamaState.Upward:
				if(currentBending >= 0){
					MakePlayerJump();
					state = RamaState.Downward;
					currentBending = nextBendValue;
					nextBendValue *= bendElasticity;
				}
				break;
		}
		
		anim.SetFloat(bendHash, currentBending);
		anim.SetFloat(sizeHash, currentSize);
	}
	
	void MakePlayerJump(){
		if(playerIsInside && makePlayerJump){
			PlayerDot.instance.onGround = false;
			PlayerDot.instance.RemovePlatform();

			Vector3 velocity = playerRig.velocity;
			// Adds the upswing target times jumpPower: with target 0.4 and power 60, vertical
			// speed gains 24, then is kept within 0 to maxJumpVelY.
			velocity.y = Mathf.Clamp(velocity.y + Mathf.Abs(jumpPower * nextBendValue), 0, maxJumpVelY);
			playerRig.velocity = velocity;
			makePlayerJump = false;
		}
	}

	void Update(){
		// Saved every frame so that Identify reads the fall speed from before the landing trigger
		// fired.
		prevVelocity = playerRig.velocity;
	}
	
	public void Identify (IdentifyTrigger c, bool enter){
		if(c.Equals(jump)){
			playerIsInside = enter;
			if(!playerIsInside){
				PlayerDot.instance.onGround = false;
				PlayerDot.instance.RemovePlatform();
				currentBendSpeed = bendSpeed;
				makePlayerJump = false;
			}
		}else if(c.Equals(collide) && enter){
			if(prevVelocity.y < 0){
				playerRig.velocity = Vector3.Scale(playerRig.velocity, Vector3.right + Vector3.forward);

				// With the defaults (-10 and 10), val is at most -1, so every landing sets the
				// clamped target -1; only a deeper target than the current one restarts the bend.
				float val = (Mathf.Min(prevVelocity.y, minBendSpeed) / maxBendVelocity);
				if(val < nextBendValue){
					nextBendValue = val;
					state = RamaState.Downward;
					makePlayerJump = true;

					currentBendSpeed = bendSpeed * firstBendSpeed;
				}
			}
		}
	}
	private enum RamaState{
		Idle, Downward, Upward
	}
}
