// Stand-in for the engine's Transform: a hierarchy with local values; world position is the
// parent's world position plus the local one, and rotations are kept as set (no composition).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			// Keeps localPosition, so the world position moves with the new parent; Unity's parent
			// setter keeps the world position instead.
			set
			{
				bool was = gameObject.activeInHierarchy;
				if (!(parentTransform is null)) parentTransform.children.Remove(this);
				parentTransform = value;
				if (!(value is null)) value.children.Add(this);
				if (was != gameObject.activeInHierarchy) Engine.Propagate(gameObject, !was);
			}
		}

		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void Translate(Vector3 translation) { localPosition += translation; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
