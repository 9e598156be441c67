// Stand-in for Unity's Transform and RectTransform (UnityEngine): the hierarchy and the placement of
// an object, local and through its parents, on the object's own axes as in Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public void SetParent(Transform newParent) {
			SetParent(newParent, true);
		}

		/// <summary>
		/// With worldPositionStays, Unity also keeps the world scale by changing localScale. This
		/// stub restores only position and rotation, so localScale is left as it was.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays) {
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			gameObject.ChangeActivity(() => {
				if (parentTransform) {
					parentTransform.children.Remove(this);
				}
				parentTransform = newParent;
				if (newParent) {
					newParent.children.Add(this);
				}
			});
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			get { return parentTransform ? parentTransform.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentTransform ? parentTransform.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation {
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
		}

		internal Vector3 TransformPoint(Vector3 point) {
			Vector3 inParent = localRotation * Vector3.Scale(localScale, point) + localPosition;
			return parentTransform ? parentTransform.TransformPoint(inParent) : inParent;
		}

		internal Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 inParent = parentTransform ? parentTransform.InverseTransformPoint(point) : point;
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		/// <summary>
		/// Turns about an axis of the object's own.
		/// </summary>
		public void Rotate(Vector3 axis, float angle) {
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		/// <summary>
		/// Moves along the object's own axes.
		/// </summary>
		public void Translate(float x, float y, float z) {
			position = position + rotation * new Vector3(x, y, z);
		}

		public void LookAt(Vector3 worldPosition) {
			Vector3 forward = worldPosition - position;
			if (forward.sqrMagnitude > 0) {
				rotation = Quaternion.LookRotation(forward);
			}
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform Find(string name) {
			// Matches only a direct child's exact name, where Unity's Find also follows a
			// slash-separated path down through grandchildren.
			return children.FirstOrDefault(c => c.name == name);
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}
	}

	public class RectTransform : Transform {
	}
}
