/*
 * Extra data returned to the client, holding the side bet responses.
 */
using Assets.Scripts.Data_Containers.Game_Engine_Data;

namespace Game_Engine
{
    public class ReturnedExtraData
    {
        public SideBetResponse[] SideBetsResponses { get; set; }
    }
}
