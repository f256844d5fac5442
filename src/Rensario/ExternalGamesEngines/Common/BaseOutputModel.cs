/*
 * Engine output that bundles a ticket, the input model and the engine state.
 */
namespace Rensario.ExternalGamesEngines.Common
{
    public abstract class BaseOutputModel
    {
        public TicketModel Ticket { get; set; }
        public InputModel Input { get; set; }
        public EngineState State { get; set; }
    }
}
