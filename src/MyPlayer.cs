using UnityEngine;

public class MyPlayer : MonoBehaviour 
{
	public static int totalPlayers;
	public string kingPos;
	public float health = 1;
	public DownSideArmy downSideArmy;
	bool isDead;
	
	// The fallen king counts toward the enemy's crowns; the third one loses the match.
	public void ReduceHealthByWeapons(float damage)
	{
		health -= damage;
		if((health <= 0) && !isDead)
		{
			isDead = true;
			totalPlayers++;
			downSideArmy.CheckPlayerStatus(kingPos,totalPlayers);
			downSideArmy.DestroyEnemy(transform);
		}
	}
}
