/*
 * Contract for an engine adapter whose Init and Action each take an input model and return an
 * output model.
 */
namespace Rensario.ExternalGamesEngines.Common
{
    public interface IBaseAdapter
    {
        BaseOutputModel Init(InputModel input);

        BaseOutputModel Action(InputModel input);
    }
}
