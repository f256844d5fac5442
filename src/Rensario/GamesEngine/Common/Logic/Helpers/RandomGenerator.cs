using System;

namespace Rensario.GamesEngine.Common.Logic.Helpers
{
    /// <summary>
    /// Random numbers for dealing, from one shared source
    /// </summary>
    public static class RandomGenerator
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// Returns a random number from min to max, both included
        /// </summary>
        public static int RandomNumber(int min, int max)
        {
            lock (random)
            {
                return random.Next(min, max + 1);
            }
        }
    }
}
