// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Rigidbody2D and
// Collision2D. The bodies are moved once a frame by Physics2D's plain step (Physics2D.cs): a Dynamic body
// falls with gravity * gravityScale, takes its forces and moves by its velocity until one of its own
// non-trigger colliders meets another non-trigger collider, where it stops; a Kinematic body only moves by
// its velocity; a Static one stays.
namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }
	public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }

	public sealed class Rigidbody2D : Component
	{
		RigidbodyType2D bodyTypeValue = RigidbodyType2D.Dynamic;
		Vector2 velocityValue = Vector2.zero;
		float angularVelocityValue;
		float gravityScaleValue = 1f;
		float massValue = 1f;
		bool freezeRotationValue;
		bool simulatedValue = true;
		internal Vector2 pendingForce = Vector2.zero;

		public RigidbodyType2D bodyType { get { return bodyTypeValue; } set { bodyTypeValue = value; } }
		public bool isKinematic
		{
			get { return bodyTypeValue == RigidbodyType2D.Kinematic; }
			set { bodyTypeValue = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}
		public bool simulated { get { return simulatedValue; } set { simulatedValue = value; } }
		public Vector2 velocity { get { return velocityValue; } set { velocityValue = value; } }
		public float angularVelocity { get { return angularVelocityValue; } set { angularVelocityValue = value; } }
		public float gravityScale { get { return gravityScaleValue; } set { gravityScaleValue = value; } }
		public float mass { get { return massValue; } set { massValue = value > 0f ? value : 0.0001f; } }
		public float drag { get; set; }
		public bool fixedAngle { get { return freezeRotationValue; } set { freezeRotationValue = value; } }
		public bool freezeRotation { get { return freezeRotationValue; } set { freezeRotationValue = value; } }
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (bodyTypeValue != RigidbodyType2D.Dynamic) return;
			if (mode == ForceMode2D.Impulse) velocityValue += force / massValue;
			else pendingForce += force;
		}
	}

	// What a collision callback gets: the other collider's object.
	public class Collision2D
	{
		Collider2D colliderValue;

		internal Collision2D(Collider2D collider)
		{
			colliderValue = collider;
		}

		public GameObject gameObject { get { return colliderValue != null ? colliderValue.gameObject : null; } }
		public Transform transform { get { return colliderValue != null ? colliderValue.transform : null; } }
	}
}
