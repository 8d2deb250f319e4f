// Scenes: CubeShop Store
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void CubeShop()
		{
			Stage.Camera();
		}

		static void Store()
		{
			Stage.Camera();
		}

	}
}
