// Stand-in for UnityEngine.Random: one fixed-seed generator so runs repeat; Engine.Reset re-seeds it.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        internal static void ResetState() { rng = new System.Random(0); }

        /// <summary>
        /// NextDouble never returns 1, so neither does this; Unity's value can be exactly 1.
        /// </summary>
        public static float value => (float)rng.NextDouble();
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => min + (int)(rng.NextDouble() * ((long)max - min));

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (v.sqrMagnitude > 1);
                return v;
            }
        }
    }
}
