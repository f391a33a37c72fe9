/*
 * Drives the player in the tutorial. Update reads keyboard, axes or touches into move, roll and
 * jump. FixedUpdate decides from zone flags, ground contact and immunity whether roll and jump are
 * allowed, plays the button tweens, and passes presses to the current IPlayerState. Tagged trigger
 * zones allow an action and set passAction, which slows time until the player performs it; Fall
 * and Slide zones swap the active state.
 */
using UnityEngine;

public class TutorialPlayerController : MonoBehaviour, IGameState
{
	public bool useMobileInput;
	public bool autoRun;

	public UIPlayTween[] leftAction;
	public UIPlayTween[] rightAction;

	private Transform cam;
	private Vector3 move;
	private bool jump;
	private bool roll;

	private bool hasReleasedJump = true;
	private bool hasReleasedRoll = true;

	private IPlayerState characterState;

	/// <summary>
	/// Chosen once in Start: keyboard and axes on PC unless useMobileInput is set, touch otherwise.
	/// </summary>
	private System.Action InputAction;
	public enum ScreenButtons
	{
		noButton = -1,
		left,
		right,
		jump,
		crouch,
		grab,
		movement
	}

	private bool canRoll;
	private bool canJump;
	private bool canRollJump;
	private bool canDash;
	private bool canDoubleJump;

	private bool leftPlaying;
	private bool rightPlaying;

	/// <summary>
	/// Set by an action zone to Left, Right or Perspective; while it is non-null, time slows each
	/// step, and the handler clears it once its action is done.
	/// </summary>
	System.Action<bool,bool> passAction;
	Camera3D cam3d;
	bool slomoStarted;

	Fall fall;
	Slide slide;
	PlayerDot player;
	/// <summary>
	/// Counts overlapping Fall and Slide zones, so leaving one of two keeps the special state until
	/// the count reaches zero.
	/// </summary>
	int areas;

	private Puntero leftFinger;
	private Puntero rightFinger;

	private void Awake()
	{
		// Starts disabled; registering with GameState lets OnGameStart turn it on in tutorial
		// mode.
		enabled = false;
		GameState.AddListener(this);

		cam3d = Camera.main.GetComponent<Camera3D>();
	}

	private void Start()
	{
		cam = Camera.main.transform.parent;

		fall = GetComponent<Fall>();
		slide = GetComponent<Slide>();
		characterState = player = GetComponent<PlayerDot>();

		if(GlobalConfig.IsPc && !useMobileInput)
		{
			InputAction = ControllerInput;
		}
		else
		{
			InputAction = UpdateMobileInput;
		}
	}

	private void OnDisable()
	{
		if(leftAction != null)
		{
			foreach(var action in leftAction)
			{
				if(action != null)
					action.OnActivatorRestart();
			}
		}

		if(rightAction != null)
		{
			foreach(var action in rightAction)
			{
				if(action != null)
					action.OnActivatorRestart();
			}
		}
	}

	/// <summary>
	/// Actions fire only on the frame a button goes down: rollPressed and jumpPressed need the button
	/// held now and released on the previous physics step.
	/// </summary>
	private void FixedUpdate()
	{
		// Roll is allowed on the ground without immunity, and dash only in the air; either one
		// enables the left button.
		bool leftTween = 	canRoll 	&& PlayerDot.instance.onGround && !PlayerDot.IsInmune || 
							canDash 	&& !PlayerDot.instance.onGround;

		// Jump needs ground and no immunity, roll-jump needs immunity, and double jump needs the
		// player to be in the air.
		bool rightTween = 	canJump 	&& PlayerDot.instance.onGround && !PlayerDot.IsInmune || 
							canRollJump && PlayerDot.IsInmune ||
							canDoubleJump && !PlayerDot.instance.onGround;

		if(leftAction != null)
		{
			// Tweens start or restart only when the allowed state changes, tracked by leftPlaying,
			// not on every step.
			if(!leftPlaying && leftTween)
			{
				foreach(var action in leftAction)
				{
					action.OnActivatorEnter();
				}

				leftPlaying = true;
			}
			else if(leftPlaying && !leftTween)
			{
				foreach(var action in leftAction)
				{
					action.OnActivatorRestart();
				}

				leftPlaying = false;
			}
		}

		if(rightAction != null)
		{
			if(!rightPlaying && rightTween)
			{
				foreach(var action in rightAction)
				{
					action.OnActivatorEnter();
				}

				rightPlaying = true;
			}
			else if(rightPlaying && !rightTween)
			{
				foreach(var action in rightAction)
				{
					action.OnActivatorRestart();
				}

				rightPlaying = false;
			}
		}
		
		bool rollPressed = leftTween && roll && hasReleasedRoll;
		bool jumpPressed = rightTween && jump && hasReleasedJump;
		characterState.Move(move, rollPressed, jumpPressed);

		// Set after use, so the next step sees whether the button was up on this one.
		hasReleasedRoll = !roll;
		hasReleasedJump = !jump;
		
		if(passAction != null)
		{
			slomoStarted = true;
			// Each step moves 5% of the way toward near-frozen time, for example from 1 to
			// 0.95025; fixedDeltaTime shrinks alongside it.
			Time.timeScale = Mathf.Lerp(Time.timeScale, 0.005f, 0.05f);
			Time.fixedDeltaTime = Mathf.Lerp(Time.fixedDeltaTime, 0.0001f, 0.05f);

			passAction(rollPressed,jumpPressed);
		}
		else if(slomoStarted)
		{
			// Lerp approaches 0.9 without reaching it, so both values snap to 0.9 and 0.02 once
			// above 0.89; for example, 0.5 rises to 0.52 in one step.
			Time.timeScale = Mathf.Lerp(Time.timeScale, 0.9f, 0.05f);
			Time.fixedDeltaTime = Mathf.Lerp(Time.fixedDeltaTime, 0.02f, 0.05f);
				
			if(Time.timeScale > 0.89f)
			{
				Time.timeScale = 0.9f;
				Time.fixedDeltaTime = 0.02f;
				slomoStarted = false;
			}
		}
	}
	
	void Perspective(bool roll,bool jump)
	{
		if(cam3d.position.y > 0.6f)
		{
			passAction = null;
		}
	}
	void Left(bool roll,bool jump)
	{
		if(roll)
		{
			passAction = null;
			RunnerTutorialUI.ShowEnergy();
		}
	}
	void Right(bool roll,bool jump)
	{
		// This reads as jump, or roll-jump zone with immunity over, so waiting out the immunity
		// also releases time.
		if(jump || canRollJump && !PlayerDot.IsInmune)
		{
			passAction = null;
		}
	}
	
	private void OnTriggerEnter(Collider c)
	{
		if(!enabled)
			return;

		// Entering a zone clears the held button and marks it not released, so a button already
		// down when the zone starts (a key is read again each frame) must be let go first.
		if(c.CompareTag("Action Roll"))
		{
			roll = false;
			hasReleasedRoll = false;

			canRoll = true;
			passAction = Left;
		}
		else if(c.CompareTag("Action RollJump") && PlayerDot.IsInmune)
		{
			jump = false;
			hasReleasedJump = false;
			
			canRollJump = true;
			passAction = Right;
		}
		else if(c.CompareTag("Action Jump"))
		{
			jump = false;
			hasReleasedJump = false;
			
			canJump = true;
			passAction = Right;
		}
		else if(c.CompareTag("Action Perspective"))
		{
			passAction = Perspective;
		}
		else if(c.CompareTag("Action Dash"))
		{
			roll = false;
			hasReleasedRoll = false;
			
			canDash = true;
			passAction = Left;
		}
		else if(c.CompareTag("Action DoubleJump"))
		{
			jump = false;
			hasReleasedJump = false;
			
			canDoubleJump = true;
			passAction = Right;
		}
		else if(c.CompareTag("Fall"))
		{
			// Fall and Slide zones disable the other movement components and make the zone's
			// component the active state.
			areas++;
			fall.enabled = true;
			slide.enabled = false;
			player.enabled = false;
			characterState = fall;
		}
		else if(c.CompareTag("Slide"))
		{
			areas++;
			fall.enabled = false;
			slide.enabled = true;
			player.enabled = false;
			characterState = slide;
		}
	}

	private void OnTriggerExit(Collider c)
	{
		// Leaving any action zone clears its button, its permission and passAction, whatever the
		// immunity state.
		if(c.CompareTag("Action Roll"))
		{
			roll = false;
            canRoll = false;
			passAction = null;
		}
		else if(c.CompareTag("Action RollJump"))
		{
			jump = false;
            canRollJump = false;
            passAction = null;
		}
		else if(c.CompareTag("Action Jump"))
		{
			jump = false;
            canJump = false;
            passAction = null;
		}
		else if(c.CompareTag("Action Dash"))
		{
			roll = false;
            canDash = false;
            passAction = null;
		}
		else if(c.CompareTag("Action DoubleJump"))
		{
			jump = false;
            canDoubleJump = false;
            passAction = null;
		}
		else if(c.CompareTag("Action Perspective"))
		{
			passAction = null;
		}
		else if(c.CompareTag("Fall"))
		{
			areas--;
			if(areas == 0)
			{
				fall.enabled = false;
				slide.enabled = false;
				player.enabled = true;
				characterState = player;
			}
		}
		else if(c.CompareTag("Slide"))
		{
			areas--;
			if(areas == 0)
			{
				player.enabled = true;
				slide.enabled = false;
				fall.enabled = false;
				characterState = player;
			}
		}
	}

	public void Update()
	{
		InputAction();

		if(Input.GetKeyDown(KeyCode.F5))
		{
			autoRun = !autoRun;
		}
	}

	private void ControllerInput()
	{
		// Dividing by 0.7071 before clamping boosts partial tilt: 0.35 gives about 0.49, and
		// 0.7071 or more gives full input; autoRun forces 1.
		float h = autoRun ? 1 : Mathf.Clamp(Input.GetAxis("Horizontal") / 0.7071f, -1, 1);

		// Roll also fires when the scaled vertical axis is below -0.5, which is a raw value below
		// about -0.354.
		roll = Input.GetKey(KeyCode.C) || Mathf.Min(Input.GetAxis("Vertical") / 0.7071f, 1) < -0.5f;
		jump = Input.GetAxis("Jump") != 0;

		if(PlayerDot.instance.platform)
		{
			Vector3 right = PlayerDot.instance.platform.GetRightVector(transform.position, h);
			move = h * right;
		}
		else
		{
			move = h * cam.right;
		}
	}

	public void ResetInput()
	{
		Input.ResetInputAxes();
	}

	private void UpdateMobileInput()
	{
		int inputDir = 1;

		if(PlayerDot.instance.platform)
		{
			move = PlayerDot.instance.platform.GetRightVector(transform.position, inputDir);
		}
		else
		{
			move = cam.right;
		}

		foreach (Touch t in Input.touches)
		{
			switch(t.phase)
			{
				case TouchPhase.Began:
					
					// menos abajo de 5/6
					if(t.position.y < Screen.height * 0.8333333f)
					{
						// One finger per screen half is tracked by fingerId: the left half rolls
						// and the right half jumps, and another finger on an occupied half is
						// ignored.
						if(leftFinger == null)
						{
							if(t.position.x < Screen.width / 2)
							{
								leftFinger = new Puntero();
								leftFinger.id = t.fingerId;
								roll = true;
								break;
							}
						}
	
						if(rightFinger == null)
						{
							if(t.position.x >= Screen.width / 2)
							{
								rightFinger = new Puntero();
								rightFinger.id = t.fingerId;
								jump = true;
								break;
							}
						}
					}

				break;

				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					
					// A release counts only when its id matches a stored finger, and it clears
					// that side's button.
					if(leftFinger != null && leftFinger.id == t.fingerId)
					{
						leftFinger = null;
						roll = false;
					}
					else if(rightFinger != null && rightFinger.id == t.fingerId)
					{
						rightFinger = null;
						jump = false;
					}
					
				break;
			}
		}
	}

	public class Puntero
	{
		public Vector2 pos;
		public int id;
	}

	public void OnGameStart()
	{
		if(GlobalConfig.Tutorial())
		{
			enabled = true;
		}
	}

	public void OnGameStop()
	{
		// Stopping disables input and puts PlayerDot at this object's position.
		enabled = false;
		PlayerDot.instance.Reposition(transform.position);
	}
	public void OnGamePause(){}
	public void OnGameResume(){}
} // class
