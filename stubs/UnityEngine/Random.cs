// Part of the plain stand-in for the Unity engine: random numbers from one shared generator.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();
		public static float value => rng.Next() / (float)(int.MaxValue - 1);
		public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;
		public static float Range(float min, float max) => min + (max - min) * value;
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
