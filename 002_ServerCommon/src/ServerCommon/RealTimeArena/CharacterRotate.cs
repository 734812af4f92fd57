/*
 * A real-time arena packet whose constructor sets only its packet number, pn.
 */
using System;

namespace ServerCommon.RealTimeArena
{
    public class CharacterRotate : ProtocolHeader
    {
        public CharacterRotate()
        {
            pn = (int)RTArenaPacketType.CharacterRotate;
        }
    }
}
