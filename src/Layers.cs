/*
 * Fixed Unity layer indices used in layer checks; LayerPlatformsA1 shares index 9 with Ground.
 */
using UnityEngine;

public class Layers : MonoBehaviour 
{ 
	public const int Player = 8;
	public const int Ground = 9;
	public const int Activator = 10;
	public const int Triggers = 11;
	
	public const int LayerA1 = 22;
	public const int LayerB1 = 27;

	public const int LayerPlatformsA1 = 9;
	public const int LayerPlatformsB1 = 14;
}
