/*
 * Shared engine input: the chosen stake, the allowed stakes, the engine input, the previous engine
 * state as a string, and extra data.
 */
using System.Collections.Generic;

namespace Rensario.ExternalGamesEngines.Common
{
    public abstract class InputModel
    {
        public decimal Stake { get; set; }
        public List<decimal> PossibleStakes { get; set; }
        public string EngineInput { get; set; }
        public string LastEngineState { get; set; }
        public string ExtraData { get; set; }
    }
}
