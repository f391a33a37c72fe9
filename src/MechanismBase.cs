/*
 * Empty base that lets every mechanism type be enabled as a group.
 */
using UnityEngine;

public class MechanismBase : MonoBehaviour {
}
