// Scenes: MainMenu (1, FrontEndLogic), Login (LoginLogic), IAPMenu (iAPLogic, the same menu as MainMenu).
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void MainMenu()
		{
			Camera cam = Stage.Camera();
			Stage.Obj("FrontEndLogic").AddComponent<FrontEndLogic>().titleBGM = Stage.Clip("titleBGM");
			ModeButtons(cam, "ShopBtn_Dummy");
		}

		static void IAPMenu()
		{
			Camera cam = Stage.Camera();
			Stage.Obj("iAPLogic").AddComponent<iAPLogic>().titleBGM = Stage.Clip("titleBGM");
			ModeButtons(cam, "linkCubeBtn_Dummy");
		}

		// The four menu buttons, each with its off and on sprites (found by name); the shop button's
		// name is the one its menu logic finds.
		static void ModeButtons(Camera cam, string shopName)
		{
			MenuButton<InfinityModeBtn>("infinityBtn_Dummy", "infinity", 150, cam);
			MenuButton<OneMinModeBtn>("1MinBtn_Dummy", "1Min", 0, cam);
			MenuButton<CubeWarModeBtn>("cubeWarBtn_Dummy", "cubeWar", -150, cam);
			MenuButton<LinkCubeBtn>(shopName, "linkCube", -300, cam);
		}

		static void Login()
		{
			Camera cam = Stage.Camera();
			Stage.Obj("LoginLogic").AddComponent<LoginLogic>();
			MenuButton<LoginPlayBtn>("LoginPlayBtn_Dummy", "LoginPlay", 0, cam);
			MenuButton<LoginFBBtn>("LoginFBBtn_Dummy", "LoginFB", -150, cam);
		}

		// A 400 x 120 button with script T, its press sound, and the sprites PREFIXOff_ex2D / PREFIXOn_ex2D on it.
		static T MenuButton<T>(string name, string sprite, float y, Camera cam) where T : MonoBehaviour
		{
			Stage.Sprite(sprite + "Off_ex2D", 0, y, 1);
			Stage.Sprite(sprite + "On_ex2D", 0, y, 1);
			T button = Stage.Button<T>(name, 0, y, 400, 120, cam);
			typeof(T).GetField("pressSFX").SetValue(button, Stage.Clip("press"));
			return button;
		}
	}
}
