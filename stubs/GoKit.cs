// Stand-in for the GoKit tween library (not its code), written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public enum GoEaseType { Linear, BackIn, BackOut, BounceOut }
public enum GoLoopType { RestartFromBeginning, PingPong }
public enum GoLookAtType { None, Target }

public static class Go
{
	static GoRunner runner;

	public static GoTween to(Transform target, float duration, GoTweenConfig config)
	{
		var tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	public static void addTween(AbstractGoTween tween)
	{
		if (!runner) {
			var go = new GameObject("Go");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<GoRunner>();
		}
		runner.tweens.Add(tween);
	}
}

// On a kept object: advances the tweens each frame
public class GoRunner : MonoBehaviour
{
	internal List<AbstractGoTween> tweens = new();

	void Update()
	{
		foreach (var t in tweens.ToList())
			if (t.dead || !t.Step(Time.deltaTime)) tweens.Remove(t);
	}
}

// Each property takes its start values when a tween using it starts
public class GoTweenConfig
{
	internal List<Func<Transform, Action<float>>> properties = new();
	internal GoEaseType easeType;
	internal int iterations = 1;
	internal GoLoopType loopType;
	internal Action<AbstractGoTween> onCompleteHandler;

	GoTweenConfig Set(Action set)
	{
		set();
		return this;
	}

	GoTweenConfig Add(Func<Transform, Action<float>> property) => Set(() => properties.Add(property));

	GoTweenConfig Vector(Vector3 end, bool isRelative, Func<Transform, Vector3> get, Action<Transform, Vector3> set) => Add(t => {
		Vector3 s = get(t), e = isRelative ? s + end : end;
		return k => set(t, s + (e - s) * k);
	});

	public GoTweenConfig position(Vector3 end, bool isRelative) => Vector(end, isRelative, t => t.position, (t, v) => t.position = v);
	public GoTweenConfig localPosition(Vector3 end, bool isRelative) => Vector(end, isRelative, t => t.localPosition, (t, v) => t.localPosition = v);
	public GoTweenConfig scale(float end, bool isRelative) => Vector(Vector3.one * end, isRelative, t => t.localScale, (t, v) => t.localScale = v);
	public GoTweenConfig eulerAngles(Vector3 end, bool isRelative) => Vector(end, isRelative, t => t.eulerAngles, (t, v) => t.eulerAngles = v);

	public GoTweenConfig rotation(Quaternion end, bool isRelative) => Add(t => {
		Quaternion s = t.rotation, e = isRelative ? s * end : end;
		return k => t.rotation = Quaternion.Slerp(s, e, k);
	});

	public GoTweenConfig materialColor(Color end, string propertyName, bool isRelative) => Add(t => {
		var m = t.GetComponent<Renderer>().material;
		Color s = m.GetColor(propertyName), e = isRelative ? s + end : end;
		return k => m.SetColor(propertyName, s + (e - s) * k);
	});

	public GoTweenConfig positionPath(GoSpline path, bool isRelative, GoLookAtType lookAtType, Transform lookTarget) => Add(t => {
		var s = isRelative ? t.position : Vector3.zero;
		return k => {
			t.position = s + path.getPointOnPath(k);
			if (lookAtType == GoLookAtType.Target) t.LookAt(lookTarget);
		};
	});

	public GoTweenConfig setEaseType(GoEaseType easeType) => Set(() => this.easeType = easeType);
	// -1 iterations run without end
	public GoTweenConfig setIterations(int iterations, GoLoopType loopType) => Set(() => (this.iterations, this.loopType) = (iterations, loopType));
	public GoTweenConfig onComplete(Action<AbstractGoTween> handler) => Set(() => onCompleteHandler = handler);
}

/// <summary>
/// Unlike GoKit's AbstractGoTween, this class has no public play, pause, reverse or goTo, so a
/// tween runs from when it is added until it is done.
/// </summary>
public abstract class AbstractGoTween
{
	public virtual float duration { get; protected set; }
	public int iterations = 1;
	public GoLoopType loopType;
	protected Action<AbstractGoTween> onComplete;
	float elapsed;
	public float totalDuration => iterations < 0 ? float.MaxValue : duration * iterations;
	internal virtual bool dead => false;

	protected abstract void Apply(float t);

	// The state at time t over all iterations; a pass owns its end
	internal void Goto(float t)
	{
		t = Math.Min(t, totalDuration);
		int i = duration > 0 ? Math.Max(0, (int)Math.Ceiling(t / duration) - 1) : 0;
		t -= i * duration;
		Apply(loopType == GoLoopType.PingPong && i % 2 == 1 ? duration - t : t);
	}

	internal bool Step(float dt)
	{
		Goto(elapsed += dt);
		if (elapsed < totalDuration) return true;
		onComplete?.Invoke(this);
		return false;
	}
}

public class GoTween : AbstractGoTween
{
	Transform target;
	GoTweenConfig config;
	List<Action<float>> setters;

	public GoTween(Transform target, float duration, GoTweenConfig config)
	{
		(this.target, this.duration, this.config) = (target, duration, config);
		(iterations, loopType, onComplete) = (config.iterations, config.loopType, config.onCompleteHandler);
	}

	internal override bool dead => target == null;

	protected override void Apply(float t)
	{
		setters ??= config.properties.Select(p => p(target)).ToList();
		float k = Ease(config.easeType, duration > 0 ? t / duration : 1);
		setters.ForEach(set => set(k));
	}

	static float Ease(GoEaseType type, float p)
	{
		const float s = 1.70158f, b = 7.5625f;
		switch (type) {
			case GoEaseType.BackIn: return p * p * ((s + 1) * p - s);
			case GoEaseType.BackOut: p--; return p * p * ((s + 1) * p + s) + 1;
			case GoEaseType.BounceOut:
				if (p < 1 / 2.75f) return b * p * p;
				if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return b * p * p + 0.75f; }
				if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return b * p * p + 0.9375f; }
				p -= 2.625f / 2.75f; return b * p * p + 0.984375f;
			default: return p;
		}
	}
}

public class GoTweenCollectionConfig
{
	internal int iterations = 1;

	public GoTweenCollectionConfig setIterations(int iterations)
	{
		this.iterations = iterations;
		return this;
	}
}

// Tweens on a time line, playing from when it is made
public class GoTweenFlow : AbstractGoTween
{
	List<(float at, AbstractGoTween tween)> items = new();
	float last;

	public GoTweenFlow(GoTweenCollectionConfig config)
	{
		iterations = config.iterations;
		Go.addTween(this);
	}

	public override float duration => items.Select(i => i.at + i.tween.totalDuration).DefaultIfEmpty().Max();
	public void setOnCompleteHandler(Action<AbstractGoTween> handler) => onComplete = handler;
	public void insert(float startTime, AbstractGoTween tween) => items.Add((startTime, tween));

	protected override void Apply(float t)
	{
		// A new pass first ends the last one's tweens
		if (t < last) Run(float.MaxValue, last);
		Run(t, t < last ? float.MinValue : last);
		last = t;
	}

	// The tweens started by t that were not yet done before
	void Run(float t, float before)
	{
		foreach (var (at, tween) in items)
			if (t >= at && before - at < tween.totalDuration) tween.Goto(t - at);
	}
}

// Its tweens one after another
public class GoTweenChain : GoTweenFlow
{
	public GoTweenChain(GoTweenCollectionConfig config) : base(config) { }
	public void append(AbstractGoTween tween) => insert(duration, tween);
}

// A curve through the nodes of NAME.txt beside the program, "x y z" a line
public class GoSpline
{
	List<Vector3> nodes;

	public GoSpline(string name) => nodes = File.ReadLines(Path.Combine(AppContext.BaseDirectory, name + ".txt"))
		.Select(l => l.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray())
		.Select(v => new Vector3(v[0], v[1], v[2])).ToList();

	// Catmull-Rom, each segment an equal share of 0 to 1
	internal Vector3 getPointOnPath(float t)
	{
		int n = nodes.Count - 1, i = Math.Clamp((int)(t * n), 0, n - 1);
		float u = t * n - i;
		Vector3 P(int k) => nodes[Math.Clamp(k, 0, n)];
		Vector3 p0 = P(i - 1), p1 = P(i), p2 = P(i + 1), p3 = P(i + 2);
		return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
	}
}

public class BaseDemoGUI : MonoBehaviour
{
	protected AbstractGoTween _tween;
}
