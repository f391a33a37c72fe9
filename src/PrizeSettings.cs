/*
 * Holds the effects, animator and delay used when a prize graphic is collected.
 */
using UnityEngine;

public class PrizeSettings : MonoBehaviour
{
	public ParticleSystem[] particlesToOffEmision;
	public GameObject[] particlesToOnEmision;
	public Animator animation;
	public float deleayToOff;
}
