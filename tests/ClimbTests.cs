/*
 * Tests the ClimbYoshi level through Play: the rows laid out on entry, how climbing adds rows and
 * raises the camera, the restart after a fall, and the keys. Rows groups the blocks under
 * sceneHolder by height and keeps each row's z positions. Layouts lists the patterns a row above
 * the floor may take.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ClimbTests
{
	static readonly int[][] Layouts =
	{
		new[] { 0, 1, 2, 3, 4, 11, 12, 13, 14 },
		new[] { 5, 6, 7, 8, 9, 14 },
		new[] { 0, 1, 2, 12, 13, 14 },
		new[] { 3, 4, 5, 6, 10, 11 },
		new[] { 0, 1, 2, 3, 4 },
		new[] { 6, 7, 8, 9, 10 },
	};

	static jumpYoshiLogic Climb(int seed = 1)
	{
		// One frame runs so the script's Start lays out the blocks.
		Play.Load("ClimbYoshi", seed);
		Play.Frames(1);
		return Play.Player.GetComponent<jumpYoshiLogic>();
	}

	static ILookup<float, int> Rows(jumpYoshiLogic climb) =>
		Play.Held(climb.sceneHolder).ToLookup(b => b.transform.position.y, b => (int)b.transform.position.z);

	[Fact]
	public void EnteringDrawsTheFloorAndThreeRowsInTheSixLayouts()
	{
		for (int seed = 1; seed <= 10; seed++)
		{
			var rows = Rows(Climb(seed));
			Assert.Equal(new[] { 0f, 4f, 8f, 12f }, rows.Select(r => r.Key).OrderBy(y => y));
			Assert.Equal(Enumerable.Range(0, 15), rows[0f].OrderBy(z => z));
			foreach (var height in new[] { 4f, 8f, 12f })
			{
				Assert.Contains(Layouts, layout => layout.SequenceEqual(rows[height].OrderBy(z => z)));
			}
		}
	}

	[Fact]
	public void ClimbingAddsRowsDropsLowBlocksAndRaisesTheCameraOnly()
	{
		var climb = Climb();
		Play.Move(3f, 9f, 7f);
		var rows = Rows(climb);
		Assert.Equal(new[] { 4f, 8f, 12f, 16f }, rows.Select(r => r.Key).OrderBy(y => y));
		Assert.Equal(0f, Play.Player.transform.position.x);
		Assert.Equal(11f, climb.gameCam.transform.position.y);
		Assert.Equal("7 metres", climb.guiHeight.text);
		// Dropping back to y 5 leaves camera and text unchanged, so both follow only the highest
		// point reached.
		Play.Move(0f, 5f, 7f);
		Assert.Equal(11f, climb.gameCam.transform.position.y);
		Assert.Equal("7 metres", climb.guiHeight.text);
	}

	[Fact]
	public void FallingTenBelowTheCameraStartsAgain()
	{
		var climb = Climb();
		Play.Move(0f, 9f, 7f);
		// After the climb the camera is at 11, so 1.1 is within 10 of it and 0.9 is not; only the
		// second move restarts.
		Assert.DoesNotContain("load", Play.Move(0f, 1.1f, 7f));
		Assert.Contains("load ClimbYoshi", Play.Move(0f, 0.9f, 7f));
		// Load reruns the builder, so the fresh camera and rows match a first entry.
		climb = Climb();
		Assert.Equal(3.8f, climb.gameCam.transform.position.y, 3);
		Assert.Equal(new[] { 0f, 4f, 8f, 12f }, Rows(climb).Select(r => r.Key).OrderBy(y => y));
	}

	[Fact]
	public void SpaceJumpsEscapeQuitsAndF1WritesTheScreenshot()
	{
		Climb();
		Assert.Contains("sound sndJump", Play.Frames(1, KeyCode.Space));
		Assert.Contains("screenshot InfiniteYoshi.png", Play.Frames(1, KeyCode.F1));
		Assert.True(File.Exists("InfiniteYoshi.png"));
		Assert.Contains("quit", Play.Frames(1, KeyCode.Escape));
		Assert.True(Engine.quit);
	}
}
