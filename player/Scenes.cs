// The scene registry: each scene the code loads, by index and name, built by its builder below
// (one file a scene or group of scenes in Scenes/). Names the code loads or checks are fixed.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			EngineHost.RegisterScene(0, "Init", Init);
			EngineHost.RegisterScene(1, "MainMenu", MainMenu);
			EngineHost.RegisterScene(2, "CubeShop", CubeShop);
			EngineHost.RegisterScene(3, "RocketQubeGame", Game);
			EngineHost.RegisterScene(4, "Tutorial", Tutorial);
			EngineHost.RegisterScene(5, "LeaderBoard", LeaderBoard);
			EngineHost.RegisterScene(6, "Store", Store);
			EngineHost.RegisterScene(7, "CountrySelection", CountrySelection);
			EngineHost.RegisterScene(8, "FacebookLogin", FacebookLogin);
			EngineHost.RegisterScene(9, "Login", Login);
			EngineHost.RegisterScene(10, "IAPMenu", IAPMenu);
			EngineHost.RegisterScene(11, "CubeWarIntro", CubeWarIntro);
			EngineHost.RegisterScene(12, "TestingScene", TestingScene);
			EngineHost.RegisterScene(13, "Components", Components);
		}

		// The tutorial's scripts are not in this code: the scene is empty.
		static void Tutorial()
		{
			Stage.Camera();
		}
	}
}
