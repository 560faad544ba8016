/*
 * Holds per-waypoint settings edited in the Inspector: the point's role, two object references, a
 * time span and an acceleration, plus a total time that is only stored and read back here.
 */
using UnityEngine;

public class WayPointParameters : MonoBehaviour {

    public enum PointType
    {
        StartPoint,
        IntermediatePoint,
        ControlPoint,
        EndPoint
    }

    public PointType pointType = PointType.IntermediatePoint;
    public GameObject lookingObject;
    public GameObject upsideObject;
    /// <summary>
    /// Limits the Inspector slider to 0–60.
    /// </summary>
    [Range(0,60)]
    public float deltaTime = 10.0f;
    public float acceleration = 0.0f;

    private float totalTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    public void setTotalTime(float t)
    {
        totalTime = t;
    }

    public float getTotalTime()
    {
        return totalTime;
    }
}
