using UnityEngine;

public class CarOrganizer : MonoBehaviour {
	public Transform Trans {
		get {
			if (trans == null) {
				trans = transform;
			}
			return trans;
		}
	}
	public int myChunk;

	void Start() {
		GameManager.Instance.OnGameRun += HandleGameRun;
	}

	void OnDestroy() {
		if (GameManager.Instance != null) {
			GameManager.Instance.OnGameRun -= HandleGameRun;
		}
	}

	const int maxIndex = 9;
	Transform trans;
	void HandleGameRun() {
		
	}

	/// <summary>
	/// На случай, если тачки улетели через потолок, и не было вызова через "вышла за пределы вставки",
	/// кэтчим в триггере и передаем в очередь следующего чанка.
	/// </summary>
	void OnTriggerEnter(Collider c) {
		Car car = c.GetComponent<Car>();
		if (car != null && car.AbleToGetCoin()) {
			car.LerpToTransform(Trans, myChunk + 1);
		}
	}
}
