/*
 * Handles the local player's death and respawn, and holds three static registries of IRespawn
 * objects: a dictionary of lists keyed by queue number, a pre-respawn list and a post-respawn
 * list. A death comes from PlayerKilled, which is called directly or by Update when the player
 * drops too far below the camera rig. It freezes the player, notifies the pre list and shows the
 * respawn UI. OnStop later moves the player to the stored spawn point, runs the queued items in
 * ascending queue order and then notifies the post list. Any item whose OnRespawn throws is
 * dropped from its list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Component to respawn all objects with a IRespawn interface.
/// </summary>
public class Respawn : Photon.MonoBehaviour, IGameState
{
	#region singleton
	public static Respawn respawnInstance;
	#endregion

	#region Respawn lists
	private static Dictionary<int, List<IRespawn>> respawnListQueue = new Dictionary<int, List<IRespawn>>();
	private static List<IRespawn> preRespawnList = new List<IRespawn>();
	private static List<IRespawn> postRespawnList = new List<IRespawn>();
	#endregion

	#region Initial Position
	private static Transform _respawnPos;

	/// <summary>
	/// Both accessors go through respawnInstance, so they need Awake to have run on an owned
	/// instance first.
	/// </summary>
	public static Vector3 initialPosition
	{
		get
		{
			return respawnInstance.respawnPos.position;
		}
		set
		{
			respawnInstance.respawnPos.position = value;
		}
	}

	/// <summary>
	/// The marker GameObject is created the first time it is needed, and the static field shares it
	/// across instances.
	/// </summary>
	private Transform respawnPos
	{
		get
		{
			if (_respawnPos == null)
			{
				_respawnPos = new GameObject("Player Respawn Position").transform;
			}
			return _respawnPos;
		}
	} 
	#endregion



	/// <summary>
	/// Compared with the player's height minus the camera rig's height: with -10, the player dies
	/// once it is more than 10 units below the rig.
	/// </summary>
	public float RESPAWN_FALL;
	public GameObject deathPrefab;
	private bool playerKilled;

	private Animator anim;

	private PlayerDot player;

	private bool waitingForRespawn;

	private Transform cam;



	// Use this for initialization
	private void Awake()
	{
		// A remote player's copy disables itself, so only the owning client runs Update and
		// becomes respawnInstance.
		if (photonView != null && !photonView.isMine) {
			enabled = false;
			return;
		}

		respawnInstance = this;

		initialPosition = transform.position;
		anim = GetComponent<Animator>();
		player = GetComponent<PlayerDot>();
		cam = Camera.main.transform.parent;

		GameState.AddListener(this);

	}


	private void Update()
	{

		// PlayerKilled sets activate to false, so falling is checked only until the next respawn
		// reactivates the player.
		if (!player.activate)
			return;
		
		float camDist = transform.position.y - cam.position.y;

		if (camDist < RESPAWN_FALL)
		{
			PlayerKilled(true);
		}
	}

	public void PlayerKilled(bool byFalling)
	{
		// Immunity blocks only deaths that are not falls. waitingForRespawn blocks repeat deaths
		// until OnStop or OnGameStart clears it.
		if ((!byFalling && PlayerDot.IsInmune) || waitingForRespawn)
			return;

		waitingForRespawn = true;

		if (photonView != null && photonView.isMine) {

			
			PlayerDot.instance.rig.isKinematic = true;
			PlayerDot.instance.activate = false;

			NotifyPreRespawnList();

			RunnerDeathUIController.ShowRespawnButton();
            
			// AllBuffered also delivers the effect to players who join later.
			photonView.RPC("SpawnDeathPrefab", PhotonTargets.AllBuffered, transform.position + Vector3.up);
		} else {
			// Reached when photonView is null or is not owned, where only the pre-respawn
			// notification and the UI effect run.
			NotifyPreRespawnList();
			RunnerDeathUIController.PlayEffect();
		}
	}

	[PunRPC]
	private void SpawnDeathPrefab(Vector3 pos)
	{
		Instantiate(deathPrefab, pos, Quaternion.identity);
		GetComponent<ModelSelectorSystem>().FadeModel();
	}

	/// <summary>
	/// Sent when the camera force the player to stop
	/// </summary>
	public void OnStop()
	{
		anim.Play("Dead");
		// The flag is cleared before respawning so that the next death is accepted.
		waitingForRespawn = false;
		RespawnPlayer();
	}


	/// <summary>
	/// Resets the player position and calls the respawn on other objects when 
	/// the cameras forces the players death
	/// </summary>
	private void RespawnPlayer()
	{
		PlayerDot.instance.Reposition(initialPosition);

		//respawn the items in the list sorted by the queue it was added
		RespawnList();

		NotifyPostRespawnList();
	}

	/// <summary>
	/// Execute every objects OnRespawn in every queues sorted by queue number
	/// </summary>
	private void RespawnList()
	{
		//This will iterate by queue number
		List<int> queues = respawnListQueue.Keys.ToList();
		// The keys are sorted so that, for example, queue 0 runs before queue 10.
		queues.Sort();
		foreach (int queue in queues)
		{
			List<IRespawn> list;
			respawnListQueue.TryGetValue(queue, out list);
			for (int j = 0; j < list.Count; j++)
			{
				IRespawn item = list[j];
				try
				{
					item.OnRespawn();
				}
				catch (Exception e)
				{
					print("Exception catched: " + e);
					list.Remove(item); //remove null items
					// Stepping the index back keeps the loop on the item that slid into the
					// removed slot.
					j--;
				}
			}
		}
	}


	private void OnDestroy()
	{
		// Static lists outlive this component, so they are emptied when the owned instance is
		// destroyed; a remote player's copy leaves them to the local player.
		if (respawnInstance != this)
			return;
		respawnListQueue.Clear();
		preRespawnList.Clear();
	}


	#region Add to List functions

	/// <summary>
	/// A queue's list is created on first use, and the same item can be added more than once.
	/// </summary>
	public static void AddToRespawnList(IRespawn item, int queue = 0)
	{
		List<IRespawn> list;
		respawnListQueue.TryGetValue(queue, out list);
		
		if (list == null)
		{
			list = new List<IRespawn>();
			respawnListQueue.Add(queue, list);
		}

		list.Add(item);
	}

	public static void RemoveFromRespawnList(GameObject go)
	{
		// GetComponentsInChildren includes components on go itself.
		IRespawn[] items = go.GetComponentsInChildren<IRespawn>();
		foreach (IRespawn item in items)
		{
			RemoveFromRespawnList(item);
		}
	}

	public static void RemoveFromRespawnList(IRespawn item, int queue = 0)
	{
		// The search stops after the first list that holds the item, so only one occurrence is
		// removed.
		List<int> queues = respawnListQueue.Keys.ToList();
		for (int i = 0, l = queues.Count; i < l; i++)
		{
			List<IRespawn> list;
			respawnListQueue.TryGetValue(queues[i], out list);
			if (list.Contains(item))
			{
				list.Remove(item);
				return;
			}
		}
	}

	public static void AddToPreRespawnList(IRespawn item)
	{
		if(item != null) preRespawnList.Add(item);
	}

	public static void NotifyPreRespawnList()
	{
		for (int i = 0; i < preRespawnList.Count; i++)
		{
			IRespawn item = preRespawnList[i];
			try
			{
				item.OnRespawn();
			}
			catch
			{
				preRespawnList.Remove(item);
				// Stepping the index back after a removal keeps the next item from being skipped.
				i--;
			}
		}
	}



	public static void AddToPostRespawnList(IRespawn item)
	{
		if (item != null) postRespawnList.Add(item);
	}

	public static void NotifyPostRespawnList()
	{
		for (int i = 0; i < postRespawnList.Count; i++)
		{
			IRespawn item = postRespawnList[i];
			try
			{
				item.OnRespawn();
			}
			catch
			{
				postRespawnList.Remove(item);
				i--;
			}
		}
	} 
	#endregion

	public void OnGameStart()
	{
		//cleanup the lists from null items
		foreach (KeyValuePair<int, List<IRespawn>> pair in respawnListQueue)
		{
			for (int i = 0; i < pair.Value.Count; i++)
			{
				IRespawn item = pair.Value[i];
				// The Equals(null) test catches destroyed Unity objects: their reference is not
				// null, but Unity's overridden equality reports them as null.
				if (item == null || item.Equals (null))
				{
					// Only the list is changed, not the dictionary, so the foreach over the pairs
					// stays valid.
					pair.Value.Remove (item);
					i--;
				}
			}
		}
		
		for (int i = 0; i < preRespawnList.Count; i++)
		{
			IRespawn item = preRespawnList[i];
			if (item == null || item.Equals (null))
			{
				preRespawnList.Remove (item);
				i--;
			}
		}
		
		
		for (int i = 0; i < postRespawnList.Count; i++)
		{
			IRespawn item = postRespawnList[i];
			if (item == null || item.Equals (null))
			{
				postRespawnList.Remove (item);
				i--;
			}
		}
		

		waitingForRespawn = false;

		// Each game start moves the spawn point to wherever the player is at that moment.
		initialPosition = transform.position;

	}

	public void OnGameStop()
	{
		anim.Play("Dead");
	}

	public void OnGamePause()
	{
	}


	public void OnGameResume()
	{
	}
}
