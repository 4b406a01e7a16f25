/*
 * Picks a random opponent name and stores it under EnemyName, shows it after four seconds and
 * loads GameScene after five; on Android the banner ad is hidden every frame meanwhile.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AppAdvisory.Ads;

public class EnemySearch : MonoBehaviour {
	public string[] names;
	public Text sPlayerName;

	void Start () {
		// Integer Random.Range excludes the upper bound, so any index of names can come up; an
		// empty array makes the indexing throw.
		PlayerPrefs.SetString ("EnemyName", "" + names[Random.Range(0, names.Length)]);
		Invoke ("SelectedPName", 4f);
		Invoke ("MoveToGameScene", 5f);
	}

	void ShowMyAd() {
		if (!PlayerPrefs.GetString ("isAdsRemoved").Equals ("true")) {
			if (Application.platform == RuntimePlatform.Android) {
			}
		}
	}

	void SelectedPName() {
		sPlayerName.text = "" + PlayerPrefs.GetString ("EnemyName");
	}

	void MoveToGameScene () {
		SceneManager.LoadScene ("GameScene");
	}

	void Update() {
		if (Application.platform == RuntimePlatform.Android) {
			AdsManager.instance.HideBanner ();
		}
	}
}
