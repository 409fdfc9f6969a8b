// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): ParticleSystem as play /
// pause / stop state with a particle count worked out from the emission rate and the lifetime, its modules
// (main, emission, shape, collision) and the old Unity 5 properties (startSize, startSpeed, ...), and
// ParticleSystemRenderer.
//
// States, as Unity has them: Play starts emitting (or resumes a paused system); Stop ends the emission, and the
// system stays playing (isPlaying, not isStopped) until its last particles have lived their startLifetime —
// StopEmittingAndClear or Clear removes them at once; a system that doesn't loop ends its emission after
// duration. playOnAwake (default on) plays a system when it is first used or first seen active by the frame
// loop, and again each time its object is activated; deactivating the object stops and clears it. The
// simulation runs in EngineHost.RenderFrame at simulationSpeed.
//
// Collisions: with the collision module enabled and sendCollisionMessages on, each frame the system is emitting
// its particles are taken to fly straight along its emission direction (the transform's forward, the cone's
// axis, seen in 2D) as far as startSpeed * startLifetime; every 2D collider on that line (any layer) gets
// OnParticleCollision sent to its GameObject's scripts, with the system's GameObject as the argument.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
	public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
	public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
	public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
	public enum ParticleSystemShapeType { Sphere = 0, SphereShell = 1, Hemisphere = 2, HemisphereShell = 3, Cone = 4, Box = 5, Mesh = 6, ConeShell = 7, ConeVolume = 8, ConeVolumeShell = 9, Circle = 10, CircleEdge = 11, SingleSidedEdge = 12, MeshRenderer = 13, SkinnedMeshRenderer = 14, BoxShell = 15, BoxEdge = 16 }
	public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }
	public enum ParticleSystemSortMode { None = 0, Distance = 1, OldestInFront = 2, YoungestInFront = 3 }

	[RequireComponent(typeof(ParticleSystemRenderer))]
	public sealed class ParticleSystem : Component
	{
		[Serializable]
		public struct MinMaxCurve
		{
			ParticleSystemCurveMode modeValue;
			float min, max, multiplier;

			public MinMaxCurve(float constant) { modeValue = ParticleSystemCurveMode.Constant; min = constant; max = constant; multiplier = 1f; }
			public MinMaxCurve(float min, float max) { modeValue = ParticleSystemCurveMode.TwoConstants; this.min = min; this.max = max; multiplier = 1f; }

			public ParticleSystemCurveMode mode { get { return modeValue; } set { modeValue = value; } }
			public float constant { get { return max; } set { max = value; min = value; } }
			public float constantMin { get { return min; } set { min = value; } }
			public float constantMax { get { return max; } set { max = value; } }
			public float curveMultiplier { get { return multiplier; } set { multiplier = value; } }

			public float Evaluate(float time) { return Evaluate(time, 1f); }
			public float Evaluate(float time, float lerpFactor)
			{
				if (modeValue == ParticleSystemCurveMode.TwoConstants) return min + (max - min) * lerpFactor;
				return max;
			}

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }

			// The value the multiplier properties stand for; setting it scales the curve.
			internal float Scalar { get { return max; } }
			internal MinMaxCurve Scaled(float value)
			{
				MinMaxCurve c = this;
				if (modeValue == ParticleSystemCurveMode.TwoConstants && max != 0f) { c.min = min * value / max; c.max = value; }
				else { c.min = value; c.max = value; }
				return c;
			}
		}

		[Serializable]
		public struct MinMaxGradient
		{
			ParticleSystemGradientMode modeValue;
			Color min, max;

			public MinMaxGradient(Color color) { modeValue = ParticleSystemGradientMode.Color; min = color; max = color; }
			public MinMaxGradient(Color min, Color max) { modeValue = ParticleSystemGradientMode.TwoColors; this.min = min; this.max = max; }

			public ParticleSystemGradientMode mode { get { return modeValue; } set { modeValue = value; } }
			public Color color { get { return max; } set { max = value; min = value; } }
			public Color colorMin { get { return min; } set { min = value; } }
			public Color colorMax { get { return max; } set { max = value; } }
			public Color Evaluate(float time) { return max; }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}

		public struct MainModule
		{
			internal ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }

			public float duration { get { return ps.durationValue; } set { ps.durationValue = Math.Max(0.05f, value); } }
			public bool loop { get { return ps.loopValue; } set { ps.loopValue = value; } }
			public bool prewarm { get { return ps.prewarmValue; } set { ps.prewarmValue = value; } }
			public MinMaxCurve startDelay { get { return ps.startDelayValue; } set { ps.startDelayValue = value; } }
			public float startDelayMultiplier { get { return ps.startDelayValue.Scalar; } set { ps.startDelayValue = ps.startDelayValue.Scaled(value); } }
			public MinMaxCurve startLifetime { get { return ps.startLifetimeValue; } set { ps.startLifetimeValue = value; } }
			public float startLifetimeMultiplier { get { return ps.startLifetimeValue.Scalar; } set { ps.startLifetimeValue = ps.startLifetimeValue.Scaled(value); } }
			public MinMaxCurve startSpeed { get { return ps.startSpeedValue; } set { ps.startSpeedValue = value; } }
			public float startSpeedMultiplier { get { return ps.startSpeedValue.Scalar; } set { ps.startSpeedValue = ps.startSpeedValue.Scaled(value); } }
			public MinMaxCurve startSize { get { return ps.startSizeValue; } set { ps.startSizeValue = value; } }
			public float startSizeMultiplier { get { return ps.startSizeValue.Scalar; } set { ps.startSizeValue = ps.startSizeValue.Scaled(value); } }
			public MinMaxCurve startRotation { get { return ps.startRotationValue; } set { ps.startRotationValue = value; } }
			public float startRotationMultiplier { get { return ps.startRotationValue.Scalar; } set { ps.startRotationValue = ps.startRotationValue.Scaled(value); } }
			public MinMaxGradient startColor { get { return ps.startColorValue; } set { ps.startColorValue = value; } }
			public MinMaxCurve gravityModifier { get { return ps.gravityValue; } set { ps.gravityValue = value; } }
			public float gravityModifierMultiplier { get { return ps.gravityValue.Scalar; } set { ps.gravityValue = ps.gravityValue.Scaled(value); } }
			public ParticleSystemSimulationSpace simulationSpace { get { return ps.simulationSpaceValue; } set { ps.simulationSpaceValue = value; } }
			public float simulationSpeed { get { return ps.simulationSpeedValue; } set { ps.simulationSpeedValue = value; } }
			public ParticleSystemScalingMode scalingMode { get { return ps.scalingModeValue; } set { ps.scalingModeValue = value; } }
			public bool playOnAwake { get { return ps.playOnAwakeValue; } set { ps.playOnAwakeValue = value; } }
			public int maxParticles { get { return ps.maxParticlesValue; } set { ps.maxParticlesValue = Math.Max(0, value); } }
		}

		public struct EmissionModule
		{
			internal ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

			public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return ps.rateValue; } set { ps.rateValue = value; } }
			public float rateOverTimeMultiplier { get { return ps.rateValue.Scalar; } set { ps.rateValue = ps.rateValue.Scaled(value); } }
			public MinMaxCurve rate { get { return ps.rateValue; } set { ps.rateValue = value; } }
			public float rateMultiplier { get { return ps.rateValue.Scalar; } set { ps.rateValue = ps.rateValue.Scaled(value); } }
			public MinMaxCurve rateOverDistance { get { return ps.rateOverDistanceValue; } set { ps.rateOverDistanceValue = value; } }
			public float rateOverDistanceMultiplier { get { return ps.rateOverDistanceValue.Scalar; } set { ps.rateOverDistanceValue = ps.rateOverDistanceValue.Scaled(value); } }
			public int burstCount { get { return 0; } }
		}

		public struct ShapeModule
		{
			internal ParticleSystem ps;
			internal ShapeModule(ParticleSystem ps) { this.ps = ps; }

			public bool enabled { get { return ps.shapeEnabled; } set { ps.shapeEnabled = value; } }
			public ParticleSystemShapeType shapeType { get { return ps.shapeTypeValue; } set { ps.shapeTypeValue = value; } }
			public float radius { get { return ps.shapeRadius; } set { ps.shapeRadius = value; } }
			public float angle { get { return ps.shapeAngle; } set { ps.shapeAngle = value; } }
			public float arc { get { return ps.shapeArc; } set { ps.shapeArc = value; } }
			public Vector3 box { get { return ps.shapeBox; } set { ps.shapeBox = value; } }
			public Vector3 scale { get { return ps.shapeBox; } set { ps.shapeBox = value; } }
		}

		public struct CollisionModule
		{
			internal ParticleSystem ps;
			internal CollisionModule(ParticleSystem ps) { this.ps = ps; }

			public bool enabled { get { return ps.collisionEnabled; } set { ps.collisionEnabled = value; } }
			public bool sendCollisionMessages { get { return ps.collisionMessages; } set { ps.collisionMessages = value; } }
		}

		// Settings (Unity's defaults for a new system).
		float durationValue = 5f;
		bool loopValue = true, prewarmValue, playOnAwakeValue = true;
		MinMaxCurve startDelayValue = new MinMaxCurve(0f);
		MinMaxCurve startLifetimeValue = new MinMaxCurve(5f);
		MinMaxCurve startSpeedValue = new MinMaxCurve(5f);
		MinMaxCurve startSizeValue = new MinMaxCurve(1f);
		MinMaxCurve startRotationValue = new MinMaxCurve(0f);
		MinMaxGradient startColorValue = new MinMaxGradient(new Color(1f, 1f, 1f, 1f));
		MinMaxCurve gravityValue = new MinMaxCurve(0f);
		ParticleSystemSimulationSpace simulationSpaceValue;
		ParticleSystemScalingMode scalingModeValue = ParticleSystemScalingMode.Local;
		float simulationSpeedValue = 1f;
		int maxParticlesValue = 1000;
		bool emissionEnabled = true;
		MinMaxCurve rateValue = new MinMaxCurve(10f);
		MinMaxCurve rateOverDistanceValue = new MinMaxCurve(0f);
		bool shapeEnabled = true;
		ParticleSystemShapeType shapeTypeValue = ParticleSystemShapeType.Cone;
		float shapeRadius = 1f, shapeAngle = 25f, shapeArc = 360f;
		Vector3 shapeBox = new Vector3(1f, 1f, 1f);
		uint randomSeedValue;
		bool autoRandomSeed = true;
		bool collisionEnabled, collisionMessages;

		// Run state; stateId is the instance it belongs to, so a copy made by Instantiate starts afresh.
		int stateId;
		bool pendingAwake, activeSeen;
		bool playing, paused, emitting;
		float simTime, playStart, emitEnd, clearedAt;
		List<float> burstDeaths = new List<float>();
		List<int> burstCounts = new List<int>();

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public ShapeModule shape { get { return new ShapeModule(this); } }
		public CollisionModule collision { get { return new CollisionModule(this); } }

		// The Unity 5 properties.
		public float duration { get { return durationValue; } }
		public bool loop { get { return loopValue; } set { loopValue = value; } }
		public bool playOnAwake { get { return playOnAwakeValue; } set { playOnAwakeValue = value; } }
		public float startDelay { get { return startDelayValue.Scalar; } set { startDelayValue = value; } }
		public float startLifetime { get { return startLifetimeValue.Scalar; } set { startLifetimeValue = value; } }
		public float startSpeed { get { return startSpeedValue.Scalar; } set { startSpeedValue = value; } }
		public float startSize { get { return startSizeValue.Scalar; } set { startSizeValue = value; } }
		public float startRotation { get { return startRotationValue.Scalar; } set { startRotationValue = value; } }
		public Color startColor { get { return startColorValue.color; } set { startColorValue = value; } }
		public float gravityModifier { get { return gravityValue.Scalar; } set { gravityValue = value; } }
		public float playbackSpeed { get { return simulationSpeedValue; } set { simulationSpeedValue = value; } }
		public int maxParticles { get { return maxParticlesValue; } set { maxParticlesValue = Math.Max(0, value); } }
		public float emissionRate { get { return rateValue.Scalar; } set { rateValue = value; } }
		public bool enableEmission { get { return emissionEnabled; } set { emissionEnabled = value; } }
		public ParticleSystemSimulationSpace simulationSpace { get { return simulationSpaceValue; } set { simulationSpaceValue = value; } }
		public uint randomSeed { get { return randomSeedValue; } set { randomSeedValue = value; } }
		public bool useAutoRandomSeed { get { return autoRandomSeed; } set { autoRandomSeed = value; } }

		public bool isPlaying { get { Touch(); return playing && !paused; } }
		public bool isPaused { get { Touch(); return paused; } }
		public bool isStopped { get { Touch(); return !playing && !paused; } }
		public bool isEmitting { get { Touch(); return playing && !paused && emitting; } }
		public int particleCount { get { Touch(); return Count(); } }
		public float time
		{
			get
			{
				Touch();
				if (!playing && !paused) return 0f;
				float t = (emitting ? simTime : emitEnd) - playStart;
				if (loopValue && durationValue > 0f) t %= durationValue;
				return Math.Max(0f, Math.Min(durationValue, t));
			}
			set { Touch(); playStart = simTime - Math.Max(0f, value); }
		}

		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Touch();
				if ((ps.playing || ps.paused) && (ps.emitting || ps.Count() > 0)) return true;
			}
			return false;
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) { ps.Touch(); ps.PlayOne(); } }
		public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			foreach (ParticleSystem ps in Systems(withChildren)) { ps.Touch(); ps.StopOne(stopBehavior); }
		}
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren)) { ps.Touch(); if (ps.playing) ps.paused = true; }
		}
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) { ps.Touch(); ps.ClearOne(); } }
		public void Emit(int count)
		{
			Touch();
			if (count <= 0) return;
			burstDeaths.Add(simTime + startLifetimeValue.Scalar);
			burstCounts.Add(count);
			if (!playing) { playing = true; emitting = false; emitEnd = playStart = simTime; }
		}
		// Fast-forwards by t seconds and leaves the system paused, as Unity does.
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }
		public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.Touch();
				if (restart) { ps.ResetRun(); ps.PlayOne(); }
				else if (!ps.playing) ps.PlayOne();
				ps.paused = false;
				ps.Step(t);
				if (ps.playing) ps.paused = true;
			}
		}

		List<ParticleSystem> Systems(bool withChildren)
		{
			List<ParticleSystem> list = new List<ParticleSystem> { this };
			if (withChildren)
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
					if (!ReferenceEquals(ps, this)) list.Add(ps);
			return list;
		}

		// Makes the run state this instance's own and plays on awake if that is due.
		void Touch()
		{
			if (stateId != GetInstanceID())
			{
				stateId = GetInstanceID();
				ResetRun();
				pendingAwake = true;
				activeSeen = false;
			}
			if (pendingAwake && gameObject != null && gameObject.activeInHierarchy)
			{
				pendingAwake = false;
				activeSeen = true;
				if (playOnAwakeValue) PlayOne();
			}
		}

		void ResetRun()
		{
			playing = paused = emitting = false;
			simTime = playStart = emitEnd = clearedAt = 0f;
			burstDeaths = new List<float>();
			burstCounts = new List<int>();
		}

		void PlayOne()
		{
			if (paused) { paused = false; if (playing) return; }
			if (playing && emitting) return;
			playing = true;
			emitting = true;
			playStart = simTime;
		}

		void StopOne(ParticleSystemStopBehavior behavior)
		{
			if (!playing && !paused) return;
			paused = false;
			if (emitting) { emitting = false; emitEnd = simTime; }
			if (behavior == ParticleSystemStopBehavior.StopEmittingAndClear) ClearOne();
			if (Count() == 0) playing = false;
		}

		void ClearOne()
		{
			clearedAt = simTime;
			burstDeaths.Clear();
			burstCounts.Clear();
			if (playing && !emitting && !paused) playing = false;
		}

		// Particles alive now: those the rate emitted within the last lifetime (after the start delay and the
		// last Clear), and the ones Emit made that haven't died; at most maxParticles.
		int Count()
		{
			if (!playing && !paused) return 0;
			float life = Math.Max(0f, startLifetimeValue.Scalar);
			float from = Math.Max(Math.Max(playStart + Math.Max(0f, startDelayValue.Scalar), clearedAt), simTime - life);
			float to = emitting ? simTime : Math.Min(emitEnd, simTime);
			float rate = emissionEnabled ? Math.Max(0f, rateValue.Scalar) : 0f;
			int n = to > from ? (int)Math.Ceiling(rate * (to - from) - 0.0001f) : 0;
			for (int i = 0; i < burstDeaths.Count; i++) if (burstDeaths[i] > simTime) n += burstCounts[i];
			return Math.Min(n, maxParticlesValue);
		}

		void Step(float dt)
		{
			if (!playing || paused) return;
			simTime += dt;
			float end = playStart + Math.Max(0f, startDelayValue.Scalar) + durationValue;
			if (emitting && !loopValue && simTime >= end) { emitting = false; emitEnd = end; }
			if (!emitting && Count() == 0) { playing = false; burstDeaths.Clear(); burstCounts.Clear(); }
		}

		// One frame (EngineHost.RenderFrame).
		internal void Advance(float deltaTime)
		{
			Touch();
			if (!gameObject.activeInHierarchy)
			{
				if (activeSeen) { activeSeen = false; ResetRun(); pendingAwake = true; }
				return;
			}
			activeSeen = true;
			Step(deltaTime * simulationSpeedValue);
			if (!collisionEnabled || !collisionMessages || !isEmitting) return;
			Vector3 d = transform.forward;
			foreach (RaycastHit2D hit in Physics2D.RaycastAll(transform.position, new Vector2(d.x, d.y), startSpeed * startLifetime, Physics2D.AllLayers))
				hit.collider.gameObject.SendMessage("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
		}

		internal bool HasParticles() { Touch(); return Count() > 0; }
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
		static Material particleDefault;

		public ParticleSystemRenderMode renderMode { get; set; }
		public ParticleSystemSortMode sortMode { get; set; }
		public float maxParticleSize { get; set; } = 0.5f;
		public float minParticleSize { get; set; }
		public float sortingFudge { get; set; }
		public float lengthScale { get; set; } = 2f;
		public float velocityScale { get; set; }
		public Mesh mesh { get; set; }
		public Material trailMaterial { get; set; }

		internal override Material DefaultMaterial()
		{
			if (particleDefault == null) { particleDefault = new Material(Shader.Find("Particles/Alpha Blended Premultiply")); particleDefault.name = "Default-Particle"; }
			return particleDefault;
		}
		internal override bool HasContent()
		{
			ParticleSystem ps = GetComponent<ParticleSystem>();
			return ps != null && ps.HasParticles();
		}
	}
}
