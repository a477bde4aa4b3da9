// The typed commands that stand in for the touch screen, the keys and the display.
using System;
using System.Globalization;
using System.IO;
using Host.Scenes;
using UnityEngine;

namespace Host
{
	public static class Commands
	{
		public static void Start()
		{
			EngineHost.Reset();
			// The project's collision matrix: a shot touches only what the other side is hit on.
			for (int layer = 0; layer < 32; layer++)
			{
				Physics.IgnoreLayerCollision(MissionScene.PlayerShotLayer, layer, layer != MissionScene.EnemyHitLayer && layer != MissionScene.DebrisLayer);
				Physics.IgnoreLayerCollision(MissionScene.EnemyShotLayer, layer, layer != MissionScene.PlayerHitLayer);
				// Debris meets the player's shots and the player's side alone.
				Physics.IgnoreLayerCollision(MissionScene.DebrisLayer, layer, layer != MissionScene.PlayerShotLayer && layer != MissionScene.PlayerHitLayer);
			}
			EngineHost.RegisterScene("Boot", BootScene.Build);
			EngineHost.RegisterScene("Menu", MenuScene.Build);
			MissionScene.Register();
			// The part prefabs that PlayerShip.Load reads from Resources.
			Catalogue.Register();
			Application.LoadLevel(0);
			// The boot loads scene 1 by itself; the second it is given lets both scenes settle.
			EngineHost.Run(1f);
		}

		public static bool Run(string line, TextWriter output)
		{
			EngineHost.Log = output.WriteLine;
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return true;
			}
			string rest = line.Trim().Substring(words[0].Length).Trim();
			switch (words[0])
			{
				case "tap":
				case "press":
					GameObject go = Find(rest);
					if (go == null)
					{
						output.WriteLine("no active object named " + rest);
						break;
					}
					if (words[0] == "tap")
					{
						UICamera.Tap(go);
					}
					else
					{
						UICamera.Press(go);
					}
					EngineHost.Run(2 * EngineHost.FrameTime);
					break;
				case "drag":
					UICamera.Drag(new Vector2(Number(words, 1), Number(words, 2)));
					EngineHost.Frame();
					break;
				case "release":
					UICamera.Release(rest.Length > 0 ? rest : null);
					EngineHost.Run(2 * EngineHost.FrameTime);
					break;
				case "key":
					KeyCode key;
					if (!Enum.TryParse(rest, true, out key))
					{
						output.WriteLine("no key named " + rest);
						break;
					}
					EngineHost.KeyDown(key);
					EngineHost.Frame();
					break;
				case "wait":
					EngineHost.Run(Number(words, 1));
					break;
				case "screen":
					Screen(output);
					break;
				case "quit":
					return false;
				default:
					output.WriteLine("unknown command: " + words[0]);
					break;
			}
			return !EngineHost.QuitRequested;
		}

		static float Number(string[] words, int index)
		{
			return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0f;
		}

		static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		// A window: an object with a WindowBehaviour or a UIPanel; each is printed on its own.
		static bool IsWindow(GameObject go)
		{
			return go.GetComponent<WindowBehaviour>() != null || go.GetComponent<UIPanel>() != null;
		}

		static void Screen(TextWriter output)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (IsWindow(go) && go.activeInHierarchy)
				{
					StringWriter lines = new StringWriter();
					Widgets(go.transform, lines);
					if (go.GetComponent<WindowBehaviour>() != null || lines.ToString().Length > 0)
					{
						output.WriteLine(go.name);
						output.Write(lines.ToString());
					}
				}
			}
		}

		// The active widgets under a window, down to the windows nested in it (printed on their own).
		static void Widgets(Transform parent, TextWriter output)
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				GameObject go = parent.GetChild(i).gameObject;
				if (!go.activeSelf || IsWindow(go))
				{
					continue;
				}
				UILabel label = go.GetComponent<UILabel>();
				if (label != null)
				{
					output.WriteLine("  label " + go.name + ": " + label.text);
				}
				UISprite sprite = go.GetComponent<UISprite>();
				if (sprite != null)
				{
					// A gauge drawn as a fill shows how much of it is filled; a full sprite shows no fill.
					string fill = sprite.fillAmount < 1f ? " (fill " + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + ")" : "";
					output.WriteLine("  sprite " + go.name + ": " + sprite.spriteName + fill);
				}
				UISlider slider = go.GetComponent<UISlider>();
				if (slider != null)
				{
					output.WriteLine("  slider " + go.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
				}
				if (go.GetComponent<UIButton>() != null)
				{
					output.WriteLine("  button " + go.name);
				}
				Widgets(go.transform, output);
			}
		}
	}
}
