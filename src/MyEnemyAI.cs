/*
 * Lowers an enemy unit's health; the first drop to zero or below hands it to
 * UpSideArmy.DestroyEnemy.
 */
using UnityEngine;

public class MyEnemyAI : MonoBehaviour 
{
	public float health = 1;
	public UpSideArmy upSideArmy;
	bool isDead;
	
	public void ReduceHealthByWeapons(float damage)
	{
		health -= damage;
		if((health <= 0) && !isDead)
		{
			isDead = true;
			upSideArmy.DestroyEnemy(transform);
		}
	}
}
