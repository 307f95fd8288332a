/*
 * An enemy that turns toward the object named First Person Controller each frame and walks toward
 * it at goombaSpeed. Each Hit shakes it and removes one of its 3 health points. Kill destroys the
 * assigned childMesh and then the enemy itself.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class goombaAI : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject childMesh;

	private UnityEngine.GameObject playerObject;

	public float goombaSpeed;

	public float health;

	public goombaAI()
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
		// The target's height is set to 0 so the enemy turns only toward the player's ground
		// position.
		transform.LookAt(new UnityEngine.Vector3(playerObject.transform.position.x, 0f, playerObject.transform.position.z));
		transform.Translate(UnityEngine.Vector3.forward * UnityEngine.Time.deltaTime * goombaSpeed);
	}

	public virtual void Kill()
	{
		// The mesh is destroyed explicitly because it is held in a separate field.
		UnityEngine.Object.Destroy(childMesh);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void Hit()
	{
		iTween.ShakePosition(gameObject, new UnityEngine.Vector3(0.3f, 0f, 0.3f), 0.5f);
		health--;
		if (health <= 0f)
		{
			Kill();
		}
	}
}
