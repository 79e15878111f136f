using System.Threading;

namespace PeldaRo.Net.Builder
{
    /// <summary>
    ///     专属Id建造器
    /// </summary>
    public class ExclusiveIdBuilder
    {
        private int _lastId;

        /// <summary>
        ///     建造器
        /// </summary>
        public static readonly ExclusiveIdBuilder Builder = new ExclusiveIdBuilder();

        private ExclusiveIdBuilder()
        {
        }

        /// <summary>
        ///     Gives a new id on each call, from any thread.
        /// </summary>
        public int Build()
        {
            return Interlocked.Increment(ref _lastId);
        }
    }
}
