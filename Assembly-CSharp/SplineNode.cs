using UnityEngine;
// a spline node holds a point and a quaternion for moving gameobjects along a path that should maintain a uniform speed

public class SplineNode
{
	public Vector3 mPoint;
	/// <summary>
	/// Fields are left unset, so a new node's rotation is all zeros rather than identity.
	/// </summary>
	public Quaternion	mQuat;
	public float mTime;
	public float mTimeFactor;
	public float mDistance;
}
