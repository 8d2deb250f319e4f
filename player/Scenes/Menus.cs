// Scenes: MainMenu Login IAPMenu
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void MainMenu()
		{
			Stage.Camera();
		}

		static void Login()
		{
			Stage.Camera();
		}

		static void IAPMenu()
		{
			Stage.Camera();
		}

	}
}
