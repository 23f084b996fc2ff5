/*
 * Tests the store screen, opened from the menu's locked penguin and robot tiles or from store
 * buttons in the character scenes. A purchase is started either by tapping iapQ, which in these
 * tests logs a failed purchase unless the character is already bought, or by raising the purchase
 * events directly. The store counts as open while an object named iapQ exists. After the store
 * closes, each test checks the purchase flags and what the menu or scene shows again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
	// The menu with the penguin's (tile row 1) or the robot's (row 2) store screen just opened.
	static Menu OpenStore(bool robot = false)
	{
		Play.Open("Menu");
		// (368, 536) and (368, 903) are the first-column points of tile rows 1 and 2, the same
		// ones MenuTests.ClickTile hits.
		Host.Click(368, robot ? 903 : 536);
		Assert.NotNull(GameObject.FindGameObjectWithTag("IAPClone"));
		return Camera.main.GetComponent<Menu>();
	}

	/// <summary>
	/// Index 0 is used for the penguin and 1 for the robot.
	/// </summary>
	static PurchasableItem Item(int i) { return Unibiller.AllPurchasableItems[i]; }

	static bool StoreOpen { get { return GameObject.Find("iapQ") != null; } }

	[Fact]
	public void Job08_StoreStartWritesThePricesOrSwitchesOffWithoutInventory()
	{
		Play.Open("Menu");
		Assert.Equal("$0.99", PlayerPrefs.GetString("penguin_price"));
		Assert.Equal("$1.99", PlayerPrefs.GetString("robo_price"));

		string inventory = Path.Combine(System.AppContext.BaseDirectory, "Resources", "unibillInventory.json.txt");
		// The inventory file is moved aside and moved back in finally, so a failing assert cannot
		// leave it missing for later tests; without it the menu logs the inventory error, writes
		// no prices and has no main camera.
		File.Move(inventory, inventory + ".away");
		try
		{
			Play.Open("Menu");
			Assert.Contains("Error: You must define your purchasable inventory within the inventory editor!", Host.Log);
			Assert.False(PlayerPrefs.HasKey("penguin_price"));
			Assert.Null(Camera.main);
		}
		finally { File.Move(inventory + ".away", inventory); }
	}

	[Fact]
	public void Job09_BuyAnswersUnpaidShowsTheFailureAndClosesTheStore()
	{
		Menu menu = OpenStore();
		Host.Tap("iapQ");
		Assert.Contains("Purchase failed:: com.telrerio.animateme.penguinIAP", Host.Log);
		Assert.True(Play.Shows("texture tf", "texture"));
		Assert.False(StoreOpen);
		Assert.False(Play.Shows("texture scene1"));
		// The failure picture tf stays up for less than 0.6 seconds, and the menu tiles are hidden
		// while it shows.
		Host.Wait(0.6f);
		Assert.False(Play.Shows("texture tf", "texture"));
		Assert.True(Play.Shows("texture scene1"));
		Assert.False(PlayerPrefsX.GetBool("penguinPurchased"));

		Play.Reset(4);
		Play.Load("penguin8");
		// From penguin8 the same failed purchase closes the store once the picture is gone and
		// brings the plane back.
		Play.Click("RIAP_off");
		Assert.True(StoreOpen);
		Host.Tap("iapQ");
		Assert.True(Play.Shows("texture tf", "texture"));
		Host.Wait(0.6f);
		Assert.False(StoreOpen);
		Assert.NotNull(GameObject.FindGameObjectWithTag("plane"));
		Play.NoErrors();
	}

	[Fact]
	public void Job09_AlreadyBoughtJustCloses()
	{
		OpenStore();
		// Marking the penguin bought after the store has opened makes iapQ just close it, without
		// a purchase attempt.
		PlayerPrefsX.SetBool("penguinPurchased", true);
		Host.Tap("iapQ");
		Assert.False(StoreOpen);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Purchase failed"));
	}

	[Fact]
	public void Job10_CompletedPurchaseMarksTheCharacterBought()
	{
		Menu menu = OpenStore(robot: true);
		// The completion event sets the flag and the menu field at once and relabels the price as
		// Back; the store is gone within 0.2 seconds and the robot tile then loads robo8.
		Unibiller.onPurchaseCompleteEvent(new PurchaseEvent(Item(1), "receipt"));
		Assert.True(PlayerPrefsX.GetBool("roboPurchased"));
		Assert.True(menu.roboPurchased);
		Assert.Equal("Back", menu.price.GetComponent<TextMesh>().text);
		Host.Wait(0.2f);
		Assert.False(StoreOpen);
		Assert.True(Play.Shows("texture roboSwitchNew"));
		Assert.True(Play.Shows("texture roboSwitchPre"));
		Host.Click(368, 903);
		Assert.Equal("robo8", Application.loadedLevelName);
		Play.NoErrors();
	}

	[Fact]
	public void Job11_CancelledPurchaseClosesTheStoreAndKeepsTheBuyButtonUsable()
	{
		OpenStore();
		GameObject buy = GameObject.Find("iapQ");
		// The collider is switched off here so the test can see that cancelling switches it back
		// on.
		buy.GetComponent<BoxCollider2D>().enabled = false;
		Unibiller.onPurchaseCancelled(Item(0));
		Assert.True(buy.GetComponent<BoxCollider2D>().enabled);
		Host.Wait(0.2f);
		Assert.False(StoreOpen);
		Assert.True(Play.Shows("texture scene4"));
		Assert.False(PlayerPrefsX.GetBool("penguinPurchased"));
	}

	[Fact]
	public void Job12_CloseButtonClosesTheStoreButNotDuringTheFailurePicture()
	{
		OpenStore();
		Host.Tap("close");
		Assert.False(StoreOpen);
		Assert.Null(GameObject.FindGameObjectWithTag("IAPClone"));
		Host.Frame();
		Assert.True(Play.Shows("texture scene1"));
		Host.Click(368, 536);
		// With failed set, close only logs not closing and the store stays open.
		Camera.main.GetComponent<IAP>().failed = true;
		Host.Tap("close");
		Assert.Contains("not closing", Host.Log);
		Assert.True(StoreOpen);

		Play.Open("worm3", 1);
		Play.Click("PIAP_off");
		// In worm3 the plane is hidden while the store is open and comes back when it closes.
		Assert.Null(GameObject.FindGameObjectWithTag("plane"));
		Host.Tap("close");
		Assert.False(StoreOpen);
		Assert.NotNull(GameObject.FindGameObjectWithTag("plane"));
		Play.NoErrors();
	}

	[Fact]
	public void Job13_StoreGateAsksToBuyForItsCallNumber()
	{
		string[] id = { "penguinIAP", "roboIAP" };
		for (int callNo = 1; callNo <= 2; callNo++)
		{
			OpenStore();
			Host.Frame();
			var gate = GameObject.Find("iapQ").GetComponent<IAP_Penguin>();
			GameObject prompt = MenuTests.Gate(gate.reset, gate.genPG, callNo);
			gate.callNo = callNo;
			// Call numbers 1 and 2 are the left and right directions; a 300 pixel swipe leaves the
			// prompt up, and 500 clears it and tries to buy the penguin or the robot.
			MenuTests.Swipe(callNo, 300);
			Assert.True(prompt.activeSelf);
			MenuTests.Swipe(callNo, 500);
			Assert.False(prompt.activeSelf);
			Assert.Contains("Purchase failed:: com.telrerio.animateme." + id[callNo - 1], Host.Log);
		}
		Play.NoErrors();
	}
}
