// Scene 0: the kept managers (fade plane, config, sound, gateway link) and the logo start-up.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void Init()
		{
			Stage.Camera();
			GameObject fade = Stage.Obj("fade");
			fade.AddComponent<GUITexture>().texture = new Texture2D(1, 1) { name = "fade" };
			fade.AddComponent<FadeInOut>();
			Stage.Obj("GlobalConfigObject").AddComponent<GlobalConfigObject>();
			GameObject sound = Stage.Obj("SoundSystem");
			// The AudioSource is added before SoundSystem, so it is already on the object when
			// SoundSystem is added.
			sound.AddComponent<AudioSource>();
			sound.AddComponent<SoundSystem>();
			// CubeWarIntro finds this object by the name "ktServerMgr_Dummy" and takes its
			// LeaderBoardCS, so neither the name nor that component can change without breaking
			// that scene.
			GameObject server = Stage.Obj("ktServerMgr_Dummy");
			server.AddComponent<LeaderBoardCS>();
			server.AddComponent<PrivateDataCS>();
			server.AddComponent<arcaletLogin>();
			server.AddComponent<KtServer>();
		}
	}
}
