/*
 * An enemy that faces and walks toward the object named First Person Controller every frame at
 * goombaSpeed. When bullets send it Hit, it shakes and loses health, and Kill runs once health is
 * gone. Kill destroys each child transform's object before destroying the enemy's own object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class koopaAI : UnityEngine.MonoBehaviour
{
	private UnityEngine.GameObject playerObject;

	public float goombaSpeed;

	public float health;

	public koopaAI()
	{
		goombaSpeed = 1f;
		health = 3f;
	}

	public virtual void Start()
	{
		playerObject = UnityEngine.GameObject.Find("First Person Controller");
	}

	public virtual void Update()
	{
		// Using a height of 0 keeps the look target on the ground plane, so the enemy does not
		// pitch toward the player.
		transform.LookAt(new UnityEngine.Vector3(playerObject.transform.position.x, 0f, playerObject.transform.position.z));
		transform.Translate(UnityEngine.Vector3.forward * UnityEngine.Time.deltaTime * goombaSpeed);
	}

	public virtual void Kill()
	{
		IEnumerator enumerator = default(IEnumerator);
		try
		{
			enumerator = UnityRuntimeServices.GetEnumerator(transform);
			while (enumerator.MoveNext())
			{
				UnityEngine.Transform child = (UnityEngine.Transform)enumerator.Current;
				UnityEngine.Object.Destroy(child.gameObject);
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
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Hit()
	{
		iTween.ShakePosition(gameObject, new UnityEngine.Vector3(0.3f, 0f, 0.3f), 0.5f);
		// Health starts at 3 and drops by 1 per hit, so Kill runs on the third hit.
		health--;
		if (health <= 0f)
		{
			Kill();
		}
	}
}
