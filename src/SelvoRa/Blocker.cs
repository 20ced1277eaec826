namespace SelvoRa
{
	using SelvoRa.Misc;
	using UnityEngine;

	public class Blocker : MonoBehaviour
	{
		#region CONSTANTS

		/// <summary> A multiplier for fixing a separation bug. </summary>
		private const float SEPARATION_MULTIPLIER = 1.5f;

		#endregion

		#region METHODS

		private void OnCollisionEnter2D(Collision2D collision)
		{
			Circle circle = collision.gameObject.GetComponent<Circle>();

			// Reflection vector
			Vector2 p = circle.Direction;

			// Normal vector
			ContactPoint2D[] contactPoints = new ContactPoint2D[1];
			// Only the first contact gives the normal; any other contacts are ignored.
			collision.GetContacts(contactPoints);
			Vector2 n = contactPoints[0].normal.normalized;

			// Circle reflection vector
			Vector2 r = Vector2.Reflect(p, n).normalized;
			// Rotates the clean reflection by the manager's angle. The rotated direction is kept
			// only when its dot product with n is negative; otherwise the plain reflection stands.
			Vector2 randomDirection = Quaternion.AngleAxis(Singleton<CircleManager>.Instance.RandomReflectionAngle, Vector3.forward) * r;
			if (Vector2.Dot(n, randomDirection) < 0)
			{
				r = randomDirection.normalized;
			}
			circle.Direction = r;
		}

		private void OnCollisionStay2D(Collision2D collision)
		{
			// In case of bug, push out along the collision normal.

			for (int i = 0; i < collision.contacts.Length; i++)
			{
				// Each contact adds its own push of 1.5 times its separation, so several contacts
				// in one step add up.
				collision.transform.position += (Vector3)collision.contacts[i].normal * collision.contacts[i].separation * SEPARATION_MULTIPLIER;
			}
		}

		#endregion
	}
}
