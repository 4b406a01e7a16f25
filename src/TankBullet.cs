/*
 * Damages what it enters by tag, 0.25 for Enemy and 0.01 for EKing, and removes itself only on
 * those two hits.
 */
using UnityEngine;

public class TankBullet : MonoBehaviour 
{
	void OnTriggerEnter(Collider coll)
	{
	    if(coll.gameObject.tag =="Enemy")
		{
		  coll.gameObject.GetComponent<MyEnemyAI>().ReduceHealthByWeapons(0.25f);
		  Destroy(gameObject);
		}
		else if(coll.gameObject.tag == "EKing")
		{		
		   coll.gameObject.GetComponent<MyEnemy>().ReduceHealthByWeapons(0.01f);
		   Destroy(gameObject);
		}	
	}
}
