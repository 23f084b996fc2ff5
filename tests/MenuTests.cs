/*
 * Exercises the menu scene by resetting the engine, optionally marking both characters bought and
 * storing a 20 by 10 PNG thumbnail under three scene keys, loading Menu and then clicking fixed
 * points inside a three by three grid of tiles. Each test reads the outcome back from PlayerPrefs,
 * the loaded level name, tagged objects or the host's log. Gate and Swipe are also used by the
 * store tests: Gate regenerates the swipe prompt until the wanted direction's child is active, and
 * Swipe drags through the screen centre along that direction. OpenMenu has to run before each
 * click sequence, since Play.Reset inside it clears the engine.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Keys 9, 12 and 10 are the scene numbers of the third column, so saved only affects the saved
	/// tiles.
	/// </summary>
	static Menu OpenMenu(bool bought = false, bool saved = false)
	{
		Play.Reset();
		if (bought) { PlayerPrefsX.SetBool("penguinPurchased", true); PlayerPrefsX.SetBool("roboPurchased", true); }
		// The image is turned into PNG bytes and then into base64 so it can be kept as a string
		// preference; its width of 20 is what Job03 reads back as scene9.width.
		string png = Convert.ToBase64String(new Texture2D(20, 10).EncodeToPNG());
		if (saved) foreach (string key in new[] { "9", "12", "10" }) PlayerPrefs.SetString(key, png);
		Play.Load("Menu");
		return Camera.main.GetComponent<Menu>();
	}

	// The tiles' rects at 1920 by 1080: three columns, three rows; saved tiles are inset.
	static readonly float[] Column = { 217.152f, 790.992f, 1364.832f }, Row = { 18.36f, 385.56f, 752.76f };
	/// <summary>
	/// Clicks 151 pixels right of and below a tile's corner, so row 1, column 0 lands at (368.152,
	/// 536.56), the point StoreTests clicks as (368, 536).
	/// </summary>
	static void ClickTile(int row, int column) { Host.Click(Column[column] + 151, Row[row] + 151); }

	[Fact]
	public void Job02_EveryTileSetsItsSceneNumberAndLoadsItsScene()
	{
		// Row 2, column 1, for example, must set sceneNo 6 and load robo8, the level for that row.
		int[,] sceneNo = { { 1, 5, 9 }, { 4, 8, 12 }, { 2, 6, 10 } };
		string[] level = { "worm3", "penguin8", "robo8" };
		for (int row = 0; row < 3; row++)
			for (int column = 0; column < 3; column++)
			{
				// The menu is reopened for every tile because each click leaves it for a level
				// scene; both characters are bought so that no tile opens the store instead.
				OpenMenu(bought: true, saved: true);
				ClickTile(row, column);
				Assert.Equal(sceneNo[row, column], PlayerPrefs.GetInt("sceneNo"));
				Assert.Equal(level[row], Application.loadedLevelName);
			}
		Play.NoErrors();
	}

	[Fact]
	public void Job03_SavedTileShowsOnlyWithAThumbnail()
	{
		OpenMenu();
		ClickTile(0, 2);
		// Without a thumbnail the saved tile does nothing: the level stays Menu and sceneNo is
		// never written.
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(PlayerPrefs.HasKey("sceneNo"));
		OpenMenu(saved: true);
		Assert.Equal(20, Camera.main.GetComponent<Menu>().scene9.width);
		ClickTile(0, 2);
		Assert.Equal(9, PlayerPrefs.GetInt("sceneNo"));
		Assert.Equal("worm3", Application.loadedLevelName);
	}

	[Fact]
	public void Job04_LockedTileOpensTheStoreWithItsCharacterAndPrice()
	{
		OpenMenu();
		ClickTile(1, 0);
		Host.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal("Penguin", GameObject.FindGameObjectWithTag("IAP").GetComponent<SpriteRenderer>().sprite.name);
		Assert.StartsWith("P", GameObject.FindGameObjectWithTag("IAPClone").name);
		Assert.Equal("$0.99", Play.Get<TextMesh>("price").text);
		// The menu's first tile texture must not be drawn while the store screen is open.
		Assert.False(Play.Shows("texture scene1"));

		OpenMenu();
		ClickTile(2, 1);
		Assert.Equal("Robot", GameObject.FindGameObjectWithTag("IAP").GetComponent<SpriteRenderer>().sprite.name);
		Assert.StartsWith("R", GameObject.FindGameObjectWithTag("IAPClone").name);
		Assert.Equal("$1.99", Play.Get<TextMesh>("price").text);
		Play.NoErrors();
	}

	[Fact]
	public void PriceLabelReadsBuyForEveryEmptyPrice()
	{
		// Each of these strings counts as having no price, so the label shows BUY instead.
		foreach (string empty in new[] { "", "0", "0.0" })
		{
			OpenMenu();
			PlayerPrefs.SetString("penguin_price", empty);
			ClickTile(1, 0);
			Assert.Equal("BUY", Play.Get<TextMesh>("price").text);
		}
	}

	[Fact]
	public void Job05_SideButtonsOpenTheirLinks()
	{
		OpenMenu();
		foreach (string button in new[] { "rate_off", "mail_off", "everOff", "video_off" })
		{
			Play.Click(button);
			Host.Wait(0.2f);
		}
		// Only the OpenURL and Everyplay lines are compared, so other log output is ignored, but
		// their count and order must match the button order exactly.
		Assert.Equal(new[] {
			"Application.OpenURL market://details?id=YOUR_PACKAGE_ID",
			"Application.OpenURL http://www.telrerio.example/contact",
			"Everyplay.Show",
			"Application.OpenURL http://www.telrerio.example/products/animate-me-tutorials" },
			Host.Log.Where(l => l.StartsWith("Application.OpenURL") || l.StartsWith("Everyplay")));
	}

	// Raises the gate until the prompt for the wanted direction shows.
	internal static GameObject Gate(Action close, Action raise, int direction)
	{
		// Each pass calls close before raise so the previous prompt is cleared, and the loop ends
		// only when the child at index direction of the PG object is active.
		GameObject pg = GameObject.FindGameObjectWithTag("PG");
		while (true)
		{
			close();
			raise();
			GameObject shown = pg.transform.GetChild(direction).gameObject;
			if (shown.activeSelf) return shown;
		}
	}

	// Direction 0 down, 1 left, 2 right, 3 up; over 0.4 of the width (vertical) or height (sideways).
	internal static void Swipe(int direction, float length)
	{
		float[][] move = { new[] { 0f, 1f }, new[] { -1f, 0f }, new[] { 1f, 0f }, new[] { 0f, -1f } };
		// The swipe is centred on (960, 540): direction 1 with length 100 starts at (1010, 540)
		// and ends at (910, 540).
		float x = 960 - move[direction][0] * length / 2, y = 540 - move[direction][1] * length / 2;
		Host.Swipe(x, y, x + move[direction][0] * length, y + move[direction][1] * length);
	}

	[Fact]
	public void Job06_GateOpensTheLinkOnlyAfterASwipeThatClearsIt()
	{
		Menu menu = OpenMenu();
		// Direction 3 uses call number 5 to reach the tutorials link; 4 does not appear.
		int[] callNo = { 1, 2, 3, 5 };
		string[] link = { "itms-apps://", "http://www.telrerio.example/contact", "Everyplay.Show", "animate-me-tutorials" };
		for (int d = 0; d < 4; d++)
		{
			GameObject prompt = Gate(menu.closePG, menu.genPG, d);
			menu.callNo = callNo[d];
			// The thresholds are 0.4 of 1920 for down and up and 0.4 of 1080 for the sideways
			// directions; a swipe 10 short, or 100 past it in the opposite direction, must leave
			// the prompt open.
			float threshold = d == 0 || d == 3 ? 768 : 432;
			Swipe(d, threshold - 10);
			Swipe(3 - d, threshold + 100);
			Assert.True(prompt.activeSelf);
			Assert.DoesNotContain(Host.Log, l => l.Contains(link[d]));
			Swipe(d, threshold + 10);
			Assert.False(prompt.activeSelf);
			Assert.Contains(Host.Log, l => l.Contains(link[d]));
			// A swipe that clears the gate also resets callNo to 0.
			Assert.Equal(0, menu.callNo);
		}
		GameObject up = Gate(menu.closePG, menu.genPG, 0);
		// With callNo 0 the rate button only closes the prompt and opens no link.
		menu.callNo = 0;
		Play.Click("rate_off");
		Assert.False(up.activeSelf);
		Assert.DoesNotContain(Host.Log, l => l.Contains("market://"));
		Play.NoErrors();
	}

	[Fact]
	public void Job07_EscapeQuits()
	{
		OpenMenu();
		Host.Key("Escape");
		Assert.True(Host.QuitRequested);
	}
}
