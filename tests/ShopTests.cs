// The cube shop (scene 2), the store (scene 6) and the thanks message, and the cube shop's rules:
// price check, give-back, daily pass.
using System;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ShopTests
	{
		/// <summary>
		/// Reads the count as the shop shows it, so tests compare against text such as "400" rather
		/// than the stored number.
		/// </summary>
		static string CubesShown() { return Play.Get<exSpriteFont>("uCubesNum_ex2D").text; }

		static string Sprite(string name) { return Play.Get<exSprite>(name).spriteName; }

		// The private data the gateway keeps for the player, or null.
		static JsonElement? Saved(Play.Server gw)
		{
			// Null both when the gateway has no account under the current SysAcc and when that
			// account has no Data, so a test can assert that nothing was saved.
			if (!gw.Gateway.State.Accounts.TryGetValue(GlobalConfigObject.GetSysAcc(), out GameServer.Account a) || a.Data == null) return null;
			// Clone detaches the root from the parsed document, so the returned element stays
			// usable on its own.
			return JsonDocument.Parse(a.Data).RootElement.Clone();
		}

		// The cube shop, opened with this many cubes and the fade over.
		static void OpenCubeShop(int cubes, string gateway = null)
		{
			Play.Start("2", gateway);
			// Set after Start, which wipes the prefs and statics; loading scene 2 again makes the
			// shop show this count, and the wait lets the fade end.
			GlobalConfigObject.SetNumCubes(cubes);
			Play.Do("load 2", "wait 2");
		}

		[Fact]
		public void CubeShopPaysForThePickedCubeSavesTheRestOnPlayAndGoesBack()
		{
			using var gw = Play.Gateway();
			// A gateway is given here so the save made on play can be read back; the second
			// opening below has none, as only the back button is checked there.
			OpenCubeShop(1000, gw.Url);
			Assert.Equal("1000", CubesShown());

			Play.Do("tap launchCubeBtn_Dummy");
			// The launch cube costs 600: 1000 shown before, 400 after.
			Assert.Equal("400", CubesShown());
			Assert.True(Play.Shown("launchCubeOn_ex2D"));
			Assert.False(Play.Shown("launchCubeOff_ex2D"));

			// Play opens scene 3 with cube ID 3 and saves the 400 left to the gateway.
			Play.Do("tap playBtn_Dummy", "wait 3");
			Assert.Equal(3, Application.loadedLevel);
			Assert.Equal(3, GlobalConfigObject.GetPurchasedCubeID());
			Assert.Equal(400, GlobalConfigObject.GetNumCubes());
			Assert.Equal("400", Saved(gw).Value.GetProperty("Cubes").GetString());

			OpenCubeShop(1000);
			Play.Do("tap backBtn_Dummy", "wait 3");
			Assert.Equal(1, Application.loadedLevel);
		}

		[Fact]
		public void TooFewCubesShowTheMaskForThreeSecondsAndBlockThePicks()
		{
			OpenCubeShop(1000);
			Play.Do("tap powerCubeBtn_Dummy");	// 2200
			// The mask shows and nothing is picked, so the ID stays -1.
			Assert.True(Play.Shown("Masq"));
			Assert.Equal(-1, GlobalConfigObject.GetPurchasedCubeID());

			Play.Do("tap triggerCubeBtn_Dummy");	// 1000, affordable, but the mask is up
			Assert.Equal(-1, GlobalConfigObject.GetPurchasedCubeID());

			// Once the mask is gone, the trigger cube costs all 1000 cubes and the shop shows "0".
			Play.Do("wait 3");
			Assert.False(Play.Shown("Masq"));
			Play.Do("tap triggerCubeBtn_Dummy");
			Assert.Equal(4, GlobalConfigObject.GetPurchasedCubeID());
			Assert.Equal("0", CubesShown());
		}

		[Fact]
		public void ThePickedCubeTappedAgainIsGivenBackAndOthersWaitTillThen()
		{
			OpenCubeShop(1000);
			// The launch tap is ignored while the explosion cube is picked: the ID stays 5, the
			// count stays at 1000 - 600 = 400, and the launch Off sprite is dimmed to alpha 0.5.
			Play.Do("tap explosionCubeBtn_Dummy", "tap launchCubeBtn_Dummy");
			Assert.Equal(5, GlobalConfigObject.GetPurchasedCubeID());
			Assert.Equal("400", CubesShown());
			Assert.Equal(0.5f, Play.Get<exSprite>("launchCubeOff_ex2D").color.a);

			// Tapping the picked cube again gives the 600 back and clears the pick, after which
			// launch (ID 3) can be picked.
			Play.Do("tap explosionCubeBtn_Dummy");
			Assert.Equal(-1, GlobalConfigObject.GetPurchasedCubeID());
			Assert.Equal("1000", CubesShown());
			Assert.True(Play.Shown("explosionCubeOff_ex2D"));

			Play.Do("tap launchCubeBtn_Dummy");
			Assert.Equal(3, GlobalConfigObject.GetPurchasedCubeID());
		}

		[Fact]
		public void ARunningDailyPassMakesCubesFreeAndAnExpiredOneDoesNot()
		{
			// With 0 cubes the power cube can only be picked through the pass; each load 2 makes
			// the shop read the new end time.
			OpenCubeShop(0);
			GlobalConfigObject.SetDailyPassEndTime(DateTime.UtcNow.AddHours(12));
			Play.Do("load 2", "wait 2", "tap powerCubeBtn_Dummy");
			Assert.Equal(6, GlobalConfigObject.GetPurchasedCubeID());
			Assert.Equal("0", CubesShown());
			Assert.False(Play.Shown("Masq"));

			// A pass that ended an hour ago counts as none: mask, and no pick.
			GlobalConfigObject.SetDailyPassEndTime(DateTime.UtcNow.AddHours(-1));
			Play.Do("load 2", "wait 2", "tap powerCubeBtn_Dummy");
			Assert.Equal(-1, GlobalConfigObject.GetPurchasedCubeID());
			Assert.True(Play.Shown("Masq"));
		}

		// Store products: button, the thanks sprite its purchase shows.
		static readonly (string button, string thanks)[] products = {
			("1_10kCubeBtn_Dummy", "IAP_2_Thanks"), ("2_100kCubeBtn_Dummy", "IAP_4_Thanks"), ("3_24hrFreeCubeBtn_Dummy", "IAP_3_Thanks"),
			("4_doubleCubeBtn_Dummy", "IAP_1_Thanks"), ("5_VIPBtn_Dummy", "IAP_5_Thanks") };

		[Fact]
		public void StoreProductsChangeNothingUnpaidAndDeliverPaidSavedAndShownOnNextEntry()
		{
			using var gw = Play.Gateway();
			Play.Start("6", gw.Url);
			var asked = new System.Collections.Generic.List<string>();
			// Records each product ID and refuses it, so every tap reaches a purchase but delivers
			// nothing.
			IAP.purchaseHandler = id => { asked.Add(id); return false; };
			Play.Do("wait 2");
			foreach (var p in products) Play.Do("tap " + p.button, "wait 0.5");
			// Same order as the products table.
			Assert.Equal(new[] { "iap_new_cubes10k_", "iap_new_cubes100k_", "iap_daily_pass2", "iap_double_pay2", "iap_vip2" }, asked);
			Assert.Equal(0, GlobalConfigObject.GetNumCubes());
			Assert.Equal(0, GlobalConfigObject.GetCubeDouble());
			Assert.Equal(0, GlobalConfigObject.GetVIP());
			Assert.False(PlayerPrefs.HasKey("DailyPassEXP"));
			Assert.False(Play.Shown("Mask"));
			// Unpaid taps write nothing to the gateway.
			Assert.Null(Saved(gw));

			IAP.purchaseHandler = id => true;
			foreach (var p in products)
			{
				// Each paid tap shows the mask with that product's thanks sprite; tapping the mask
				// hides it before the next product.
				Play.Do("tap " + p.button);
				Assert.True(Play.Shown("Mask"));
				Assert.Equal(p.thanks, Sprite("ThanksContent"));
				Play.Do("tap Mask", "wait 0.5");
			}
			// 10000 + 100000 cubes; the pass ends about 24 hours ahead, checked within a 23–25
			// hour window.
			Assert.Equal(110000, GlobalConfigObject.GetNumCubes());
			Assert.Equal(1, GlobalConfigObject.GetCubeDouble());
			Assert.Equal(1, GlobalConfigObject.GetVIP());
			Assert.InRange(GlobalConfigObject.GetDailyPassEndTime(), DateTime.UtcNow.AddHours(23), DateTime.UtcNow.AddHours(25));
			JsonElement saved = Saved(gw).Value;
			Assert.Equal("110000", saved.GetProperty("Cubes").GetString());
			Assert.Equal("1", saved.GetProperty("IAPCubeDouble").GetString());
			Assert.Equal("1", saved.GetProperty("IAPVIP").GetString());
			// The saved end time is compared with the local value's ToString text.
			Assert.Equal(GlobalConfigObject.GetDailyPassEndTime().ToString(), saved.GetProperty("IAPDailyPassEndTime").GetString());

			Play.Do("tap backBtn_Dummy", "wait 3");
			Assert.Equal(1, Application.loadedLevel);
			Play.Do("load 6", "wait 2");
			// After leaving and reopening the store, the three one-time products show their
			// Purchased sprites while the 10K product shows its Off sprite.
			foreach (var (name, sprite) in new[] { ("doubleCubeOn_ex2D", "IAP_1_Purchased"), ("24hrFreeCubeOn_ex2D", "IAP_3_Purchased"), ("VIPOn_ex2D", "IAP_5_Purchased") })
			{
				Assert.True(Play.Shown(name), name);
				Assert.Equal(sprite, Sprite(name));
			}
			Assert.True(Play.Shown("10kCubeOff_ex2D"));
		}

		[Fact]
		public void TheThanksMessageAfterAPurchaseHidesAtATapOnItsMask()
		{
			Play.Start("6");
			IAP.purchaseHandler = id => true;
			Play.Do("wait 2", "tap 1_10kCubeBtn_Dummy");
			Assert.True(Play.Shown("Mask"));
			Assert.True(Play.Shown("ThanksContent"));

			Play.Do("tapat 0 180");	// on the mask, over the 50K product
			Assert.False(Play.Shown("Mask"));
			Assert.False(Play.Shown("ThanksContent"));
			// The tap only closed the message: the count is still the 10000 from the single
			// purchase.
			Assert.Equal(10000, GlobalConfigObject.GetNumCubes());
		}
	}
}
