/*
 * Minimal client request holding a stake amount and an engine input string.
 */
namespace Game_Engine
{
    public class BasicClientInput
    {
        public decimal Stake { get; set; }
        public string EngineInput { get; set; }
    }
}
