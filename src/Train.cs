using UnityEngine;

/// <summary>
/// A train that runs to and fro on its track across the road, between pointA and pointB.
/// </summary>
public class Train : MonoBehaviour {
	public bool enabledTrain = true;
	public Transform pointA;
	public Transform pointB;
	public float speed = 15f;

	Transform target;

	void Update ()
	{
		if (target == null) {
			target = pointB;
		}
		transform.position = Vector3.MoveTowards (transform.position, target.position, speed * Time.deltaTime);
		if (Vector3.Distance (transform.position, target.position) < 0.01f) {
			target = target == pointA ? pointB : pointA;
		}
	}
}
