// The engine's scenes are not part of the scripts: each builder makes, in code, the objects and field
// values that a level's scripts need. Art is left out: meshes are blank placeholder objects.
using System.Linq;
using UnityEngine;

/// <summary>
/// Registers a builder under each level name, and Engine.Load looks the builder up by that name.
/// Each builder creates, in code, the objects, components and field values that its level's scripts
/// read. Make places a named object at a world position, optionally under a parent. Box then gives
/// an object a collider of a given size, either solid or a trigger. The bullet, enemies, rooms and
/// climb block are passed to Engine.Prefab, which keeps them out of the running scene while the
/// fields that hold them can still be copied.
/// </summary>
public static class Levels
{
	public static void Register()
	{
		// The flag picks the backdrop's scroll axis: Title scrolls along u, ClimbTitle along v.
		Engine.levels["Title"] = () => TitleScreen<titleLogic>(true);
		Engine.levels["ClimbTitle"] = () => TitleScreen<ClimbTitleLogic>(false);
		Engine.levels["GameLevel"] = GameLevel;
		Engine.levels["ClimbYoshi"] = ClimbYoshi;
	}

	static void TitleScreen<T>(bool alongU) where T : MonoBehaviour, new()
	{
		new GameObject("Title").AddComponent<T>();
		var backdrop = Make("Backdrop", 0f, 0f, 5f);
		// The Renderer supplies the material whose texture offset the status print and the title
		// tests read.
		backdrop.AddComponent<Renderer>();
		var scroller = backdrop.AddComponent<animateUVs>();
		scroller.u = alongU;
		scroller.v = !alongU;
	}

	static void GameLevel()
	{
		var player = Make("First Person Controller", 0f, 1f, 0f);
		Box(player, 1f, 2f, 1f, false);
		var game = player.AddComponent<gameLogic>();
		game.characterFacing = Make("Main Camera", 0f, 1.8f, 0f, player);
		game.characterFacing.AddComponent<Camera>();
		game.sceneHolder = new GameObject("sceneHolder");
		// Six bars, each on its own object; the tests count the enabled ones after the player
		// touches an enemy.
		game.healthBars = Enumerable.Range(0, 6).Select(i => new GameObject("healthBar" + i).AddComponent<GUITexture>()).ToArray();
		Sounds("sndFire", "sndHit", "sndDamage");
		game.bullet = new GameObject("Bullet");
		game.bullet.AddComponent<bulletLogic>();
		game.bullet.AddComponent<Rigidbody>();
		Box(game.bullet, 0.2f, 0.2f, 0.2f, true);
		// Prefab takes it out of the scene, so only Instantiate's copies, named Bullet(Clone), run
		// each frame.
		Engine.Prefab(game.bullet);
		var goomba = Enemy<goombaAI>("Goomba");
		// Set on the prefab; Instantiate repoints references inside the copied hierarchy, so each
		// clone gets its own Mesh child here.
		goomba.childMesh = goomba.transform.Find("Mesh").gameObject;
		game.spawnObjects = new[] { goomba.gameObject, Enemy<koopaAI>("Koopa").gameObject, Enemy<bombAI>("Bobomb").gameObject };
		// Rooms span 9 along x and 14 along z; exits lie just outside the walls.
		game.roomObjects = new[] { RoomPrefab("Room0", false), RoomPrefab("Room1", true), RoomPrefab("Room2", false) };
		game.roomDefinitions = new[] { new Room(0, 0, 1, 1, 1, 1), new Room(0, 0, 1, 2, 1, 2), new Room(0, 0, 2, 1, 3, 1) };
		// The spawn points sit at x ±2 and z ±3. The one at x 2, z 3 lies over Room1's raised
		// block, which is centred there.
		game.spawnPoints = new[] { Make("spawn0", 2f, 3f, 3f), Make("spawn1", -2f, 3f, 3f), Make("spawn2", 2f, 3f, -3f), Make("spawn3", -2f, 3f, -3f) };
	}

	static T Enemy<T>(string name) where T : MonoBehaviour, new()
	{
		var enemy = new GameObject(name);
		Box(enemy, 1f, 2f, 1f, true);
		Make("Mesh", 0f, 0f, 0f, enemy);
		var script = enemy.AddComponent<T>();
		Engine.Prefab(enemy);
		return script;
	}

	static GameObject RoomPrefab(string name, bool raised)
	{
		var room = new GameObject(name);
		Make("Mesh1", 0f, 0f, 0f, room);
		// The floor's centre is at -0.5 and its height is 1, so its top is y 0, which is where
		// downward raycasts land.
		Box(Make("Floor", 0f, -0.5f, 0f, room), 9f, 1f, 14f, false);
		if (raised)
		{
			Box(Make("Raised", 2f, 0.5f, 3f, room), 2f, 1f, 2f, false);
		}
		// This trigger spans z 7.5 to 8.5, just past the floor's edge at 7. A 1-deep player box at
		// z 7.2 overlaps it, because the gap of 0.8 is under the half sum of 1.
		Box(Make("triggerLeft", 0f, 1f, 8f, room), 9f, 4f, 1f, true);
		Box(Make("triggerRight", 0f, 1f, -8f, room), 9f, 4f, 1f, true);
		Box(Make("triggerUp", 5.5f, 1f, 0f, room), 1f, 4f, 14f, true);
		Box(Make("triggerDown", -5.5f, 1f, 0f, room), 1f, 4f, 14f, true);
		Engine.Prefab(room);
		return room;
	}

	static void ClimbYoshi()
	{
		// The camera starts 2 above the player, at 3.8, which is the height the climb tests expect
		// on a fresh start.
		var climb = Make("First Person Controller", 0f, 1.8f, 7f).AddComponent<jumpYoshiLogic>();
		climb.gameCam = Make("Main Camera", 0f, 3.8f, 7f);
		climb.gameCam.AddComponent<Camera>();
		climb.guiHeight = new GameObject("guiHeight").AddComponent<GUIText>();
		climb.sceneHolder = new GameObject("sceneHolder");
		climb.basicBlock = new GameObject("Block");
		Box(climb.basicBlock, 1f, 1f, 1f, false);
		Engine.Prefab(climb.basicBlock);
		Sounds("sndJump");
	}

	static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
	{
		var made = new GameObject(name);
		made.transform.position = new Vector3(x, y, z);
		// A null parent leaves the object at the root.
		made.transform.parent = parent?.transform;
		return made;
	}

	static void Box(GameObject owner, float x, float y, float z, bool trigger)
	{
		// Sizes are full extents centred on the owner, so a 9 by 14 floor reaches ±4.5 in x and ±7
		// in z.
		var box = owner.AddComponent<Collider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
	}

	static void Sounds(params string[] names)
	{
		foreach (var name in names)
		{
			// Each sound is its own object that scripts find by name; playing one prints "sound"
			// and that name.
			new GameObject(name).AddComponent<AudioSource>();
		}
	}
}
