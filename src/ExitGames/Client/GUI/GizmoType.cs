/*
 * Four gizmo shapes: wire or solid sphere, wire or solid cube.
 */
using UnityEngine;

namespace ExitGames.Client.GUI
{
	public enum GizmoType
	{
		WireSphere,
		Sphere,
		WireCube,
		Cube
	}
}
