// Stand-in for Unity's player loop. Unity drives the frames itself; here the host (the example or
// a test) calls EngineLoop to run frames, to send the application messages and to clear the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Engine time a frame takes, in seconds.
		public const double FrameTime = 0.02;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double resumeAt;
		}

		class Call
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
		}

		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Call> calls = new List<Call>();
		internal static int frame;

		internal static double now { get { return frame * FrameTime; } }

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			if (Step(r))
				routines.Add(r);
			return new Coroutine();
		}

		internal static void Schedule(MonoBehaviour owner, string method, float delay)
		{
			calls.Add(new Call { owner = owner, method = method, at = now + delay });
		}

		// Runs the coroutine to its next yield; false when it has ended.
		static bool Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Exception in coroutine of " + r.owner.GetType().Name + ": " + e);
				return false;
			}
			r.frame = frame;
			if (r.body.Current is WaitForSeconds wait)
				r.resumeAt = now + wait.seconds;
			return true;
		}

		static bool Ready(Routine r)
		{
			if (r.body.Current is WaitForSeconds)
				return now >= r.resumeAt - 1e-6;
			if (r.body.Current is WWW request)
				return request.Finish();
			return frame > r.frame;
		}

		static MonoBehaviour[] Running()
		{
			return Object.FindObjectsOfType<MonoBehaviour>();
		}

		static bool Live(MonoBehaviour b)
		{
			return b && b.isOn && b.gameObject.activeInHierarchy;
		}

		// One frame: Start for new behaviours, Update, due Invokes, then the waiting coroutines.
		public static void Frame()
		{
			frame++;
			foreach (MonoBehaviour b in Running())
			{
				if (Live(b) && !b.started)
				{
					b.started = true;
					b.Send("Start");
				}
			}
			foreach (MonoBehaviour b in Running())
				if (Live(b) && b.started)
					b.Send("Update");
			foreach (Call c in calls.Where(c => c.at <= now + 1e-6).ToList())
			{
				calls.Remove(c);
				if (c.owner)
					c.owner.Send(c.method);
			}
			foreach (Routine r in routines.ToList())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if (Ready(r) && !Step(r))
					routines.Remove(r);
			}
		}

		public static void Run(double seconds)
		{
			double end = now + seconds;
			while (now < end - 1e-6)
				Frame();
		}

		// Sent to every behaviour on an active object, as Unity sends them; quitting also writes
		// PlayerPrefs.
		public static void Quit()
		{
			SendAll("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Pause(bool paused) { SendAll("OnApplicationPause", paused); }

		public static void Focus(bool focused) { SendAll("OnApplicationFocus", focused); }

		static void SendAll(string message, params object[] arguments)
		{
			foreach (MonoBehaviour b in Running())
				if (b)
					b.Send(message, arguments);
		}

		// Destroys every object, kept ones too, and sets time and the scene back to the start.
		public static void Clear()
		{
			foreach (GameObject g in GameObject.scene.Where(g => g.transform.parent == null).ToList())
				Object.Destroy(g);
			routines.Clear();
			calls.Clear();
			frame = 0;
			SceneManager.active = new Scene();
		}
	}

	public static class Time
	{
		public static float time { get { return (float)EngineLoop.now; } }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	// Scenes themselves are not written: loading one destroys what DontDestroyOnLoad did not keep
	// and records the name.
	public static class SceneManager
	{
		internal static Scene active;

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName)
		{
			foreach (GameObject g in GameObject.scene.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
				Object.Destroy(g);
			active = new Scene { name = sceneName };
			Debug.Log("Scene loaded: " + sceneName);
		}
	}
}
