/*
 * Drives a drone that flies forward, freezes over an enemy king to drop blasts, then speeds away.
 * Awake schedules its destruction five seconds later and sets the force before Start applies it.
 */
using UnityEngine;

public class Drone : MonoBehaviour {
	public Transform[] droneAttackPoint;
	public GameObject blast;

	private float flyForce;
	private bool onlyOnce;

	private void Awake() {
		Destroy (gameObject, 5f);//Destroy this drone in 5 seconds
		flyForce = 300f;
	}

	private void Start() {
		GetComponent<Rigidbody>().AddForce(new Vector3(0f, 0f, flyForce));
	}

	void StopDrone() {
		// Only the first hit freezes the drone, drops blasts at 0.1 s and restarts it at 1.5 s.
		if(!onlyOnce) {
			GetComponent<Rigidbody>().isKinematic = true;
			Invoke ("Attack", 0.1f);
			Invoke ("MoveDrone", 1.5f);
		}

		onlyOnce = true;
	}

	void Attack() {
		// Needs at least three droneAttackPoint entries; each blast lasts five seconds.
		for (int x = 0; x < 3; x++) {
			GameObject blastClone = Instantiate (blast, droneAttackPoint [x].position, droneAttackPoint [x].rotation);
			Destroy (blastClone, 5f);
		}
	}

	void MoveDrone() {
		GetComponent<Rigidbody>().isKinematic = false;
		// Restarts with five times the launch force, 1500.
		GetComponent<Rigidbody>().AddForce(new Vector3(0f, 0f, flyForce * 5f));
	}

	/// <summary>
	/// Damage of 0.15 and both shakes happen on every EKing entry, not only the first.
	/// </summary>
	private void OnTriggerEnter(Collider coll) {
		if(coll.gameObject.tag == "EKing") {
			StopDrone ();

			ShakeCamera (coll.gameObject);
			coll.gameObject.GetComponent<MyEnemy>().ReduceHealthByWeapons(0.15f);
		}
	}

	void ShakeCamera(GameObject collObj) {
		iTween.ShakePosition (collObj, iTween.Hash(
			"y", 0.1f//iTween.Hash Prepare Iteam
		));

		iTween.ShakePosition (Camera.main.gameObject, iTween.Hash(
			"z", 0.1f//iTween.Hash Prepare Iteam
		));
	}
}
