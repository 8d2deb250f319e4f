// Scenes: TestingScene Components
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void TestingScene()
		{
			Stage.Camera();
		}

		static void Components()
		{
			Stage.Camera();
		}

	}
}
