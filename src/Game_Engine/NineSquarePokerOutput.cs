/*
 * Game-specific output type that adds no members to BaseOutputModel.
 */
using Rensario.ExternalGamesEngines.Common;

namespace Game_Engine
{
    public class NineSquarePokerOutput : BaseOutputModel
    {
    }
}
