/*
 * Spawns the enemy side's attacks and units from prefabs and placement transforms set in the
 * inspector, and reacts when a king's crown is taken. AttackType is the entry point. Most ids
 * spawn their attack at once. Ids 1, 4, 10 and 15 only light the red lane markers and store the
 * id, so the matching throw fires later, when AttackArea is called with "left", "mid" or "right"
 * (lane index 0, 1 or 2 in the matching point array). CheckPlayerStatus records crowns taken and
 * hands the win to the UI once three are reached.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DownSideArmy : MonoBehaviour {
	public GameObject[] army;
	public Transform[] leftGeneratePoint;
	public Transform[] rightGeneratePoint;
	public Transform monsterGeneratePos;
	public GameObject smallEnemyAppearFx;
	public GameObject deathFx;
	public GameObject monsterApearFx;
	public GameObject[] monsterEnemy;
	public GameObject[] leftAreaDestroyed;
	public GameObject[] midAreaDestroyed;
	public GameObject[] rightAreaDestroyed;
	public GameObject[] crown;
	public GameObject hugeMonster;
	public Transform[] khanjarPoints;
	public GameObject khanjar01;
	public GameObject tank02;
	public Transform tankPos;
	public Transform[] bombPoints;
	public GameObject bomb03;
	public Transform[] arrowPoints;
	public GameObject arrow;
	public GameObject[] redArea;
	public GameObject[] zombie;
	public GameObject towerBeamMachine;
	public Transform towerBeamMachinePos;
	public GameObject[] axe;
	public Transform[] axePoint;
	public GameObject axeAppearFx;
	public GameObject[] mace;
	public Transform[] macePoint;
	public GameObject pole;
	public Transform[] polePoints;
	public GameObject tank11;
	public Transform tank11Pos;
	public GameObject flyBow;
	public Transform flyBowPoint;
	public GameObject towerBeamMachine13;
	public Transform towerBeamMachinePos13;
	public GameObject axe15;
	public GameObject drone;
	public GameObject dragger;
	public Transform[] draggerPoints;
	public GameObject axe19;
	public GameObject electricShock;
	public Transform electricShockPoint;
	public GameObject axe22;
	public GameObject LightAttackSmallMachine;
	public Transform LightAttackSmallMachinePoint;
	public GameObject LightAttackHugeMachine;

	private int armyType;
	/// <summary>
	/// Id from the last AttackType call; AttackArea reads it to choose the deferred throw, and it
	/// is not cleared afterward, so a second AttackArea call repeats the same throw.
	/// </summary>
	private int attackTypeId;
	public UI ui;
	/// <summary>
	/// Lane indices persist between calls: a lane string matching none of "left", "mid" or "right"
	/// reuses the previous index, which starts at 0.
	/// </summary>
	private int polePos;
	private int arrowPos;
	/// <summary>
	/// Shared by ThrowKhanjar and ThrowAxe15, so each one's last lane carries over to the other.
	/// </summary>
	private int khanjarPosition;

	private void Start () {

	}

	/// <summary>
	/// Hides the red lane markers first, then plays the UI animation and performs the throw for the
	/// stored id; for any other id the call only hides the markers.
	/// </summary>
	public void AttackArea(string attackArea) {
		MarkRedArea(false);

		if(attackTypeId == 1) {
			ui.ShowAnim();
			ThrowKhanjar (attackArea);
		} else if(attackTypeId == 4) {
			ui.ShowAnim();
			ThrowArrow(attackArea);
		} else if(attackTypeId == 10) {
			ui.ShowAnim();
			ThrowPole (attackArea);
		} else if(attackTypeId == 15) {
			ui.ShowAnim();
			ThrowAxe15 (attackArea);
		}
	}

	/// <summary>
	/// Shows or hides every red lane marker together.
	/// </summary>
	void MarkRedArea(bool areaStatus) {
		for(int x = 0; x < redArea.Length; x++) {
			redArea [x].SetActive (areaStatus);
		}
	}

	/// <summary>
	/// Example: "mid" sets polePos to 1 and spawns the pole at polePoints[1] with that point's
	/// rotation.
	/// </summary>
	void ThrowPole(string attackArea) {
		if (attackArea == "left") {
			polePos = 0;
		} else if (attackArea == "mid") {
			polePos = 1;
		} else if (attackArea == "right") {
			polePos = 2;
		}

		Instantiate (pole, polePoints[polePos].position, polePoints[polePos].rotation);
	}

	void ThrowArrow(string attackArea) {
		if(attackArea == "left") {
			arrowPos = 0;
		} else if (attackArea == "mid") {
			arrowPos = 1;
		} else if (attackArea == "right") {
			arrowPos = 2;
		}
			
		// Three arrows in a row at x offsets of +0.2, 0 and -0.2 from the lane point, all with the
		// point's rotation.
		Instantiate (arrow, arrowPoints [arrowPos].position + new Vector3(0.2f, 0f, 0f), arrowPoints [arrowPos].rotation);
		Instantiate (arrow, arrowPoints [arrowPos].position, arrowPoints [arrowPos].rotation);
		Instantiate (arrow, arrowPoints [arrowPos].position + new Vector3(-0.2f, 0f, 0f), arrowPoints [arrowPos].rotation);
	}

	/// <summary>
	/// Ids are checked in order. Ids outside 0 to 24 spawn nothing but still hide the markers and
	/// are stored. Markers are hidden up front so a previous lane-targeted choice is cleared, and
	/// the four deferred ids turn them back on.
	/// </summary>
	public void AttackType(int attackType) {
		MarkRedArea (false);

		if(attackType == 0) {
			GenerateGirlArmy ();
		} else if (attackType == 1) {//ThrowKhanjar
			MarkRedArea (true);
		} else if (attackType == 2) {
			TankAttack02 ();
		} else if (attackType == 3) {
			FireBomb ();
		} else if (attackType == 4) {//ThrowArrow
			MarkRedArea (true);
		} else if(attackType == 5) {
			ZombieAttack ();
		} else if (attackType == 6) {
			TowerBeamAttack ();
		} else if (attackType == 7) {
			AxeAttack ();
		} else if(attackType == 8) {
			MaceAttack ();
		} else if(attackType == 9) {
			GenerateMonster ();
		} else if(attackType == 10) {//ThrowPole
			MarkRedArea (true);
		} else if(attackType == 11) {
			TankAttack11 ();
		} else if(attackType == 12) {
			FlyingBow ();
		} else if(attackType == 13) {
			TowerBeamAttack13 ();
		} else if(attackType == 14) {
			GenerateJinArmy ();
		} else if(attackType == 15) {//ThrowAxe15
			MarkRedArea (true);
		} else if(attackType == 16) {
			GenerateHugeMonster ();
		} else if(attackType == 17) {
			FlyingDrone ();
		} else if(attackType == 18) {
			ThrowDragger ();
		} else if(attackType == 19) {
			ThrowAxe19 ();
		} else if(attackType == 20) {
			ElectricShock ();
		} else if(attackType == 21) {
			GenerateSoldierArmy ();
		} else if(attackType == 22) {
			ThrowAxe22 ();
		} else if(attackType == 23) {
			LightAttackSmall ();
		} else if(attackType == 24) {
			LightAttackHuge ();
		}

		// Stored after the spawn so a later AttackArea call knows which throw to make.
		attackTypeId = attackType;
	}

	void LightAttackHuge() {
		Instantiate (LightAttackHugeMachine, LightAttackSmallMachinePoint.position, LightAttackSmallMachinePoint.rotation);
	}

	void LightAttackSmall() {
		Instantiate (LightAttackSmallMachine, LightAttackSmallMachinePoint.position, LightAttackSmallMachinePoint.rotation);
	}

	/// <summary>
	/// Reuses draggerPoints, so that array needs at least three entries; each axe takes the
	/// prefab's own rotation, not the point's.
	/// </summary>
	void ThrowAxe22() {
		for (int x = 0; x < 3; x++) {
			Instantiate (axe22, draggerPoints [x].position, axe22.transform.rotation);
		}
	}

	/// <summary>
	/// Three army[2] units on the left points and three army[3] units on the right, each with an
	/// appear effect removed after one second; army needs at least four entries and each
	/// generate-point array at least three.
	/// </summary>
	void GenerateSoldierArmy() {
		for(int x = 0; x < 3; x++) {
			Instantiate(army[2], leftGeneratePoint[x].position, leftGeneratePoint[x].rotation);
			GameObject fxClone = Instantiate (smallEnemyAppearFx, leftGeneratePoint[x].position, leftGeneratePoint[x].rotation);
			Destroy (fxClone, 1f);
		}

		for(int y = 0; y < 3; y++) {
			Instantiate(army[3], rightGeneratePoint[y].position, rightGeneratePoint[y].rotation);
			GameObject fxClone2 = Instantiate (smallEnemyAppearFx, rightGeneratePoint[y].position, rightGeneratePoint[y].rotation);
			Destroy (fxClone2, 1f);
		}
	}

	void ElectricShock() {
		Instantiate (electricShock, electricShockPoint.position, electricShockPoint.rotation);
	}

	/// <summary>
	/// Same three draggerPoints as ThrowDragger, with the prefab's rotation.
	/// </summary>
	void ThrowAxe19() {
		for(int x = 0; x < 3; x++) {
			Instantiate (axe19, draggerPoints [x].position, axe19.transform.rotation);
		}
	}

	void ThrowDragger() {
		for (int x = 0; x < 3; x++) {
			Instantiate (dragger, draggerPoints [x].position, draggerPoints [x].rotation);
		}
	}

	void FlyingDrone() {
		Instantiate (drone, flyBowPoint.position, Quaternion.identity);
	}

	/// <summary>
	/// Same lane lookup and spawn points as ThrowKhanjar, but the axe gets a push of 50 along world
	/// z instead of 200.
	/// </summary>
	void ThrowAxe15(string attackArea) {
		if(attackArea == "left") {
			khanjarPosition = 0;
		} else if (attackArea == "mid") {
			khanjarPosition = 1;
		} else if (attackArea == "right") {
			khanjarPosition = 2;
		}

		GameObject cloneFX01 = Instantiate (smallEnemyAppearFx, khanjarPoints[khanjarPosition].position, khanjarPoints[khanjarPosition].rotation);
		Destroy (cloneFX01, 1f);
		GameObject cloneAxe15 = Instantiate (axe15, khanjarPoints[khanjarPosition].position, khanjarPoints[khanjarPosition].rotation);//Instantiate axe15
		// The axe15 prefab must carry a Rigidbody, otherwise GetComponent yields no component and
		// AddForce throws.
		cloneAxe15.GetComponent<Rigidbody> ().AddForce (new Vector3(0f, 0f, 50f));
	}

	/// <summary>
	/// Same layout as the other army spawns, using army[4] on the left and army[5] on the right, so
	/// army needs six entries.
	/// </summary>
	void GenerateJinArmy() {
		for(int x = 0; x < 3; x++) {
			Instantiate(army[4], leftGeneratePoint[x].position, leftGeneratePoint[x].rotation);
			GameObject fxClone = Instantiate (smallEnemyAppearFx, leftGeneratePoint[x].position, leftGeneratePoint[x].rotation);
			Destroy (fxClone, 1f);
		}

		for(int y = 0; y < 3; y++) {
			Instantiate(army[5], rightGeneratePoint[y].position, rightGeneratePoint[y].rotation);
			GameObject fxClone2 = Instantiate (smallEnemyAppearFx, rightGeneratePoint[y].position, rightGeneratePoint[y].rotation);
			Destroy (fxClone2, 1f);
		}
	}

	void TowerBeamAttack13() {
		Instantiate (towerBeamMachine13, towerBeamMachinePos13.position, towerBeamMachinePos13.rotation);
	}

	void FlyingBow() {
		Instantiate (flyBow, flyBowPoint.position, flyBowPoint.rotation);
	}

	void TankAttack11() {
		ShakeCamera ();
		Instantiate (tank11, tank11Pos.position, tank11Pos.rotation);
	}

	void MaceAttack() {
		// Pairs mace[x] with macePoint[x], so macePoint must be at least as long as mace; every
		// mace uses the axe appear effect.
		for (int x = 0; x < mace.Length; x++) {
			Instantiate (mace [x], macePoint [x].position, macePoint [x].rotation);
			GameObject cloneFX = Instantiate (axeAppearFx, macePoint [x].position, macePoint [x].rotation);
			Destroy (cloneFX, 1f);
		}
	}

	void AxeAttack() {
		// Pairs axe[x] with axePoint[x], so axePoint must be at least as long as axe.
		for (int x = 0; x < axe.Length; x++) {
			Instantiate (axe [x], axePoint [x].position, axePoint [x].rotation);
			GameObject cloneFX = Instantiate (axeAppearFx, axePoint [x].position, axePoint [x].rotation);
			Destroy (cloneFX, 1f);
		}
	}

	void TowerBeamAttack() {
		Instantiate (towerBeamMachine, towerBeamMachinePos.position, towerBeamMachinePos.rotation);
	}

	/// <summary>
	/// Left points get zombie[0], right points zombie[1].
	/// </summary>
	void ZombieAttack() {
		for(int x = 0; x < 3; x++) {
			Instantiate(zombie[0], leftGeneratePoint[x].position, leftGeneratePoint[x].rotation);
			GameObject fxClone = Instantiate (smallEnemyAppearFx, leftGeneratePoint[x].position, leftGeneratePoint[x].rotation);
			Destroy (fxClone, 1f);
		}

		for(int y = 0; y < 3; y++) {
			Instantiate(zombie[1], rightGeneratePoint[y].position, rightGeneratePoint[y].rotation);
			GameObject fxClone2 = Instantiate (smallEnemyAppearFx, rightGeneratePoint[y].position, rightGeneratePoint[y].rotation);
			Destroy (fxClone2, 1f);
		}
	}

	void FireBomb() {
		Instantiate (bomb03, bombPoints[0].position, bombPoints[0].rotation);
		Instantiate (bomb03, bombPoints[1].position, bombPoints[1].rotation);
	}

	void TankAttack02() {
		ShakeCamera ();
		Instantiate (tank02, tankPos.position, tankPos.rotation);
	}

	/// <summary>
	/// Example: "right" sets khanjarPosition to 2; an appear effect (gone after one second) and the
	/// khanjar spawn at khanjarPoints[2], and the khanjar gets a one-off force of 200 along world
	/// z, which needs a Rigidbody on the prefab.
	/// </summary>
	void ThrowKhanjar(string attackArea) {
		if(attackArea == "left") {
			khanjarPosition = 0;
		} else if (attackArea == "mid") {
			khanjarPosition = 1;
		} else if (attackArea == "right") {
			khanjarPosition = 2;
		}

		GameObject cloneFX02 = Instantiate (smallEnemyAppearFx, khanjarPoints[khanjarPosition].position, khanjarPoints[khanjarPosition].rotation);
		Destroy (cloneFX02, 1f);

		GameObject cloneKhanjar02 = Instantiate (khanjar01, khanjarPoints[khanjarPosition].position, khanjarPoints[khanjarPosition].rotation);
		cloneKhanjar02.GetComponent<Rigidbody> ().AddForce (new Vector3(0f, 0f, 200f));
	}

	/// <summary>
	/// Left points get army[0], right points army[1].
	/// </summary>
	void GenerateGirlArmy() {
		for(int x = 0; x < 3; x++) {
			Instantiate(army[0], leftGeneratePoint[x].position, leftGeneratePoint[x].rotation);
			GameObject fxClone = Instantiate (smallEnemyAppearFx, leftGeneratePoint[x].position, leftGeneratePoint[x].rotation);
			Destroy (fxClone, 1f);
		}

		for(int y = 0; y < 3; y++) {
			Instantiate(army[1], rightGeneratePoint[y].position, rightGeneratePoint[y].rotation);
			GameObject fxClone2 = Instantiate (smallEnemyAppearFx, rightGeneratePoint[y].position, rightGeneratePoint[y].rotation);
			Destroy (fxClone2, 1f);
		}
	}

	/// <summary>
	/// Shakes the main camera 0.1 along x through iTween; used by the tank, monster and crown
	/// events.
	/// </summary>
	void ShakeCamera() {
		iTween.ShakePosition (Camera.main.gameObject, iTween.Hash(
			"x", 0.1f//iTween.Hash Prepare Iteam
		));
	}

	void GenerateMonster() {
		ShakeCamera ();

		// Integer Random.Range excludes its upper bound, so this picks index 0, 1 or 2 and
		// monsterEnemy needs at least three entries.
		GameObject enemyClone = Instantiate (monsterEnemy [Random.Range(0,3)], monsterGeneratePos.position, monsterGeneratePos.rotation);
		// Both monster kinds get this same name, so a lookup by name cannot tell them apart.
		enemyClone.name = "MonsterPlayer";
		GameObject cloneFX3 = Instantiate (monsterApearFx, monsterGeneratePos.position, monsterGeneratePos.rotation);
		Destroy (cloneFX3, 1f);
	}

	void GenerateHugeMonster() {
		ShakeCamera ();

		GameObject enemyClone = Instantiate (hugeMonster, monsterGeneratePos.position, monsterGeneratePos.rotation);
		enemyClone.name = "MonsterPlayer";
		GameObject cloneFX3 = Instantiate (monsterApearFx, monsterGeneratePos.position, monsterGeneratePos.rotation);
		Destroy (cloneFX3, 1f);
	}

	void GenerateArmy() {
		if(armyType == 0) {
			int randomArmy = Random.Range (0, 2);

			for(int x = 0; x < leftGeneratePoint.Length; x++) {
				Instantiate(army[randomArmy], leftGeneratePoint[x].position, leftGeneratePoint[x].rotation);
				GameObject fxClone = Instantiate (smallEnemyAppearFx, leftGeneratePoint[x].position, leftGeneratePoint[x].rotation);
				Destroy (fxClone, 1f);
			}
		} else if(armyType == 1) {
			int randomArmy = Random.Range (2, 4);

			for(int x = 0; x < rightGeneratePoint.Length; x++) {
				Instantiate(army[randomArmy], rightGeneratePoint[x].position, rightGeneratePoint[x].rotation);
				GameObject fxClone = Instantiate (smallEnemyAppearFx, rightGeneratePoint[x].position, rightGeneratePoint[x].rotation);
				Destroy (fxClone, 1f);
			}
		}

		armyType = armyType + 1;

		if(armyType > 1) {
			armyType = 0;
		}
	}

	/// <summary>
	/// Leaves a death effect at the enemy's position and rotation that lasts three seconds, then
	/// destroys the whole GameObject of the passed transform.
	/// </summary>
	public void DestroyEnemy(Transform enemyObj) {
		GameObject dFxClone = Instantiate (deathFx, enemyObj.position, enemyObj.rotation);//Instantiate An Effect
		Destroy (dFxClone, 3f);
		Destroy (enemyObj.gameObject);
	}

	/// <summary>
	/// Stores the caller's kill count under EnemyTotalCrowGot, replacing any earlier value, then
	/// shows the crown and wreckage for the named lane. An unknown lane string still stores the
	/// count, shakes the camera and can trigger the win.
	/// </summary>
	public void CheckPlayerStatus(string kingPosStatus, int killed) {
		PlayerPrefs.SetInt ("EnemyTotalCrowGot", killed);
		ShakeCamera ();

		if (kingPosStatus == "left") {
			crown [0].SetActive (true);//Showing Crown For Left King

			// Punches the crown's scale by 1.2 on x and 1.5 on y.
			iTween.PunchScale(crown[0], iTween.Hash(
				"x", 1.2f,//iTween.Hash Prepare Iteam
				"y", 1.5f
			));

			// Each wreck piece turns to a random angle; the integer bounds are exclusive at the
			// top, so x lands in 50 to 99 degrees and y in 150 to 299.
			for (int x = 0; x < leftAreaDestroyed.Length; x++) {
				iTween.RotateTo (leftAreaDestroyed [x], iTween.Hash ("x", Random.Range (50, 100), "y", Random.Range (150, 300)));
			}
		} else if (kingPosStatus == "mid") {
			crown [1].SetActive (true);//Showing Crown For Mid King

			iTween.PunchScale(crown[1], iTween.Hash(
				"x", 1.2f,//iTween.Hash Prepare Iteam
				"y", 1.5f
			));

			for (int x = 0; x < midAreaDestroyed.Length; x++) {
				iTween.RotateTo (midAreaDestroyed [x], iTween.Hash ("x", Random.Range (50, 100), "y", Random.Range (150, 300)));
			}
		} else if (kingPosStatus == "right") {
			crown [2].SetActive (true);//Showing Crown For Right King

			iTween.PunchScale(crown[2], iTween.Hash(
				"x", 1.2f,//iTween.Hash Prepare Iteam
				"y", 1.5f
			));

			for (int x = 0; x < rightAreaDestroyed.Length; x++) {
				iTween.RotateTo (rightAreaDestroyed [x], iTween.Hash ("x", Random.Range (50, 100), "y", Random.Range (150, 300)));
			}
		}

		// Example: killed of 3 or more ends the match for the enemy side through ui.GameDialog;
		// killed of 2 only shows the crown.
		if(killed >= 3) {//If killed total 3 crown
			EnemyWon ();
		}
	}

	void EnemyWon() {
		ui.GameDialog ("Enemy");
	}
}
