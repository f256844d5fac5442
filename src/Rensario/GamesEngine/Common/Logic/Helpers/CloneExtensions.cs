using System.Collections.Generic;

namespace Rensario.GamesEngine.Common.Logic.Helpers
{
    /// <summary>
    /// Copies of collections that do not share their storage with the original
    /// </summary>
    public static class CloneExtensions
    {
        /// <summary>
        /// Returns a new list holding the same items
        /// </summary>
        public static List<T> DeepClone<T>(this List<T> list)
        {
            return new List<T>(list);
        }
    }
}
