// Stand-in for the skidmarks asset (outside code), not the asset: it holds the marks left on the road
// as points and draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class Skidmarks : MonoBehaviour {
	static Skidmarks instance;
	public static Skidmarks Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<Skidmarks> ();
			}
			return instance;
		}
	}

	public readonly List<Vector3> marks = new List<Vector3> ();

	public void ClearSkidmarks ()
	{
		marks.Clear ();
	}
}
