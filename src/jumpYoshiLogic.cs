/*
 * An endless climbing level. The player rises through rows of blocks spaced four units apart. A
 * new row is built whenever the player nears the topmost one, and rows far below the player are
 * removed. Update pins the player to x 0, so play happens in the y–z plane. It also keeps the
 * camera at least 2 units above the player and shows the best height reached. The ClimbYoshi scene
 * restarts when the player drops more than 10 below the camera. Every block is parented to
 * sceneHolder, which is what CheckOldFloors scans.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class jumpYoshiLogic : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject basicBlock;

	public UnityEngine.GameObject gameCam;

	/// <summary>
	/// Height of the highest row built so far. It starts at 12 to match the rows drawn in Start.
	/// </summary>
	public int lastLevelDrawn;

	public UnityEngine.GUIText guiHeight;

	private float bestHeight;

	public UnityEngine.GameObject sceneHolder;

	public jumpYoshiLogic()
	{
		lastLevelDrawn = 12;
	}

	public virtual void Start()
	{
		// The ground row goes at height 0 and rows at 4, 8 and 12, so the first climb is already
		// laid out.
		SpawnFloor();
		DrawFloor(4f);
		DrawFloor(8f);
		DrawFloor(12f);
	}

	public virtual void Update()
	{
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			UnityEngine.Application.Quit();
		}
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F1))
		{
			UnityEngine.Application.CaptureScreenshot("InfiniteYoshi.png");
		}
		// Stored as a running best, so falling never lowers the display; for example, a position
		// of 12.7 gives 10.9, shown as 10 metres.
		if (transform.position.y - 1.8f > bestHeight)
		{
			bestHeight = transform.position.y - 1.8f;
		}
		guiHeight.text = UnityEngine.Mathf.Floor(bestHeight) + " metres";
		UnityEngine.Vector3 position = transform.position;
		position.x = 0f;
		transform.position = position;
		// The camera is only ever raised here, never lowered.
		if (gameCam.transform.position.y < transform.position.y + 2f)
		{
			UnityEngine.Vector3 camPosition = gameCam.transform.position;
			camPosition.y = transform.position.y + 2f;
			gameCam.transform.position = camPosition;
		}
		// When the player passes 4 below the top row, one more row is added 4 higher, e.g. at y
		// above 8 a row appears at 16.
		if (transform.position.y > lastLevelDrawn - 4)
		{
			lastLevelDrawn = lastLevelDrawn + 4;
			DrawFloor(lastLevelDrawn);
			CheckOldFloors();
		}
		// Falling more than 10 below the camera reloads the scene as a restart.
		if (transform.position.y < gameCam.transform.position.y - 10f)
		{
			UnityEngine.Application.LoadLevel("ClimbYoshi");
		}
		if (UnityEngine.Input.GetButtonDown("Jump"))
		{
			UnityEngine.GameObject.Find("sndJump").audio.Play();
		}
	}

	public virtual void SpawnFloor()
	{
		// Builds a full ground row of 15 blocks, in columns 0 to 14.
		for (int i = 0; i < 15; i++)
		{
			AddBlock(i, 0);
		}
	}

	public virtual void CheckOldFloors()
	{
		IEnumerator enumerator = default(IEnumerator);
		try
		{
			enumerator = UnityRuntimeServices.GetEnumerator(sceneHolder.transform);
			while (enumerator.MoveNext())
			{
				UnityEngine.Transform child = (UnityEngine.Transform)enumerator.Current;
				// Removes every block more than 5 below the player; for example, with the player
				// at 20, every block below 15 goes.
				if (child.position.y < transform.position.y - 5f)
				{
					UnityEngine.Object.Destroy(child.gameObject);
				}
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

	public virtual void DrawFloor(float height)
	{
		// Picks one of six equally likely row patterns over columns 0 to 14, each leaving gaps to
		// jump through.
		int layout = UnityEngine.Random.Range(0, 6);
		if (layout == 0)
		{
			AddBlock(0, (int)height);
			AddBlock(1, (int)height);
			AddBlock(2, (int)height);
			AddBlock(3, (int)height);
			AddBlock(4, (int)height);
			AddBlock(11, (int)height);
			AddBlock(12, (int)height);
			AddBlock(13, (int)height);
			AddBlock(14, (int)height);
		}
		else if (layout == 1)
		{
			AddBlock(5, (int)height);
			AddBlock(6, (int)height);
			AddBlock(7, (int)height);
			AddBlock(8, (int)height);
			AddBlock(9, (int)height);
			AddBlock(14, (int)height);
		}
		else if (layout == 2)
		{
			AddBlock(0, (int)height);
			AddBlock(1, (int)height);
			AddBlock(2, (int)height);
			AddBlock(12, (int)height);
			AddBlock(13, (int)height);
			AddBlock(14, (int)height);
		}
		else if (layout == 3)
		{
			AddBlock(3, (int)height);
			AddBlock(4, (int)height);
			AddBlock(5, (int)height);
			AddBlock(6, (int)height);
			AddBlock(10, (int)height);
			AddBlock(11, (int)height);
		}
		else if (layout == 4)
		{
			AddBlock(0, (int)height);
			AddBlock(1, (int)height);
			AddBlock(2, (int)height);
			AddBlock(3, (int)height);
			AddBlock(4, (int)height);
		}
		else if (layout == 5)
		{
			AddBlock(6, (int)height);
			AddBlock(7, (int)height);
			AddBlock(8, (int)height);
			AddBlock(9, (int)height);
			AddBlock(10, (int)height);
		}
	}

	public virtual void AddBlock(int x, int y)
	{
		// The column becomes the z coordinate and the row becomes the y coordinate, with x fixed
		// at 0.
		UnityEngine.GameObject block = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(basicBlock, new UnityEngine.Vector3(0f, y, x), UnityEngine.Quaternion.identity);
		block.transform.parent = sceneHolder.transform;
	}
}
