/*
 * Reads typed actions from standard input until it ends and turns each one into game input: keys,
 * touches, collisions, moves, ad outcomes, dumps of saved values, or a call to a script's public
 * method. Main opens scene 0 through Scenes. It then calls Do for each non-blank line and advances
 * the engine by a 0.02-second frame, so every action is followed by at least one frame. Failures
 * are printed and the loop goes on. Press calls methods through reflection, so Main unwraps
 * TargetInvocationException to show the script's own message.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The game's start: loads the main menu, then carries out one typed action a line and runs a frame
/// after each, as a player on the phone would.
/// </summary>
public static class Program
{
	/// <summary>
	/// Length of one simulated frame; wait divides by it, so 'wait 1.4' runs 70 frames.
	/// </summary>
	const float FrameSeconds = 0.02f;

	public static void Main()
	{
		Scenes.Open(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			try { Do(line); }
			catch (Exception e) { Console.WriteLine("can't do '" + line.Trim() + "': " + (e is TargetInvocationException ? e.InnerException : e).Message); }
			if (Engine.Step(FrameSeconds)) Engine.Step(FrameSeconds);
		}
	}

	/// <summary>Carries out one typed action; the frame after it is the caller's.</summary>
	public static void Do(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var args = words.Skip(1).ToArray();
		// Words are matched case-sensitively: 'back' presses Escape, while 'Back' falls to the
		// default case and calls a script method named Back. A missing argument throws an index
		// error, which Main reports.
		switch (words[0])
		{
			case "back": Input.held.Add(KeyCode.Escape); break;
			case "wait":
				// Rounding turns seconds into whole frames: 'wait 0.1' gives 5 frames, and a zero
				// or negative wait runs none.
				for (int i = (int)Math.Round(Number(args[0]) / FrameSeconds); i > 0; i--) Engine.Step(FrameSeconds);
				break;
			case "touch":
				// Replaces any earlier touch with a single one; the phase name is parsed ignoring
				// case, so 'began' and 'Began' both work.
				Input.touches = new[] { new Touch { position = new Vector2(Number(args[0]), Number(args[1])), phase = Enum.Parse<TouchPhase>(args[2], true) } };
				break;
			// Delivers the trigger to every script on the object named Vehicle, passing the named
			// object's collider as the thing touched.
			case "hit": Named("Vehicle").SendMessage("OnTriggerEnter", Named(args[0]).GetComponent<Collider>()); break;
			case "move": Named(args[0]).transform.position = new Vector3(Number(args[1]), Number(args[2]), Number(args[3])); break;
			// Sets the result that the next ad display reports, such as Finished or Skipped.
			case "ad": Advertisement.NextResult = Enum.Parse<ShowResult>(args[0], true); break;
			case "show": Show(); break;
			case "prefs":
				foreach (var key in args)
					Console.WriteLine(key + " = " + (PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key).ToString() : "(not set)"));
				break;
			default: Press(words[0], args); break;
		}
	}

	/// <summary>Calls the public method of a script in the scene, as its button would.</summary>
	static void Press(string method, string[] args)
	{
		foreach (var script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			// DeclaredOnly skips inherited members, and the assembly check below limits matches to
			// the game's own scripts, so engine components never answer.
			var m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (m == null || m.DeclaringType.Assembly != typeof(InterstitialAd).Assembly) continue;
			// Each typed word is converted to its parameter's type with the invariant culture.
			// Omitted trailing parameters take their defaults or stop the call, and extra words
			// are ignored.
			var values = m.GetParameters().Select((p, i) =>
				i < args.Length ? Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)
				: p.HasDefaultValue ? p.DefaultValue : throw new ArgumentException(method + " needs " + p.Name)).ToArray();
			m.Invoke(script, values);
			// The first script found that declares the method handles the action; no other script
			// is called.
			return;
		}
		throw new ArgumentException("no button for " + method + " in this scene");
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevel + " " + Application.loadedLevelName);
		Console.WriteLine("active: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.name)));
		foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine(text.name + ": " + text.text);
	}

	/// <summary>
	/// Throws with the name when Find returns null, so Main prints a readable message instead of
	/// failing later on a null object.
	/// </summary>
	static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

	/// <summary>
	/// Invariant culture makes '1.4' parse the same under every system locale.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
