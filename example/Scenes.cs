// The start: it does the engine's part and no more. It builds each scene that the scripts load,
// wired as the scene's inspector would be, with blank placeholders named after their fields for
// points, effects and art, runs the player loop and hands typed lines to the scene's objects:
// "OBJECT METHOD [ARG]" sends that message to the object, "wait SECONDS" lets game time pass.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	static readonly string[] lanes = { "left", "mid", "right" };

	public static void Main()
	{
		SceneManager.builder = Build;
		SceneManager.LoadScene("EnemySearchScene");
		for (string line; SceneManager.GetActiveScene().name != "SelectionScene" && (line = Console.ReadLine()) != null;)
		{
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length < 2)
				continue;
			if (word[0] == "wait")
				PlayerLoop.Run(float.Parse(word[1], CultureInfo.InvariantCulture));
			else if (GameObject.Find(word[0]) is GameObject target)
				target.SendMessage(word[1], word.Length > 2 ? word[2] : null);
			else
				Console.WriteLine("no object " + word[0]);
		}
	}

	public static void Build(string scene)
	{
		if (scene == "EnemySearchScene")
		{
			EnemySearch search = new GameObject("EnemySearch").AddComponent<EnemySearch>();
			search.names = new[] { "Arlo", "Brisk", "Cobalt", "Dune" };
			search.sPlayerName = new GameObject("sPlayerName").AddComponent<Text>();
		}
		else if (scene == "GameScene")
			Game();
		else
			Console.WriteLine(scene + " holds none of these scripts: the example ends here.");
	}

	// Lanes run along z toward the enemy: left x = -4, mid 0, right 4. The player's points stand at
	// z = 2, the enemy's units at 8 and its kings at 14, the player's kings at -2.
	static void Game()
	{
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		// Templates (prefabs) wait under an inactive object, out of play.
		GameObject prefabs = Blank("prefabs", null, new Vector3(0, 0, 2));
		prefabs.SetActive(false);
		// The flying bow fires its volleys from where its bullet stands.
		GameObject bullet = Body(Blank("bullet", prefabs, new Vector3(0, 3, 10)), 0.5f);
		bullet.AddComponent<TankBullet>();

		UI ui = new GameObject("UI").AddComponent<UI>();
		DownSideArmy down = new GameObject("DownSideArmy").AddComponent<DownSideArmy>();
		UpSideArmy up = new GameObject("UpSideArmy").AddComponent<UpSideArmy>();
		ui.downSideArmy = down;
		down.ui = ui;
		up.ui = ui;

		ui.gameDia = Blank("gameDia", ui.gameObject, Vector3.zero);
		ui.gameDia.transform.localScale = Vector3.zero;
		ui.lockBtn = Blanks("lockBtn", ui.gameObject, 25);
		foreach (GameObject button in ui.lockBtn)
		{
			button.AddComponent<Image>();
			button.AddComponent<BtnAnim>().lockTime = 3;
		}
		Fill(ui, ui.gameObject);
		Hide(ui.pauseDia);
		Hide(ui.winCrown);
		Hide(ui.loseCrown);

		Fill(down, down.gameObject, "crown", "redArea", "leftAreaDestroyed", "midAreaDestroyed", "rightAreaDestroyed");
		Fill(up, up.gameObject, "crown", "leftAreaDestroyed", "midAreaDestroyed", "rightAreaDestroyed");
		Hide(down.crown);
		Hide(down.redArea);
		Hide(up.crown);
		down.army = Blanks("army", prefabs, 6);
		down.tank02 = Tank("tank02", prefabs, bullet);
		down.tank11 = Tank("tank11", prefabs, bullet);
		TowerBeamMachine beam = Template<TowerBeamMachine>("towerBeamMachine", prefabs, bullet);
		beam.yRot = new float[] { 30, -30 };
		Hide(beam.beam);
		down.towerBeamMachine = beam.gameObject;
		down.towerBeamMachine13 = Laser("towerBeamMachine13", prefabs, bullet);
		down.LightAttackSmallMachine = Laser("LightAttackSmallMachine", prefabs, bullet);
		down.LightAttackSmallMachine.tag = "TLaser";
		down.LightAttackHugeMachine = Laser("LightAttackHugeMachine", prefabs, bullet);
		down.flyBow = Body(Template<FlyBow>("flyBow", prefabs, bullet).gameObject, 0.5f);
		down.drone = Body(Template<Drone>("drone", prefabs, bullet).gameObject, 0.5f);
		// The shock's reach covers the field in front of it.
		down.electricShock = Body(Template<ElectricShock>("electricShock", prefabs, bullet).gameObject, 12.5f);
		down.electricShock.GetComponent<Rigidbody>().isKinematic = true;
		Fill(down, prefabs);
		Body(down.khanjar01, 0.5f);
		Body(down.axe15, 0.5f);
		Fill(up, prefabs);

		for (int i = 0; i < 3; i++)
		{
			float x = (i - 1) * 4;
			MyEnemy king = Unit<MyEnemy>(lanes[i] + "EnemyKing", "EKing", new Vector3(x, 0, 14));
			king.kingPos = lanes[i];
			king.upSideArmy = up;
			Unit<MyEnemyAI>(lanes[i] + "Enemy", "Enemy", new Vector3(x, 0, 8)).upSideArmy = up;
			MyPlayer player = Unit<MyPlayer>(lanes[i] + "PlayerKing", "Untagged", new Vector3(x, 0, -2));
			player.kingPos = lanes[i];
			player.downSideArmy = down;
		}
	}

	static GameObject Tank(string name, GameObject prefabs, GameObject bullet)
	{
		Tank tank = Template<Tank>(name, prefabs, bullet);
		tank.rotateSpeed = 60;
		tank.yRot = 15;
		return tank.gameObject;
	}

	static GameObject Laser(string name, GameObject prefabs, GameObject bullet)
	{
		GameObject laser = Blank(name, prefabs, Vector3.zero);
		TowLaser tower = laser.AddComponent<TowLaser>();
		tower.shootPoint = Array.ConvertAll(Blanks("shootPoint", laser, 4), point => point.transform);
		tower.rotFactor = new float[] { 20, -20, 0 };
		tower.bullet = bullet;
		Fill(tower, laser);
		return laser;
	}

	// A template carrying the script T; its other objects are its own blank children.
	static T Template<T>(string name, GameObject prefabs, GameObject bullet) where T : MonoBehaviour
	{
		T script = Blank(name, prefabs, Vector3.zero).AddComponent<T>();
		typeof(T).GetField("bullet")?.SetValue(script, bullet);
		Fill(script, script.gameObject);
		return script;
	}

	static T Unit<T>(string name, string tag, Vector3 at) where T : MonoBehaviour
	{
		GameObject unit = Blank(name, null, at);
		unit.tag = tag;
		unit.AddComponent<Collider>();
		return unit.AddComponent<T>();
	}

	static GameObject Body(GameObject obj, float radius)
	{
		obj.AddComponent<Rigidbody>();
		obj.AddComponent<Collider>().radius = radius;
		return obj;
	}

	static GameObject Blank(string name, GameObject parent, Vector3 at)
	{
		GameObject blank = new GameObject(name);
		blank.transform.SetParent(parent?.transform, false);
		blank.transform.localPosition = at;
		return blank;
	}

	// Side by side across the lanes, 4 apart.
	static GameObject[] Blanks(string name, GameObject parent, int count)
	{
		GameObject[] blanks = new GameObject[count];
		for (int i = 0; i < count; i++)
			blanks[i] = Blank(name, parent, new Vector3((i - (count - 1) / 2f) * 4, 0, 0));
		return blanks;
	}

	// Gives each empty public GameObject, Transform or Text field (only the named ones, when names
	// are given) blanks named after it under parent; an array gets one a lane.
	static void Fill(MonoBehaviour script, GameObject parent, params string[] names)
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			if (field.GetValue(script) != null || (names.Length > 0 && Array.IndexOf(names, field.Name) < 0) || (type != typeof(GameObject) && type != typeof(Transform) && type != typeof(Text)))
				continue;
			GameObject[] blanks = Blanks(field.Name, parent, field.FieldType.IsArray ? 3 : 1);
			Array values = Array.CreateInstance(type, blanks.Length);
			for (int i = 0; i < blanks.Length; i++)
				values.SetValue(type == typeof(GameObject) ? blanks[i] : type == typeof(Transform) ? blanks[i].transform : blanks[i].AddComponent<Text>(), i);
			field.SetValue(script, field.FieldType.IsArray ? values : values.GetValue(0));
		}
	}

	static void Hide(params GameObject[] objects)
	{
		foreach (GameObject obj in objects)
			obj.SetActive(false);
	}
}
