/*
 * Marks a canvas object with the integer id inherited from its base.
 */
using UnityEngine;

public class IdentifyCanvas : IdentifyDynamicObject
{

}
