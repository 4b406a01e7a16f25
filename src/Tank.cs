/*
 * Spawns a tank that plays a one-second appear effect, then after one second swings its turret
 * back and forth and fires a bullet with a muzzle flash every 0.1 seconds, until the tank is
 * destroyed at 10 seconds.
 */
using UnityEngine;

public class Tank : MonoBehaviour 
{
	public float rotateSpeed;
	public GameObject turnet;
	public Transform shootPoint;
	public GameObject bullet;
	public GameObject mazzle;
	public GameObject appearFx;
	public float yRot;
	
	void Start () 
	{
		Destroy(gameObject,10);
		// Instantiate and destroy appear fx...
		GameObject ap;
		ap = Instantiate(appearFx,transform.position,transform.rotation);
		Destroy(ap,1);
		// Rotate turnet ...
		iTween.RotateTo(turnet,iTween.Hash("delay",1f,"y",yRot,"looptype",iTween.LoopType.pingPong,"easetype",iTween.EaseType.easeInOutCubic,"time",Time.fixedDeltaTime * rotateSpeed));
		
		InvokeRepeating("Shoot",1,0.1f);
	}
	
	void Shoot()
	{
		//Shoot...
		GameObject bul;
		bul = Instantiate(bullet,shootPoint.position,turnet.transform.rotation);
		bul.GetComponent<Rigidbody>().AddForce(turnet.transform.forward * 500);
		
		// Instantiate and destroy muzzle fx...
		GameObject m;
		m = Instantiate(mazzle,shootPoint.position,shootPoint.rotation);
		Destroy(m,0.05f);
	}
}
