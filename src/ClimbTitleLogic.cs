/*
 * Title screen input for the climbing game: pressing Space loads the ClimbYoshi scene, and
 * pressing Escape quits the application.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class ClimbTitleLogic : UnityEngine.MonoBehaviour
{
	public ClimbTitleLogic()
	{
	}

	public virtual void Update()
	{
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Space))
		{
			UnityEngine.Application.LoadLevel("ClimbYoshi");
		}
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			UnityEngine.Application.Quit();
		}
	}
}
