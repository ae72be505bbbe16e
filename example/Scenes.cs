using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes as the engine's editor would hold them, built in code: the objects the scripts look
/// up and the inspector values that make each job playable here.
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene(Configuration.LEVEL_MAIN_MENU, MainMenu);
		EngineHost.RegisterScene(Configuration.LEVEL_CHAPTERS, Chapters);
		EngineHost.RegisterScene(Configuration.LEVEL_SHOP, ShopScreen);
		EngineHost.RegisterScene("game", GameScene);
	}

	/// <summary>Looks straight down on the ground; 2 world units span the screen's height.</summary>
	static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera") { tag = "MainCamera" };
		go.transform.position = new Vector3(0, 10, 0);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographicSize = 1;
		return camera;
	}

	/// <summary>An object with a renderer, sized by its scale.</summary>
	static GameObject Shape(string name, float x, float z, float width, float depth)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, z);
		go.transform.localScale = new Vector3(width, 0.1f, depth);
		go.AddComponent<Renderer>();
		return go;
	}

	/// <summary>Gives every GUI style of the behaviour a blank texture named after its field, so a screen listing tells them apart.</summary>
	static T Styled<T>(T behaviour) where T : MonoBehaviour
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			GUIStyle style = f.GetValue(behaviour) as GUIStyle;
			if (style == null) continue;
			style.normal.background = style.onNormal.background = new Texture2D(2, 2) { name = f.Name };
			style.onActive.background = new Texture2D(2, 2) { name = f.Name + "_active" };
			style.onFocused.background = new Texture2D(2, 2) { name = f.Name + "_owned" };
			style.onHover.background = new Texture2D(2, 2) { name = f.Name + "_locked" };
			if (style.fontSize == 0) style.fontSize = 20;
		}
		return behaviour;
	}

	static void MainMenu()
	{
		MainCamera();
		GameObject menu = new GameObject("MainMenu");
		MainMenuGraphic graphic = Styled(menu.AddComponent<MainMenuGraphic>());
		Styled(menu.AddComponent<DialogHighscore>());
		Styled(menu.AddComponent<DialogInfo>());
		Styled(menu.AddComponent<DialogRank>());
		graphic.buttons = new GameObject[] {
			Shape("PlayButton", 0, 0.35f, 0.7f, 0.3f),
			Shape("ChaptersButton", -0.7f, -0.2f, 0.5f, 0.3f),
			Shape("ShopButton", 0, -0.2f, 0.5f, 0.3f),
			Shape("HighScoreButton", 0.7f, -0.2f, 0.5f, 0.3f)
		};
		foreach (GameObject button in graphic.buttons) button.AddComponent<CustomButton>();
		Shape("LoadingRing", 1.15f, -0.85f, 0.15f, 0.15f).AddComponent<ProgressBar>();
	}

	static void Chapters()
	{
		MainCamera();
		GameObject screen = new GameObject("Chapters");
		Styled(screen.AddComponent<ChaptersGraphic>());
		Styled(screen.AddComponent<NotificationDialog>()).enabled = false;
		Styled(screen.AddComponent<BuyConfirmationDialog>()).enabled = false;
	}

	static void ShopScreen()
	{
		MainCamera();
		Styled(new GameObject("Shop").AddComponent<ShopGraphic>());
	}
}
