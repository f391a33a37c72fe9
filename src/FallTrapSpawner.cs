/*
 * Randomizes a chain of fall traps and lays out prize trails through them. The first trap's
 * OnRespawn starts Randomize, which turns on a random subset of its death objects and then calls
 * Randomize on the next trap along nextTrap. Each trap's gap is one of its inactive death objects,
 * picked once per Randomize by GetPosition and cached. Prizes from the previous layout go back to
 * the pool; new ones are strung from the gap toward the next trap's gap, or a single prize sits at
 * the gap of the last trap.
 */
using UnityEngine;
using System.Collections.Generic;

public class FallTrapSpawner : MonoBehaviour, IRespawn
{
	public GameObject[] deathObjects;
	public bool first;
	public FallTrapSpawner nextTrap;

	// DEMO
	public float distanceBetweenPrize;
	public GameObject prizePrefab;
	private List<GameObject> spawnedPrizes;

	// DEMO
	private void Awake()
	{
		spawnedPrizes = new List<GameObject>();
	}

	public void OnRespawn()
	{
		if(first)
			Randomize();
	}

	private void Randomize()
	{
		randomizePos = true;

		foreach(GameObject go in deathObjects)
		{
			go.SetActive(false);
		}
		int count = deathObjects.Length;
		// The int overload excludes the max, so with four death objects 1 to 3 turn on, leaving at
		// least one off for the gap searches below.
		int numToSpawn = Random.Range(1, count);
		
		for(int i=0; i<numToSpawn; i++)
		{
			int index = Random.Range(0, count);
			while(deathObjects[index].activeSelf)
			{
				index = Random.Range(0, count);
			}
			deathObjects[index].SetActive(true);
		}
		
		if(nextTrap != null) nextTrap.Randomize();

		// DEMO
		foreach(GameObject go in spawnedPrizes)
		{
			LevelGenerator.pool.SaveObject(go);
		}
		spawnedPrizes.Clear();
		Vector3 prizePos = GetPosition();
		float distance = Mathf.Abs(transform.localPosition.y);
		if(first)
		{
			Vector3 otherPos = transform.parent.InverseTransformPoint(deathObjects[1].transform.position);
			// The first trap also gets a trail rising from its gap; with distance 10 and spacing 2
			// this is 5, giving four prizes at 2, 4, 6 and 8 above the gap, since i starts at 1.
			numToSpawn = (int)(distance / distanceBetweenPrize);
			for(int i=1; i<numToSpawn; i++)
			{
				prizePos.x = Mathf.Lerp(GetPosition().x, otherPos.x, (float)i / (float)numToSpawn);
				prizePos.y += distanceBetweenPrize;
				GameObject prize = LevelGenerator.pool.GetObject(prizePrefab);
				spawnedPrizes.Add(prize);
				prize.transform.parent = transform.parent;
				prize.transform.localPosition = prizePos;
				prize.transform.SendMessage("OnRespawn");
			}
		}
		if(nextTrap != null)
		{
			Vector3 nextTrapPos = nextTrap.GetPosition();
			prizePos = GetPosition();
			distance = Mathf.Abs(nextTrap.transform.localPosition.y - transform.localPosition.y);
			numToSpawn = (int)(distance / distanceBetweenPrize);
			for(int i=0; i<numToSpawn; i++)
			{
				prizePos.x = Mathf.Lerp(GetPosition().x, nextTrapPos.x, (float)i / (float)numToSpawn);

				GameObject prize = LevelGenerator.pool.GetObject(prizePrefab);
				spawnedPrizes.Add(prize);
				prize.transform.parent = transform.parent;
				prize.transform.localPosition = prizePos;
				prize.transform.SendMessage("OnRespawn");
				prizePos.y -= distanceBetweenPrize;
			}
		}
		else
		{
			GameObject prize = LevelGenerator.pool.GetObject(prizePrefab);
			spawnedPrizes.Add(prize);
			prize.transform.parent = transform.parent;
			prize.transform.localPosition = GetPosition();
			prize.transform.SendMessage("OnRespawn");
		}
		// DEMO
	}

	private bool randomizePos;
	private Vector3 lastPos;
	private Vector3 GetPosition()
	{
		if(randomizePos)
		{
			randomizePos = false;
			int count = deathObjects.Length;
			int index = Random.Range(0, count);
			while(deathObjects[index].activeSelf)
			{
				index = Random.Range(0, count);
			}
			lastPos = transform.parent.InverseTransformPoint(deathObjects[index].transform.position);
		}
		return lastPos;
	}
}
