/*
 * Makes this object's camera render a depth texture.
 */
using UnityEngine;

public class Depth : MonoBehaviour {
    void Start() {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }
}
