/*
 * Scores a run from the player's forward and downward motion, raises game speed as points build
 * up, and shows the distance to the best score. Cloud values (high score, coins, unlocked
 * difficulty, achievement progress) are loaded in Awake and again on cloud events. The score,
 * timeScale and speed change through the GameState callbacks OnGameStart, LateUpdate and
 * OnGameStop. Coin methods change cloud coins and refresh the labels and coin markers.
 */
using UnityEngine;
using System.Collections;
using Trollpants.CloudOnce;

public class PlayerScore: MonoBehaviour, IGameState, IRespawn {

	static PlayerScore instance;

	[Header("Spec Setup")] public float unitsToPointsInX = 10;
	public float unitsToPointsInY = 50;

	/// <summary>
	/// pointsToAdvanceSpeed[i] is the points needed to move from speed i to i+1. speeds must have
	/// at least one more entry than it, because currentSpeed can reach pointsToAdvanceSpeed.Length
	/// and is used as an index into speeds.
	/// </summary>
	public float[] pointsToAdvanceSpeed;
	public float[] speeds = new float[]{ 0.9f, 1, 1.1f, 1.2f};
	int unlockedSpeed, currentSpeed;

	public UILabel[] scoreTexts;

	public UILabel[] otherPlayerScoreTexts;

	public UnityEngine.UI.Text maxScoreText;

	public UILabel[] prizeTexts;

	public UILabel prizePercentageText;

	public GameObject[] prizeADN;

	public UILabel difficultyText;

	public UIPlayTween tweener;

	public Animator diffAnimator;

	Transform lastPos;
	public float updateDistance = 15;
	public float cameraDistance = -15;
	public Transform maxDistanceTransform;

	float startTime;
	float diffScore;
	PlayerDot playerState;

	public float score;
	public float otherPlayerScore;
	public int bestScore;
	public int prize;
	double progress;

	public bool updated;

	/// <summary>
	/// Compares the scores after cutting off fractions: 1 if this player leads, -1 if the other
	/// leads, 0 on a tie.
	/// </summary>
	public static int WhoWon {
		get {
			int mine = (int)instance.score;
			int other = (int)instance.otherPlayerScore;
			return mine>other? 1 : mine<other? -1 : 0;
		}
	}

	public static int Speed {
		get { return instance.currentSpeed; }
	}

	public static float Score {
		get { return instance.score; }
	}

	public static float OtherPlayerScore {
		get { return instance.otherPlayerScore; }
		set { instance.otherPlayerScore = value; }
	}

	Transform player {
		get {
			if (playerState == null)
				playerState = PlayerDot.instance;
			return playerState.transform;
		}
	}
		
	/// <summary>
	/// Calling OnCloudLoadComplete(true) directly uses whatever CloudVariables already hold, before
	/// any load event arrives.
	/// </summary>
	void Awake () {
		instance = this;
		enabled = false;
		GameState.AddListener (this);
		Time.timeScale = speeds [0];
		OnCloudLoadComplete (true);
		Cloud.OnCloudLoadComplete += OnCloudLoadComplete;
		Cloud.OnNewCloudValues += OnNewCloudValues;
		StartCoroutine (MyUpdate ());
	}

	/// <summary>
	/// The chosen difficulty is the saved setting capped at the unlocked level. For example,
	/// setting 3 with 1 unlocked gives 1, shown as "2". During a run the value goes into
	/// startSpeed, so OnGameStop applies it and the current run's speed is not changed.
	/// </summary>
	void OnCloudLoadComplete (bool success) {
		if (success) {
			bestScore = CloudVariables.HighScore;
			prize = CloudVariables.Coins;
			unlockedSpeed = Mathf.Clamp (CloudVariables.UnlockedDifficulty, 0, 3);
			progress = Achievements.Pick1000Treasures.Progress;
			UpdatePrize ();
			int diff = Mathf.Clamp (GlobalConfig.GetDifficulty(), 0, 3);
			diff = Mathf.Min (unlockedSpeed, diff);
			if (GameState.isStopped)
				currentSpeed = diff;
			else
				startSpeed = diff;
			difficultyText.text = "" + (diff + 1);
		}
	}

	void OnNewCloudValues (string[] vals) {
		OnCloudLoadComplete (true);
	}

	void Start () {
		Respawn.AddToPostRespawnList (this);
	}

	int startSpeed;

	/// <summary>
	/// Eases the animator's Diff parameter toward currentSpeed with a 0.25 damping time on every
	/// frame the animator is active.
	/// </summary>
	IEnumerator MyUpdate () {
		while (true) {
			if (diffAnimator.gameObject.activeInHierarchy)
				diffAnimator.SetFloat ("Diff", currentSpeed, 0.25f, Time.deltaTime);
			yield return null;
		}
	}

	void LateUpdate () {
		if (player == null)
			return;
		// In the tutorial the marker just follows the player, so movement there scores nothing.
		if (GlobalConfig.Tutorial())
			lastPos.position = player.position;
		else {

			#region Score
			// Only rightward X and downward Y count, and Y counts only while the player component
			// is disabled. With unitsToPointsInX at 10, moving 25 units right gives 2.5 points. A
			// 100-unit fall with unitsToPointsInY at 50 adds 2.
			Vector3 move = player.position - lastPos.position;
			move.x = Mathf.Clamp(move.x, 0, float.MaxValue);
			move.y = Mathf.Abs(Mathf.Clamp(move.y, float.MinValue, 0));
			float points = move.x / unitsToPointsInX;
			if (!playerState.enabled)
				points += move.y / unitsToPointsInY;
			score += points;
			diffScore += points;
			#endregion

			#region Text update
			foreach (UILabel label in scoreTexts) 
				label.text = "" + (int)score;
			foreach (UILabel label in otherPlayerScoreTexts)
				label.text = "" + (int)otherPlayerScore;
			#endregion

			#region Difficulty
			// diffScore resets at each step, so every threshold counts only points earned since
			// the last speed change. Reaching a speed above the unlocked one unlocks it by one and
			// saves it to the cloud.
			if (currentSpeed < pointsToAdvanceSpeed.Length && diffScore >= pointsToAdvanceSpeed [currentSpeed]) {
				currentSpeed ++;
				diffScore = 0;
				Time.timeScale = speeds [currentSpeed];
				if (currentSpeed == pointsToAdvanceSpeed.Length && !Achievements.UnlockAllDifficulties.IsUnlocked)
					Achievements.UnlockAllDifficulties.Unlock ();
				if (currentSpeed > unlockedSpeed) {
					unlockedSpeed ++;
					CloudVariables.UnlockedDifficulty = unlockedSpeed;
				}
				Cloud.Storage.Save ();
			}
			#endregion

			#region Horizontal distance
			// The marker only moves forward in X, and down in Y while the player is disabled, so
			// backtracking is not scored again.
			Vector3 lpos = lastPos.position;
			if (player.position.x > lastPos.position.x)
				lpos.x = player.position.x;
			if (!playerState.enabled) {
				if (player.position.y < lastPos.position.y)
					lpos.y = player.position.y;
			}
			lastPos.position = lpos;
			#endregion

			#region Max distance
			// The best-score marker appears once, if the best is over 100 and fewer than
			// updateDistance points remain. It is placed that many points ahead, for example 10
			// points short with unitsToPointsInX 10 puts it 100 units ahead. Each frame its height
			// follows the camera's parent. It hides once the score passes the best by
			// updateDistance.
			if (score < bestScore) {
				float pointsToBest = bestScore-score;
				Vector3 pos = maxDistanceTransform.position;
				if (!maxDistanceTransform.gameObject.activeInHierarchy && bestScore > 100 && pointsToBest < updateDistance) {
					maxScoreText.text = "" + bestScore;
					maxDistanceTransform.gameObject.SetActive (true);
					pos.x = player.position.x + pointsToBest * unitsToPointsInX;
				}
				pos.y = Camera.main.transform.parent.position.y + cameraDistance;
				pos.z = 0;
				maxDistanceTransform.position = pos;
			} else if (score >= bestScore + updateDistance) {
				maxDistanceTransform.gameObject.SetActive (false);
			}
			#endregion
		}
	}

	public void OnRespawn () {
		lastPos.position = player.position;
	}

	public void OnGameStart () {
		// The score marker object is created on the first start only and kept under
		// RuntimeObjectHolder for later runs.
		if (lastPos == null) {
			playerState = PlayerDot.instance;
			lastPos = new GameObject ("Score Last Pos").transform;
			lastPos.parent = RuntimeObjectHolder.instance;
		}
		maxDistanceTransform.parent = RuntimeObjectHolder.instance;
		maxDistanceTransform.gameObject.SetActive (false);
		score = 0;
		diffScore = 0;
		lastPos.position = player.position;
		// The speed chosen before the run is saved so OnGameStop can undo changes made during the
		// run. When sceneView is set, the run is forced to speed 1.
		startSpeed = currentSpeed;
		if (RunnerGeneralUIController.sceneView!=null)
			currentSpeed = 1;
		startTime = Time.time;
		enabled = true;
		Time.timeScale = speeds [currentSpeed];
	}

	/// <summary>
	/// Cycles the selected speed through 0 to unlockedSpeed, so with 2 unlocked it goes 0, 1, 2, 0.
	/// With nothing unlocked it only plays the tweener, with resetOnPlay turned on just for that
	/// play.
	/// </summary>
	public void UpdateDifficulty () {
		if (unlockedSpeed == 0) {
			tweener.tweenGroup = -1;
			tweener.resetOnPlay = true;
			tweener.Play (true);
			tweener.resetOnPlay = false;
			return;
		}
		if (currentSpeed + 1 > unlockedSpeed)
			currentSpeed = 0;
		else
			currentSpeed ++;
		difficultyText.text = "" + (currentSpeed + 1);
		GlobalConfig.SaveDifficulty (currentSpeed);
	}

	/// <summary>
	/// The run time sent to analytics is whole seconds since OnGameStart. timeScale goes back to
	/// the first speed, and currentSpeed goes back to the speed saved at start or set by a cloud
	/// load during the run.
	/// </summary>
	public void OnGameStop () {
		ConnectWithCloud.ReportScore ((long)score);
		AnalyticsManager.OnRunEnd (ModelSelectorSystem.GetModelName(), (int)score, (int)(Time.time - startTime));
		Time.timeScale = speeds [0];
		enabled = false;
		if ((int)score > bestScore)
			bestScore = (int)score;
		maxDistanceTransform.gameObject.SetActive (false);
		CloudVariables.HighScore = (int)score;
		Cloud.Storage.Save ();
		currentSpeed = startSpeed;
		if (!Achievements.Pick1000Treasures.IsUnlocked)
			Achievements.Pick1000Treasures.Increment (progress);
	}

	float prevTimeScale;

	/// <summary>
	/// The timeScale in use is saved so resuming brings back the current run speed and not a fixed
	/// value.
	/// </summary>
	public void OnGamePause () {
		prevTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}

	public void OnGameResume () {
		Time.timeScale = prevTimeScale;
	}

	public static void IncreasePrize (int coins = 1) {
		CloudVariables.Coins += coins;
		Cloud.Storage.Save ();
		instance.prize = CloudVariables.Coins;
		instance.UpdatePrize ();
		// Only single-coin pickups add 0.1 progress. Rounding to one decimal keeps the sum exact
		// enough that 1000 pickups give exactly 100 and unlock the achievement.
		if (coins == 1 && !Achievements.Pick1000Treasures.IsUnlocked) {
			instance.progress = System.Math.Round (instance.progress + 0.1, 1);
			if (instance.progress == 100)
				Achievements.Pick1000Treasures.Unlock ();
		}
	}

	void UpdatePrize () {
		foreach (UILabel label in prizeTexts)
			if (label != null)
				label.text = "" + prize;
		if (prizePercentageText != null)
			prizePercentageText.text = "" + prize;
		// Turns on one marker for each 50 coins, up to 500. For example, 120 coins gives 120/50-1
		// = 1, so markers 0 and 1 are on.
		int coins = Mathf.Min(500, prize);
		for (int i = 0; i < prizeADN.Length; i ++)
			if (prizeADN[i] != null)
				prizeADN[i].SetActive(i <= coins/50-1);
	}

	public static bool HasCoins (int coins) {
		return CloudVariables.Coins >= coins;
	}

	/// <summary>
	/// If coins are short, nothing is deducted or saved and false is returned.
	/// </summary>
	public static bool UseCoins (int coins) {
		if (CloudVariables.Coins >= coins) {
			CloudVariables.Coins -= coins;
			Cloud.Storage.Save ();
			instance.prize = CloudVariables.Coins;
			instance.UpdatePrize ();
			return true;
		} else {
			return false;
		}
	}
}
