// Does the host's part, as Unity does for the built game: loads the registration scene, then plays
// the visitor's actions from standard input, one a line, and prints what the visitor sees.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

public static class Program
{
	const string Help = "actions: type FIELD TEXT | choose DROPDOWN TEXT | press Class.Method | key Escape | point OBJECT | point | click | enter TRIGGER | ask NAME | QUESTION | wait SECONDS";

	public static void Main()
	{
		Begin(Cenas.Cadastro);
		Console.WriteLine(View());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Do(line);
			Console.WriteLine(View());
		}
	}

	/// <summary>
	/// Builders are registered before Host.Begin looks the scene up. One frame then runs every
	/// Start before the first view is printed.
	/// </summary>
	public static void Begin(string scene)
	{
		Cenas.Registrar();
		Host.Begin(scene);
		Host.Frame();
	}

	/// <summary>
	/// One action of the visitor, then the frames that follow it.
	/// </summary>
	public static void Do(string action)
	{
		// The action splits at its first space into verb and rest, and the rest splits again into
		// name and text. So "type profissao Professora de arte" sets profissao to "Professora de
		// arte".
		string[] words = action.Trim().Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		string[] field = rest.Split(new[] { ' ' }, 2);
		// Two frames by default: a scene set during the first frame loads at its end, and the
		// second frame runs that scene's Start.
		float seconds = 2 * Host.FrameTime;
		try
		{
			switch (words[0])
			{
				case "type":
				case "choose":
					GameObject target = Host.Find(field[0]);
					string text = field.Length > 1 ? field[1] : string.Empty;
					if (target.GetComponent<Dropdown>())
						target.GetComponent<Dropdown>().captionText.text = text;
					else
						target.GetComponent<InputField>().text = text;
					break;
				case "press":
					string[] names = rest.Split('.');
					Type type = typeof(GameController).Assembly.GetType(names[0]);
					// Invokes a public parameterless method on the first active instance of the
					// class in the game's assembly. An exception inside it arrives wrapped and is
					// only logged, so the frames still run.
					type.GetMethod(names[1]).Invoke(UnityEngine.Object.FindObjectOfType(type), null);
					break;
				case "key":
					Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest));
					break;
				case "point":
					// "point" with no name finds no object, so the mouse only leaves what it
					// pointed at.
					Host.Point(Host.Find(rest));
					break;
				case "click":
					Host.Click();
					break;
				case "enter":
					Host.Enter(Host.Find(rest), Host.Find("Visitante"));
					break;
				case "ask":
					string[] question = rest.Split('|');
					// "NAME | QUESTION" is split at the bar and trimmed, and the character modal
					// opens with a blank sprite.
					PersonagemManager.Instance().AtivarModal(question[0].Trim(), question[1].Trim(), new Sprite { name = "personagem" });
					break;
				case "wait":
					// The invariant culture makes 2.5 parse the same on every locale.
					seconds = float.Parse(rest, CultureInfo.InvariantCulture);
					break;
				default:
					throw new ArgumentException(words[0]);
			}
		}
		catch (TargetInvocationException e)
		{
			Debug.LogError(e.InnerException);
		}
		catch (Exception)
		{
			// An unknown verb, missing object or bad number prints the help and skips the frames.
			Console.WriteLine(Help);
			return;
		}
		// The count is rounded, so "wait 2.5" runs 25 frames and "wait 0.1" runs one.
		for (int frame = 0; frame < Math.Round(seconds / Host.FrameTime); frame++)
			Host.Frame();
	}

	public static string View()
	{
		FirstPersonController walking = (FirstPersonController)UnityEngine.Object.FindObjectOfType(typeof(FirstPersonController));
		Blur blur = (Blur)UnityEngine.Object.FindObjectOfType(typeof(Blur));
		string view = "[" + Host.scene + "] cursor " + Cursor.lockState + (Cursor.visible ? ", visible" : ", hidden");
		if (walking)
			view += " | walking " + (walking.enabled ? "on" : "off") + " | blur " + (blur.enabled ? "on" : "off");
		view += "\n  panels: " + string.Join(", ", Host.activeObjects.Where(g => g.name.EndsWith("Panel")).Select(g => g.name));
		foreach (GameObject g in Host.activeObjects)
		{
			Text text = g.GetComponent<Text>();
			InputField input = g.GetComponent<InputField>();
			SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			Image image = g.GetComponent<Image>();
			// Each object shows the first of its Text, InputField, sprite name or image sprite
			// name, and objects with nothing to show are skipped.
			string shown = text ? text.text : input ? input.text : sprite ? sprite.sprite.name : image && image.sprite ? image.sprite.name : string.Empty;
			if (shown != string.Empty)
				view += "\n  " + g.name + ": " + shown;
		}
		return view;
	}
}
