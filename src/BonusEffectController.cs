/*
 * Slides each child of this object from local x = -2000 to x = 2000 along its own AnimationCurve
 * when Show is called, then stops updating. Start parks the children on the left and disables the
 * component, so Update only runs after Show.
 */
using UnityEngine;

public class BonusEffectController : MonoBehaviour {
	static BonusEffectController instance;
	public static BonusEffectController Instance {
		get {
			if (instance == null) {
				instance = GameObject.FindObjectOfType<BonusEffectController>();
			}
			return instance;
		}
	}
	Transform[] childs;
	public AnimationCurve[] anims;
	public float speed = 1;
	Vector3[] posR;
	Vector3[] posL;
	float factor;

	void Start() {
		childs = new Transform[transform.childCount];
		posR = new Vector3[transform.childCount];
		posL = new Vector3[transform.childCount];
		for (int i = 0; i < childs.Length; i++) {
			childs[i] = transform.GetChild(i);
			posR[i] = childs[i].localPosition;
			posL[i] = posR[i];
			posR[i].x = 2000;
			posL[i].x = -2000;
			childs[i].localPosition = posL[i];
		}
		this.enabled = false;
	}

	public void Show() {
		factor = 0;
		this.enabled = true;
	}

	void Update() {
		factor += Time.unscaledDeltaTime * speed;
		for (int i = 0; i < childs.Length; i++) {
			// A curve value of 0.5 puts a child at x = 0, and anims needs an entry for each child.
			childs[i].localPosition = Vector3.Lerp(posL[i], posR[i], anims[i].Evaluate(factor));
		}

		if (factor > 1) {
			this.enabled = false;
		}
	}
}
