// Scenes: TestingScene (its daily-pass GUI button) and Components (the stand-alone components:
// Bezier controller and walker, the iTween samples, the retry button).
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void TestingScene()
		{
			Stage.Camera();
			Stage.Obj("TestingScene").AddComponent<TestingScene>();
		}

		static void Components()
		{
			Stage.Camera();
			// An S-shaped path of two quadratic curves (anchor, handle, end), in pixels.
			BezierController controller = Stage.Obj("BezierController").AddComponent<BezierController>();
			controller.controlPoints = new List<Vector3> {
				new Vector3(-240, 200, 0), new Vector3(-120, 440, 0), new Vector3(0, 200, 0),
				new Vector3(0, 200, 0), new Vector3(120, -40, 0), new Vector3(240, 200, 0) };
			controller.m_mode = BezierInterpolationMode.Bezier;
			BezierWalker walker = Stage.Sprite("BezierWalker", -240, 200).AddComponent<BezierWalker>();
			walker.m_pathController = controller;
			walker.m_speed = 400;
			walker.m_running = true;

			Stage.Plane("MoveSample", -150, -150, 0, "cube").AddComponent<MoveSample>();
			Stage.Plane("RotateSample", 150, -150, 0, "cube").AddComponent<RotateSample>();
			Stage.Obj("SampleInfo").AddComponent<SampleInfo>();

			Stage.Sprite("tryagainFocus_ex2D", 0, -350, 1);
			Stage.Sprite("tryagainUnFocus_ex2D", 0, -350, 1);
			Stage.Box("TryAgainBtn", 0, -350, 300, 100).AddComponent<TryAgainGUIInput>();
		}
	}
}
