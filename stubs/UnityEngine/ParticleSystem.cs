// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): ParticleSystem as play /
// pause / stop state with a particle count worked out from the emission rate (Unity's default, 10 a second)
// and the lifetime, its collision module and the old Unity 5 properties (startSize, startSpeed, ...), and
// ParticleSystemRenderer.
//
// States, as Unity has them: Play starts emitting (or resumes a paused system); Stop ends the emission, and the
// system stays playing (not isStopped) until its last particles have lived their startLifetime — Clear
// removes them at once; a system loops. playOnAwake (default on) plays a system when it is first used or first
// seen active by the frame loop, and again each time its object is activated; deactivating the object stops
// and clears it. The simulation runs in EngineHost.RenderFrame. Play, Stop, Pause and Clear act on the
// child systems too.
//
// Collisions: with the collision module enabled and sendCollisionMessages on, each frame the system is emitting
// its particles are taken to fly straight along its emission direction (the transform's forward, the cone's
// axis, seen in 2D) as far as startSpeed * startLifetime; every 2D collider on that line (any layer) gets
// OnParticleCollision sent to its GameObject's scripts, with the system's GameObject as the argument.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public sealed class ParticleSystem : Component
	{
		public struct CollisionModule
		{
			internal ParticleSystem ps;
			internal CollisionModule(ParticleSystem ps) { this.ps = ps; }

			public bool enabled { get { return ps.collisionEnabled; } set { ps.collisionEnabled = value; } }
			public bool sendCollisionMessages { get { return ps.collisionMessages; } set { ps.collisionMessages = value; } }
		}

		// Settings (Unity's defaults for a new system).
		const float Rate = 10f;
		const int MaxParticles = 1000;
		bool collisionEnabled, collisionMessages;

		// Run state; stateId is the instance it belongs to, so a copy made by Instantiate starts afresh.
		int stateId;
		bool pendingAwake, activeSeen;
		bool playing, paused, emitting;
		float simTime, playStart, emitEnd, clearedAt;

		public CollisionModule collision { get { return new CollisionModule(this); } }

		public bool playOnAwake { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float gravityModifier { get; set; }

		public bool isStopped { get { Touch(); return !playing && !paused; } }
		public bool isEmitting { get { Touch(); return playing && !paused && emitting; } }

		public void Play() { foreach (ParticleSystem ps in Systems()) { ps.Touch(); ps.PlayOne(); } }
		public void Stop() { foreach (ParticleSystem ps in Systems()) { ps.Touch(); ps.StopOne(); } }
		public void Pause()
		{
			foreach (ParticleSystem ps in Systems()) { ps.Touch(); if (ps.playing) ps.paused = true; }
		}
		public void Clear() { foreach (ParticleSystem ps in Systems()) { ps.Touch(); ps.ClearOne(); } }

		List<ParticleSystem> Systems()
		{
			List<ParticleSystem> list = new List<ParticleSystem> { this };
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
				if (playOnAwake) PlayOne();
			}
		}

		void ResetRun()
		{
			playing = paused = emitting = false;
			simTime = playStart = emitEnd = clearedAt = 0f;
		}

		void PlayOne()
		{
			if (paused) { paused = false; if (playing) return; }
			if (playing && emitting) return;
			playing = true;
			emitting = true;
			playStart = simTime;
		}

		void StopOne()
		{
			if (!playing && !paused) return;
			paused = false;
			if (emitting) { emitting = false; emitEnd = simTime; }
			if (Count() == 0) playing = false;
		}

		void ClearOne()
		{
			clearedAt = simTime;
			if (playing && !emitting && !paused) playing = false;
		}

		// Particles alive now: those the rate emitted within the last lifetime (after the last Clear); at most
		// MaxParticles.
		int Count()
		{
			if (!playing && !paused) return 0;
			float life = Math.Max(0f, startLifetime);
			float from = Math.Max(Math.Max(playStart, clearedAt), simTime - life);
			float to = emitting ? simTime : Math.Min(emitEnd, simTime);
			int n = to > from ? (int)Math.Ceiling(Rate * (to - from) - 0.0001f) : 0;
			return Math.Min(n, MaxParticles);
		}

		void Step(float dt)
		{
			if (!playing || paused) return;
			simTime += dt;
			if (!emitting && Count() == 0) playing = false;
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
			Step(deltaTime);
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
