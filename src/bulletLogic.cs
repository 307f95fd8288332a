/*
 * A projectile that destroys itself after 4 seconds or when it touches a room edge trigger. When
 * it touches an enemy clone, it plays the hit sound, sends Hit to that enemy and destroys itself.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class bulletLogic : UnityEngine.MonoBehaviour
{
	private float sensibleLife;

	public bulletLogic()
	{
		sensibleLife = 4f;
	}

	public virtual void Update()
	{
		// Frame time counts the life down from 4, so the bullet lasts about four seconds if it
		// hits nothing.
		sensibleLife -= UnityEngine.Time.deltaTime;
		if (sensibleLife <= 0f)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		string name = other.name;
		if (name == "triggerLeft" || name == "triggerRight" || name == "triggerDown" || name == "triggerUp")
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else if (name == "Goomba(Clone)" || name == "Koopa(Clone)" || name == "Bobomb(Clone)")
		{
			UnityEngine.GameObject.Find("sndHit").audio.Play();
			other.gameObject.SendMessage("Hit");
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
