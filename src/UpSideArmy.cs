/*
 * Handles enemy losses. DestroyEnemy swaps an enemy for a death effect that lasts three seconds.
 * CheckEnemyPlayerStatus stores the crown count, shakes the camera, shows and punches the crown
 * for the given king position and tumbles that area's pieces. Once the count reaches three, it
 * calls UI.GameDialog with Player.
 */
using UnityEngine;

public class UpSideArmy : MonoBehaviour 
{
	public GameObject deathFx;
	public GameObject[] leftAreaDestroyed,midAreaDestroyed,rightAreaDestroyed;
	public GameObject[] crown;
	public UI ui;

	void Start () 
	{
	}
	
	void ShakeCamera()
	{
	   // To give a shake effect on the camera while destroying enemy object...
	   iTween.ShakePosition(Camera.main.gameObject,iTween.Hash("x",0.1f));
	}
	
	public void DestroyEnemy(Transform enemyObj)
	{
	  // Objects to be destroyed effects...
	  Destroy(Instantiate(deathFx,enemyObj.position,enemyObj.rotation),3);
	  Destroy(enemyObj.gameObject);
	}
	
	public void CheckEnemyPlayerStatus(string kingPosStatus,int killed)
	{		
		// killed overwrites the stored count rather than adding to it; GameDialog reads it to
		// light crowns.
		PlayerPrefs.SetInt("PlayerTotalCrowGot",killed); // to set the score in game dialogue
		ShakeCamera();
		
		if(kingPosStatus == "left")
		{
			crown[0].SetActive(true);
			iTween.PunchScale(crown[0],iTween.Hash("x",1.2f,"y",1.5f));
			
			for(int i = 0; i < leftAreaDestroyed.Length; i++)
			{
				// Random.Range with int arguments excludes the maximum, so x falls from 50 to 99
				// and y from 150 to 299 degrees.
				iTween.RotateTo(leftAreaDestroyed[i],iTween.Hash("x",Random.Range(50,100),"y",Random.Range(150,300)));
			}
		}
		else if(kingPosStatus =="mid")
		{
			crown[1].SetActive(true);
			iTween.PunchScale(crown[1],iTween.Hash("x",1.2f,"y",1.5f));
			
			for(int i = 0; i < midAreaDestroyed.Length; i++)
			{
				iTween.RotateTo(midAreaDestroyed[i],iTween.Hash("x",Random.Range(50,100),"y",Random.Range(150,300)));
			}
		}
		else if(kingPosStatus == "right")
		{
			crown[2].SetActive(true);
			iTween.PunchScale(crown[2],iTween.Hash("x",1.2f,"y",1.5f));
			
			for(int i = 0; i < rightAreaDestroyed.Length; i++)
			{
				iTween.RotateTo(rightAreaDestroyed[i],iTween.Hash("x",Random.Range(50,100),"y",Random.Range(150,300)));
			}
		}
		if(killed >= 3)
			PlayerWon();
	}
	
	void PlayerWon()
	{
		ui.GameDialog("Player");
	}
}
