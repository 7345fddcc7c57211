// Test host: each test starts on a fresh engine (its state is static, so tests run one at a time).
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Host {
	protected Host() { Engine.Reset(); }

	protected static GameObject Make(string name, Transform parent = null) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	protected static T Add<T>(string name, Transform parent = null) where T : Component {
		return Make(name, parent).AddComponent<T>();
	}

	protected static void Frames(int count, float deltaTime = 1 / 60f) {
		for (int i = 0; i < count; i++) Engine.Frame(deltaTime);
	}

	// Runs frames until done holds, at most max; returns how many ran.
	protected static int Until(System.Func<bool> done, int max = 600) {
		int count = 0;
		for (; !done() && count < max; count++) Engine.Frame();
		return count;
	}
}
