/*
 * States implement execute to start their work; the manager calls cleanUp before replacing a
 * state.
 */
using Telvimex.BLELib.Gatt;

namespace Telvimex.BLELib.Profile.Core
{
    public interface IState
    {
        void execute();
        void cleanUp();
    }
}
