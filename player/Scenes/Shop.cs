// Scenes: CubeShop (2: pick one special cube for cubes before a game) and Store (6: in-app products)
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static Texture2D Tex(string name) { return new Texture2D(1, 1) { name = name }; }

		// The off and on sprites of a button, found by name: <prefix>Off_ex2D and <prefix>On_ex2D.
		static void OnOff(string prefix, float x, float y, string offSprite, string onSprite)
		{
			Stage.Sprite(prefix + "Off_ex2D", x, y, 0, offSprite);
			Stage.Sprite(prefix + "On_ex2D", x, y, 0, onSprite);
		}

		// The back button of both shops: to the main menu.
		static void BackButton(Camera cam, AudioClip press)
		{
			OnOff("back", -220, -400, "backOff", "backOn");
			Stage.Button<BuyCubeBackBtn>("backBtn_Dummy", -220, -400, 160, 100, cam).pressSFX = press;
		}

		static List<Texture2D> JP(string prefix) { return new List<Texture2D> { Tex(prefix + "Off_JP"), Tex(prefix + "On_JP") }; }

		static void CubeShop()
		{
			Camera cam = Stage.Camera();
			AudioClip press = Stage.Clip("press");
			GameObject content = Stage.Plane("Content", 0, 0, 10, "cubeShop");
			Stage.Font("uCubesNum_ex2D", 120, 400);
			GameObject masq = Stage.Sprite("Masq", 0, 0, -10, "notEnoughCubes");
			masq.SetActive(false);
			BuyCubesLogic logic = Stage.Obj("BuyCubesLogic").AddComponent<BuyCubesLogic>();
			logic.Masq = masq.GetComponent<exSprite>();
			logic.startColor = new Color(1, 1, 1, 0.5f);
			logic.targetColor = Color.white;
			logic.Content = content;
			logic.JPMat = Tex("cubeShop_JP");
			logic.buycubeBGM = Stage.Clip("buycubeBGM");

			// Special cubes (cube id and price are the scripts' defaults).
			OnOff("explosionCube", -150, 220, "explosionCubeOff", "explosionCubeOn");
			BuyExpCubeBtn exp = Stage.Button<BuyExpCubeBtn>("explosionCubeBtn_Dummy", -150, 220, 260, 180, cam);
			exp.BCL = logic; exp.pressSFX = press; exp.JPMat = JP("explosionCube");
			OnOff("launchCube", 150, 220, "launchCubeOff", "launchCubeOn");
			BuyLaunchCubeBtn launch = Stage.Button<BuyLaunchCubeBtn>("launchCubeBtn_Dummy", 150, 220, 260, 180, cam);
			launch.BCL = logic; launch.pressSFX = press; launch.JPMat = JP("launchCube");
			OnOff("triggerCube", -150, 20, "triggerCubeOff", "triggerCubeOn");
			BuyTrigCubeBtn trig = Stage.Button<BuyTrigCubeBtn>("triggerCubeBtn_Dummy", -150, 20, 260, 180, cam);
			trig.BCL = logic; trig.pressSFX = press; trig.JPMat = JP("triggerCube");
			OnOff("duplicateCube", 150, 20, "duplicateCubeOff", "duplicateCubeOn");
			BuyDupCubeBtn dup = Stage.Button<BuyDupCubeBtn>("duplicateCubeBtn_Dummy", 150, 20, 260, 180, cam);
			dup.BCL = logic; dup.pressSFX = press; dup.JPMat = JP("duplicateCube");
			OnOff("powerCube", 0, -180, "powerCubeOff", "powerCubeOn");
			BuyPowCubeBtn pow = Stage.Button<BuyPowCubeBtn>("powerCubeBtn_Dummy", 0, -180, 260, 180, cam);
			pow.BCL = logic; pow.pressSFX = press; pow.JPMat = JP("powerCube");

			BackButton(cam, press);
			OnOff("play", 220, -400, "playOff", "playOn");
			Stage.Button<BuyCubePlayBtn>("playBtn_Dummy", 220, -400, 160, 100, cam).pressSFX = press;
		}

		static void Store()
		{
			Camera cam = Stage.Camera();
			AudioClip press = Stage.Clip("press");
			// The store atlas: IAP_<n>_{On,Off,Purchased,Thanks}[_JP]; n is 1 2x, 2 10K, 3 daily pass, 4 50K, 5 VIP.
			var names = new List<string>();
			for (int n = 1; n <= 5; n++)
				foreach (string kind in new[] { "On", "Off", "Purchased", "Thanks" })
				{
					names.Add("IAP_" + n + "_" + kind);
					names.Add("IAP_" + n + "_" + kind + "_JP");
				}
			exAtlas atlas = new exAtlas(names.ToArray());

			// Products, top to bottom: off/on sprites, then the button the manager finds.
			OnOff("10kCube", 0, 300, "IAP_2_Off", "IAP_2_On");
			Buy10KBtn b10k = Stage.Button<Buy10KBtn>("1_10kCubeBtn_Dummy", 0, 300, 480, 100, cam);
			b10k.pressSFX = press; b10k.JPMat = Stage.Mats("IAP_2_Off_JP", "IAP_2_On_JP");
			OnOff("50kCube", 0, 180, "IAP_4_Off", "IAP_4_On");
			Buy50KBtn b50k = Stage.Button<Buy50KBtn>("2_100kCubeBtn_Dummy", 0, 180, 480, 100, cam);
			b50k.pressSFX = press; b50k.iAPAtlas = atlas;
			OnOff("24hrFreeCube", 0, 60, "IAP_3_Off", "IAP_3_On");
			Buy24FreeBtn pass = Stage.Button<Buy24FreeBtn>("3_24hrFreeCubeBtn_Dummy", 0, 60, 480, 100, cam);
			pass.pressSFX = press; pass.iAPAtlas = atlas;
			OnOff("doubleCube", 0, -60, "IAP_1_Off", "IAP_1_On");
			Buy2XBtn x2 = Stage.Button<Buy2XBtn>("4_doubleCubeBtn_Dummy", 0, -60, 480, 100, cam);
			x2.pressSFX = press; x2.iAPAtlas = atlas;
			OnOff("VIP", 0, -180, "IAP_5_Off", "IAP_5_On");
			BuyVIPBtn vip = Stage.Button<BuyVIPBtn>("5_VIPBtn_Dummy", 0, -180, 480, 100, cam);
			vip.pressSFX = press; vip.iAPAtlas = atlas;
			Stage.Sprite("restore_buyBtn_ex2D", 0, -300, 0, "restore_buyBtn");
			Stage.Obj("restore_buyBtn_Dummy", 0, -300).AddComponent<iap_BuyRestoreBtn>();
			BackButton(cam, press);

			// The thanks message, hidden until a purchase; a tap on its full-screen Mask hides it. Made after
			// the products, so in the frame of that tap they still see the Mask in front of them.
			ThanksMessageObj thanks = Stage.Obj("ThanksMessage", 0, 0, -10).AddComponent<ThanksMessageObj>();
			GameObject mask = Stage.Sprite("Mask", 0, 0, -10, "thanksMask");
			mask.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1);
			mask.transform.parent = thanks.transform;
			thanks.Content = Stage.Sprite("ThanksContent", 0, 0, -11, "IAP_2_Thanks").GetComponent<exSprite>();
			thanks.Content.transform.parent = thanks.transform;
			thanks.iAPAtlas = atlas;
			thanks.Kamera = cam;
			thanks.gameObject.SetActive(false);
			b10k.ThanksMessage = b50k.ThanksMessage = pass.ThanksMessage = x2.ThanksMessage = vip.ThanksMessage = thanks;

			// The manager last: its Start reads the buttons' sprites, which three of them find in their Start.
			iAPManager manager = Stage.Obj("iAPManager").AddComponent<iAPManager>();
			manager.iAPBGM = Stage.Clip("iAPBGM");
			b10k.Manager = b50k.Manager = pass.Manager = x2.Manager = vip.Manager = manager;
		}
	}
}
