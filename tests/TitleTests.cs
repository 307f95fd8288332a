/*
 * Tests both title screens: Escape quits, Space loads the matching level, and the backdrop's
 * texture offset moves only along the axes it is set to scroll.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Theory]
	[InlineData("Title", "GameLevel")]
	[InlineData("ClimbTitle", "ClimbYoshi")]
	public void SpaceLoadsTheNextLevelAndEscapeQuits(string title, string next)
	{
		Play.Load(title);
		Assert.Contains("quit", Play.Frames(1, KeyCode.Escape));
		Assert.True(Engine.quit);
		Assert.Contains("load " + next, Play.Frames(1, KeyCode.Space));
		Assert.Equal(next, Application.loadedLevelName);
	}

	[Theory]
	[InlineData(true, false, 0.5f, 0f)]
	[InlineData(false, true, 0f, 0.5f)]
	[InlineData(true, true, 0.5f, 0.5f)]
	[InlineData(false, false, 0.25f, 0.25f)]
	public void BackdropOffsetFollowsTimeWrappedIntoOneAlongTheSetAxes(bool u, bool v, float offsetU, float offsetV)
	{
		Play.Load("Title");
		var scroller = GameObject.Find("Backdrop").GetComponent<animateUVs>();
		scroller.u = u;
		scroller.v = v;
		scroller.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0.25f));
		// Reset because Time is static and earlier tests have advanced it.
		Time.time = 0f;
		// Sixty frames bring Time.time to 3. A scrolled axis must then read 0.5, and an unscrolled
		// one keeps its starting 0.25.
		Play.Frames(60);
		var offset = scroller.renderer.material.GetTextureOffset("_MainTex");
		Assert.Equal(offsetU, offset.x, 3);
		Assert.Equal(offsetV, offset.y, 3);
	}
}
