using UnityEngine;

public class MyEnemy : MonoBehaviour 
{
	public static int totalEnemyPlayers;
	public string kingPos;
	public float health = 1;
	public UpSideArmy upSideArmy;
	bool isDead;
	
	// The fallen king counts toward the player's crowns; the third one wins the match.
	public void ReduceHealthByWeapons(float damage)
	{
		health -= damage;
		if((health <= 0) && !isDead)
		{
			isDead = true;
			totalEnemyPlayers++;
			upSideArmy.CheckEnemyPlayerStatus(kingPos,totalEnemyPlayers);
			upSideArmy.DestroyEnemy(transform);
		}
	}
}
