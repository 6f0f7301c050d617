// Stand-in for Unity's misc components (AudioSource, Animation, Animator, ParticleSystem, Light, colliders, Camera) and SystemInfo: plain holders of their state.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>Plays nothing; isPlaying is true from Play() until Stop() or, for a clip that does not loop, until clip.length seconds of game time have passed.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		bool playing;
		float startedAt;

		public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class Animation : Behaviour
	{
	}

	public class Animator : Behaviour
	{
	}

	/// <summary>Emits nothing by itself: its live particles are what SetParticles last stored.</summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Color32 color;

			public Color32 startColor
			{
				get { return color; }
				set { color = value; }
			}
		}

		public int maxParticles = 1000;
		public Color startColor = Color.white;
		public float startLifetime = 5f;
		Particle[] particles = new Particle[0];

		/// <summary>Copies the live particles into the array; returns how many were copied.</summary>
		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(this.particles.Length, particles.Length);
			Array.Copy(this.particles, particles, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			var live = new Particle[Math.Max(0, Math.Min(Math.Min(size, particles.Length), maxParticles))];
			Array.Copy(particles, live, live.Length);
			this.particles = live;
		}
	}

	public enum ParticleSystemRenderMode
	{
		Billboard,
		Mesh
	}

	public class ParticleSystemRenderer : Component
	{
		public ParticleSystemRenderMode renderMode = ParticleSystemRenderMode.Billboard;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}

	public class Collider2D : Component
	{
	}

	public class Camera : Behaviour
	{
		/// <summary>Nothing is projected: the screen point is the world position.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
	}

	public static class SystemInfo
	{
		/// <summary>A stable id for this machine: a hash of its name, as hex.</summary>
		public static string deviceUniqueIdentifier { get; } =
			Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
	}
}
