/*
 * Base MonoBehaviour whose helpers let subclasses send a request through the login, game or arena
 * handler singleton. Each helper passes true as Send's fourth argument.
 */
using UnityEngine;
using creatures;

namespace Creatures
{
    public class NetBehaviour : MonoBehaviour
    {
        protected void SendLoginServer(C2S_Command rmi, Request rq, ResponseDelegate callBack, bool isCollider = false)
        {
            NetSingleton<LoginNetHandlder_Clone>.instance.Send(rmi, rq, callBack, true);
        }

        protected void SendGameServer(C2S_Command rmi, Request rq, ResponseDelegate callBack, bool isCollider = false)
        {
            NetSingleton<GameNetHandler_Clone>.instance.Send(rmi, rq, callBack, true);
        }

        protected void SendArenaServer(C2S_Command rmi, Request rq, ResponseDelegate callBack, bool isCollider = false)
        {
            NetSingleton<ArenaNetHandler_Clone>.instance.Send(rmi, rq, callBack, true);
        }
    }
}
