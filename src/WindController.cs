using UnityEngine;

public class WindController : MonoBehaviour {
	public float[] forcesTime;
	Wind wind;
	int currentForce;

	void Awake () {
		wind = GetComponent<Wind>();
		// Waits the time of the first entry before the first change.
		Invoke("ChangeWindForce", forcesTime[currentForce]);
	}

	void ChangeWindForce(){
		// Steps to the next force, wrapping to the Wind's force count; forcesTime must hold at
		// least as many entries.
		currentForce ++;
		if(currentForce >= wind.forces.Length)
			currentForce = 0;

		wind.UpdateForce();
		Invoke("ChangeWindForce", forcesTime[currentForce]);
	}

}
