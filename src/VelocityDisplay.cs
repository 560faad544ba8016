using UnityEngine;

public class VelocityDisplay : MonoBehaviour {
	
	public GameObject target;
	public bool measuring;
	
	Vector3 lastPosition;
	Vector3 measuredVelocity;
	Vector3 lastVelocity;
	
	
	// Use this for initialization
	void Start () {
		lastPosition = target.transform.position;
	}
	
	void FixedUpdate()
	{
		if (measuring) {
			// Measures the speed from the change in position, which also works for objects moved
			// without physics.
			measuredVelocity =  (target.transform.position - lastPosition) / Time.deltaTime;
			lastPosition = target.transform.position;
		} else {
			measuredVelocity = target.rigidbody.velocity;
		}
		
		GetComponent<TextMesh>().text = string.Format("SPD:{0:F1}{1}m/s ACC:{2:F1}m/s2",
		                                              measuredVelocity.magnitude, measuredVelocity.ToString(), 
		                                              (measuredVelocity - lastVelocity).magnitude / Time.deltaTime);
	
		// Acceleration is the change in velocity from the previous step divided by the step
		// length.
		lastVelocity = measuredVelocity;
	}
	
	
	Vector3 getMeasuredVelocity() {
		return measuredVelocity;
	}
}
