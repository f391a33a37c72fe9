/*
 * Prefab pool interface for creating and destroying objects, plus ownership transfer options.
 */
using UnityEngine;

public interface IPunPrefabPool
{
	GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

	void Destroy(GameObject gameObject);
}

public enum OwnershipOption
{
	Fixed,
	Takeover,
	Request
}
