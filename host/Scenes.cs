// The host's scene table: what each scene the game loads is made of.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.Scenes["Menu"] = Menu;
		for (int i = 1; i <= 4; i++) {
			Engine.Scenes["GamePlayLevel" + i] = GamePlayLevel;
		}
		Engine.Scenes["LoadingScreenMultiplayer"] = LoadingScreen<LoadingScreenMultiplayerScript>;
		Engine.Scenes["LoadingScreenFriend"] = LoadingScreen<LoadingScreenFriendScript>;
	}

	static void Menu()
	{
		Make<Images>("Images");
		Make<Styles>("Styles");
		Make<global::Menu>("Menu");
	}

	// The controller is the one the load asked for: the multiplayer Args hold the tournament at 1,
	// the single-player Args the local player.
	static void GamePlayLevel()
	{
		Make<Images>("Images");
		Make<Styles>("Styles");
		Make<SoundsScript>("SoundsGameplay");
		GameObject boundaries = Make<BoundaryScript>("Boundaries");
		Make<Camera>("Main Camera");
		Make<SoundsAmbientScript>("SoundsAmbient");
		Make<GUIController>("GUIController");
		GameObject controller = new GameObject("GameController");
		controller.AddComponent<PhotonView>();
		bool multiplayer = ScreenManager.Args != null && ScreenManager.Args.Length > 1 && ScreenManager.Args[1] is GLTournament;
		if (multiplayer) {
			Fill(controller.AddComponent<GameControllerMultiplayer>());
			Fill(controller.AddComponent<PowerUpsGeneratorMultiplayer>());
		} else {
			Fill(controller.AddComponent<GameControllerSingleplayer>());
			Fill(controller.AddComponent<PowerUpsGeneratorSingleplayer>());
		}
	}

	// A loading scene: its script with a PhotonView, and the loading text.
	static void LoadingScreen<T>() where T : Component
	{
		Make<GUIControllerLoading>("GUIControllerLoading");
		GameObject screen = new GameObject("LoadingScreen");
		screen.AddComponent<PhotonView>();
		Fill(screen.AddComponent<T>());
	}

	static GameObject Make<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		Fill(go.AddComponent<T>());
		return go;
	}

	// Sets every unset style, skin, font, texture, sound and object field, as the editor's inspector would; art
	// and effects are blank placeholders named after the field.
	static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.GetValue(c) != null) {
				continue;
			}
			if (f.FieldType == typeof(GUIStyle)) {
				f.SetValue(c, new GUIStyle());
			} else if (f.FieldType == typeof(GUISkin)) {
				f.SetValue(c, new GUISkin());
			} else if (f.FieldType == typeof(Font)) {
				f.SetValue(c, new Font { name = f.Name });
			} else if (f.FieldType == typeof(Texture2D)) {
				f.SetValue(c, new Texture2D { name = f.Name });
			} else if (f.FieldType == typeof(AudioClip)) {
				f.SetValue(c, new AudioClip { name = f.Name });
			} else if (f.FieldType == typeof(AudioClip[])) {
				f.SetValue(c, new AudioClip[] { new AudioClip { name = f.Name } });
			} else if (f.FieldType == typeof(AudioSource)) {
				f.SetValue(c, c.gameObject.AddComponent<AudioSource>());
			} else if (f.FieldType == typeof(GameObject)) {
				f.SetValue(c, new GameObject(f.Name));
			}
		}
	}
}
