/*
 * Drives sign-in to the cloud game services through CloudOnce and mirrors the result on connect
 * and disconnect widgets and on the achievement and leaderboard buttons. Initialization and
 * authentication state are static, so the first instance initializes the service once and later
 * instances only redraw the UI from that shared state. The "gpsAutoLogIn" preference, true by
 * default, records whether the next launch should sign in by itself.
 */
using UnityEngine;
using Trollpants.CloudOnce;
using UnityEngine.Events;

public class ConnectWithCloud : MonoBehaviour 
{
	//info
	static private bool init;
	/// <summary>
	/// auth is set only by a successful sign-in and cleared by OnDisconnected; the overlay and
	/// score calls do nothing while it is false.
	/// </summary>
	static private bool auth;

	//visual info
	[SerializeField]
	public GameObject connect;
	[SerializeField]
	public GameObject disconnect;

	//buttons
	[SerializeField]
	public UIButton achievements;
	[SerializeField]
	public UIButton scoreboard;
 
	void Awake () 
	{
		if (!init) 
		{
			// The UI starts disconnected until the asynchronous sign-in answers. OnDisconnected
			// does not null-check its fields, so all four references must be assigned.
			OnDisconnected ();
			Cloud.OnInitializeComplete += CloudOnceInitializeComplete;
  			Cloud.Initialize (true, false, true);
			return;
		}
		else if (auth)
			OnConnected (auth);
		else
			OnDisconnected ();
	}
	private void CloudOnceInitializeComplete()
	{
		init = true;
		// Unsubscribing here keeps the handler from firing again for this instance after the
		// one-time initialization.
		Cloud.OnInitializeComplete -= CloudOnceInitializeComplete;
		if (PlayerPrefsX.GetBool ("gpsAutoLogIn", true)) 
		{
			Cloud.SignIn (true, OnConnected);
		}
	}
	public void Connect()
	{
		if (auth)
			return;
		Cloud.SignIn (true, OnConnected);
	}
	private void OnConnected(bool success)
	{
		if (success)
		{
			auth = success;
			if (connect!=null) 
			{
				// On success, the connect widget is hidden, the disconnect widget is shown and
				// both service buttons are enabled.
				connect.SetActive (!success);
			}
			if (disconnect!= null) 
			{
				disconnect.SetActive (success);
			}
			if(achievements != null)
			{
				achievements.isEnabled = auth;
			}
			if (scoreboard != null) 
			{
				scoreboard.isEnabled = auth;
			}
			PlayerPrefsX.SetBool ("gpsAutoLogIn", true);
		} 
		else 
		{
			// A failed or declined sign-in turns off auto sign-in for later launches and leaves
			// the UI as it was.
			PlayerPrefsX.SetBool ("gpsAutoLogIn", false);
        }
	}
	private void OnDisconnected()
	{
		connect.SetActive(true);
		disconnect.SetActive(false);
		achievements.isEnabled = false;
		scoreboard.isEnabled = false;
		auth = false;
	}
	public void Disconnect()
	{
		if (!auth)
			return;
		Cloud.SignOut ();
		OnDisconnected ();
		// Signing out by hand also turns off auto sign-in, so the player must press Connect again.
		PlayerPrefsX.SetBool ("gpsAutoLogIn", false);
	}
	public void ShowLeaderboards()
	{
		if (!auth)
			return;
		Leaderboards.Score.ShowOverlay ();
	}
	public void ShowAchievements()
	{
		if (!auth)
			return;
		Cloud.Achievements.ShowOverlay();
	}
	/// <summary>
	/// This is static, so gameplay code can submit scores without a reference; it is ignored unless
	/// signed in.
	/// </summary>
	static public void ReportScore(long score)
	{
		if (!auth)
			return;
		Leaderboards.Score.SubmitScore (score, null);
	}
}
