// Scenes: LeaderBoard CountrySelection CubeWarIntro FacebookLogin
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void LeaderBoard()
		{
			Stage.Camera();
		}

		static void CountrySelection()
		{
			Stage.Camera();
		}

		static void CubeWarIntro()
		{
			Stage.Camera();
		}

		static void FacebookLogin()
		{
			Stage.Camera();
		}

	}
}
