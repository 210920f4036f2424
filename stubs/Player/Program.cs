// Stand-in for the Unity player on the phone: loads scene 0, runs frames on game time and reads the player's typed input.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// `dotnet run --project stubs/Player -- DATA_FOLDER`, then one command a line on standard input:
	/// click PATH, type PATH TEXT, touch PATH, release PATH, key NAME, wait SECONDS, show, quit.
	/// Every command but wait is followed by one second of game time.
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: Player DATA_FOLDER");
				return 2;
			}
			PlayerLoop.SetDataFolder(args[0]);
			PlayerLoop.LoadScene(0);
			PlayerLoop.RunFrame();
			string line;
			while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				Console.WriteLine("> " + line);
				try
				{
					Execute(line);
				}
				catch (Exception e) when (e is ArgumentException || e is FormatException)
				{
					Console.WriteLine("error: " + e.Message);
				}
			}
			Application.Quit();
			return 0;
		}

		static void Execute(string line)
		{
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command)
			{
				case "wait":
					Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
					return;
				case "show":
					Console.Write(PlayerLoop.Show());
					break;
				case "quit":
					Application.Quit();
					return;
				case "click":
					PlayerLoop.Click(rest);
					break;
				case "touch":
					PlayerLoop.Touch(rest);
					break;
				case "release":
					PlayerLoop.Release(rest);
					break;
				case "key":
					PlayerLoop.Key(rest);
					break;
				case "type":
					string path = PathPrefix(rest);
					PlayerLoop.TypeInto(path, rest.Substring(path.Length).TrimStart());
					break;
				default:
					throw new ArgumentException("unknown command " + command);
			}
			Run(1f);
		}

		/// <summary>
		/// Runs that much game time at the phone's pace, a frame per 1/30 s of real time, so that the
		/// servers' answers arrive between frames as they do on a phone.
		/// </summary>
		static void Run(float seconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / PlayerLoop.FrameTime - 1e-4));
			for (int i = 1; i <= frames && !PlayerLoop.QuitRequested; i++)
			{
				PlayerLoop.RunFrame();
				int ahead = (int)(i * PlayerLoop.FrameTime * 1000f - watch.ElapsedMilliseconds);
				if (ahead > 0)
				{
					Thread.Sleep(ahead);
				}
			}
		}

		/// <summary>The longest leading part of the text (cut at a space) that names an object; paths may hold spaces.</summary>
		static string PathPrefix(string text)
		{
			for (int i = text.Length; i > 0; i = text.LastIndexOf(' ', i - 1))
			{
				if ((i == text.Length || text[i] == ' ') && PlayerLoop.FindPath(text.Substring(0, i)) != null)
				{
					return text.Substring(0, i);
				}
				if (i == 0)
				{
					break;
				}
			}
			throw new ArgumentException("no object at the start of " + text);
		}
	}
}
