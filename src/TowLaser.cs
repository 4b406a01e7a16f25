/*
 * Spawns a turret that turns to three rotFactor angles at 0.1, 1.5 and 2.5 seconds. Each finished
 * turn calls Shoot through iTween's onComplete, and the object is destroyed at 4 seconds.
 */
using UnityEngine;

public class TowLaser : MonoBehaviour 
{
	public Transform[] shootPoint;
	public GameObject bullet;
	public GameObject turnet;
	public GameObject appearFx;
	public float[] rotFactor;
	
	void Start () 
	{
		Destroy(gameObject,4);
		// rotFactor needs at least three entries. Each turn lasts 20 times the current frame time,
		// about 0.33 seconds at 60 fps.
		iTween.RotateTo(turnet,iTween.Hash("y",rotFactor[0],"delay",0.1f,"oncompletetarget",gameObject,"onComplete","Shoot","time",Time.deltaTime * 20f));
		iTween.RotateTo(turnet,iTween.Hash("y",rotFactor[1],"delay",1.5f,"oncompletetarget",gameObject,"onComplete","Shoot","time",Time.deltaTime * 20f));
		iTween.RotateTo(turnet,iTween.Hash("y",rotFactor[2],"delay",2.5f,"oncompletetarget",gameObject,"onComplete","Shoot","time",Time.deltaTime * 20f));
	}
	
	public void Shoot()
	{
		// TLaser-tagged objects fire from the first two shoot points and others from the first
		// four, so shootPoint must hold at least that many.
		if(gameObject.tag=="TLaser"){
			for(int i = 0; i < 2; i++)
			{
				// Instantiate and destroy appear fx...
				GameObject m;
				m = Instantiate(appearFx,shootPoint[i].position,shootPoint[i].rotation);
				Destroy(m,1);
				GameObject bul;
				bul = Instantiate(bullet,shootPoint[i].position,turnet.transform.rotation);
				bul.GetComponent<Rigidbody>().AddForce(turnet.transform.forward * 500);
				Destroy(bul,1);
			}
		}
		else
		{
			for(int i = 0; i < 4; i++)
			{
				// Instantiate and destroy appear fx...
				GameObject m;
				m = Instantiate(appearFx,shootPoint[i].position,shootPoint[i].rotation);
				Destroy(m,1);
				GameObject bul;
				bul = Instantiate(bullet,shootPoint[i].position,turnet.transform.rotation);
				bul.GetComponent<Rigidbody>().AddForce(turnet.transform.forward * 500);
				Destroy(bul,1);
			}
		}
	}
}
