/*
 * Starts and ends the death screen. PlayEffect disables the player, pauses the game, plays the
 * show tween and sets the death audio state. StopEffect undoes each of these and can first tell
 * the player's Respawn component to stop.
 */
using UnityEngine;

public class DeathEffect : MonoBehaviour {
	
	public static DeathEffect instance;

	public UIPlayTween show;
	public UIPlayTween hide;
	public float snapshotDelay = 0.1f;

	public bool activeEffect = true;

	bool inAction;

	Respawn _respawn;

	Respawn respawn {
		get {
			if (_respawn == null)
				_respawn = PlayerDot.instance.GetComponent<Respawn> ();
			return _respawn;
		}
	}

	public void Awake () {
		if (instance)
			Destroy(instance);
		instance = this;
		inAction = false;
	}

	public void PlayEffect () {
		// inAction makes repeated calls do nothing until the matching stop, so pause and audio are
		// not switched twice.
		if (!inAction) {
			inAction = true;
			PlayerDot.instance.enabled = false;
			GameState.PauseGame();
			show.Play (true);
			RuntimeAudioResources.instance.OnDeathSoundState(1);
		}
	}

	public void StopEffect (bool respawn) {
		if (inAction) {
			if (respawn)
				this.respawn.OnStop ();
			hide.Play (true);
			inAction = false;
			PlayerDot.instance.enabled = true;
			GameState.ResumeGame();
			RuntimeAudioResources.instance.InGameSoundState(1);
		}
	}
}
