/*
 * Requires each inbound message to report its InboundMessageType through Type.
 */
using System;

namespace Game.Protocol.Inbound
{
	public interface IInboundMessage
	{
		InboundMessageType Type { get; }
	}
}
