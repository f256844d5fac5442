/*
 * Wraps the engine's last state as a single string.
 */
namespace Rensario.ExternalGamesEngines.Common
{
    public class EngineState
    {
        public string LastEngineState { get; set; }
    }
}
