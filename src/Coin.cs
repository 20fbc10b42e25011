/*
 * Pooled coin pickup: Init shows it as a x1 or x10 coin, either at a fixed spot or following a
 * tracked transform, optionally as a smaller coin without a collider that is collected
 * automatically when its chunk ends. A pickup, whether from a car entering its trigger or from
 * that end-of-chunk path, adds the value times the car multiplier to the currency and shows a
 * "+value" text that floats up while a white overlay fades, then hides the coin. A pitch shared by
 * all coins rises for pickups that follow each other closely.
 */
using System.Collections;
using UnityEngine;

public class Coin : MonoBehaviour {

	#region vars

	public Vector3 rotSpeed;

	Collider coll;
	Transform trans;
	Transform fbxTrans;
	Transform txtTrans;

	TextMesh txtMesh;

	MeshRenderer x1FbxMesh;
	MeshRenderer x10FbxMesh;

	MeshRenderer x1WhiteFbxMesh;
	MeshRenderer x10WhiteFbxMesh;

	Material whiteMeshMaterial;

	Color white0;
	Color white1;

	Transform mainCameraTrans;

	Vector3 txtTransStartLocalPos;
	Color txtMeshStartColor;

	Transform startParent;

	public bool used;
	public int chunkID;
	bool x10;

	bool awaked;

	bool getOnChunkEnd;
	/// <summary>
	/// Shared by all coins; pickups less than 0.2 s apart each add 0.0025, so the fifth rapid
	/// pickup plays at 1.01.
	/// </summary>
	static float coinSoundPitch = 1f;

	#endregion

	#region Init

	static float lastPickupTime;

	/// <summary>
	/// The awaked guard lets Init call this on a coin that was never active; it expects child 0 to
	/// hold the x1 and x10 meshes, each with a white overlay child, and child 1 the text.
	/// </summary>
	void Awake ()
	{
		if (awaked) {
			return;
		} else {
			awaked = true;
		}

		coll = GetComponent<Collider> ();
		trans = transform;
		startParent = trans.parent;

		fbxTrans = trans.GetChild (0);
		txtTrans = trans.GetChild (1);

		x1FbxMesh = fbxTrans.GetChild (0).GetComponent<MeshRenderer> ();
		x10FbxMesh = fbxTrans.GetChild (1).GetComponent<MeshRenderer> ();

		x1WhiteFbxMesh = x1FbxMesh.transform.GetChild (0).GetComponent<MeshRenderer> ();
		x10WhiteFbxMesh = x10FbxMesh.transform.GetChild (0).GetComponent<MeshRenderer> ();

		// Both white overlays share one material instance, so fading it covers whichever variant
		// is showing.
		whiteMeshMaterial = x1WhiteFbxMesh.material;
		x10WhiteFbxMesh.material = whiteMeshMaterial;

		white1 = Color.white;
		white0 = white1;
		white0.a = 0f;

		txtMesh = txtTrans.GetComponent<TextMesh> ();
		txtTransStartLocalPos = txtTrans.localPosition;
		txtMeshStartColor = txtMesh.color;

		mainCameraTrans = Camera.main.transform;

		Hide ();

		GameManager.Instance.OnStartTransitToAnotherPlatform += HandleStartTransitToAnotherPlatform;
	}

	/// <summary>
	/// Each end-of-chunk coin of the current chunk adds 0.1 s to the shared delay, so these coins
	/// are collected one after another.
	/// </summary>
	void HandleStartTransitToAnotherPlatform ()
	{
		if (getOnChunkEnd) {
			if (chunkID == LevelManager.currentLevelChunkID) {
				getOnChunkEnd = false;
				CoinsController.pickupDelay += 0.1f;
				// A coroutine cannot start on an inactive object, so hidden coins are skipped.
				if (gameObject.activeSelf) {
					StartCoroutine ("PickUpAtChunkEnd");
				}
			}
		}
	}

	IEnumerator PickUpAtChunkEnd ()
	{
		yield return new WaitForSecondsRealtime (CoinsController.pickupDelay);
		PickUp (1);
	}

	public void ResetParent ()
	{
		trans.parent = startParent;
	}

	/// <summary>
	/// transformToTrack is set after the inner Init, which clears it.
	/// </summary>
	public void Init (Transform transToTrack, bool _x10, int _chunkID, bool _getOnChunkEnd = false)
	{
		Init (transToTrack.position, Random.Range (0f, 360f), _x10, _chunkID, _getOnChunkEnd);
		transformToTrack = transToTrack;
	}

	public void Init (Vector3 pos, float rotY, bool _x10, int _chunkID, bool _getOnChunkEnd = false)
	{
		Awake ();
		// Stops a pickup animation still running from earlier use, so it cannot hide the reused
		// coin.
		StopCoroutine ("PickUpCor");

		getOnChunkEnd = _getOnChunkEnd;

		chunkID = _chunkID;
		x10 = _x10;

		x1FbxMesh.enabled = !x10;
		x10FbxMesh.enabled = x10;

		x1WhiteFbxMesh.enabled = false;
		x10WhiteFbxMesh.enabled = false;

		transformToTrack = null;

		fbxTrans.gameObject.SetActive (true);

		trans.position = pos;
		trans.rotation = Quaternion.Euler (0f, rotY, 0f);

		if (getOnChunkEnd) {
			trans.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			coll.enabled = false;
		} else {
			trans.localScale = new Vector3 (1f, 1f, 1f);
			coll.enabled = true;
		}

		enabled = true;

		txtTrans.localPosition = txtTransStartLocalPos;
		txtMesh.text = "";

		gameObject.SetActive (true);

		used = true;
	}

	/// <summary>
	/// The value is 1, times 10 for a x10 coin, times the car multiplier; a x10 coin hit by a car
	/// with multiplier 3 gives 30.
	/// </summary>
	public void PickUp (int carMultiplier)
	{
		coll.enabled = false;

		var value = 1;
		if (x10) {
			value *= 10;
		}
		value *= carMultiplier;

		if (Time.time - lastPickupTime < 0.2f) {
			coinSoundPitch += 0.0025f;
		} else {
			coinSoundPitch = 1f;
		}
		lastPickupTime = Time.time;

		FallingBallSfxManager.Instance.PlaySound (FallingBallSfxManager.ClipType.coin, 0.66f, coinSoundPitch);
			
		CurrencyManager.Instance.AddCoin (value);
		txtMesh.text = "+" + value;
		txtMesh.color = txtMeshStartColor;

		StartCoroutine ("PickUpCor");

		// The coin is free for reuse once its value is added, while its float-up animation still
		// runs; Init stops that animation.
		used = false;
	}

	/// <summary>
	/// The text rises at 12 units per real second; the first phase stops 13 units up, about 1.08 s
	/// later.
	/// </summary>
	IEnumerator PickUpCor ()
	{
		whiteMeshMaterial.color = white1;
		if (x10) {
			x10FbxMesh.enabled = false;
			x10WhiteFbxMesh.enabled = true;
		} else {
			x1FbxMesh.enabled = false;
			x1WhiteFbxMesh.enabled = true;
		}

		Vector3 pos = txtTrans.position;
		float speed = 12f;
		float yTrigger = pos.y + 13f;

		txtTrans.rotation = Quaternion.LookRotation (txtTrans.position - mainCameraTrans.position);

		float colorSpeed = 6f;
		// Starting at -1 keeps the overlay fully white for about 1/6 s, because Lerp clamps its
		// factor, and then fades it over the next 1/6 s.
		float colorFactor = -1f;
		do {
			pos.y += Time.unscaledDeltaTime * speed;
			txtTrans.position = pos;

			colorFactor += Time.unscaledDeltaTime * colorSpeed;
			whiteMeshMaterial.color = Color.Lerp (white1, white0, colorFactor);

			yield return null;
		} while(pos.y < yTrigger);


		if (x10) {
			x10WhiteFbxMesh.enabled = false;
		} else {
			x1WhiteFbxMesh.enabled = false;
		}

		Color targetColor = txtMeshStartColor;
		targetColor.a = 0f;
		// The text keeps rising while its colour eases toward transparent until alpha drops to 0.1
		// or below.
		do {
			pos.y += Time.unscaledDeltaTime * speed;
			txtTrans.position = pos;

			txtMesh.color = Color.Lerp (txtMesh.color, targetColor, Time.unscaledDeltaTime * speed);

			yield return null;
		} while(txtMesh.color.a > 0.1f);

		txtMesh.text = "";
		fbxTrans.gameObject.SetActive (false);

		Hide ();
	}

	#endregion

	#region Update

	Transform transformToTrack;

	void Update ()
	{
		if (transformToTrack != null) {
			trans.position = transformToTrack.position;
		}

		// Uses unscaled time so the coin keeps spinning when the time scale is zero.
		fbxTrans.Rotate (rotSpeed * Time.unscaledDeltaTime);
	}

	public void Hide ()
	{
		used = false;
		gameObject.SetActive (false);
	}

	void OnTriggerEnter (Collider c)
	{
		// Only an enabled Car collects the coin.
		Car car = c.GetComponent<Car> ();
		if (car != null && car.enabled) {
			PickUp (car.CoinMultiplier);
		}
	}

	#endregion
}
