/*
 * An enemy that turns toward the object named First Person Controller every frame and walks
 * forward at goombaSpeed. Bullets send it Hit, which shakes it and removes one health point. Kill
 * destroys its children first and then the object itself; gameLogic also sends Kill when the room
 * is torn down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class bombAI : UnityEngine.MonoBehaviour
{
	private UnityEngine.GameObject playerObject;

	public float goombaSpeed;

	public float health;

	public bombAI()
	{
		goombaSpeed = 1f;
		health = 3f;
	}

	public virtual void Start()
	{
		// The player is looked up once by name, so that object must exist when this enemy starts.
		playerObject = UnityEngine.GameObject.Find("First Person Controller");
	}

	public virtual void Update()
	{
		// The target's height is flattened to 0, so the enemy faces the player's ground position
		// instead of tilting up toward them.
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
		// Health starts at 3, so the third hit takes it to 0 and calls Kill.
		health--;
		if (health <= 0f)
		{
			Kill();
		}
	}
}
