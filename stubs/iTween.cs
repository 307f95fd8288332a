// Stand-in for iTween, the tweening library: ShakePosition only, run as a behaviour on its target.
using System;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static readonly System.Random random = new System.Random(0);

	Vector3 amount, offset;

	float time, elapsed;

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		var shake = target.AddComponent<iTween>();
		shake.amount = amount;
		shake.time = time;
	}

	// Each frame undoes the last offset and applies a new one that shrinks to nothing over time.
	public void Update()
	{
		elapsed += Time.deltaTime;
		float left = Math.Max(0f, 1f - elapsed / time);
		var next = new Vector3(Shake(amount.x), Shake(amount.y), Shake(amount.z)) * left;
		transform.position = transform.position - offset + next;
		offset = next;
		enabled = left > 0f;
	}

	static float Shake(float amount) => (float)(random.NextDouble() * 2 - 1) * amount;
}
