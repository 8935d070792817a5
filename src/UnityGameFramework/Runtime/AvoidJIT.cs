/*
 * These generic dictionary types are built here only so they exist in builds that cannot generate
 * code at run time; nothing in the class calls this private method.
 */
using GameFramework.Event;
using System.Collections.Generic;
using GameFramework.Network;
using GameFramework.Fsm;


namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// 避免JIT在IOS下报错。
    /// </summary>
    internal static class AvoidJIT
    {
        private static void NeverCalledMethod()
        {
            new Dictionary<int, System.EventHandler<GameEventArgs>>();
            new Dictionary<int, System.EventHandler<Packet>>();
            new Dictionary<int, FsmEventHandler<GameFramework.Procedure.IProcedureManager>>();
        }
    }
}
