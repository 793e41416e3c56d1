using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>
/// The player's typed commands, one line each; Run returns what the command prints (with any log
/// lines the game wrote meanwhile). Frames are 1/60 s long.
/// </summary>
public class Commands
{
	const float Frame = 1 / 60f;

	/// <summary>Set by "quit" or when the game calls Application.Quit.</summary>
	public bool Done { get; private set; }

	public string Run(string line)
	{
		var output = new StringWriter();
		var log = Engine.Log;
		Engine.Log = output;
		try
		{
			Execute(line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries), output);
		}
		catch (Exception e)
		{
			output.WriteLine("error: " + (e.InnerException ?? e).Message);
		}
		finally
		{
			Engine.Log = log;
		}
		Done |= Engine.QuitRequested;
		return output.ToString();
	}

	void Execute(string[] words, TextWriter output)
	{
		if (words.Length == 0)
			return;
		var text = words.Length > 1 ? words[1] : string.Empty;
		var args = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "call":
				Call(args);
				Frames(1);
				break;
			case "type":
				OpenPopup().GetComponentsInChildren<UIInput>(false).First().value = text;
				break;
			case "hold":
				Touch(args, Number(args[2]));
				break;
			case "tap":
				Touch(args, 0);
				break;
			case "back":
				Engine.PressBack();
				Frames(1);
				break;
			case "wait":
				Frames((int)Math.Round(Number(args[0]) / Frame));
				break;
			case "show":
				Show(output);
				break;
			case "quit":
				Done = true;
				break;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>Runs frames as fast as it can, or in real time when paced.</summary>
	void Frames(int count, bool paced = false)
	{
		var clock = Stopwatch.StartNew();
		for (var i = 0; i < count && !Engine.QuitRequested; i++)
		{
			if (paced)
				Thread.Sleep(Math.Max(0, (int)(i * Frame * 1000 - clock.ElapsedMilliseconds)));
			Engine.Tick(Frame);
		}
	}

	/// <summary>
	/// The finger down on a screen point for that many seconds (at least a frame), then up; held
	/// frames run in real time, since the ballista's rate of fire goes by the clock.
	/// </summary>
	void Touch(string[] args, float seconds)
	{
		var point = new Vector2(Number(args[0]), Number(args[1]));
		Engine.SetPointer(point, true);
		Frames(Math.Max(1, (int)Math.Round(seconds / Frame)), true);
		Engine.SetPointer(point, false);
		Frames(1);
	}

	/// <summary>
	/// "Component.Method [args] [#n]": the public method on the n-th active object holding the
	/// component, as a button would call it; a returned coroutine runs on that component.
	/// </summary>
	static void Call(string[] args)
	{
		var target = args[0].Split('.');
		var n = 1;
		if (args.Length > 1 && args[^1].StartsWith("#"))
		{
			n = int.Parse(args[^1].Substring(1));
			args = args[..^1];
		}
		var values = args.Skip(1).ToArray();
		var type = FindType(target[0]);
		var component = Engine.Objects.Where(x => x.activeInHierarchy)
			.Select(x => x.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType)).Where(x => x != null)
			.ElementAtOrDefault(n - 1) ?? throw new Exception("no active " + target[0] + " #" + n);
		var method = type.GetMethods().FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length >= values.Length
			&& m.GetParameters().Skip(values.Length).All(p => p.IsOptional || IsParams(p)))
			?? throw new Exception(target[0] + " has no method " + target[1] + " for " + values.Length + " arguments");
		var parameters = method.GetParameters().Select((p, i) => i < values.Length ? Convert(values[i], p.ParameterType)
			: IsParams(p) ? Array.CreateInstance(p.ParameterType.GetElementType(), 0) : p.DefaultValue).ToArray();
		if (method.Invoke(component, parameters) is IEnumerator routine)
			((MonoBehaviour)component).StartCoroutine(routine);
	}

	static bool IsParams(ParameterInfo parameter) => parameter.IsDefined(typeof(ParamArrayAttribute), false);

	static object Convert(string value, Type type)
	{
		if (type == typeof(Type))
			return FindType(value);
		if (type.IsEnum)
			return Enum.Parse(type, value);
		if (type == typeof(string) || type == typeof(object))
			return value;
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	static Type FindType(string name) =>
		new[] { typeof(SceneBase).Assembly, typeof(GameObject).Assembly }.SelectMany(x => x.GetTypes())
			.FirstOrDefault(x => x.Name == name) ?? throw new Exception("unknown type " + name);

	static ParametrisedPopup OpenPopup() => GameWidePopupController.Instance.popups.FirstOrDefault(x => x.gameObject.activeInHierarchy);

	/// <summary>The open scene, the open popup, then every visible label's text.</summary>
	static void Show(TextWriter output)
	{
		var popup = OpenPopup();
		output.WriteLine("scene: " + ScreenManager.Instance.CurrentScene.name);
		output.WriteLine("popup: " + (popup != null ? popup.name : "none"));
		foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (label.text != string.Empty)
				output.WriteLine(label.name + ": " + label.text);
	}
}
