// Scene 3 RocketQubeGame: the game. BasicGameLogic and everything it finds by name or is handed:
// HUD and message sprites, the menu buttons (each a hit box at z 100 with its on/off sprites as
// children), the countdown, timer bar, limit warning, combo bonus, rocket high hint, FBManager, and
// the prefabs of blocks (four colours, five specials), fragments, energy particle and effects.
// Blocks are 60 x 60 (a 0.09 box scaled by 60 / 0.09, as BasicGameLogic widens the edge columns'
// boxes in local units); the grid's top-left block sits at (-240, 510). The main camera (z -100)
// sees the blocks; the UI camera (z 50) lies between the blocks (z 0) and the buttons (z 100).
using System.Linq;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static readonly string[] QubeColours = { "red", "blue", "yellow", "green" };

		static void Game()
		{
			Camera main = Stage.Camera();
			Camera ui = Stage.Camera("UI Camera");
			ui.transform.position = new Vector3(0, 0, 50);

			Stage.Plane("scoreLinePlane", 0, 540, 0);
			Stage.Sprite("messageMask_ex2D", 0, 0, 90);
			foreach (string name in new[] { "gameOver_ex2D", "timeOut_ex2D", "pause_ex2D" }) Stage.Sprite(name, 0, 300, 95);
			for (int i = 1; i <= 3; i++) Stage.Sprite("countdown_0" + i + "_ex2D", 0, 0, 95).AddComponent<AudioSource>().clip = Stage.Clip("countdown");
			Stage.Sprite("timerLayout_ex2D", 0, -330, 10);
			GameObject bar = Stage.Sprite("timerBar_ex2D", 0, -330, 5);
			Game_TimerBar timer = bar.AddComponent<Game_TimerBar>();
			timer.Bar = bar.GetComponent<exSprite>();
			timer.Normal = new Color(0.2f, 0.8f, 1, 1);
			timer.Flash = Color.white;
			timer.RocketHighColor = new Color(1, 0.4f, 0, 1);
			timer.RocketHighColor2 = new Color(1, 0.9f, 0, 1);
			Stage.Font("score_ex2D", 150, -390, 5, "0");
			Stage.Font("cubes_ex2D", -150, -390, 5, "0");

			// The menu buttons, where BasicGameLogic and ComboBonusFont put them; speed-up and pause
			// under the grid. Speed-up first: BasicGameLogic.Start uses what SpeedUpBtn.Start finds.
			GameButton<SpeedUpBtn>("speedUp", -250, -440, 100, 70, ui);
			GameButton<PauseBtn>("pause", 250, -440, 100, 70, ui);
			GameButton<RestartBtn>("restart", 0, 150, 240, 80, ui);
			GameButton<QuitBtn>("quit", 0, 40, 240, 80, ui).BacktoTitleSFX = Stage.Clip("backToTitle");
			GameButton<ResumeBtn>("resume", 0, -70, 240, 80, ui);
			GameObject scoreBtn = GameButton<ScoreBtn>("score", 0, -200, 240, 80, ui).gameObject;

			GameObject warning = Stage.Plane("limitWarning", 0, 450, 80);
			warning.renderer.enabled = false;
			warning.AddComponent<AudioSource>();
			LimitWarning limit = warning.AddComponent<LimitWarning>();
			limit.m_fHintFlickRate = 3;
			limit.m_fFilckGap = 0.5f;
			limit.warningColor = new Color(1, 0, 0, 0);
			limit.rocketHighColor = new Color(1, 0.5f, 0, 0);
			limit.warning = Stage.Clip("warning");
			limit.rocketHigh = Stage.Clip("rocketHigh");

			GameObject bonus = Stage.Obj("comboBonus", 0, 0, 95);
			ComboBonusFont combo = bonus.AddComponent<ComboBonusFont>();
			combo.Title = HiddenFont("comboTitle_ex2D", bonus, 200, "COMBO BONUS");
			combo.Times = HiddenFont("comboTimes_ex2D", bonus, 120, "");
			combo.score = HiddenFont("comboScore_ex2D", bonus, 40, "SCORE");
			combo.scoreN = HiddenFont("comboScoreN_ex2D", bonus, -40, "");
			combo.ScoreDummy = scoreBtn;
			combo.bonus = Stage.Clip("bonus");
			combo.scoreSFX = Stage.Clip("bonusScore");
			bonus.SetActive(false);

			exSpriteFont hint = Stage.Font("rocketHighHint_ex2D", 0, 200, 95);
			RocketHighHint rocketHigh = hint.gameObject.AddComponent<RocketHighHint>();
			hint.gameObject.SetActive(false);

			GameObject bgfx = Stage.Obj("BGFX", 0, 0, 200);
			bgfx.AddComponent<ParticleSystem>();
			Stage.Obj("FBManager").AddComponent<FBManager>();

			GameObject logic = Stage.Obj("gameLogic");
			BasicGameLogic game = logic.AddComponent<BasicGameLogic>();
			game.mainCamera = main;
			game.uiCamera = ui;
			game.oneMinModeBGM = Stage.Clip("oneMinBGM");
			game.infinityModeBGM = Stage.Clip("infinityBGM");
			game.cubewarModeBGM = Stage.Clip("cubeWarBGM");
			game.specialQubeShowSFX = Stage.Clip("specialShow");
			game.specialQubeTriggerSFX = Stage.Clip("specialTrigger");
			game.m_fGameTime = 60;
			game.m_fSpeedUpValue = 2;
			game.BGFX = bgfx.GetComponent<ParticleSystem>();
			game.rocketHighFont = rocketHigh;
			BlockParts parts = new BlockParts();
			Material cooldown = Stage.Mat("qube_cooldown");
			game.QubePrefab = EngineHost.Prefab(Block("qube", "qube_red", parts));
			game.PyramidQubePerfab = Special<PyramidQubeObject>("pyramid", parts, p => p.m_launchEffect = Effect("pyramidLaunchEff"));
			game.DiamondQubePerfab = Special<DiamondQubeObject>("diamond", parts, d => { d.g_diamondQubeMat = ColourMats("qube_diamond_"); d.g_cdQubeMat = cooldown; });
			game.BlackholeQubePerfab = Special<BlackHoleQubeObject>("blackhole", parts, b => b.m_explosionEff = Effect("blackholeExplosionEff"));
			game.PowerQubePerfab = Special<PowerQubeObject>("power", parts, p =>
			{
				p.m_powerEffect = Effect("powerEff");
				GameObject screen = Stage.Plane("powerModeScreenEff", 0, 0, 80);
				AudioSource hum = screen.AddComponent<AudioSource>();
				hum.clip = Stage.Clip("powerMode");
				hum.loop = true;
				p.m_powerModeScreenEffect = EngineHost.Prefab(screen);
			});
			game.DuplicateQubePerfab = Special<DuplicateQubeObject>("duplicate", parts, d => { d.g_duplicateQubeMat = ColourMats("qube_duplicate_"); d.g_cdQubeMat = cooldown; });

			GameOverBehaviour over = logic.AddComponent<GameOverBehaviour>();
			over.comboBonusFont = combo;
			over.gameOverSFX = Stage.Clip("gameOver");
			over.timeOutSFX = Stage.Clip("timeOut");
			logic.AddComponent<GameCountdownToStart>().gameStartSFX = Stage.Clip("gameStart");
		}

		// A menu button: NAMEBtn_Dummy, a hit box with the button's script, and its NAMEOn_ex2D /
		// NAMEOff_ex2D sprites as children, so they move with it.
		static T GameButton<T>(string name, float x, float y, float w, float h, Camera ui) where T : MonoBehaviour
		{
			T button = Stage.Button<T>(name + "Btn_Dummy", x, y, w, h, ui, 100);
			foreach (string state in new[] { "On", "Off" })
				Stage.Sprite(name + state + "_ex2D", x, y, 100).transform.parent = button.transform;
			System.Reflection.FieldInfo sfx = typeof(T).GetField("pressSFX");
			if (sfx != null) sfx.SetValue(button, Stage.Clip("press"));
			return button;
		}

		// A sprite font that starts hidden (component and renderer off), as a child of parent.
		static exSpriteFont HiddenFont(string name, GameObject parent, float y, string text)
		{
			exSpriteFont font = Stage.Font(name, 0, y, 95, text);
			font.transform.parent = parent.transform;
			font.enabled = false;
			font.renderer.enabled = false;
			return font;
		}

		// A short-lived effect prefab: a plane that fades out and destroys itself.
		static GameObject Effect(string name)
		{
			GameObject go = Stage.Plane(name, 0, 0, 60);
			go.AddComponent<AlphaFadeByTime>();
			return EngineHost.Prefab(go);
		}

		// The prefabs every block shares: fragments, energy particle, launch fire and combo shine.
		sealed class BlockParts
		{
			public readonly GameObject frags = FragPrefabs(), energy, fire, shine;
			public BlockParts()
			{
				GameObject go = Stage.Plane("qubeEnergy", 0, 0, -10);
				EnergyCollectting collect = go.AddComponent<EnergyCollectting>();
				collect.m_CollectSpeed = 600;
				collect.m_CuvDeg = 60;
				energy = EngineHost.Prefab(go);
				fire = EngineHost.Prefab(Stage.Plane("launchFire", 0, 0, 10));
				shine = EngineHost.Prefab(Stage.Plane("comboShine", 0, 0, -10));
			}
		}

		// A block (not yet a prefab): drawn with a material, hit by a 0.09 box scaled to 60 x 60,
		// with the four block scripts and the shared parts.
		static GameObject Block(string name, string material, BlockParts parts)
		{
			GameObject go = Stage.Plane(name, 0, 0, 0, material);
			float scale = BasicGameLogic.QUBE_SIZE / 0.09f;
			go.transform.localScale = new Vector3(scale, scale, scale);
			go.AddComponent<BoxCollider>().size = new Vector3(0.09f, 0.09f, 0.09f);
			QubeObject qube = go.AddComponent<QubeObject>();
			// Colour i: g_QubeMat[2i] resting, [2i + 1] collecting.
			qube.g_QubeMat = QubeColours.SelectMany(c => new[] { Stage.Mat("qube_" + c), Stage.Mat("qube_" + c + "_collect") }).ToArray();
			qube.g_cdQubeMat = Stage.Mat("qube_cooldown");
			qube.m_fCollectTime = 0.2f;
			qube.m_fLaunchTime = 0.3f;
			qube.m_fCoolDownTime = 1;
			qube.m_iQubePoint = 10;
			qube.QubeFragPrefab = parts.frags;
			qube.QubeEnegyPrefab = parts.energy;
			DropQube drop = go.AddComponent<DropQube>();
			drop.m_fDropSpeed = 600;
			drop.stopDropSFX = Stage.Clip("stopDrop");
			go.AddComponent<CarriedQube>();
			LaunchingQube launch = go.AddComponent<LaunchingQube>();
			launch.m_EnergyProps = new LaunchingQube.EnergyProps();
			launch.m_fLannchInitSpeed = 300;
			launch.m_fLaunchAccSpeedUnit = 300;
			launch.m_fPowerDeclineRate = 1;
			launch.m_fCarriedQubeWeight = 0.2f;
			launch.m_fComboPowerBonus = 1;
			launch.m_fLaunchDropSpeed = 600;
			launch.m_LaunchFirePrefab = parts.fire;
			launch.m_ComboFX = parts.shine;
			launch.launchSFX = Stage.Clip("launch");
			launch.comboSFX = Stage.Clip("combo");
			return go;
		}

		// A special block's prefab: a block with its own material and script T, set up by set.
		static GameObject Special<T>(string name, BlockParts parts, System.Action<T> set) where T : MonoBehaviour
		{
			GameObject go = Block(name + "Qube", "qube_" + name, parts);
			set(go.AddComponent<T>());
			return EngineHost.Prefab(go);
		}

		static Material[] ColourMats(string prefix) { return QubeColours.Select(c => Stage.Mat(prefix + c)).ToArray(); }

		// The fragment spawner: a fading sprite per colour, and the cooldown fragment.
		static GameObject FragPrefabs()
		{
			GameObject spawner = Stage.Obj("qubeFrag");
			FragQubeSpawner frags = spawner.AddComponent<FragQubeSpawner>();
			frags.fragQubePerfab = QubeColours.Select(c =>
			{
				GameObject frag = Stage.Sprite("qubeFrag_" + c, 0, 0, 60, "frag_" + c);
				frag.AddComponent<QubeFragment>().ex = frag.GetComponent<exSprite>();
				frag.AddComponent<GameObjectDestoryer>().DestoryTimer = 1;
				return EngineHost.Prefab(frag);
			}).ToArray();
			GameObject cd = Stage.Plane("qubeFrag_cooldown", 0, 0, 60, "qube_cooldown");
			cd.AddComponent<Animation>();
			cd.AddComponent<AnimFadeComponent>().g_cdQubeMat = Stage.Mat("qube_cooldown");
			frags.cdFragQubePerfab = EngineHost.Prefab(cd);
			return EngineHost.Prefab(spawner);
		}
	}
}
