/*
 * Moves one pooled car through a state machine run in Update: waiting in a queue, driving forward,
 * parking, turning toward an exit and driving off. Init must run first to cache the transform,
 * object and collider. SetCarBody then picks the visible body, and Go, SetInQueue, GoToExit or
 * LerpToTransform set the target and state and re-enable the component. Parking disables the
 * component and raises OnCarPark, and hitting an enabled Train while driving forward disables the
 * car and ends the game through GameManager.
 */
using UnityEngine;
using System.Collections;

public class Car : MonoBehaviour {
	public enum State {
		forward,
		lerpPositionAndRotationToParkingPlace,
		lerpRotationToExit,
		exitForwardToExitPoint,
		lerpToSpawnPoint,
		lerpToQueuePos,
		lerpToTransformCorutine,
	};
	public bool debug;

	public bool used;
	public Transform[] wheels;
	public Transform[] skidmarksPoints;
	public Color stopLightOn;
	public Color stopLightOff;

	public Transform body;
	public Transform carParent;
	public SpriteRenderer stopLightGlow;
	public string stoplightMaterialName = "CarStoplight";
	public string carMaterialName = "CarBody";

	Transform trans;
	/// <summary>
	/// Distance from the place target at which the car stops driving straight and starts steering
	/// into the parking spot.
	/// </summary>
	float startRotateTrigger = 2;
	Transform placeTrans;
	float speed;
	float startPositionTrigger = 5;

	public float driftDistance = 4;
	public float driftFactor = 20;
	public float driftAngleR = 30;
	public float driftAngleL = -30;

	float lerpSpeed = 6;
	Quaternion ident = Quaternion.identity;

	Quaternion bodyR = Quaternion.Euler(11, -90, 0);
	Quaternion bodyL = Quaternion.Euler(-11, -90, 0);
	Quaternion bodyIdent = Quaternion.Euler(0, -90, 0);

	CarBody[] carBodys;

	public State state;
	float currentLerpSpeed;
	GameObject go;
	public bool waitForExit;
	public System.Action<Car> OnCarPark;
	CapsuleCollider carCollider;

	float exitSpeedAcceleration = 16;
	
	Quaternion driftR;
	Quaternion driftL;
	bool bDriftR;

	int carID = -1;

	CarBody enabledBody;

	/// <summary>
	/// Reads the body chosen by SetCarBody, so SetCarBody must run first.
	/// </summary>
	public int CoinMultiplier {
		get {
			return enabledBody.myCoinMultiplier;
		}
	}
	
	public void Init() {
		if (debug) Debug.LogError("Init");
		carCollider = GetComponent<CapsuleCollider>();

		driftR = Quaternion.Euler(0, driftAngleR, 0);
		driftL = Quaternion.Euler(0, driftAngleL, 0);
		trans = transform;
		go = gameObject;

		carBodys = new CarBody[body.childCount];
		for (int i = 0; i < carBodys.Length; i++) {
			carBodys[i] = body.GetChild(i).GetComponent<CarBody>();
		}
	}

	/// <summary>
	/// bodyID is a child index of body; every other body is disabled, and the collider capsule is
	/// copied from the chosen one.
	/// </summary>
	public void SetCarBody(int bodyID) {
		carID = bodyID;
		for (int i = 0; i < carBodys.Length; i++) {
			carBodys[i].SetBody((i == bodyID));
			if (carBodys[i].bodyEnabled) enabledBody = carBodys[i];
		}

		carCollider.center = new Vector3(0, 0, enabledBody.capsuleColliderCenterZ);
		carCollider.radius = enabledBody.capsuleColliderRadius;
		carCollider.height = enabledBody.capsuleColliderHeight;
	}

	// init go
	public void Go(Transform _spawnPointTrans, Transform _placeTrans, float _speed) {
		if (debug) Debug.LogError("Go ::: " + name);
		if (debug) Debug.LogError("GO ::: this.enabled = " + this.enabled + ", state = " + state);
		spawnPointTrans = _spawnPointTrans;
		placeTrans = _placeTrans;
		speed = _speed;
		currentLerpSpeed = lerpSpeed;
		aimPlace = false;
		used = true;
		// Only the rotation is taken from the spawn point; the car's position stays where it
		// already is.
		trans.rotation = spawnPointTrans.rotation;
		state = State.forward;

			carParent.localRotation = ident;
			body.localRotation = bodyIdent;
		carCollider.enabled = true;
		this.enabled = true;
		go.SetActive(true);

		// play car body animation
		if (enabledBody.anim != null) {
			enabledBody.anim.Play("Run");
			enabledBody.lastAnimPlayed = "Car.Go ::: Play Run";
		}
	}

	public void Disable(bool disableGameObject = true) {
		if (disableGameObject) go.SetActive(false);
		this.enabled = false;
		used = false;
		waitForExit = false;
		carCollider.enabled = false;
	}

	Transform spawnPointTrans;
	void Update() {
		switch (state) {
			case State.lerpToSpawnPoint:
				trans.position = Vector3.MoveTowards(trans.position, spawnPointTrans.position, Time.deltaTime * 48);
				if (used && Vector3.Distance(trans.position, spawnPointTrans.position) < 0.1f) {
					state = State.forward;
				}
			break;
			case State.forward: 
				trans.Translate(0, 0, speed * Time.deltaTime);
				if (Vector3.Distance(trans.position, placeTrans.position) < startRotateTrigger) {
					// The second child of the place target's parent becomes the final parking
					// point, and the car turns to face it before easing in.
					placeTrans = placeTrans.parent.GetChild(1);
					trans.rotation = Quaternion.LookRotation(placeTrans.position - trans.position);
					state = State.lerpPositionAndRotationToParkingPlace;
					if (debug) Debug.LogError("set state :: State.lerpPositionAndRotationToParkingPlace;");
				} else
				if (aimPlace) {
					trans.rotation = Quaternion.LookRotation(placeTrans.position - trans.position);
				}
			break;
			case State.lerpPositionAndRotationToParkingPlace:
				if (debug) Debug.LogError("lerpPositionAndRotationToParkingPlace :: speed = " + speed + ", Distance = " + Vector3.Distance(trans.position, placeTrans.position));
				trans.rotation = Quaternion.LookRotation(placeTrans.position - trans.position);
				trans.position = Vector3.MoveTowards(trans.position, placeTrans.position, speed * Time.deltaTime);
				
				// Within 0.1 units the car snaps onto the spot, and disabling the component stops
				// Update, so a parked car stays put until GoToExit or SetInQueue re-enables it.
				// AbleToGetCoin also returns false while the component is disabled.
				if (Vector3.Distance(trans.position, placeTrans.position) < 0.1f) {
					if (debug) Debug.LogError("currentLerpSpeed = " + currentLerpSpeed);
					trans.position = placeTrans.position;
					trans.rotation = placeTrans.rotation;
					carParent.localRotation = ident;
					body.localRotation = bodyIdent;
					this.enabled = false;
					waitForExit = true;
					if (OnCarPark != null) {
						OnCarPark(this);
					}

					// stop car body animation
					if (enabledBody.anim != null) {
						enabledBody.anim.Stop();
						enabledBody.lastAnimPlayed = "Car.Update ::: Stopped";
					}
				}
			break;
			case State.lerpRotationToExit:
				// Speed starts at 2% of CarsCannon's carsSpeed and grows by 3.2 units per second
				// (16 × 0.2) only while it is below 10% of carsSpeed, so the car creeps while it
				// turns at exitRotationSpeed degrees per second.
				if (speed < CarsCannon.Instance.carsSpeed * 0.1f) {
					speed += Time.deltaTime * exitSpeedAcceleration * 0.2f;
				}
				trans.rotation = Quaternion.RotateTowards(
					trans.rotation, 
					Quaternion.LookRotation(exitTargetPos - trans.position), 
					Time.deltaTime * exitRotationSpeed);
				
				trans.Translate(0, 0, speed * Time.deltaTime);

				// Once the car is within 0.25 degrees of the exit direction, its heading snaps
				// onto it.
				if (Quaternion.Angle(trans.rotation, Quaternion.LookRotation(exitTargetPos - trans.position)) < 0.25f) {
					trans.rotation = Quaternion.LookRotation(exitTargetPos - trans.position);
					state = State.exitForwardToExitPoint;
				}
			break;
			case State.exitForwardToExitPoint:
				// The car then accelerates by 16 units per second until it reaches carsSpeed,
				// which it may pass by one frame's step, and keeps driving with no further state
				// change here.
				if (speed < CarsCannon.Instance.carsSpeed) {
					speed += Time.deltaTime * exitSpeedAcceleration;
				}
				trans.Translate(0, 0, speed * Time.deltaTime);
			break;
			case State.lerpToQueuePos:
				// Far from the queue spot the car moves at a constant lerpSpeed × multiplier, for
				// example 6 × 10 = 60 units per second at queue index 2. Within 10 units it eases
				// in exponentially and stops adjusting within 0.1. Unscaled time keeps it moving
				// whatever the timeScale.
				float dist = Vector3.Distance(trans.position, inQueuePos);
				if (dist > 10) {
					trans.position = Vector3.MoveTowards(trans.position, 
						inQueuePos, 
						Time.unscaledDeltaTime * lerpSpeed * lerpToQueueSpeedFactorMultiplier);
					// SetInQueue sets this acceleration to 0, so this line leaves the multiplier
					// unchanged.
					lerpToQueueSpeedFactorMultiplier += Time.unscaledDeltaTime * lerpToQueueSpeedFactorMultiplierAcceleration;
					trans.rotation = Quaternion.Lerp(trans.rotation, 
						inQueueRot, 
						Time.unscaledDeltaTime * lerpSpeed * 6);
				} else if (dist > 0.1f) {
					trans.position = Vector3.Lerp(trans.position, inQueuePos, Time.unscaledDeltaTime * lerpSpeed);
					trans.rotation = Quaternion.Lerp(trans.rotation, 
						inQueueRot, 
						Time.unscaledDeltaTime * lerpSpeed * 2);
				}
			break;
		}
	}

	void OnCollisionEnter(Collision c) {
		// Collisions and triggers count only while driving forward, so queued, parked and exiting
		// cars ignore trains.
		if (state == State.forward) {
			Train train = c.collider.GetComponentInParent<Train>();
			if (train != null && train.enabledTrain) {
					
				Disable();
				ExplosionManager.Instance.ShowExplosion(trans.position);
				GameManager.Instance.GameOver();
				NearMissAnimManager.Instance.CancelNearMiss();
				CarsCannon.Instance.crashedCars++;
			}
		}
	}

	void OnTriggerEnter(Collider c) {
		if (state == State.forward) {
			Train train = c.GetComponentInParent<Train>();
			if (train != null && train.enabledTrain) {
				NearMissAnimManager.Instance.ShowNearMiss();
			}
		}
	}

	public void AimPlace() {
		aimPlace = true;
	}
	
	bool aimPlace;
	Vector3 exitTargetPos;
	Transform nextSpawnPoint;
	float exitRotationSpeed;

	#region in queue lerp
	//new lerpToIdcar
	Vector3 inQueuePos;
	Quaternion inQueueRot;
	#endregion

	//new lerp tuning
	float lerpToQueueSpeedFactorMultiplier;
	/// <summary>
	/// Speed multipliers for queue indexes 0 to 3; index 4 and beyond all use 50.
	/// </summary>
	float[] speedMiltiplierByIndex = {8, 9, 10, 11, 50};
	float lerpToQueueSpeedFactorMultiplierAcceleration;

	public void GoToExit(Transform exitPoint, Transform _nextSpawnPoint) {
		used = false;
		waitForExit = false;
		speed = CarsCannon.Instance.carsSpeed * 0.02f;
		placeTrans = exitPoint;
		nextSpawnPoint = _nextSpawnPoint;
		state = State.lerpRotationToExit;

			exitTargetPos = placeTrans.position;
			exitRotationSpeed = -48 * Vector3.Distance(trans.position, exitTargetPos) + 720;
			exitRotationSpeed = Mathf.Clamp(exitRotationSpeed, 120, 1000);
			exitRotationSpeed = 120;

		this.enabled = true;

		// play car body animation
		if (enabledBody.anim != null) {
			enabledBody.anim.Play("Run");
			enabledBody.lastAnimPlayed = "Car.GoToExit ::: Play Run";
		}
	}

	public void SetInQueue(Vector3 pos, Quaternion rot, int indexInQueue,
		bool force = false, bool faster = false) {

		// A disabled car, such as a parked one, snaps straight to the given spot instead of
		// gliding there.
		if (!this.enabled) force = true;

		#region speed by queue index
		//new lerp tuning
		float speedBI = speedMiltiplierByIndex[speedMiltiplierByIndex.Length - 1];
		if (indexInQueue < speedMiltiplierByIndex.Length) {
			speedBI = speedMiltiplierByIndex[indexInQueue];
		}
		if (faster) {
			speedBI = speedBI * 2;
		}

		lerpToQueueSpeedFactorMultiplier = speedBI;

		lerpToQueueSpeedFactorMultiplierAcceleration = 0;

		inQueuePos = pos;
		// Random.Range with ints excludes the maximum, so x shifts by -0.5 to 0.4 and z by -0.4 to
		// 0.3. A forced snap goes to the unshifted pos, and the lerp then covers the small offset.
		inQueuePos.x += Random.Range(-5, 5) * 0.1f;
		inQueuePos.z += Random.Range(-4, 4) * 0.1f;
		inQueueRot = rot;
		state = State.lerpToQueuePos;
		#endregion

		carParent.localRotation = ident;
		body.localRotation = bodyIdent;

		if (force) {
			trans.position = pos;
			trans.rotation = rot;
		}
		this.enabled = true;
		this.gameObject.SetActive(true);

		// play car body animation
		if (enabledBody.anim != null) {
			enabledBody.anim.Play("Idle");
			enabledBody.lastAnimPlayed = "Car.SetInQueue ::: Play Idle";
		}
	}

	public bool AbleToGetCoin() {
		if (!this.enabled) return false;
		if (state == State.lerpPositionAndRotationToParkingPlace) return false;
		if (state == State.lerpToTransformCorutine) return false;
		return true;
	}

	/// <summary>
	/// Disabling the collider keeps the moving car out of train collisions and triggers, and
	/// StopAllCoroutines ends any earlier transfer so only one runs.
	/// </summary>
	public void LerpToTransform(Transform t, int chunkID) {
		carCollider.enabled = false;
		state = State.lerpToTransformCorutine;
		StopAllCoroutines();
		StartCoroutine(LerpToTransformCor(t, chunkID));
	}

	IEnumerator LerpToTransformCor(Transform t, int chunkID) {
		// Moves 25 units and turns 25 degrees per second of unscaled time; this local speed is
		// separate from the field.
		float speed = 25;
		do {
			trans.position = Vector3.MoveTowards(trans.position, t.position, Time.unscaledDeltaTime * speed);
			trans.rotation = Quaternion.RotateTowards(trans.rotation, 
				t.rotation, 
				Time.unscaledDeltaTime * speed);
			yield return null;
			// If another call, such as SetInQueue, changes the state meanwhile, the transfer ends
			// without handing the car on. The check runs after the first step, so at least one
			// step is always taken.
			if (state != State.lerpToTransformCorutine) yield break;
		} while (Vector3.Distance(trans.position, t.position) > 0.1f);
		CarsCannon.Instance.AddToNextQueue(this, chunkID);				// place car to next queue
	}
}
