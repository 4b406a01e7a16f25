/*
 * Runs the battle scene's UI. Awake resets time scale, physics step, crown counts and unit totals,
 * and restores sound from PlayerPrefs. Attack buttons forward to DownSideArmy and play lock
 * animations. GameDialog scales in the result panel, lights crowns from the stored counts and
 * freezes time when the tween ends. BtnClick handles scene loads, pause, resume and sound toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AppAdvisory.Ads;

public class UI : MonoBehaviour 
{
	/// <summary>
	/// Static, so it is shared by all instances; Awake clears it on each scene load, and GameDialog
	/// uses it to show the ad only on the first call.
	/// </summary>
	public static bool isGameEnd;
	public GameObject gameDia;
	public GameObject pauseDia;
	public Text winText,loseText,winnerName,loserName;
	public GameObject[] winCrown,loseCrown;
	public DownSideArmy downSideArmy;
	public GameObject[] lockBtn;
	public GameObject soundOn,SoundOff;
	 /// <summary>
	 /// Index of the last attack button pressed; DisableBtn, ShowAnim and DetectClickedArea all
	 /// read lockBtn at this index.
	 /// </summary>
	 int btnId;
	
	void Awake()
	{
		Time.timeScale = 1;
		isGameEnd = false;
		
		Time.fixedDeltaTime = 1f / 60f;
		// Caps one frame's simulated time at three fixed steps, which is 0.05 seconds.
		Time.maximumDeltaTime = 3 * Time.fixedDeltaTime;
		
		PlayerPrefs.SetInt("PlayerTotalCrowGot",0);
		PlayerPrefs.SetInt("EnemyTotalCrowGot",0);
		MyPlayer.totalPlayers = 0;
		MyEnemy.totalEnemyPlayers = 0;
		
		VolBtn();
		if(Application.platform == RuntimePlatform.Android)
			AdsManager.instance.HideBanner(); // banner ads...
		
	}
	
	void VolBtn()
	{
		// A missing SoundStatus key counts as on, the same as true.
		if((PlayerPrefs.GetString("SoundStatus") == string.Empty) || ((PlayerPrefs.GetString("SoundStatus") == "true")))
		{
			AudioListener.volume = 0.4f;
			soundOn.SetActive(true);
			SoundOff.SetActive(false);
		}
		else
		{
			soundOn.SetActive(false);
			SoundOff.SetActive(true);
			AudioListener.volume = 0;
		}
	}
	
	void StopEveryting()
	{
		Time.timeScale = 0;
	}
	
	public void GameDialog(string winner)
	{
		if(!isGameEnd)
		{
			// The ad is queued only while the game has not yet ended, so repeated calls show it
			// once per scene.
			Invoke("ShowMyAd",0.1f);
		}
		isGameEnd = true;

		// Scale time is 100 fixed steps, about 1.67 seconds at 1/60, after which StopEveryting
		// sets timeScale to 0.
		iTween.ScaleTo(gameDia,iTween.Hash("x",1,"y",1,"z",1,"easetype",iTween.EaseType.easeOutElastic,"time",Time.fixedDeltaTime * 100,"oncompletetarget",gameObject,"onComplete","StopEveryting"));
		
		if(winner == "Player")
		{
			print("Player Won");
			winnerName.text = "You";
			int playerKilled = PlayerPrefs.GetInt("PlayerTotalCrowGot");
			// One crown lights per count, so 2 turns on winCrown[0] and winCrown[1]; counts
			// outside 1 to 3 light none.
			if(playerKilled == 3)
			{
				winCrown[0].SetActive(true);
				winCrown[1].SetActive(true);
				winCrown[2].SetActive(true);
			}
			else if(playerKilled == 2)
			{
				winCrown[0].SetActive(true);
				winCrown[1].SetActive(true);
			}
			else if(playerKilled == 1)
			{
				winCrown[0].SetActive(true);
			}
			
			loserName.text = string.Empty + PlayerPrefs.GetString("EnemyName");
			int enemyKilled = PlayerPrefs.GetInt("EnemyTotalCrowGot");
			if(enemyKilled == 3)
			{
				loseCrown[0].SetActive(true);
				loseCrown[1].SetActive(true);
				loseCrown[2].SetActive(true);
			}
			else if(enemyKilled == 2)
			{
				loseCrown[0].SetActive(true);
				loseCrown[1].SetActive(true);
			}
			else if(enemyKilled == 1)
			{
				loseCrown[0].SetActive(true);
			}
		}
		else if(winner == "Enemy")
		{
			print("Enemy Won");
			winnerName.text = string.Empty + PlayerPrefs.GetString("EnemyName");
			int enemyKilled = PlayerPrefs.GetInt("EnemyTotalCrowGot");
			if(enemyKilled == 3)
			{
				winCrown[0].SetActive(true);
				winCrown[1].SetActive(true);
				winCrown[2].SetActive(true);
			}
			else if(enemyKilled == 2)
			{
				winCrown[0].SetActive(true);
				winCrown[1].SetActive(true);
			}
			else if(enemyKilled == 1)
			{
				winCrown[0].SetActive(true);
			}
			
			loserName.text = "You";
			int playerKilled = PlayerPrefs.GetInt("PlayerTotalCrowGot");
			if(playerKilled == 3)
			{
				loseCrown[0].SetActive(true);
				loseCrown[1].SetActive(true);
				loseCrown[2].SetActive(true);
			}
			else if(playerKilled == 2)
			{
				loseCrown[0].SetActive(true);
				loseCrown[1].SetActive(true);
			}
			else if(playerKilled == 1)
			{
				loseCrown[0].SetActive(true);
			}
		}
	}
	
	public void Attack(int attackType)
	{
		btnId = attackType;
		downSideArmy.AttackType(attackType);
		DisableBtn();
	}
	
	void DisableBtn()
	{
		 // Buttons 1, 4, 10 and 15 skip the lock animation.
		 if(((btnId == 1) || (btnId == 4)) || ((btnId == 10) || (btnId == 15)))
		 {
			return;
		 }
		 lockBtn[btnId].GetComponent<BtnAnim>().ShowAnim();
	}
	
	public void ShowAnim()
	{
		lockBtn[btnId].GetComponent<BtnAnim>().ShowAnim();
	}
	
	public void DetectClickedArea(string clickedAreaId)
	{
		// Area clicks reach DownSideArmy only while the current button's image is fully filled.
		if(lockBtn[btnId].GetComponent<Image>().fillAmount == 1)
		{
			downSideArmy.AttackArea(clickedAreaId);
		}
	}
	
	public void LockBtn(int lockBtnId)
	{
		lockBtn[lockBtnId].GetComponent<BtnAnim>().ShowAnim();
	}
	
	void ResetCrownCount()
	{
		// Restores normal time before leaving, since GameDialog or pause may have left timeScale
		// at 0.
		Time.timeScale = 1;
		PlayerPrefs.SetInt("PlayerTotalCrowGot",0);
		PlayerPrefs.SetInt("EnemyTotalCrowGot",0);
	}
	
	public void BtnClick(string btnId)
	{
		if(btnId == "back")
		{
			ResetCrownCount();
			SceneManager.LoadScene("SelectionScene");
		}
		else if(btnId == "replay")
		{
			ResetCrownCount();
			SceneManager.LoadScene("EnemySearchScene");
		}
		else if(btnId == "home")
		{ 
			ResetCrownCount();
			SceneManager.LoadScene("SelectionScene");
		}
		else if(btnId == "pause")
		{
			AudioListener.volume = 0f;
			if(pauseDia != null)     
			{
			   pauseDia.SetActive(true);
			}
			// Ad shows at once: Invoke runs on scaled time, and timeScale drops to 0 below.
			ShowMyAd();
			Time.timeScale = 0;
		}
		else if(btnId == "play")
		{	
			Time.timeScale = 1;
			// Volume comes back only if the sound-on icon is showing, so a muted player stays
			// muted.
			if(soundOn.activeInHierarchy)
			    AudioListener.volume = 0.4f;
			pauseDia.SetActive(false);
			
			if(Application.platform == RuntimePlatform.Android)
			     AdsManager.instance.HideBanner();
		}
		else if(btnId == "on")
		{
			// Pressing "on" mutes and saves false, which VolBtn reads as muted on the next Awake.
			AudioListener.volume = 0;
			PlayerPrefs.SetString("SoundStatus","false");
			SoundOff.SetActive(true);
			soundOn.SetActive(false);
		}
		else if(btnId == "off")
		{
			AudioListener.volume = 0.4f;
			PlayerPrefs.SetString("SoundStatus","true");
			SoundOff.SetActive(false);
			soundOn.SetActive(true);
		}
	}
	void ShowMyAd()
	{
		// Interstitials show only on Android, and only when isAdsRemoved is not the string true.
		if(!PlayerPrefs.GetString("isAdsRemoved").Equals("true") && (Application.platform == RuntimePlatform.Android))
		{
			AdsManager.instance.ShowInterstitial();
		}
	}
}
