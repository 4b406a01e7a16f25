/*
 * Makes a short-lived shock that lives two seconds. It spawns a one-second appear effect and a
 * five-second blast effect that outlasts it, then damages what enters its trigger.
 */
using UnityEngine;

public class ElectricShock : MonoBehaviour {
	public GameObject appearFx;
	public GameObject hugeBlashFx;

	private void Start () {
		Destroy (gameObject, 2f);

		GameObject appearFxClone = Instantiate (appearFx, transform.position, transform.rotation);
		Destroy (appearFxClone, 1f);

		GameObject hugeBlashFxClone = Instantiate (hugeBlashFx, transform.position, transform.rotation);
		Destroy (hugeBlashFxClone, 5f);
	}

	/// <summary>
	/// EKing targets are punched up 0.5, lose 0.2 and shake the camera; Enemy targets lose 0.8
	/// through MyEnemyAI; other tags are ignored.
	/// </summary>
	void OnTriggerEnter(Collider coll) {
		if(coll.gameObject.tag == "EKing") {
			iTween.PunchPosition (coll.gameObject, iTween.Hash(
				"y", 0.5f//iTween.Hash Prepare Iteam
			));

			coll.gameObject.GetComponent<MyEnemy>().ReduceHealthByWeapons(0.2f);
			ShakeCamera ();
		} else if(coll.gameObject.tag == "Enemy") {
			coll.gameObject.GetComponent<MyEnemyAI>().ReduceHealthByWeapons(0.8f);
		}
	}

	void ShakeCamera() {
		iTween.ShakePosition (Camera.main.gameObject, iTween.Hash(
			"x", 0.1f//iTween.Hash Prepare Iteam
		));
	}
}
