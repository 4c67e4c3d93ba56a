/*
 * Names inbound message kinds; UNKN equals zero, so an unset value reads as UNKN.
 */
namespace Game.Protocol.Inbound
{
    public enum InboundMessageType
    {
        UNKN = 0,

        GAME,

        PREP,

        QUIZ,

        ANSW,

        THEY,

        TRUE,
        
        TIME,

        GOTO,
        
        OVER,

        PUxx,

        ATxx
    }
}
