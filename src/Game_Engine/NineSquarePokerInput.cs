/*
 * Game-specific input type that adds no members to the shared InputModel.
 */
using Rensario.ExternalGamesEngines.Common;

namespace Game_Engine
{
    public class NineSquarePokerInput : InputModel
    {
    }
}
