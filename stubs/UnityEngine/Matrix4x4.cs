// Part of the plain stand-in for the Unity engine: 4x4 matrices (column vectors, row-major indexing).
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		[InlineArray(16)] struct Cells { float e; }
		Cells m;

		public float this[int row, int col] { get => m[row * 4 + col]; set => m[row * 4 + col] = value; }

		public static Matrix4x4 zero => new Matrix4x4();
		public static Matrix4x4 identity
		{
			get { var r = new Matrix4x4(); for (int i = 0; i < 4; i++) r[i, i] = 1f; return r; }
		}

		// Gauss-Jordan elimination with partial pivoting; a singular matrix gives zero.
		public Matrix4x4 inverse
		{
			get
			{
				Matrix4x4 a = this, inv = identity;
				for (int c = 0; c < 4; c++)
				{
					int p = c;
					for (int r = c + 1; r < 4; r++) if (MathF.Abs(a[r, c]) > MathF.Abs(a[p, c])) p = r;
					if (MathF.Abs(a[p, c]) < 1e-12f) return zero;
					for (int k = 0; k < 4; k++)
					{
						(a[c, k], a[p, k]) = (a[p, k], a[c, k]);
						(inv[c, k], inv[p, k]) = (inv[p, k], inv[c, k]);
					}
					float d = a[c, c];
					for (int k = 0; k < 4; k++) { a[c, k] /= d; inv[c, k] /= d; }
					for (int r = 0; r < 4; r++)
					{
						if (r == c) continue;
						float f = a[r, c];
						for (int k = 0; k < 4; k++) { a[r, k] -= f * a[c, k]; inv[r, k] -= f * inv[c, k]; }
					}
				}
				return inv;
			}
		}

		public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
			this[0, 0] * p.x + this[0, 1] * p.y + this[0, 2] * p.z + this[0, 3],
			this[1, 0] * p.x + this[1, 1] * p.y + this[1, 2] * p.z + this[1, 3],
			this[2, 0] * p.x + this[2, 1] * p.y + this[2, 2] * p.z + this[2, 3]);

		/// <summary>
		/// Compares all sixteen cells exactly, unlike Unity, whose matrix equality compares column
		/// by column within a small tolerance.
		/// </summary>
		public static bool operator ==(Matrix4x4 a, Matrix4x4 b)
		{
			for (int i = 0; i < 16; i++) if (a.m[i] != b.m[i]) return false;
			return true;
		}
		public static bool operator !=(Matrix4x4 a, Matrix4x4 b) => !(a == b);
		public override bool Equals(object o) => o is Matrix4x4 b && this == b;
		public override int GetHashCode() => HashCode.Combine(m[0], m[5], m[10], m[15]);
	}
}
