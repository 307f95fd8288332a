/*
 * Scrolls the main texture of the attached renderer over time, along the axes switched on by u and
 * v. If neither is set, the texture does not move.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class animateUVs : UnityEngine.MonoBehaviour
{
	public float scrollSpeed;

	public bool u;

	public bool v;

	public animateUVs()
	{
		scrollSpeed = 0.5f;
	}

	public virtual void Update()
	{
		// The modulo keeps the offset in 0..1 as time grows; for example, with speed 0.5 at 3
		// seconds the offset is 1.5 % 1 = 0.5.
		float offset = UnityEngine.Time.time * scrollSpeed % 1;
		if (u && v)
		{
			renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(offset, offset));
		}
		else if (u)
		{
			renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(offset, 0f));
		}
		else if (v)
		{
			renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0f, offset));
		}
	}
}
