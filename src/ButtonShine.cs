/*
 * Every interval seconds, sweeps the first child from pos0 to pos1 as factor rises from 0 to 1 at
 * speed per second, which takes about 0.57 s at 1.75.
 */
using UnityEngine;
using System.Collections;

public class ButtonShine : MonoBehaviour {
    Transform trans;
    public float interval = 2;
    public float speed = 1.75f;
    public Vector3 pos0;
    public Vector3 pos1;
    float factor;

    void Awake() {
        trans = transform.GetChild(0);
    }

    void OnEnable() {
        factor = 0;
        StartCoroutine("ShineCor");
    }

    void OnDisable() {
        StopCoroutine("ShineCor");
        factor = 1;
    }

    IEnumerator ShineCor() {
        while (true) {
            yield return new WaitForSeconds(interval);
            factor = 0;
            do {
                factor += Time.deltaTime * speed;
                yield return null;
            } while (factor < 1);
        }
    }

    void Update() {
        // Lerp clamps factor, so a value of 1 or more keeps the child at pos1 between sweeps.
        trans.localPosition = Vector3.Lerp(pos0, pos1, factor);
    }
}
