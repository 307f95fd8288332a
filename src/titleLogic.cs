/*
 * Title screen input: pressing Space loads the GameLevel scene, and pressing Escape quits the
 * application.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class titleLogic : UnityEngine.MonoBehaviour
{
	public titleLogic()
	{
	}

	public virtual void Update()
	{
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Space))
		{
			UnityEngine.Application.LoadLevel("GameLevel");
		}
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			UnityEngine.Application.Quit();
		}
	}
}
