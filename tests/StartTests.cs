/*
 * Checks start-up: the splash scene's timed logo and full-screen image before it loads Menu, and
 * that every character scene opens its editor on frame 1 of 1.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void Job01_SplashShowsLogoThenImageThenLoadsMenu()
	{
		Play.Reset();
		Host.Load("splash");
		Host.Frame();
		// The 648 pixel square logo is centred on 1920 by 1080: (1920 - 648) / 2 = 636 and (1080 -
		// 648) / 2 = 216.
		Assert.Equal(new Rect(636, 216, 648, 648), Play.Find("logo", "texture"));
		Host.Wait(2);
		Assert.Equal(new Rect(0, 0, 1920, 1080), Play.Find("animate", "texture"));
		Assert.Equal("splash", Application.loadedLevelName);
		Host.Wait(1);
		Assert.Equal("Menu", Application.loadedLevelName);
		Play.NoErrors();
	}

	[Theory]
	[InlineData("worm3", 1)]
	[InlineData("penguin8", 4)]
	[InlineData("robo8", 2)]
	public void Job14_NewAnimationOpensOnFrameOneOfOne(string scene, int sceneNo)
	{
		Play.Open(scene, sceneNo);
		var editor = Play.Get<Save_Worm>("save");
		Assert.Equal(1, editor.saveNo);
		Assert.Equal(1, editor.currentSlot);
		Assert.Equal("1", GameObject.FindGameObjectWithTag("slotNo").GetComponent<TextMesh>().text);
		Assert.True(Play.Shows("texture next_off_retina"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("plane"));
		Play.NoErrors();
	}
}
