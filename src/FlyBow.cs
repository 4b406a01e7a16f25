/*
 * Launches a flying bow forward with force 400 along z. On entering an EKing trigger it halts,
 * fires three volleys, then flies on with the same force.
 */
using UnityEngine;

public class FlyBow : MonoBehaviour {
	public GameObject bullet;

	private float flyBowForce;
	private bool onlyOnce;

	private void Awake() {
		flyBowForce = 400f;
	}

	private void Start() {
		GetComponent<Rigidbody>().AddForce(new Vector3(0f, 0f, flyBowForce));
	}

	/// <summary>
	/// Only the first call acts: it freezes the body, fires left, middle and right volleys at 0.1,
	/// 0.5 and 0.8 seconds, and restarts at 1.5.
	/// </summary>
	public void StopFlyBow() {
		if(!onlyOnce) {
			GetComponent<Rigidbody>().isKinematic = true;
			Invoke ("LeftAttack", 0.1f);
			Invoke ("MidAttack", 0.5f);
			Invoke ("RightAttack", 0.8f);
			Invoke ("MoveFlyBow", 1.5f);
		}

		onlyOnce = true;
	}

	void LeftAttack() {
		// Each volley clones the bullet three times at its own position and rotation, each clone
		// removed after two seconds; volleys differ only in force, x of -300, 0 or 300 and z of
		// 200 or 500, all with y of -200.
		for(int x = 0; x < 3; x++) {
			GameObject bulletClone = Instantiate (bullet, bullet.transform.position, bullet.transform.rotation);
			bulletClone.GetComponent<Rigidbody>().AddForce(new Vector3(-300f, -200f, 200f));
			Destroy (bulletClone, 2f);
		}
	}

	void MidAttack() {
		for(int x = 0; x < 3; x++) {
			GameObject bulletClone = Instantiate (bullet, bullet.transform.position, bullet.transform.rotation);
			bulletClone.GetComponent<Rigidbody>().AddForce(new Vector3(0f, -200f, 500f));
			Destroy (bulletClone, 2f);
		}
	}

	void RightAttack() {
		for(int x = 0; x < 3; x++) {
			GameObject bulletClone = Instantiate (bullet, bullet.transform.position, bullet.transform.rotation);
			bulletClone.GetComponent<Rigidbody>().AddForce(new Vector3(300f, -200f, 200f));
			Destroy (bulletClone, 2f);
		}
	}

	private void OnTriggerEnter(Collider coll) {
		if(coll.gameObject.tag == "EKing") {
			StopFlyBow ();
		}
	}

	void MoveFlyBow() {
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().AddForce(new Vector3(0f, 0f, flyBowForce));
	}
}
