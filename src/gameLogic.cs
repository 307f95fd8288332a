/*
 * Runs a room-to-room game. Each room is chosen by matching wall type codes, and its prefab is
 * placed at the origin. Enemies are then dropped on floor spots found by raycasts and parented
 * under sceneHolder. When the player touches an edge trigger, the current room is torn down, a
 * neighbour whose facing wall matches is loaded, and the player is shifted across. Update drives
 * the six health bars, the hit grace timer, shooting and the quit and screenshot keys. Enemy
 * contact spends health and returns to the Title scene at zero. roomDefinitions and roomObjects
 * are read with the same index, so the two arrays must stay parallel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Holds one wall type code per side. Two rooms can join where the touching sides carry equal
/// codes.
/// </summary>
[Serializable]
public class Room
{
	public int leftWallType;

	public int rightWallType;

	public int topWallType;

	public int bottomWallType;

	public Room(int newX, int newY, int leftWall, int rightWall, int topWall, int bottomWall)
	{
		leftWallType = leftWall;
		rightWallType = rightWall;
		topWallType = topWall;
		bottomWallType = bottomWall;
	}
}

[Serializable]
public class RoomInstance
{
	public int x;

	public int y;

	public Room roomDef;

	public RoomInstance(int newX, int newY, Room newRoom)
	{
		x = newX;
		y = newY;
		roomDef = newRoom;
	}
}

[Serializable]
public class gameLogic : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Entry i describes the walls of prefab roomObjects[i].
	/// </summary>
	public Room[] roomDefinitions;

	public UnityEngine.GameObject[] roomObjects;

	private RoomInstance[] roomSet;

	private Room currentRoom;

	private UnityEngine.GameObject currentRoomObject;

	/// <summary>
	/// Rays are cast straight down from these points to find floor spots for enemies.
	/// </summary>
	public UnityEngine.GameObject[] spawnPoints;

	/// <summary>
	/// LoadRoom's roll chooses the prefab: index 2 on a 7, index 1 on an 8, and index 0 on a 9 or
	/// 10.
	/// </summary>
	public UnityEngine.GameObject[] spawnObjects;

	/// <summary>
	/// Parent for the spawned enemies, so that DestroyRoom can find them and send them Kill.
	/// </summary>
	public UnityEngine.GameObject sceneHolder;

	/// <summary>
	/// One point per entry in healthBars. It starts at 6 and is lowered by enemy contact.
	/// </summary>
	private int health;

	public UnityEngine.GUIText guiHealthBar;

	/// <summary>
	/// Seconds of grace after taking damage. Contact only hurts while this is at or below 0.
	/// </summary>
	private float hitTimer;

	public UnityEngine.GUITexture[] healthBars;

	public UnityEngine.GameObject bullet;

	public UnityEngine.GameObject characterFacing;

	public gameLogic()
	{
		health = 6;
	}

	public virtual void Start()
	{
		LoadRoom(0);
	}

	public virtual void Update()
	{
		// Bar i is shown when health is at least i+1; for example, health 4 lights bars 0 to 3 and
		// hides 4 and 5. healthBars therefore needs six entries.
		if (health >= 1)
		{
			((UnityEngine.Behaviour)healthBars[0]).enabled = true;
		}
		else
		{
			((UnityEngine.Behaviour)healthBars[0]).enabled = false;
		}
		if (health >= 2)
		{
			((UnityEngine.Behaviour)healthBars[1]).enabled = true;
		}
		else
		{
			((UnityEngine.Behaviour)healthBars[1]).enabled = false;
		}
		if (health >= 3)
		{
			((UnityEngine.Behaviour)healthBars[2]).enabled = true;
		}
		else
		{
			((UnityEngine.Behaviour)healthBars[2]).enabled = false;
		}
		if (health >= 4)
		{
			((UnityEngine.Behaviour)healthBars[3]).enabled = true;
		}
		else
		{
			((UnityEngine.Behaviour)healthBars[3]).enabled = false;
		}
		if (health >= 5)
		{
			((UnityEngine.Behaviour)healthBars[4]).enabled = true;
		}
		else
		{
			((UnityEngine.Behaviour)healthBars[4]).enabled = false;
		}
		if (health >= 6)
		{
			((UnityEngine.Behaviour)healthBars[5]).enabled = true;
		}
		else
		{
			((UnityEngine.Behaviour)healthBars[5]).enabled = false;
		}
		// Counts down only while positive. It may end slightly below 0, which still counts as
		// ready.
		if (!(hitTimer <= 0f))
		{
			hitTimer -= UnityEngine.Time.deltaTime;
		}
		if (UnityEngine.Input.GetButtonDown("Jump"))
		{
			UnityEngine.GameObject.Find("sndFire").audio.Play();
			// The bullet is spawned 0.3 below the player. It is then moved one unit along the
			// facing object's right axis and pushed along that same axis with a force of 1000.
			UnityEngine.GameObject bulletObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(bullet, transform.position + new UnityEngine.Vector3(0f, -0.3f, 0f), UnityEngine.Quaternion.identity);
			bulletObject.transform.Translate(characterFacing.transform.right * 1f);
			bulletObject.rigidbody.AddForce(characterFacing.transform.right * 1000f);
		}
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			UnityEngine.Application.Quit();
		}
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F1))
		{
			UnityEngine.Application.CaptureScreenshot("InfiniteYoshi.png");
		}
	}

	/// <summary>
	/// Instantiates prefab roomNumber at the origin and makes its definition current, which
	/// FindSuitableRoom later compares against. It then rolls to decide which enemy, if any, fills
	/// the chosen spawn spots.
	/// </summary>
	public virtual void LoadRoom(int roomNumber)
	{
		currentRoomObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(roomObjects[roomNumber], UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
		currentRoom = roomDefinitions[roomNumber];
		// The integer Range excludes its upper bound, so the roll is 1..10, and rolls of 1 to 6
		// spawn nothing.
		int spawnRoll = UnityEngine.Random.Range(1, 11);
		UnityEngine.RaycastHit raycastHit;
		UnityScript.Lang.Array spawnPositions = new UnityScript.Lang.Array();
		foreach (UnityEngine.GameObject spawnPoint in spawnPoints)
		{
			// Spawn points whose downward ray hits nothing are skipped, and only hits exactly at
			// height 0 are kept.
			if (!UnityEngine.Physics.Raycast(spawnPoint.transform.position, -UnityEngine.Vector3.up, out raycastHit))
			{
				continue;
			}
			if (raycastHit.point.y == 0f)
			{
				spawnPositions.Push(raycastHit.point);
			}
		}
		// Keeps between 1 and n of the n spots found by removing random ones; for example, with n
		// = 5 and a draw of 2, three spots remain. With no spots the count is 1, so the loop
		// removes nothing.
		int spawnCount = UnityEngine.Random.Range(0, spawnPositions.length) + 1;
		while (spawnPositions.length > spawnCount)
		{
			spawnPositions.RemoveAt(UnityEngine.Random.Range(0, spawnPositions.length));
		}
		UnityEngine.GameObject spawned = null;
		// A given roll matches at most one of the three branches, and every kept spot gets the
		// same prefab.
		if (spawnRoll == 7)
		{
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = UnityRuntimeServices.GetEnumerator(spawnPositions);
				while (enumerator.MoveNext())
				{
					UnityEngine.Vector3 position = (UnityEngine.Vector3)enumerator.Current;
					spawned = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(spawnObjects[2], position, UnityEngine.Quaternion.identity);
					spawned.transform.parent = sceneHolder.transform;
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		if (spawnRoll == 8)
		{
			IEnumerator enumerator2 = default(IEnumerator);
			try
			{
				enumerator2 = UnityRuntimeServices.GetEnumerator(spawnPositions);
				while (enumerator2.MoveNext())
				{
					UnityEngine.Vector3 position2 = (UnityEngine.Vector3)enumerator2.Current;
					spawned = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(spawnObjects[1], position2, UnityEngine.Quaternion.identity);
					spawned.transform.parent = sceneHolder.transform;
				}
			}
			finally
			{
				IDisposable disposable2 = enumerator2 as IDisposable;
				if (disposable2 != null)
				{
					disposable2.Dispose();
				}
			}
		}
		if (spawnRoll == 9 || spawnRoll == 10)
		{
			IEnumerator enumerator3 = default(IEnumerator);
			try
			{
				enumerator3 = UnityRuntimeServices.GetEnumerator(spawnPositions);
				while (enumerator3.MoveNext())
				{
					UnityEngine.Vector3 position3 = (UnityEngine.Vector3)enumerator3.Current;
					spawned = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(spawnObjects[0], position3, UnityEngine.Quaternion.identity);
					spawned.transform.parent = sceneHolder.transform;
				}
			}
			finally
			{
				IDisposable disposable3 = enumerator3 as IDisposable;
				if (disposable3 != null)
				{
					disposable3.Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Sends Kill to each child of sceneHolder so every enemy removes itself, then destroys the
	/// room's Mesh1 child and the room instance. This must run before LoadRoom, because LoadRoom
	/// overwrites currentRoomObject.
	/// </summary>
	public virtual void DestroyRoom()
	{
		IEnumerator enumerator = default(IEnumerator);
		try
		{
			enumerator = UnityRuntimeServices.GetEnumerator(sceneHolder.transform);
			while (enumerator.MoveNext())
			{
				UnityEngine.Transform child = (UnityEngine.Transform)enumerator.Current;
				child.gameObject.SendMessage("Kill");
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		UnityEngine.Object.Destroy(currentRoomObject.transform.Find("Mesh1").gameObject);
		UnityEngine.Object.Destroy(currentRoomObject);
	}

	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		string name = other.name;
		// Each exit asks FindSuitableRoom for a matching neighbour. Left and right exits then move
		// the player 14 units along z, and up and down exits move them 9 units along x.
		if (name == "triggerLeft")
		{
			DestroyRoom();
			// FindSuitableRoom returns a boxed int, which is unboxed here to index the room
			// arrays.
			LoadRoom(RuntimeServices.UnboxInt32 ( FindSuitableRoom(2) ));
			UnityEngine.Vector3 position = transform.position;
			position.z -= 14f;
			transform.position = position;
			return;
		}
		if (name == "triggerRight")
		{
			DestroyRoom();
			LoadRoom(RuntimeServices.UnboxInt32 ( FindSuitableRoom(3) ));
			UnityEngine.Vector3 position = transform.position;
			position.z += 14f;
			transform.position = position;
			return;
		}
		if (name == "triggerUp")
		{
			DestroyRoom();
			LoadRoom(RuntimeServices.UnboxInt32 ( FindSuitableRoom(0) ));
			UnityEngine.Vector3 position = transform.position;
			position.x -= 9f;
			transform.position = position;
			return;
		}
		if (name == "triggerDown")
		{
			DestroyRoom();
			LoadRoom(RuntimeServices.UnboxInt32 ( FindSuitableRoom(1) ));
			UnityEngine.Vector3 position = transform.position;
			position.x += 9f;
			transform.position = position;
			return;
		}
		if (name == "Goomba(Clone)" || name == "Koopa(Clone)" || name == "Bobomb(Clone)")
		{
			// Contact hurts at most once per 2-second window, and reaching 0 health loads the
			// Title scene.
			if (hitTimer <= 0f)
			{
				UnityEngine.GameObject.Find("sndDamage").audio.Play();
				health--;
				hitTimer = 2f;
				iTween.ShakePosition(UnityEngine.Camera.main.gameObject, new UnityEngine.Vector3(0.3f, 0.3f, 0.3f), 1f);
				if (health <= 0)
				{
					UnityEngine.Application.LoadLevel("Title");
				}
			}
		}
	}

	/// <summary>
	/// Collects the index of every definition whose opposite wall equals the current room's wall on
	/// the exit side (0 up, 1 down, 2 left, 3 right) and returns one of them at random. For
	/// example, leaving upward from a room with top type 2 accepts any room with bottom type 2. The
	/// current room itself can be chosen. With no match, or with any other direction value, it logs
	/// a message and returns 0.
	/// </summary>
	[DuckTyped]
	public virtual object FindSuitableRoom(int direction)
	{
		UnityScript.Lang.Array candidates = new UnityScript.Lang.Array();
		for (int i = 0; i < roomDefinitions.Length; i++)
		{
			switch (direction)
			{
			case 0:
				if (roomDefinitions[i].bottomWallType == currentRoom.topWallType)
				{
					candidates.Add(i);
				}
				break;
			case 1:
				if (roomDefinitions[i].topWallType == currentRoom.bottomWallType)
				{
					candidates.Add(i);
				}
				break;
			case 2:
				if (roomDefinitions[i].rightWallType == currentRoom.leftWallType)
				{
					candidates.Add(i);
				}
				break;
			case 3:
				if (roomDefinitions[i].leftWallType == currentRoom.rightWallType)
				{
					candidates.Add(i);
				}
				break;
			}
		}
		object result;
		if (candidates.length > 0)
		{
			result = candidates[UnityEngine.Random.Range(0, candidates.length)];
		}
		else
		{
			UnityEngine.Debug.Log("NO POSSIBLE ROOM FOUND");
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Wraps number into 0..upperLimit, e.g. -1 with limit 5 gives 5 and 6 gives 0.
	/// </summary>
	public virtual int IntWrap(int number, int upperLimit)
	{
		// Only one wrap step is applied, so a value more than one span out stays out of range; for
		// example, -8 with limit 5 gives -2.
		if (number < 0)
		{
			number = number + 1 + upperLimit;
		}
		if (number > upperLimit)
		{
			number = number - 1 - upperLimit;
		}
		return number;
	}
}
