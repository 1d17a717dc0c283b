// Stand-in for the Unity engine: Physics, queries against collider boxes and the fixed step that moves rigidbodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		private static Vector3 sGravity = new Vector3(0f, -9.81f, 0f);

		// Pairs of colliders touching after the last step, to tell a contact's first step from the next ones.
		private static readonly Dictionary<ColliderPair, bool> sTouching = new Dictionary<ColliderPair, bool>();

		public static Vector3 gravity { get { return sGravity; } set { sGravity = value; } }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
		}

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity) {
			RaycastHit ignored;
			return Raycast(ray.origin, ray.direction, out ignored, maxDistance);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
			RaycastHit[] hits = Cast(origin, direction.normalized, maxDistance);
			if (hits.Length == 0) {
				hitInfo = new RaycastHit();
				return false;
			}
			hitInfo = hits[0];
			return true;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) {
			RaycastHit ignored;
			return Raycast(origin, direction, out ignored, maxDistance);
		}

		// Every collider along the ray, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity) {
			return Cast(ray.origin, ray.direction, maxDistance);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) {
			return Cast(origin, direction.normalized, maxDistance);
		}

		// True when a collider lies on the segment from start to end.
		public static bool Linecast(Vector3 start, Vector3 end) {
			RaycastHit ignored;
			return Linecast(start, end, out ignored);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) {
			Vector3 segment = end - start;
			float length = segment.magnitude;
			hitInfo = new RaycastHit();
			if (length == 0f) {
				return false;
			}
			RaycastHit[] hits = Cast(start, segment / length, length);
			if (hits.Length == 0) {
				return false;
			}
			hitInfo = hits[0];
			return true;
		}

		// Every collider whose box comes within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			List<Collider> found = new List<Collider>();
			foreach (Collider collider in LiveColliders()) {
				if (collider.bounds.SqrDistance(position) <= radius * radius) {
					found.Add(collider);
				}
			}
			return found.ToArray();
		}

		private static List<Collider> LiveColliders() {
			List<Collider> live = new List<Collider>();
			foreach (Collider collider in Object.FindObjectsOfType<Collider>()) {
				if (collider.IsLive) {
					live.Add(collider);
				}
			}
			return live;
		}

		private static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float maxDistance) {
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude == 0f) {
				return hits.ToArray();
			}
			foreach (Collider collider in LiveColliders()) {
				RaycastHit hit;
				if (collider.Cast(origin, direction, maxDistance, out hit)) {
					hits.Add(hit);
				}
			}
			// A stable sort, so colliders at the same distance keep their order.
			RaycastHit[] unsorted = hits.ToArray();
			int[] order = new int[unsorted.Length];
			for (int i = 0; i < order.Length; i++) {
				order[i] = i;
			}
			Array.Sort(order, (a, b) => {
				int byDistance = unsorted[a].distance.CompareTo(unsorted[b].distance);
				return byDistance != 0 ? byDistance : a.CompareTo(b);
			});
			RaycastHit[] result = new RaycastHit[unsorted.Length];
			for (int i = 0; i < order.Length; i++) {
				result[i] = unsorted[order[i]];
			}
			return result;
		}

		// Forgets the contacts of earlier runs (for a reset between tests).
		internal static void Reset() {
			sTouching.Clear();
			sGravity = new Vector3(0f, -9.81f, 0f);
		}

		// One fixed step: moves the rigidbodies, then sends OnCollisionEnter/OnTriggerEnter to both sides of each
		// contact that began this step and OnCollisionExit/OnTriggerExit to both sides of each that ended.
		internal static void Simulate(float dt) {
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) {
				if (body != null && body.gameObject != null && body.gameObject.activeInHierarchy) {
					body.Step(dt, sGravity);
				}
			}

			List<Collider> colliders = LiveColliders();
			Bounds[] boxes = new Bounds[colliders.Count];
			Rigidbody[] bodies = new Rigidbody[colliders.Count];
			for (int i = 0; i < colliders.Count; i++) {
				boxes[i] = colliders[i].bounds;
				bodies[i] = colliders[i].attachedRigidbody;
			}

			List<Action> messages = new List<Action>();
			HashSet<ColliderPair> stillTouching = new HashSet<ColliderPair>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					if (!boxes[i].Intersects(boxes[j])) {
						continue;
					}
					ColliderPair pair = new ColliderPair(colliders[i], colliders[j]);
					if (sTouching.ContainsKey(pair)) {
						stillTouching.Add(pair);
						continue;
					}
					bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
					if (!CanTouch(bodies[i], bodies[j], trigger)) {
						continue;
					}
					stillTouching.Add(pair);
					sTouching[pair] = trigger;
					QueueContact(messages, colliders[i], colliders[j], boxes[i], boxes[j], bodies[i], bodies[j], trigger, true);
				}
			}

			List<ColliderPair> ended = new List<ColliderPair>();
			foreach (KeyValuePair<ColliderPair, bool> entry in sTouching) {
				if (!stillTouching.Contains(entry.Key)) {
					ended.Add(entry.Key);
				}
			}
			foreach (ColliderPair pair in ended) {
				bool trigger = sTouching[pair];
				sTouching.Remove(pair);
				// A collider destroyed, disabled or deactivated leaves without a message.
				if (!pair.First.IsLive || !pair.Second.IsLive) {
					continue;
				}
				Bounds firstBox = pair.First.bounds;
				Bounds secondBox = pair.Second.bounds;
				QueueContact(messages, pair.First, pair.Second, firstBox, secondBox, pair.First.attachedRigidbody, pair.Second.attachedRigidbody, trigger, false);
			}

			foreach (Action message in messages) {
				message();
			}
		}

		// Contacts need a rigidbody on one side; a solid contact needs one that is not kinematic.
		private static bool CanTouch(Rigidbody first, Rigidbody second, bool trigger) {
			if (first == second) {
				return false;
			}
			if (trigger) {
				return first != null || second != null;
			}
			return (first != null && !first.isKinematic) || (second != null && !second.isKinematic);
		}

		private static void QueueContact(List<Action> messages, Collider first, Collider second, Bounds firstBox, Bounds secondBox, Rigidbody firstBody, Rigidbody secondBody, bool trigger, bool begins) {
			if (trigger) {
				string name = begins ? "OnTriggerEnter" : "OnTriggerExit";
				QueueMessage(messages, first, firstBody, name, second);
				QueueMessage(messages, second, secondBody, name, first);
				return;
			}
			string collisionName = begins ? "OnCollisionEnter" : "OnCollisionExit";
			Vector3 firstVelocity = firstBody != null ? firstBody.velocity : Vector3.zero;
			Vector3 secondVelocity = secondBody != null ? secondBody.velocity : Vector3.zero;
			Vector3[] points = ContactPoints(firstBox, secondBox);
			QueueMessage(messages, first, firstBody, collisionName,
				new Collision(second, MakeContacts(points, SeparatingNormal(firstBox, secondBox, true), first, second), firstVelocity - secondVelocity));
			QueueMessage(messages, second, secondBody, collisionName,
				new Collision(first, MakeContacts(points, SeparatingNormal(secondBox, firstBox, false), second, first), secondVelocity - firstVelocity));
		}

		// Sends to the collider's GameObject, and to its rigidbody's GameObject when that is another one.
		private static void QueueMessage(List<Action> messages, Collider receiver, Rigidbody body, string name, object argument) {
			GameObject target = receiver.gameObject;
			messages.Add(() => {
				if (target != null) {
					target.SendMessage(name, argument, SendMessageOptions.DontRequireReceiver);
				}
			});
			if (body != null && body.gameObject != target) {
				GameObject bodyTarget = body.gameObject;
				messages.Add(() => {
					if (bodyTarget != null) {
						bodyTarget.SendMessage(name, argument, SendMessageOptions.DontRequireReceiver);
					}
				});
			}
		}

		private static ContactPoint[] MakeContacts(Vector3[] points, Vector3 normal, Collider thisCollider, Collider otherCollider) {
			ContactPoint[] contacts = new ContactPoint[points.Length];
			for (int i = 0; i < points.Length; i++) {
				contacts[i] = new ContactPoint(points[i], normal, thisCollider, otherCollider);
			}
			return contacts;
		}

		// The four corners, in x and y at the middle z, of the box where the two boxes overlap.
		private static Vector3[] ContactPoints(Bounds first, Bounds second) {
			Vector3 low = Vector3.Max(first.min, second.min);
			Vector3 high = Vector3.Min(first.max, second.max);
			float z = (low.z + high.z) / 2f;
			return new Vector3[] {
				new Vector3(low.x, low.y, z),
				new Vector3(high.x, low.y, z),
				new Vector3(low.x, high.y, z),
				new Vector3(high.x, high.y, z)
			};
		}

		// Along the axis where the boxes overlap least, pointing from the second box towards the first
		// (for boxes level on that axis, the caller picks the sign).
		private static Vector3 SeparatingNormal(Bounds first, Bounds second, bool upWhenLevel) {
			Vector3 low = Vector3.Max(first.min, second.min);
			Vector3 high = Vector3.Min(first.max, second.max);
			int axis = 0;
			float least = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float depth = high[i] - low[i];
				if (depth < least) {
					least = depth;
					axis = i;
				}
			}
			Vector3 normal = Vector3.zero;
			normal[axis] = first.center[axis] > second.center[axis] || (first.center[axis] == second.center[axis] && upWhenLevel) ? 1f : -1f;
			return normal;
		}

		private struct ColliderPair : IEquatable<ColliderPair>
		{
			public readonly Collider First;
			public readonly Collider Second;

			public ColliderPair(Collider first, Collider second) {
				First = first;
				Second = second;
			}

			// The same pair in either order.
			public bool Equals(ColliderPair other) {
				return (ReferenceEquals(First, other.First) && ReferenceEquals(Second, other.Second))
					|| (ReferenceEquals(First, other.Second) && ReferenceEquals(Second, other.First));
			}

			public override bool Equals(object other) {
				return other is ColliderPair && Equals((ColliderPair)other);
			}

			public override int GetHashCode() {
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(First) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(Second);
			}
		}
	}
}
