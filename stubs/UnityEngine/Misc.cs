// Stand-in for the Unity engine, not the engine: time, input, logging and the parts that would draw.
// Nothing is drawn here.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	/// <summary>
	/// Fed by the host through Engine.SetAxis and Engine.Click.
	/// </summary>
	public static class Input {
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool clicked;

		public static Vector3 mousePosition { get; internal set; }

		public static float GetAxis(string axisName) {
			return axes.TryGetValue(axisName, out float value) ? value : 0;
		}

		public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
	}

	public static class Debug {
		public static void Log(object message) { System.Console.WriteLine(message); }
	}

	public class UnityException : System.Exception {
		public UnityException(string message) : base(message) { }
	}

	public class SpriteRenderer : Behaviour {
		public Color color = Color.white;
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class ParticleSystem : Component {
		public void Play() { }
	}
}
