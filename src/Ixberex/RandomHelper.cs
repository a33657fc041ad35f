namespace Ixberex
{
    public static class RandomHelper
    {
        /// <summary>
        /// Seeds UnityEngine.Random, which the game draws all its random numbers from.
        /// </summary>
        public static int seed
        {
            set { UnityEngine.Random.InitState(value); }
        }
    }
}
