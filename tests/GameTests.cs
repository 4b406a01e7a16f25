/*
 * Drives the game without an engine: each test loads a scene through Scenes.Build, advances game
 * time with PlayerLoop.Run or Step, and checks results through objects found by name, PlayerPrefs,
 * static counters and captured console output. PlayerPrefs, Time, Application.platform and the
 * kings' static counts live on across tests in one process, so the tests run one at a time and
 * most begin with Game, which clears preferences and restores a desktop platform before loading.
 * Instantiated copies carry the "(Clone)" suffix, which is how the tests count what an attack
 * made.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test for each thing a player does, through the scenes that the example builds, then the
// rules that these rest on.
public class GameTests
{
	static UI Game()
	{
		PlayerPrefs.DeleteAll();
		Application.platform = RuntimePlatform.LinuxPlayer;
		return Load("GameScene");
	}

	/// <summary>
	/// Tests never run Scenes.Main, so the builder is set here before every load; GameObject.Find
	/// gives null when the scene has no active object named UI, as in EnemySearchScene.
	/// </summary>
	static UI Load(string scene)
	{
		SceneManager.builder = Scenes.Build;
		SceneManager.LoadScene(scene);
		return GameObject.Find("UI")?.GetComponent<UI>();
	}

	static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	/// <summary>
	/// Searches through Transforms because each GameObject gets one when built; FindObjectsOfType
	/// skips inactive hierarchies, so templates under the inactive prefabs object never count.
	/// </summary>
	static GameObject[] Named(string name) => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToArray();

	/// <summary>
	/// A fill of 0 means the button was just used; BtnAnim then refills it over lockTime.
	/// </summary>
	static float Fill(UI ui, int button) => ui.lockBtn[button].GetComponent<UnityEngine.UI.Image>().fillAmount;

	[Fact]
	public void FindAnOpponent()
	{
		PlayerPrefs.DeleteAll();
		Load("EnemySearchScene");
		EnemySearch search = Find<EnemySearch>("EnemySearch");
		// Run takes round(seconds / fixedDeltaTime) steps, so about 4.1 s of game time passes
		// whatever step length an earlier load left; by then the name must be chosen and shown
		// while the scene has not yet changed.
		PlayerLoop.Run(4.1f);
		Assert.Contains(PlayerPrefs.GetString("EnemyName"), search.names);
		Assert.Equal(PlayerPrefs.GetString("EnemyName"), search.sPlayerName.text);
		Assert.Equal("EnemySearchScene", SceneManager.GetActiveScene().name);
		// One more second, about 5.1 s in all, and GameScene must have been loaded.
		PlayerLoop.Run(1);
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData(null, 0.4f, true)]
	[InlineData("true", 0.4f, true)]
	[InlineData("false", 0f, false)]
	public void StartABattle(string sound, float volume, bool soundOn)
	{
		PlayerPrefs.DeleteAll();
		if (sound != null)
			PlayerPrefs.SetString("SoundStatus", sound);
		// Leftover crown counts from an earlier match, which loading GameScene must clear; the
		// time scale of 0 must also be set back to 1.
		PlayerPrefs.SetInt("PlayerTotalCrowGot", 2);
		PlayerPrefs.SetInt("EnemyTotalCrowGot", 1);
		MyPlayer.totalPlayers = 2;
		MyEnemy.totalEnemyPlayers = 1;
		Time.timeScale = 0;
		UI ui = Load("GameScene");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1f / 60f, Time.fixedDeltaTime);
		Assert.Equal(0, PlayerPrefs.GetInt("PlayerTotalCrowGot") + PlayerPrefs.GetInt("EnemyTotalCrowGot"));
		Assert.Equal(0, MyPlayer.totalPlayers + MyEnemy.totalEnemyPlayers);
		// Per the three rows, volume is 0.4 when SoundStatus is missing or "true" and 0 when it is
		// "false".
		Assert.Equal(volume, AudioListener.volume);
		Assert.Equal(soundOn, ui.soundOn.activeSelf);
		Assert.Equal(!soundOn, ui.SoundOff.activeSelf);
	}

	[Theory]
	[InlineData(0, "army(Clone)", 6, false)]
	[InlineData(2, "tank02(Clone)", 1, true)]
	[InlineData(3, "bomb03(Clone)", 2, false)]
	[InlineData(5, "zombie(Clone)", 6, false)]
	[InlineData(6, "towerBeamMachine(Clone)", 1, false)]
	[InlineData(7, "axe(Clone)", 3, false)]
	[InlineData(8, "mace(Clone)", 3, false)]
	[InlineData(9, "MonsterPlayer", 1, true)]
	[InlineData(11, "tank11(Clone)", 1, true)]
	[InlineData(12, "flyBow(Clone)", 1, false)]
	[InlineData(13, "towerBeamMachine13(Clone)", 1, false)]
	[InlineData(14, "army(Clone)", 6, false)]
	[InlineData(16, "MonsterPlayer", 1, true)]
	[InlineData(17, "drone(Clone)", 1, false)]
	[InlineData(18, "dragger(Clone)", 3, false)]
	[InlineData(19, "axe19(Clone)", 3, false)]
	[InlineData(20, "electricShock(Clone)", 1, false)]
	[InlineData(21, "army(Clone)", 6, false)]
	[InlineData(22, "axe22(Clone)", 3, false)]
	[InlineData(23, "LightAttackSmallMachine(Clone)", 1, false)]
	[InlineData(24, "LightAttackHugeMachine(Clone)", 1, false)]
	public void LaunchADirectAttack(int attack, string made, int count, bool shakes)
	{
		UI ui = Game();
		ui.Attack(attack);
		// Collects the positions of every public Transform and Transform[] field of DownSideArmy,
		// which Scenes.Fill gave one blank each or one per lane; each made object must stand on
		// one of them.
		Vector3[] points = typeof(DownSideArmy).GetFields().Select(f => f.GetValue(ui.downSideArmy))
			.SelectMany(v => v as Transform[] ?? (v is Transform t ? new[] { t } : new Transform[0])).Select(t => t.position).ToArray();
		Assert.Equal(count, Named(made).Length);
		Assert.All(Named(made), g => Assert.Contains(g.transform.position, points));
		// A camera shake shows as an iTween component added to the camera.
		Assert.Equal(shakes, Camera.main.GetComponent<iTween>() != null);
		Assert.Equal(0, Fill(ui, attack));
	}

	[Theory]
	[InlineData(1, "khanjar01(Clone)", 1)]
	[InlineData(4, "arrow(Clone)", 3)]
	[InlineData(10, "pole(Clone)", 1)]
	[InlineData(15, "axe15(Clone)", 1)]
	public void LaunchALaneAttack(int attack, string made, int count)
	{
		UI ui = Game();
		ui.Attack(attack);
		// A lane attack first lights all red areas and makes nothing until a lane is tapped.
		Assert.All(ui.downSideArmy.redArea, lane => Assert.True(lane.activeSelf));
		Assert.Empty(Named(made));
		ui.DetectClickedArea("right");
		Assert.All(ui.downSideArmy.redArea, lane => Assert.False(lane.activeSelf));
		Assert.Equal(count, Named(made).Length);
		// The right lane runs at x = 4; the band of 0.3 either side together with the distinct-x
		// check requires that several objects, such as three arrows, each stand at their own x
		// within the lane.
		Assert.All(Named(made), g => Assert.InRange(g.transform.position.x, 3.7f, 4.3f));
		Assert.Equal(count, Named(made).Select(g => g.transform.position.x).Distinct().Count());
		Assert.Equal(0, Fill(ui, attack));
		PlayerLoop.Run(0.5f);
		// The player's points stand at z = 2, so after 0.5 s each body must have moved more than
		// 0.2 forward; objects without a Rigidbody are exempt.
		Assert.All(Named(made), g => Assert.True(g.GetComponent<Rigidbody>() == null || g.transform.position.z > 2.2f));
	}

	[Fact]
	public void ALaneTapIsRefusedWhileTheButtonRefillsAndAnUnknownLaneKeepsTheLast()
	{
		UI ui = Game();
		ui.Attack(10);
		ui.DetectClickedArea("left");
		// The button is still refilling (lockTime 3, set in Scenes), so this second attack is
		// refused and the tap on mid makes nothing.
		ui.Attack(10);
		ui.DetectClickedArea("mid");
		Assert.Single(Named("pole(Clone)"));
		// After 3.1 s the button is full again; "up" names no lane, so the new pole goes to the
		// last lane tapped, left at x = -4.
		PlayerLoop.Run(3.1f);
		ui.Attack(10);
		ui.DetectClickedArea("up");
		Assert.Equal(2, Named("pole(Clone)").Length);
		Assert.All(Named("pole(Clone)"), g => Assert.Equal(-4, g.transform.position.x));
	}

	[Fact]
	public void Tank()
	{
		UI ui = Game();
		ui.Attack(2);
		Tank tank = Named("tank02(Clone)")[0].GetComponent<Tank>();
		// Times add up: at 0.9 s the tank has appeared but not fired, by 1.4 s it has fired and
		// turned its turret, by 2.9 s the mid enemy is gone, and by 10.1 s the tank itself.
		PlayerLoop.Run(0.9f);
		Assert.Single(Named("appearFx(Clone)"));
		Assert.Empty(Named("bullet(Clone)"));
		PlayerLoop.Run(0.5f);
		Assert.NotEmpty(Named("bullet(Clone)"));
		Assert.NotEqual(0, tank.turnet.transform.eulerAngles.y);
		PlayerLoop.Run(1.5f);
		Assert.Null(GameObject.Find("midEnemy"));
		PlayerLoop.Run(7.2f);
		Assert.Empty(Named("tank02(Clone)"));
	}

	[Fact]
	public void ABulletHurtsAnEnemyOrAKingOnceAndStaysOtherwise()
	{
		UI ui = Game();
		GameObject bullet = ui.downSideArmy.tank02.GetComponent<Tank>().bullet;
		foreach (string target in new[] { "midEnemy", "midEnemyKing" })
			Object.Instantiate(bullet, GameObject.Find(target).transform.position, Quaternion.identity);
		Object.Instantiate(bullet, new Vector3(0, 0, 30), Quaternion.identity);
		// One step lets Contacts pair each bullet with the unit it stands on: the unit must drop
		// 0.25 (1 to 0.75) and the king 0.01, while the far bullet at z = 30 touches nothing and
		// is the only one left.
		PlayerLoop.Step();
		Assert.Equal(0.75f, Find<MyEnemyAI>("midEnemy").health, 3);
		Assert.Equal(0.99f, Find<MyEnemy>("midEnemyKing").health, 3);
		Assert.Equal(30, Assert.Single(Named("bullet(Clone)")).transform.position.z);
	}

	[Theory]
	[InlineData(13, "towerBeamMachine13(Clone)", 4)]
	[InlineData(23, "LightAttackSmallMachine(Clone)", 2)]
	public void LaserTowers(int attack, string made, int shots)
	{
		UI ui = Game();
		ui.Attack(attack);
		TowLaser tower = Named(made)[0].GetComponent<TowLaser>();
		// Cumulative times 0.6, 2.0 and 3.0 s; at each, the turret's y angle must equal the
		// matching rotFactor entry (20, -20, 0 from Scenes), and the count of appearFx clones must
		// stay at the shot count.
		float[] waits = { 0.6f, 1.4f, 1f };
		for (int turn = 0; turn < 3; turn++)
		{
			PlayerLoop.Run(waits[turn]);
			Assert.Equal(tower.rotFactor[turn], tower.turnet.transform.eulerAngles.y, 3);
			Assert.Equal(shots, Named("appearFx(Clone)").Length);
		}
		// By 4.1 s in all the tower must have left.
		PlayerLoop.Run(1.1f);
		Assert.Empty(Named(made));
	}

	[Fact]
	public void TowerBeam()
	{
		UI ui = Game();
		ui.Attack(6);
		TowerBeamMachine tower = Named("towerBeamMachine(Clone)")[0].GetComponent<TowerBeamMachine>();
		// The beam shows after one step; three tweens turn the turret by about 1.2 s, and the
		// tower must still stand at about 3.0 s but be gone by 3.2 s.
		PlayerLoop.Step();
		Assert.True(tower.beam.activeSelf);
		PlayerLoop.Run(1.2f);
		Assert.Equal(3, Object.FindObjectsOfType<iTween>().Count(t => t.gameObject == tower.turnet));
		PlayerLoop.Run(1.8f);
		Assert.NotEmpty(Named("towerBeamMachine(Clone)"));
		PlayerLoop.Run(0.2f);
		Assert.Empty(Named("towerBeamMachine(Clone)"));
	}

	[Fact]
	public void FlyingBow()
	{
		UI ui = Game();
		ui.Attack(12);
		GameObject bow = Named("flyBow(Clone)")[0];
		// By 1.8 s the bow has stopped (kinematic); by 3.5 s its volleys must have taken 0.03 from
		// each side king, and it moves on.
		PlayerLoop.Run(1.8f);
		Assert.True(bow.GetComponent<Rigidbody>().isKinematic);
		float stoppedAt = bow.transform.position.z;
		PlayerLoop.Run(1.7f);
		Assert.Equal(0.97f, Find<MyEnemy>("leftEnemyKing").health, 3);
		Assert.Equal(0.97f, Find<MyEnemy>("rightEnemyKing").health, 3);
		Assert.True(bow.transform.position.z > stoppedAt);
	}

	[Fact]
	public void Drone()
	{
		UI ui = Game();
		ui.Attack(17);
		GameObject drone = Named("drone(Clone)")[0];
		// By 2.5 s the drone has stopped and dropped three blasts, the mid king down to 0.85; by
		// 4.0 s it flies on at 25 along z, and by 5.1 s it is gone.
		PlayerLoop.Run(2.5f);
		Assert.True(drone.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(3, Named("blast(Clone)").Length);
		Assert.Equal(0.85f, Find<MyEnemy>("midEnemyKing").health, 3);
		PlayerLoop.Run(1.5f);
		Assert.Equal(25, drone.GetComponent<Rigidbody>().velocity.z, 3);
		PlayerLoop.Run(1.1f);
		Assert.Empty(Named("drone(Clone)"));
	}

	[Fact]
	public void ElectricShock()
	{
		UI ui = Game();
		ui.Attack(20);
		// Within 0.1 s the shock's reach of 12.5 (from Scenes) must have hit every king, each down
		// 0.2, and every unit, each down 0.8.
		PlayerLoop.Run(0.1f);
		Assert.Single(Named("appearFx(Clone)"));
		Assert.Single(Named("hugeBlashFx(Clone)"));
		foreach (string lane in new[] { "left", "mid", "right" })
		{
			Assert.Equal(0.8f, Find<MyEnemy>(lane + "EnemyKing").health, 3);
			Assert.Equal(0.2f, Find<MyEnemyAI>(lane + "Enemy").health, 3);
		}
		PlayerLoop.Run(2);
		Assert.Empty(Named("electricShock(Clone)"));
	}

	[Fact]
	public void DefeatAnEnemyUnit()
	{
		Game();
		MyEnemyAI unit = Find<MyEnemyAI>("midEnemy");
		// Three hits of 0.5 take health from 1 to 0.5, 0 and -0.5; isDead lets only the second
		// call DestroyEnemy, hence a single deathFx.
		for (int hit = 0; hit < 3; hit++)
			unit.ReduceHealthByWeapons(0.5f);
		PlayerLoop.Step();
		Assert.Null(GameObject.Find("midEnemy"));
		Assert.Single(Named("deathFx(Clone)"));
		PlayerLoop.Run(3);
		Assert.Empty(Named("deathFx(Clone)"));
	}

	[Fact]
	public void TakeEnemyKings()
	{
		UI ui = Game();
		UpSideArmy up = Find<UpSideArmy>("UpSideArmy");
		Find<MyEnemy>("midEnemyKing").ReduceHealthByWeapons(1);
		Assert.Equal(1, MyEnemy.totalEnemyPlayers);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerTotalCrowGot"));
		// Crowns are indexed left, mid, right, so the mid king's fall lights only index 1.
		Assert.Equal(new[] { false, true, false }, up.crown.Select(c => c.activeSelf));
		Assert.All(up.midAreaDestroyed, piece => Assert.NotNull(piece.GetComponent<iTween>()));
		PlayerLoop.Step();
		Assert.Null(GameObject.Find("midEnemyKing"));
		Find<MyEnemy>("leftEnemyKing").ReduceHealthByWeapons(1);
		// totalEnemyPlayers stands at 2 here and reaches 3 on the next king, which ends the game.
		Assert.False(UI.isGameEnd);
		Find<MyEnemy>("rightEnemyKing").ReduceHealthByWeapons(1);
		Assert.True(UI.isGameEnd);
		Assert.Equal("You", ui.winnerName.text);
	}

	[Fact]
	public void LoseKings()
	{
		UI ui = Game();
		PlayerPrefs.SetString("EnemyName", "Dune");
		// SendMessage hands the text "1" to Call, which converts it to the float parameter.
		GameObject.Find("leftPlayerKing").SendMessage("ReduceHealthByWeapons", "1");
		Assert.Equal(new[] { true, false, false }, ui.downSideArmy.crown.Select(c => c.activeSelf));
		Assert.All(ui.downSideArmy.leftAreaDestroyed, piece => Assert.NotNull(piece.GetComponent<iTween>()));
		GameObject.Find("midPlayerKing").SendMessage("ReduceHealthByWeapons", "1");
		Assert.False(UI.isGameEnd);
		GameObject.Find("rightPlayerKing").SendMessage("ReduceHealthByWeapons", "1");
		Assert.Equal(3, MyPlayer.totalPlayers);
		Assert.Equal(3, PlayerPrefs.GetInt("EnemyTotalCrowGot"));
		Assert.Equal("Dune", ui.winnerName.text);
		PlayerLoop.Step();
		Assert.Null(GameObject.Find("leftPlayerKing"));
	}

	[Theory]
	[InlineData("Player", 3, 0)]
	[InlineData("Player", 2, 1)]
	[InlineData("Player", 1, 2)]
	[InlineData("Player", 0, 3)]
	[InlineData("Enemy", 3, 0)]
	[InlineData("Enemy", 2, 1)]
	[InlineData("Enemy", 1, 2)]
	[InlineData("Enemy", 0, 3)]
	public void ResultDialog(string winner, int playerCrowns, int enemyCrowns)
	{
		UI ui = Game();
		PlayerPrefs.SetString("EnemyName", "Dune");
		PlayerPrefs.SetInt("PlayerTotalCrowGot", playerCrowns);
		PlayerPrefs.SetInt("EnemyTotalCrowGot", enemyCrowns);
		ui.GameDialog(winner);
		bool won = winner == "Player";
		Assert.Equal(won ? "You" : "Dune", ui.winnerName.text);
		Assert.Equal(won ? "Dune" : "You", ui.loserName.text);
		Assert.Equal(won ? playerCrowns : enemyCrowns, ui.winCrown.Count(c => c.activeSelf));
		Assert.Equal(won ? enemyCrowns : playerCrowns, ui.loseCrown.Count(c => c.activeSelf));
		// The result dialog may run for 1.6 s at full speed; by 1.7 s game time is frozen and the
		// dialog has grown from scale 0 (as Scenes built it) to 1.
		PlayerLoop.Run(1.6f);
		Assert.Equal(1, Time.timeScale);
		PlayerLoop.Run(0.1f);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, ui.gameDia.transform.localScale.x);
	}

	[Theory]
	[InlineData(false, "", 0)]
	[InlineData(true, "", 1)]
	[InlineData(true, "true", 0)]
	public void TheAdShowsOnceOnAndroidUnlessAdsAreRemoved(bool android, string adsRemoved, int shown)
	{
		UI ui = Game();
		// Two dialogs and 0.2 s of steps must log ShowInterstitial at most once, and only on
		// Android while isAdsRemoved is not "true"; the AdsManager stub writes that request
		// through Debug.Log.
		PlayerPrefs.SetString("isAdsRemoved", adsRemoved);
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		TextWriter console = Console.Out;
		var output = new StringWriter();
		// Debug.Log writes to Console.Out, so redirecting it captures the stub's log lines.
		Console.SetOut(output);
		ui.GameDialog("Player");
		ui.GameDialog("Player");
		PlayerLoop.Run(0.2f);
		Console.SetOut(console);
		Assert.Equal(shown, Regex.Matches(output.ToString(), "ShowInterstitial").Count);
	}

	[Fact]
	public void PauseAndResume()
	{
		UI ui = Game();
		ui.BtnClick("pause");
		// Pausing silences sound and stops game time, so a second of steps leaves Time.time
		// unchanged.
		Assert.Equal(0, AudioListener.volume);
		Assert.True(ui.pauseDia.activeSelf);
		float time = Time.time;
		PlayerLoop.Run(1);
		Assert.Equal(time, Time.time);
		ui.BtnClick("play");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.4f, AudioListener.volume);
		Assert.False(ui.pauseDia.activeSelf);
		// The on button turns sound off (see SoundOnAndOff), and resuming must keep it off.
		ui.BtnClick("on");
		ui.BtnClick("pause");
		ui.BtnClick("play");
		Assert.Equal(0, AudioListener.volume);
		// On Android, pausing also asks for an interstitial.
		Application.platform = RuntimePlatform.Android;
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		ui.BtnClick("pause");
		PlayerLoop.Run(1);
		Console.SetOut(console);
		Assert.Contains("ShowInterstitial", output.ToString());
	}

	[Fact]
	public void SoundOnAndOff()
	{
		UI ui = Game();
		// The buttons are named for the state they show: pressing on turns sound off and stores
		// "false".
		ui.BtnClick("on");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("false", PlayerPrefs.GetString("SoundStatus"));
		Assert.True(ui.SoundOff.activeSelf && !ui.soundOn.activeSelf);
		ui.BtnClick("off");
		Assert.Equal(0.4f, AudioListener.volume);
		Assert.Equal("true", PlayerPrefs.GetString("SoundStatus"));
		Assert.True(ui.soundOn.activeSelf && !ui.SoundOff.activeSelf);
	}

	[Theory]
	[InlineData("back", "SelectionScene")]
	[InlineData("home", "SelectionScene")]
	[InlineData("replay", "EnemySearchScene")]
	public void LeaveOrReplay(string button, string scene)
	{
		UI ui = Game();
		PlayerPrefs.SetInt("PlayerTotalCrowGot", 2);
		PlayerPrefs.SetInt("EnemyTotalCrowGot", 1);
		// Leaving or replaying must clear the crown counts and bring the time scale from 0 back to
		// 1.
		Time.timeScale = 0;
		ui.BtnClick(button);
		Assert.Equal(0, PlayerPrefs.GetInt("PlayerTotalCrowGot") + PlayerPrefs.GetInt("EnemyTotalCrowGot"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LockAButton()
	{
		UI ui = Game();
		// The index travels as text, and the stub's Call converts it to LockBtn's parameter type.
		ui.gameObject.SendMessage("LockBtn", "7");
		Assert.Equal(0, Fill(ui, 7));
		PlayerLoop.Run(1.5f);
		// lockTime is 3, so 1.5 s refills half (1.5 / 3 = 0.5), with a margin of 0.1; after 3.1 s
		// in all the fill is clamped at 1.
		Assert.InRange(Fill(ui, 7), 0.4f, 0.6f);
		PlayerLoop.Run(1.6f);
		Assert.Equal(1, Fill(ui, 7));
	}
}
