// Stand-in for Unity's built-in components: Renderer/MeshRenderer (per-renderer material instances as
// in Unity), Collider, Rigidbody (integrated by the frame loop through StepPhysics), AudioSource
// (silent; playing until stopped), ParticleSystem (counts emitted particles), Animation
// (a clip plays for a fixed half second), Light, Camera (Camera.main, perspective projection,
// Render draws nothing), TextMesh, and the script attributes the game uses.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				// Arrays are replaced, never changed in place, so a copied renderer never shares edits.
				Material[] a = m_materials.Length > 0 ? (Material[])m_materials.Clone() : new Material[1];
				a[0] = value;
				m_materials = a;
			}
		}

		/// <summary>As in Unity, reading material gives this renderer its own copy of the shared
		/// material the first time ("Name (Instance)"); later reads give the same copy.</summary>
		public Material material
		{
			get { InstantiateMaterials(1); return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		void InstantiateMaterials(int count)
		{
			Material[] a = null;
			for (int i = 0; i < Math.Min(count, m_materials.Length); i++)
			{
				Material m = m_materials[i];
				if (ReferenceEquals(m, null) || ReferenceEquals(m.instanceOwner, this)) continue;
				if (a == null) a = (Material[])m_materials.Clone();
				a[i] = new Material(m) { name = m.name + " (Instance)", instanceOwner = this };
			}
			if (a != null) m_materials = a;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	/// <summary>A point mass moved by the frame loop: forces added between steps are applied at the
	/// next StepPhysics, then gravity, drag and the velocity. The inertia about every axis is taken
	/// as the mass, so a torque impulse T changes angularVelocity (radians/s) by T/mass.</summary>
	public class Rigidbody : Component
	{
		internal static readonly Vector3 Gravity = new Vector3(0, -9.81f, 0);

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1;
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;

		Vector3 m_deltaV, m_accel, m_deltaW, m_angAccel;

		float SafeMass { get { return Math.Max(mass, 1e-7f); } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: m_accel += force / SafeMass; break;
				case ForceMode.Acceleration: m_accel += force; break;
				case ForceMode.Impulse: m_deltaV += force / SafeMass; break;
				case ForceMode.VelocityChange: m_deltaV += force; break;
			}
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: m_angAccel += torque / SafeMass; break;
				case ForceMode.Acceleration: m_angAccel += torque; break;
				case ForceMode.Impulse: m_deltaW += torque / SafeMass; break;
				case ForceMode.VelocityChange: m_deltaW += torque; break;
			}
		}

		/// <summary>One physics step of dt seconds; the frame loop calls it for every active rigidbody
		/// after FixedUpdate.</summary>
		internal void StepPhysics(float dt)
		{
			Vector3 dv = m_deltaV, acc = m_accel, dw = m_deltaW, angAcc = m_angAccel;
			m_deltaV = m_accel = m_deltaW = m_angAccel = Vector3.zero;
			if (dt <= 0) return;

			Vector3 v = velocity + dv + acc * dt;
			if (useGravity) v += Gravity * dt;
			velocity = v;

			Vector3 w = angularVelocity + dw + angAcc * dt;
			w *= Mathf.Clamp01(1 - angularDrag * dt);
			// Unity's default maximum angular velocity, 7 radians/s.
			if (w.magnitude > 7) w = w.normalized * 7;
			angularVelocity = w;

			Transform t = transform;
			t.position += v * dt;
			float degrees = w.magnitude * dt * Mathf.Rad2Deg;
			if (degrees > 0) t.rotation = Quaternion.AngleAxis(degrees, w) * t.rotation;
		}
	}

	/// <summary>Silent: Play starts it and it plays until Stop (a clip's length is not timed). A
	/// disabled or inactive source does not play, as in Unity.</summary>
	public class AudioSource : Behaviour
	{
		bool m_playing;
		/// <summary>Stand-in extra: how many times Play started this source.</summary>
		public int playCount { get; private set; }

		bool Live { get { return enabled && (gameObject == null || gameObject.activeInHierarchy); } }

		public bool isPlaying
		{
			get
			{
				if (m_playing && !Live) m_playing = false;
				return m_playing;
			}
		}
		public void Play()
		{
			if (!Live) return;
			m_playing = true;
			playCount++;
		}
		public void Stop() { m_playing = false; }
	}

	/// <summary>Emit adds particles to particleCount; they do not expire.</summary>
	public class ParticleSystem : Component
	{
		public int particleCount { get; private set; }
		public void Emit(int count) { if (count > 0) particleCount += count; }
	}

	/// <summary>Legacy animation: a clip started by Play plays for ClipLength seconds of Time.time.</summary>
	public class Animation : Behaviour
	{
		public const float ClipLength = 0.5f;
		string m_clip;
		float m_endTime;

		public bool isPlaying { get { return m_clip != null && Time.time < m_endTime; } }
		public bool IsPlaying(string name) { return isPlaying && m_clip == name; }
		public bool Play(string animation)
		{
			m_clip = animation;
			m_endTime = Time.time + ClipLength;
			return true;
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1;
		public float range { get; set; } = 10;
	}

	/// <summary>A perspective camera (vertical fieldOfView, looking along its +Z). Render draws nothing.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public RenderTexture targetTexture { get; set; }

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public int pixelWidth { get { return !ReferenceEquals(targetTexture, null) ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return !ReferenceEquals(targetTexture, null) ? targetTexture.height : Screen.height; } }
		public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1; } }

		public void Render()
		{
		}

		/// <summary>x and y 0..1 across the view (0,0 bottom-left); z is the depth in world units in
		/// front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(0.5f + 0.5f * p.x / (halfHeight * aspect), 0.5f + 0.5f * p.y / halfHeight, p.z);
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}
}
