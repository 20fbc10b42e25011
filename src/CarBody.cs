/*
 * Caches its own parent and local pose on first initialization so SetBody(true) can restore them,
 * while SetBody(false) moves the body under disabledBodyParent and deactivates it. Car.SetCarBody
 * calls SetBody on every body and reads bodyEnabled to find the chosen one.
 */
using UnityEngine;

public class CarBody : MonoBehaviour {
	public Transform bodyTrans;
	public Transform[] wheelsTrans;
	public Vector2 colliderSize;

	public float capsuleColliderHeight;
	public float capsuleColliderRadius;
	public float capsuleColliderCenterZ;

	public GameObject glowObject;
	public int myCoinMultiplier;

	Vector3 myStartLocalPos;
	Quaternion myStartLocalRot;
	Transform myStartParent;
	Transform trans;
	public Transform disabledBodyParent;
	public Animation anim;

	bool initialized;

	public string lastAnimPlayed;
	public bool bodyEnabled;

	void Awake() {
		if (!initialized) {
			Init();
		}
	}

	void Init() {
		initialized = true;
		
		trans = transform;
		myStartParent = trans.parent;
		myStartLocalPos = trans.localPosition;
		myStartLocalRot = trans.localRotation;

		if (anim != null) {
			anim.Stop();
			lastAnimPlayed = "CarBody.Init ::: Stopped";
		}
	}

	public void SetBody(bool setEnabled) {
		// Awake does not run on an inactive object, so SetBody may be called first and has to
		// initialize itself; the flag keeps the start pose from being captured twice.
		if (!initialized) {
			Init();
		}

		if (setEnabled) {
			trans.parent = myStartParent;
			trans.localPosition = myStartLocalPos;
			trans.localRotation = myStartLocalRot;
			if (glowObject != null) {
				glowObject.SetActive(false);
			}
		} else {
			trans.parent = disabledBodyParent;
		}

		gameObject.SetActive(setEnabled);
		bodyEnabled = setEnabled;
	}
}
