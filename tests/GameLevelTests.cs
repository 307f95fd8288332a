/*
 * Tests the GameLevel scripts through Play and the objects that Levels builds. Covered are room
 * loading and spawns, the choice of the next room, exits, shooting, enemy movement, damage and the
 * keys. Most tests use Play.GameLevel to pick the first seed whose first room spawned the enemies
 * they need. They then move the player or hold keys for whole frames, and read positions, enabled
 * bars and printed sounds. OnGround holds the spawn rules: one kind per room, no more enemies than
 * ground points, all at y 0, and none at the point over Room1's raised block.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameLevelTests
{
	static readonly string[] Enemies = { "Goomba(Clone)", "Koopa(Clone)", "Bobomb(Clone)" };

	static bool OnGround(GameObject[] spawned, int groundPoints, bool raisedSkipped) =>
		spawned.Select(e => e.name).Distinct().Count() == 1 && Enemies.Contains(spawned[0].name) && spawned.Length <= groundPoints
		&& spawned.All(e => e.transform.position.y == 0f) && !(raisedSkipped && spawned.Any(e => e.transform.position.x == 2f && e.transform.position.z == 3f));

	[Fact]
	public void EnteringLoadsRoomZeroAndSpawnsOneKindOnTheGroundPoints()
	{
		var kinds = new System.Collections.Generic.HashSet<string>();
		int empty = 0;
		for (int seed = 1; seed <= 40; seed++)
		{
			Play.Load("GameLevel", seed);
			Play.Frames(1);
			Assert.Single(Engine.objects, g => g.name == "Room0(Clone)");
			var game = Play.Player.GetComponent<gameLogic>();
			var spawned = Play.Held(game.sceneHolder);
			game.DestroyRoom();
			// Room 1 has the raised block, so its spawns must avoid x 2, z 3, which leaves three
			// points.
			game.LoadRoom(1);
			var raisedRoom = Play.Held(game.sceneHolder).Except(spawned).ToArray();
			foreach (var (enemies, points, raised) in new[] { (spawned, 4, false), (raisedRoom, 3, true) })
			{
				if (enemies.Length == 0)
				{
					empty++;
					continue;
				}
				Assert.True(OnGround(enemies, points, raised), $"seed {seed}");
				kinds.Add(enemies[0].name);
			}
		}
		Assert.Equal(3, kinds.Count);
		// Forty seeds with two rooms each make 80 rooms; at least one must be empty and at least
		// one must not.
		Assert.InRange(empty, 1, 79);
	}

	[Fact]
	public void FindSuitableRoomMatchesTheOppositeWallOrFallsBackToRoomZero()
	{
		var game = Play.GameLevel(spawned => true);
		var rooms = game.roomDefinitions;
		Func<Room, Room, bool>[] fits =
		{
			(now, next) => next.bottomWallType == now.topWallType,
			(now, next) => next.topWallType == now.bottomWallType,
			(now, next) => next.rightWallType == now.leftWallType,
			(now, next) => next.leftWallType == now.rightWallType,
		};
		int fallBacks = 0;
		for (int current = 0; current < rooms.Length; current++)
		{
			game.LoadRoom(current);
			for (int direction = 0; direction < 4; direction++)
			{
				var fitting = Enumerable.Range(0, rooms.Length).Where(r => fits[direction](rooms[current], rooms[r])).ToArray();
				// Thirty calls collect the rooms the random pick returns. They must equal the
				// rooms whose wall matches on that side, or only room 0 when none does.
				var found = Enumerable.Range(0, 30).Select(i => (int)game.FindSuitableRoom(direction)).Distinct().OrderBy(r => r).ToArray();
				Assert.Equal(fitting.Length > 0 ? fitting : new[] { 0 }, found);
				fallBacks += fitting.Length == 0 ? 1 : 0;
			}
		}
		Assert.True(fallBacks > 0);
	}

	[Fact]
	public void WalkingIntoAnExitKillsTheEnemiesAndLoadsAFittingRoomAcross()
	{
		var game = Play.GameLevel(spawned => spawned.Length > 0);
		var enemies = Play.Held(game.sceneHolder);
		var oldRoom = Engine.objects.Single(g => g.name == "Room0(Clone)");
		// At z 7.2 the player's box meets triggerLeft at z 8. The next room puts the player at 7.2
		// minus 14, which is -6.8.
		Play.Move(0f, 1f, 7.2f);
		Assert.DoesNotContain(enemies, Play.Live);
		Assert.False(Play.Live(oldRoom));
		var newRoom = Engine.objects.Single(g => g.name.StartsWith("Room"));
		Assert.Contains(newRoom.name, new[] { "Room0(Clone)", "Room2(Clone)" });
		// A single Mesh1 shows that the old room's children went with it.
		Assert.Single(Engine.objects, g => g.name == "Mesh1");
		Assert.Equal(-6.8f, Play.Player.transform.position.z, 3);
		// At -6.8 the gap to triggerRight's centre at -8 is 1.2, above the half sum of 1, so the
		// next frame must keep the same room.
		Play.Frames(1);
		Assert.Same(newRoom, Engine.objects.Single(g => g.name.StartsWith("Room")));
	}

	[Fact]
	public void ThreeBulletHitsDestroyAnEnemyWithItsChildren()
	{
		var game = Play.GameLevel(spawned => spawned.Length == 1 && spawned[0].name == "Goomba(Clone)");
		var goomba = Play.Held(game.sceneHolder)[0].GetComponent<goombaAI>();
		for (int shot = 1; shot <= 3; shot++)
		{
			var at = goomba.transform.position;
			// Each shot starts 2.2 from the goomba along x; the fire frame plus three more allow
			// for the shot, its flight and the hit.
			Play.Move(at.x - 2.2f, 1f, at.z);
			var output = Play.Frames(1, KeyCode.Space) + Play.Frames(3);
			Assert.Contains("sound sndFire", output);
			Assert.Contains("sound sndHit", output);
			Assert.DoesNotContain(Engine.objects, g => g.name == "Bullet(Clone)");
			Assert.Equal(3 - shot, goomba.health);
			Assert.NotNull(goomba.gameObject.GetComponent<iTween>());
		}
		Assert.False(Play.Live(goomba.gameObject));
		Assert.False(Play.Live(goomba.childMesh));
	}

	[Fact]
	public void BulletEndsAtAnExitOrAfterFourSeconds()
	{
		Play.GameLevel(spawned => spawned.Length == 0);
		Play.Frames(1, KeyCode.Space);
		var bullet = GameObject.Find("Bullet(Clone)");
		// Four frames are 0.2 s, far below the four-second limit, and no enemy spawned, so this
		// bullet must have ended at an exit.
		Play.Frames(4);
		Assert.False(Play.Live(bullet));
		Play.Frames(1, KeyCode.Space);
		bullet = GameObject.Find("Bullet(Clone)");
		bullet.rigidbody.velocity = Vector3.zero;
		// Zeroed velocity keeps it in place. After 77 frames, about 3.85 s, it lives; five more
		// frames reach about 4.1 s and it is gone.
		Play.Frames(76);
		Assert.True(Play.Live(bullet));
		Play.Frames(5);
		Assert.False(Play.Live(bullet));
	}

	[Fact]
	public void EnemiesWalkTowardThePlayerAlongTheGround()
	{
		var game = Play.GameLevel(spawned => spawned.Length > 0);
		var enemies = Play.Held(game.sceneHolder);
		Func<GameObject, float> distance = e => MathF.Sqrt(MathF.Pow(e.transform.position.x, 2) + MathF.Pow(e.transform.position.z, 2));
		var before = enemies.Select(distance).ToArray();
		// Twenty frames are 1 s, and each enemy's distance to the player's x and z, both 0, must
		// fall by 1.
		Play.Frames(20);
		for (int i = 0; i < enemies.Length; i++)
		{
			Assert.Equal(before[i] - 1f, distance(enemies[i]), 2);
			Assert.Equal(0f, enemies[i].transform.position.y);
		}
	}

	[Fact]
	public void TouchingAnEnemyCostsOneBarThenNoneForTwoSecondsAndTheLastLoadsTitle()
	{
		var game = Play.GameLevel(spawned => spawned.Length == 1);
		var enemy = Play.Held(game.sceneHolder)[0];
		Func<int, string> touch = wait =>
		{
			// At the origin the enemy's box overlaps the player's for one frame; at x 4 it is
			// clear before the wait.
			enemy.transform.position = new Vector3(0f, 0f, 0f);
			var output = Play.Frames(1);
			enemy.transform.position = new Vector3(4f, 0f, 0f);
			return output + Play.Frames(wait);
		};
		Assert.Contains("sound sndDamage", touch(1));
		Assert.Equal(5, game.healthBars.Count(b => b.enabled));
		Assert.NotNull(Camera.main.gameObject.GetComponent<iTween>());
		// This touch comes two frames after the first, inside the pause, so no bar is lost. After
		// that, touches fall 41 frames, 2.05 s, apart and each costs one bar.
		Assert.DoesNotContain("sound sndDamage", touch(40));
		Assert.Equal(5, game.healthBars.Count(b => b.enabled));
		for (int bars = 4; bars > 0; bars--)
		{
			touch(40);
			Assert.Equal(bars, game.healthBars.Count(b => b.enabled));
		}
		// The touch that takes the last bar loads Title.
		Assert.Contains("load Title", touch(1));
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeQuitsAndF1WritesTheScreenshot()
	{
		Play.GameLevel(spawned => true);
		Assert.Contains("screenshot InfiniteYoshi.png", Play.Frames(1, KeyCode.F1));
		Assert.True(File.Exists("InfiniteYoshi.png"));
		Assert.Contains("quit", Play.Frames(1, KeyCode.Escape));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void IntWrapWrapsIntoZeroToLimit()
	{
		var game = new gameLogic();
		// Wrapping covers 0 to the limit inclusive: -1 becomes 5 and 6 becomes 0.
		Assert.Equal(5, game.IntWrap(-1, 5));
		Assert.Equal(0, game.IntWrap(6, 5));
		Assert.Equal(3, game.IntWrap(3, 5));
	}
}
