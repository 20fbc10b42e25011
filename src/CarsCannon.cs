/*
 * Runs the car-shooting loop of a level: a fixed pool of cars is built once from a template
 * object, a short queue of them waits behind the current platform's spawn point, and each tap or
 * held press sends the front car to that platform's next parking place. Level and game events from
 * LevelManager and GameManager reset the pool, rebuild the queue, roll back crashed cars on
 * continue and block input during transitions. When the car shot into the last parking place
 * parks, ExitAllCars switches chunk, drives up to seven waiting cars off, moves the rest straight
 * into the new queue, then ends the transition after a fixed real-time delay and refills the
 * queue. Platform data comes from the ScenePrefabsManager found after each level load, indexed by
 * LevelManager.currentLevelChunkID.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ParkIt;

public class CarsCannon : MonoBehaviour {

	#region Singleton

	static CarsCannon instance;
	/// <summary>
	/// Finds the scene's CarsCannon on first access and caches it; when none exists it logs an
	/// error and returns null.
	/// </summary>
	public static CarsCannon Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<CarsCannon> ();
				if (instance == null) {
					Debug.LogError ("[GalmeLor] CarsCannon not found!");
				}
			}
			return instance;
		}
	}

	#endregion

	#region Variables - logic

	[Header ("Variables - logic")]
	public float carsSpeed = 50f;
	/// <summary>
	/// Real-time seconds between successive cars sent off by ExitAllCarsCor.
	/// </summary>
	public float exitCarsInterval = 0.33f;
	/// <summary>
	/// Minimum time between shots; Update defers a tap that comes too early with Invoke instead of
	/// dropping it.
	/// </summary>
	public float shotInterval = 0.15f;

	/// <summary>
	/// Queue slot i sits queueCarDistance * i behind the spawn point along its backward direction,
	/// so with 5.5 slot 3 is 16.5 units back.
	/// </summary>
	public int carsQueueCount = 10;
	public float queueCarDistance = 5.5f;

	/// <summary>
	/// The pool has to hold more cars than the queue, since every queue fill takes a car that is
	/// neither used nor queued.
	/// </summary>
	public int buforLength = 32;
	Car[] carsQueue;
	Car[] carsBufor;
	/// <summary>
	/// Round-robin cursor for GetCar.
	/// </summary>
	int buforIndex;

	/// <summary>
	/// Becomes pool entry 0 and is cloned for the others; being non-serialized it has to be set
	/// from code before Start runs.
	/// </summary>
	[NonSerialized]
	public GameObject firstCarObject;

	/// <summary>
	/// One is picked at random when a chunk other than the last one is cleared.
	/// </summary>
	string[] wowTxts = new string[6] { "Wow!", "Good!", "Great!", "Superb!", "Awesome", "Amazing" };

	public Text wowTxtText;
	public GuiRectAnim wowTxtAnim;

	ScenePrefabsManager currentScenePrefabsManager;

	#endregion

	#region Properties

	/// <summary>
	/// Null before the first level load and once the chunk ID has moved past the last platform.
	/// </summary>
	Szlaban CurrentSzlaban {
		get {
			if (currentScenePrefabsManager == null) {
				return null;
			} else {
				if (LevelManager.currentLevelChunkID >= currentScenePrefabsManager.levelPlatforms.Length) {
					return null;
				} else {
					return currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].szlaban;
				}
			}
		}
	}

	public Transform CurrentCameraTarget {
		get {
			if (currentScenePrefabsManager == null) {
				return null;
			} else {
				if (LevelManager.currentLevelChunkID >= currentScenePrefabsManager.levelPlatforms.Length) {
					return null;
				} else {
					return currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].transform;
				}
			}
		}
	}

	/// <summary>
	/// Unlike the two getters above, this one assumes a level has already been loaded.
	/// </summary>
	public Transform NextCameraTarget {
		get {
			if (LevelManager.currentLevelChunkID + 1 < currentScenePrefabsManager.levelPlatforms.Length) {
				return currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID + 1].transform;
			} else {
				return null;
			}
		}
	}

	/// <summary>
	/// True once the chunk ID has moved past the final platform.
	/// </summary>
	public bool LastChunk ()
	{
		return LevelManager.currentLevelChunkID >= currentScenePrefabsManager.levelPlatforms.Length;
	}

	/// <summary>
	/// Hands out pool cars in rotating order without checking whether they are in use; with 32 cars
	/// the 33rd call returns car 0 again.
	/// </summary>
	public Car GetCar ()
	{
		if (buforIndex >= carsBufor.Length)
			buforIndex = 0;
		return carsBufor [buforIndex++];
	}

	/// <summary>
	/// Scans the pool in order and returns the first car that is neither used nor queued; logs an
	/// error and returns null when none is left.
	/// </summary>
	Car GetCarNotQueuedAndNotUsed ()
	{
		for (int i = 0; i < carsBufor.Length; i++) {
			if (!carsBufor [i].used) {
				if (!IsInQueue (carsBufor [i])) {
					return carsBufor [i];
				}
			}
		}
		Debug.LogError ("[GalmeLor] GetCarNotQueued ::: BŁĄD: All cars in bufor are in queue?!");
		return null;
	}

	#endregion

	#region Init

	/// <summary>
	/// Runs as a coroutine so the startup sequence can be spaced out with real-time waits, which
	/// keep running even when the time scale is zero.
	/// </summary>
	IEnumerator Start ()
	{
		BoardManager.Instance.ShowBoard (BoardManager.Board.loadingScreen);

		// create cars
		carsBufor = new Car[buforLength];
		// Pool entry 0 is the template itself; every other entry is a clone parented to this
		// object.
		for (int i = 0; i < carsBufor.Length; i++) {
			if (i == 0) {
				carsBufor [i] = firstCarObject.GetComponent<Car> ();
			} else {
				carsBufor [i] = GameObject.Instantiate (firstCarObject).GetComponent<Car> ();
				carsBufor [i].transform.parent = transform;
			}
		}

		// init cars
		for (int i = 0; i < carsBufor.Length; i++) {
			// Each car is initialised and then disabled, so the whole pool starts inactive.
			carsBufor [i].Init ();
			carsBufor [i].Disable (true);
		}
		// Only allocated here; the queue is filled in HandleLevelLoadIsDone.
		carsQueue = new Car[carsQueueCount];

		// subscribe
		LevelManager.Instance.OnLevelLoadStarts += HandleLevelLoadStarts;
		LevelManager.Instance.OnLevelLoadIsDone += HandleLevelLoadIsDone;
		LevelManager.Instance.OnLevelUnload += HandleLevelUnload;

		GameManager.Instance.OnStartTransitToAnotherPlatform += HandleStartTransitToAnotherPlatform;
		GameManager.Instance.OnGameContinue += HandleGameContinue;
		GameManager.Instance.OnGameOver += HandleGameOver;
		GameManager.Instance.OnGameWin += HandleGameWin;

		// load first level
		yield return new WaitForSecondsRealtime (0.1f);
		// Applies shop unlocks and random bodies for the first level by calling the handler
		// directly.
		HandleLevelLoadStarts ();

		yield return new WaitForSecondsRealtime (1.1f);
		BoardManager.Instance.ShowBoard (BoardManager.Board.mainMenu);

		yield return new WaitForSecondsRealtime (0.1f);
		// Because || short-circuits, the daily bonus is only tried while the main menu is showing;
		// input is enabled here only when no bonus was shown.
		if (!BoardManager.Instance.CurrentBoardIs (BoardManager.Board.mainMenu) || !DailyBonusManager.Instance.TryToShowDailyBonus ()) {
			yield return new WaitForSecondsRealtime (0.5f);
			allowInput = true;
		}
	}

	/// <summary>
	/// Resets the shot pitch and plays the particles of the final platform.
	/// </summary>
	void HandleGameWin ()
	{
		shootCarPitch = 1f;
		currentScenePrefabsManager.levelPlatforms [currentScenePrefabsManager.levelPlatforms.Length - 1].platformParticles.ShowParticles ();
	}

	#endregion

	#region Level loading

	void HandleLevelLoadStarts ()
	{
		ShopManager.Instance.UpdateUnlockedItems ();
		SetRandomCarBodys ();
	}

	public void SetRandomCarBodys ()
	{
		// Loops to buforLength, which matches the pool size allocated in Start.
		for (int i = 0; i < buforLength; i++) {
			carsBufor [i].SetCarBody (ShopManager.Instance.GetUnlockedRandomCarID ());
		}
	}

	/// <summary>
	/// Undoes the crashed shots: their parking places are rolled back and they are subtracted from
	/// parkedCars (8 parked with 2 crashed leaves 6), then input returns after one real second.
	/// </summary>
	void HandleGameContinue ()
	{
		currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].parking.RollbackParkingPlace (crashedCars);
		ClearOnCarParkEvent ();
		parkedCars -= crashedCars;
		crashedCars = 0;
		StartCoroutine ("EnableAllowInputCor");
	}

	void HandleGameOver ()
	{
		allowInput = false;
		shootCarPitch = 1f;
		ClearOnCarParkEvent ();
		ComboController.Instance.ResetCombo ();
	}

	/// <summary>
	/// Unhooks ExitAllCars from every pool car, so a car shot into the last place before game over
	/// or continue no longer starts a transition.
	/// </summary>
	void ClearOnCarParkEvent ()
	{
		for (int i = 0; i < carsBufor.Length; i++) {
			carsBufor [i].OnCarPark -= ExitAllCars;
		}
	}

	/// <summary>
	/// Resets the counters, looks up the new scene's ScenePrefabsManager and rebuilds the queue;
	/// this order matters because the queue positions read from that manager.
	/// </summary>
	void HandleLevelLoadIsDone ()
	{
		parkedCars = 0;
		crashedCars = 0;

		currentScenePrefabsManager = GameObject.FindObjectOfType<ScenePrefabsManager> ();
		ResetAllCarsAndInitQueueAtLevelLoadIsDone ();

		// True only for the first load, whose input is enabled by Start instead.
		if (bypasFirst) {
			bypasFirst = false;
			return;
		} else {
			StartCoroutine ("EnableAllowInputCor");
		}
	}

	IEnumerator EnableAllowInputCor ()
	{
		yield return new WaitForSecondsRealtime (1f);
		allowInput = true;
	}

	void HandleStartTransitToAnotherPlatform ()
	{
		allowInput = false;
	}

	void HandleLevelUnload ()
	{
		for (int i = 0; i < carsBufor.Length; i++) {
			carsBufor [i].Disable (true);
		}
		Skidmarks.Instance.ClearSkidmarks ();
	}

	#endregion

	#region Input

	bool _allowInput;

	public bool allowInput {
		get {
			return _allowInput;
		}
		set {
			_allowInput = value;
		}
	}

	/// <summary>
	/// Nothing happens during a platform transition; otherwise releasing the button closes the
	/// current szlaban.
	/// </summary>
	void Update ()
	{
		if (GameManager.Instance.transitionToAnotherPlatform) {
			return;
		}

		if (Input.GetMouseButtonUp (0)) {
			if (CurrentSzlaban != null) {
				CurrentSzlaban.Close ();
			}
		}

		if (allowInput && GameManager.Instance.gameIsRunning) {
			if (Input.GetMouseButtonDown (0)) {
				// While the banner is shown, presses in the bottom 8% of the screen are ignored;
				// on a 1920-pixel-high screen that is below 153.6 pixels.
				if (!BannerController.Instance.BannerIsShown || Input.mousePosition.y > Screen.height * 0.08f) {
					// When the cooldown has not run out, the shot is scheduled for the moment it
					// ends; CancelInvoke keeps at most one shot pending.
					if (nextShotTime < Time.time) {
						ShootCar ();
					} else {
						CancelInvoke ("ShootCar");
						Invoke ("ShootCar", nextShotTime - Time.time);
					}
					return;
				}
			}
			// Holding the button fires again each time the cooldown expires.
			if (Input.GetMouseButton (0) && nextShotTime < Time.time) {
				if (!BannerController.Instance.BannerIsShown || Input.mousePosition.y > Screen.height * 0.08f) {
					ShootCar ();
					return;
				}
			}
			if (Input.GetMouseButtonUp (0)) {
				// Releasing the button ends the combo and resets the rising shot pitch.
				shootCarPitch = 1f;
				ComboController.Instance.ResetCombo ();
			}
		}
	}

	/// <summary>
	/// Time.time after which the next shot may fire.
	/// </summary>
	float nextShotTime;
	/// <summary>
	/// Counts shots that found a parking place; it is reset on level load and reduced by crashes on
	/// continue.
	/// </summary>
	int parkedCars;

	public int crashedCars;
	bool bypasFirst = true;

	/// <summary>
	/// Rises by 0.025 per shot, so the fifth shot in a row plays at 1.1.
	/// </summary>
	float shootCarPitch = 1f;

	public void ShootCar ()
	{
		// The cooldown starts even when no parking place is found.
		nextShotTime = Time.time + shotInterval;

		Transform parkingPlace = null;
		// A failed lookup for the current chunk is logged and the shot is skipped.
		try {
			parkingPlace = currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].parking.GetTargetParkingPlaceTrans (0);
		} catch (Exception e) {
			Debug.LogError ("[GalmeLor] exception: " + e.Message + ", currentLevelChunkID = " + LevelManager.currentLevelChunkID);
		}
		if (parkingPlace != null) {
			// Takes the front car; the queue moves forward and a fresh car joins at the back.
			Car curCar = GetFirstCarFromQueue ();
			CurrentSzlaban.Open ();
			curCar.Go (currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint, parkingPlace, carsSpeed);


			// Checked before SwitchToNextParkingPlace; when it holds, input is blocked and the
			// transition starts once this car parks.
			if (currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].parking.LastParkingPlace ()) {
				allowInput = false;
				curCar.OnCarPark += ExitAllCars;
			}

			currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].parking.SwitchToNextParkingPlace ();

			++parkedCars;

			FallingBallSfxManager.Instance.PlaySound (FallingBallSfxManager.ClipType.shootCar, 1f, shootCarPitch);
			shootCarPitch += 0.025f;
			ComboController.Instance.AddCombo ();

			if (FallingBallSfxManager.Instance.vibrationEnabled) {
				Vibration.PlaySlightVibe ();
			}
		}
	}

	/// <summary>
	/// Outside a win it reports one less than parkedCars.
	/// </summary>
	public int GetParkedCars ()
	{
		if (GameManager.Instance.gameWin) {
			return parkedCars;
		} else {
			return parkedCars - 1;
		}
	}

	/// <summary>
	/// Unhooks itself first so each car can start the transition only once.
	/// </summary>
	void ExitAllCars (Car car)
	{
		car.OnCarPark -= ExitAllCars;
		// Objects and coins two chunks ahead are enabled only when that platform exists.
		if (LevelManager.currentLevelChunkID + 2 < currentScenePrefabsManager.levelPlatforms.Length) {
			currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID + 2].EnableObjects ();
			CoinsController.Instance.EnableCoins (LevelManager.currentLevelChunkID + 2);
		}

		GameManager.Instance.StartTransitToAnotherPlatform ();
		if (!currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].IsLastChunk ()) {
			currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].platformParticles.ShowParticles ();

			wowTxtText.text = wowTxts [UnityEngine.Random.Range (0, wowTxts.Length)];
			wowTxtAnim.Show (null);
		}
		// The queue is emptied so cars arriving at the next platform can take its slots.
		ClearCarsQueue ();
		StartCoroutine (ExitAllCarsCor ());
	}

	/// <summary>
	/// Target real-time length of the transition; when the exits took 1.2 s the remaining wait is
	/// 0.3 s.
	/// </summary>
	public float maxEndTransitDelay = 1.5f;

	IEnumerator ExitAllCarsCor ()
	{
		int counter = 0;

		var startTransitTime = Time.unscaledTime;

		if (LevelManager.currentLevelChunkID + 1 < currentScenePrefabsManager.levelPlatforms.Length) {
			Car curCar = null;
			// Read before the chunk switch, so the exit point belongs to the old platform while
			// the spawn point is the next platform's.
			Transform getOutPoint = currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carOrganizer.Trans;
			Transform carSpawnPoint = currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID + 1].carSpawnPoint;

			// The first seven waiting cars drive off one by one; every later one is disabled and
			// put directly into the new queue.
			int waitForCarsCount = 7;

			SwitchToNextChunk ();

			// Ends as soon as no car is waiting to exit.
			while (true) {
				curCar = GetClosestCarWaitingForExit (currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carOrganizer.Trans.position);
				if (counter++ < waitForCarsCount) {
					if (curCar != null) {
						curCar.GoToExit (getOutPoint, carSpawnPoint);
						yield return new WaitForSecondsRealtime (exitCarsInterval);
					} else {
						break;
					}
				} else {
					if (curCar != null) {
						curCar.Disable (true);
						AddToNextQueue (curCar, LevelManager.currentLevelChunkID);
					} else {
						break;
					}
				}
			}
		} else {
			SwitchToNextChunk ();
		}

		// Elapsed real time since the transition began, including the spaced exits.
		var transitTime = Time.unscaledTime - startTransitTime;

		var delay = maxEndTransitDelay - transitTime;

		yield return new WaitForSecondsRealtime (delay);

		GameManager.Instance.EndTransitToAnotherPlatform ();


		// The platform behind the current one is switched off together with its coins.
		if (LevelManager.currentLevelChunkID > 0) {
			currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID - 1].DisableObjects ();
			CoinsController.Instance.DisableCoins (LevelManager.currentLevelChunkID - 1);
		}
		// After a win the queue is left empty.
		if (!GameManager.Instance.gameWin)
			FillQueueIfNeed ();
		// Input comes back only while the chunk ID is below 4; a button still held at that moment
		// opens the szlaban at once.
		if (LevelManager.currentLevelChunkID < 4) {
			allowInput = true;

			if (Input.GetMouseButton (0)) {
				if (CurrentSzlaban != null) {
					CurrentSzlaban.Open ();
				}
			}
		}
		wowTxtAnim.Hide (null);
	}

	/// <summary>
	/// Picks the waiting car closest to pos by straight-line distance, or null when none is
	/// waiting.
	/// </summary>
	Car GetClosestCarWaitingForExit (Vector3 pos)
	{
		float closestCarDistance = float.MaxValue;
		int closestCarIndex = -1;
		for (int i = 0; i < buforLength; i++) {
			if (carsBufor [i].waitForExit) {
				var curDistance = Vector3.Distance (carsBufor [i].transform.position, pos);
				if (curDistance < closestCarDistance) {
					closestCarIndex = i;
					closestCarDistance = curDistance;
				}
			}
		}
		if (closestCarIndex < 0)
			return null;
		return carsBufor [closestCarIndex];
	}

	int GetCarWaitingForExitCount ()
	{
		int c = 0;
		for (int i = 0; i < buforLength; i++) {
			if (carsBufor [i].waitForExit) {
				c++;
			}
		}
		return c;
	}

	void SwitchToNextChunk ()
	{
		LevelManager.Instance.NextChunk ();
	}

	#endregion

	#region Public

	/// <summary>
	/// Keeps the scene centre's horizontal position but fixes the height at 360.
	/// </summary>
	public Vector3 GetSceneCenterPos ()
	{
		Vector3 pos = currentScenePrefabsManager.GetSceneCenterPos ();
		pos.y = 360f;
		return pos;
	}

	/// <summary>
	/// A point 15 units above the final hangar and 14 units behind it along its forward direction.
	/// </summary>
	public Vector3 GetFinalCenterPos ()
	{
		Transform finalHangar = currentScenePrefabsManager.levelPlatforms [currentScenePrefabsManager.levelPlatforms.Length - 1].parking.currentHangar.transform;

		Vector3 pos = finalHangar.position;
		pos.y += 15f;
		pos -= finalHangar.forward * 14f;

		return pos;
	}

	public void DisableRoadInForFirstPlatform ()
	{
		currentScenePrefabsManager.levelPlatforms [0].roadIn.gameObject.SetActive (false);
		currentScenePrefabsManager.levelPlatforms [0].szlaban.gameObject.SetActive (false);
	}

	#endregion

	#region Queue

	/// <summary>
	/// Replaces the queue with empty slots; the cars themselves are left as they are.
	/// </summary>
	void ClearCarsQueue ()
	{
		carsQueue = new Car[carsQueueCount];
	}

	/// <summary>
	/// Every pool car is disabled first, so GetCarNotQueuedAndNotUsed can hand out fresh cars for
	/// each slot.
	/// </summary>
	void ResetAllCarsAndInitQueueAtLevelLoadIsDone ()
	{
		for (int i = 0; i < buforLength; i++)
			carsBufor [i].Disable (true);
		for (int i = 0; i < carsQueueCount; i++) {
			Car car = GetCarNotQueuedAndNotUsed ();
			carsQueue [i] = car;
			carsQueue [i].SetInQueue (currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.position + queueCarDistance * i * -currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.forward, currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.rotation, i, true);
		}
	}

	bool IsInQueue (Car car)
	{
		for (int i = 0; i < carsQueueCount; i++) {
			if (car == carsQueue [i])
				return true;
		}
		return false;
	}

	/// <summary>
	/// A null slot anywhere in the array makes the queue not full, not just trailing ones.
	/// </summary>
	public bool IsInQueueOrQueueIsFull (Car car)
	{
		// Returns true when the car is queued, and also when no slot is free.
		bool isFull = true;
		for (int i = 0; i < carsQueueCount; i++) {
			if (carsQueue [i] == null) {
				isFull = false;
			} else if (car == carsQueue [i]) {
				return true;
			}
		}
		return isFull;
	}

	Car GetFirstCarFromQueue ()
	{
		Car result = carsQueue [0];
		// The new car is fetched before shifting, while the leaving car still sits in slot 0 and
		// cannot be picked again.
		Car newCar = GetCarNotQueuedAndNotUsed ();
		for (int i = 0; i < carsQueueCount; i++) {
			// Slots 1 to n-1 each move one place forward; with 10 slots the new car ends at slot
			// 9, 49.5 units behind the spawn point.
			if (i + 1 < carsQueueCount) {
				carsQueue [i] = carsQueue [i + 1];
				carsQueue [i].SetInQueue (currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.position + queueCarDistance * i * -currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.forward, currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.rotation, i, false, true);
			} else {
				carsQueue [i] = newCar;
				carsQueue [i].SetInQueue (currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.position + queueCarDistance * i * -currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.forward, currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.rotation, i, true);
			}
		}
		return result;
	}

	/// <summary>
	/// Ignores cars already queued, puts the car into the first empty slot at that chunk's spawn
	/// point, and disables it when every slot is taken.
	/// </summary>
	public void AddToNextQueue (Car car, int chunkID)
	{
		if (IsInQueue (car)) {
			return;
		}
		for (int i = 0; i < carsQueueCount; i++) {
			if (carsQueue [i] == null) {
				carsQueue [i] = car;
				carsQueue [i].SetInQueue (currentScenePrefabsManager.levelPlatforms [chunkID].carSpawnPoint.position + queueCarDistance * i * -currentScenePrefabsManager.levelPlatforms [chunkID].carSpawnPoint.forward, currentScenePrefabsManager.levelPlatforms [chunkID].carSpawnPoint.rotation, i);
				return;
			}
		}
		car.Disable (true);
	}

	void FillQueueIfNeed ()
	{
		for (int i = 0; i < carsQueueCount; i++) {
			if (carsQueue [i] == null) {
				Car newCar = GetCarNotQueuedAndNotUsed ();
				if (IsInQueue (newCar)) {
					newCar.name += UnityEngine.Random.Range (10, 100);
					Debug.LogError ("FillQueueIfNeed ::: car " + newCar.name + " already is in queue!!!");
				}
				// The new car is first placed one slot beyond the back of the queue (11 * 5.5 =
				// 60.5 units with the defaults) before being sent to its slot.
				newCar.transform.position = currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.position + queueCarDistance * (carsQueueCount + 1) * -currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.forward;
				carsQueue [i] = newCar;
				carsQueue [i].SetInQueue (currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.position + queueCarDistance * i * -currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.forward, currentScenePrefabsManager.levelPlatforms [LevelManager.currentLevelChunkID].carSpawnPoint.rotation, i);
			}
		}
	}

	#endregion
}
