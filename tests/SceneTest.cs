using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with an empty scene, time at 0 and no saved PlayerPrefs.
/// </summary>
public abstract class SceneTest {
	protected SceneTest() {
		Engine.Reset();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "hunting-tests-PlayerPrefs.txt");
		File.Delete(PlayerPrefs.path);
	}

	/// <summary>What the action writes on the console.</summary>
	protected static string Log(Action action) {
		TextWriter before = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(before); }
		return log.ToString();
	}

	/// <summary>The example's scene after "start game": hunter and level spawned and started.</summary>
	protected static Main Hunt() {
		Main m = Example.Build();
		m.registerPress("start game");
		Engine.Frame();
		return m;
	}

	protected static T Add<T>(string name = "object") where T : Component {
		return new GameObject(name).AddComponent<T>();
	}

	protected static void Touch(int finger, TouchPhase phase, float x, float y, float dx = 0, float dy = 0) {
		Input.touches = new[] { new Touch { fingerId = finger, phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) } };
	}

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) {
		Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + ", was " + actual);
	}
}
