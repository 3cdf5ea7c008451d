// Stand-in for Unity's physics components (Rigidbody, Rigidbody2D, RigidbodyConstraints, Collider, BoxCollider).
// Only a Rigidbody2D that is not kinematic moves (dropped weapons and hats fall): gravity and velocity, one step a
// frame; nothing else is simulated. AddForce adds what one physics step of that force would give (force / mass × 0.02 s)
// to velocity; other values are kept readable.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8, FreezeRotation = 112 }

	public sealed class Rigidbody : Component
	{
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 velocity { get; set; }
		public void AddForce(Vector3 force) => velocity += force * 0.02f;
	}

	public sealed class Rigidbody2D : Behaviour
	{
		public bool isKinematic { get; set; }
		public Vector2 velocity { get; set; }
		public void AddForce(Vector2 force) => velocity += force * 0.02f;
		/// The torque from the off-centre position is not modelled.
		public void AddForceAtPosition(Vector2 force, Vector2 position) => AddForce(force);

		void FixedUpdate()
		{
			if (isKinematic) return;
			velocity += new Vector2(0f, -9.81f * Time.deltaTime);
			transform.position += (Vector3)(velocity * Time.deltaTime);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
	}
}
