/*
 * Delegate types for game events: plain handlers take nothing, a bool, an int or a game state, and
 * the rest return a bool for a side, a side's GDE_RoShamBo, or a left and right pair.
 */
using Common.Define;
using Common.GameData;

namespace Framework.Core
{
    public delegate void EventHandlerParam_Empty();
    public delegate void EventHandlerParam_Bool(bool value);
    public delegate void EventHandlerParam_Int(int value);
    public delegate void EventHandlerGameState(GameFlow.StateID stateID);
    public delegate bool EventHandlerSingleRoShamBo(DefineLib.Side side, GDE_RoShamBo roShamBo);
    public delegate bool EventHandlerMultiRoShamBo(GDE_RoShamBo leftRoShamBo, GDE_RoShamBo rightRoShamBo);
    public delegate bool EventHandlerCheckMultiComet(DefineLib.Side side);
}
