// Stand-in for the engine (UnityEngine): Bounds, an axis-aligned box (center + extents).
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		/// <summary>
		/// Read-only here; Unity's Bounds.extents also has a setter.
		/// </summary>
		public Vector3 extents { get { return m_Extents; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }

		/// <summary>Setting min keeps max where it was.</summary>
		public Vector3 min
		{
			get { return m_Center - m_Extents; }
			set { SetMinMax(value, max); }
		}

		/// <summary>Setting max keeps min where it was.</summary>
		public Vector3 max
		{
			get { return m_Center + m_Extents; }
			set { SetMinMax(min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public static bool operator ==(Bounds a, Bounds b) { return a.center == b.center && a.extents == b.extents; }
		public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if( !(other is Bounds) ) return false;
			Bounds o = (Bounds)other;
			return m_Center.Equals(o.m_Center) && m_Extents.Equals(o.m_Extents);
		}

		public override int GetHashCode() { return HashCode.Combine(m_Center, m_Extents); }

		public override string ToString()
		{
			return "Center: " + m_Center + ", Extents: " + m_Extents;
		}
	}
}
