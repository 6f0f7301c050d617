// Stand-in for Unity's engine core: Transform, the object tree with local and world placement (world through parents' position, scale and z rotation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// World position here uses only each transform's z rotation, so x and y angles never move a
	/// point, unlike Unity, which applies the full rotation.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 euler;

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		/// <summary>Each angle kept in [0, 360).</summary>
		public Vector3 localEulerAngles
		{
			get { return euler; }
			set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(euler.x, euler.y, euler.z); }
			set { localEulerAngles = value.eulerAngles; }
		}

		/// <summary>Setting it re-parents, keeping the world position, scale and z rotation (as SetParent).</summary>
		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value); }
		}

		public Vector3 position
		{
			get { return parentT is null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT is null ? value : parentT.InverseTransformPoint(value); }
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		/// <summary>A child by name, or a descendant by a path "child/grandchild"; inactive ones too.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) is null)
					return null;
			return t;
		}

		public void SetParent(Transform p)
		{
			if (ReferenceEquals(p, parentT))
				return;
			for (Transform a = p; a is not null; a = a.parentT)
				if (ReferenceEquals(a, this))
					return;
			Vector3 world = position, scale = WorldScale();
			float z = WorldZ();
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			Vector3 under = p is null ? new Vector3(1f, 1f, 1f) : p.WorldScale();
			localScale = new Vector3(Div(scale.x, under.x), Div(scale.y, under.y), Div(scale.z, under.z));
			localEulerAngles = new Vector3(euler.x, euler.y, z - (p is null ? 0f : p.WorldZ()));
			position = world;
			Engine.SyncTree(gameObject);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = Turn(new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z), euler.z) + localPosition;
			return parentT is null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Turn((parentT is null ? p : parentT.InverseTransformPoint(p)) - localPosition, -euler.z);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		/// <summary>
		/// The angles are added to the stored Euler angles. Unity's default Space.Self rotation
		/// composes quaternions instead, so results differ when more than one axis turns.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) =>
			localEulerAngles = new Vector3(euler.x + xAngle, euler.y + yAngle, euler.z + zAngle);

		Vector3 WorldScale()
		{
			Vector3 s = localScale, p = parentT is null ? new Vector3(1f, 1f, 1f) : parentT.WorldScale();
			return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
		}

		float WorldZ() => euler.z + (parentT is null ? 0f : parentT.WorldZ());

		static Vector3 Turn(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180.0;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		static float Wrap(float a)
		{
			a %= 360f;
			return a < 0f ? a + 360f : a;
		}
	}
}
