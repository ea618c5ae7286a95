/*
 * Sets this object's splineMove speed to 15, or back to 1, when its public methods are called.
 */
using UnityEngine;

public class IncreaseSpeed : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void increaseSpeed() {

        GetComponent<SWS.splineMove>().speed = 15;
    }
    public void decreaseSpeed()
    {
        GetComponent<SWS.splineMove>().speed = 1;
    }
}
