/*
 * Runs a TCP game-server session on two background threads. StartProtocol moves the state from
 * Init to Starting and starts a send thread, which connects, marks the session Running, writes an
 * auth message and a time probe, then starts a receive thread. Send queues outbound messages and
 * wakes the send thread to write them. The receive thread parses server messages, handles time and
 * goto messages itself, and queues the rest for Peek and Receive. Both loops run while the shared
 * volatile state is Running, and a goto from either side reconnects from the send thread's finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Commons;
using Commons.Logging;
using Game.Protocol;
using Game.Protocol.Inbound;
using Game.Protocol.Outbound;

namespace Game.Services
{
	public sealed class GameProtocolManager : IGameProtocolManager
	{
		private const string TAG = "GameProtocol";
		
		private static readonly Encoding encodingUtf8 = Encoding.UTF8;
		private static readonly DebugLogger Log = Services.Current.DebugLogger;
		
		private string hostname = "gameserver.example";
		private int port = 5555;
		
		public bool Ready
		{
			// Starting counts as ready, so callers can Send before the connection is up; the event
			// stays signaled, and the queued messages go out on the send loop's first pass.
			get { return this.state == GameState.Running || this.state == GameState.Starting; }
		}

		public bool Error
		{
			get { return this.state == GameState.Error; }
		}

		public Exception Exception
		{
			get { return this.exception; }
		}

		private TcpClient tcpClient;
		private Thread receiveThread;
		private Thread sendThread;

		private AuthMessage authMessage;
		private GotoMessage? gotoMessage;
		/// <summary>
		/// Volatile because the caller, send, receive and shutdown threads all read and write it
		/// without a lock.
		/// </summary>
		private volatile GameState state = GameState.Init;
		private Exception exception;

		private readonly Queue<IInboundMessage> receiveQueue = new Queue<IInboundMessage>(5);
		private readonly Queue<IOutboundMessage> sendQueue = new Queue<IOutboundMessage>(5);
		/// <summary>
		/// Only the send thread touches this queue, so messages are moved here under
		/// sendQueueAccess and serialized after releasing it, and Send is not blocked by socket
		/// writes.
		/// </summary>
		private readonly Queue<IOutboundMessage> sendBackQueue = new Queue<IOutboundMessage>(5);
		/// <summary>
		/// Used as a mutex: it starts signaled, so one WaitOne succeeds, and each holder calls Set
		/// to release it.
		/// </summary>
		private readonly AutoResetEvent sendQueueAccess = new AutoResetEvent(true);
		/// <summary>
		/// Wakes the send loop. Send, SwapProtocol, EndProtocol and an inbound goto set it so the
		/// loop can recheck the state.
		/// </summary>
		private readonly AutoResetEvent sendDataAvailable = new AutoResetEvent(false);

		#region Interface implementation
		public void StartProtocol(string hostname, int port, long gameId, long playerId)
		{
			if (this.state != GameState.Init)
				return;

			Init(hostname, port, gameId, playerId);
		}

		public void SwapProtocol(string hostname, int port, long gameId, long playerId)
		{
			if (this.state != GameState.Running)
				return;

			// The new session keeps the game and player ids of the current auth message. Once the
			// send loop sees Starting it exits, and its finally block reconnects using this
			// message.
			this.gotoMessage = new GotoMessage(hostname, port, this.authMessage.GameId, this.authMessage.PlayerId);
			this.state = GameState.Starting;
			this.sendDataAvailable.Set();
		}

		public void EndProtocol()
		{
			if (this.state == GameState.Init || this.state == GameState.Stopping)
				return;

			this.state = GameState.Stopping;
			this.sendDataAvailable.Set();

			// Teardown runs on its own thread because it joins the send thread, which must first
			// wake, write its gone message and exit. ProtocolEnded then returns the state to Init,
			// so StartProtocol works again.
			new ProtocolShutdown(this, this.receiveThread, this.sendThread, this.tcpClient).ShutdownAsync();
			
			this.receiveThread = null;
			this.sendThread = null;
			this.tcpClient = null;
		}

		public TimeSpan ServerTimeOffset { get; private set; }

		public int MessagesAvailable
		{ 
			get { return this.receiveQueue.Count; }
		}

		public IInboundMessage Peek()
		{
			lock (this.receiveQueue) {
				// Queue.Peek and Dequeue throw InvalidOperationException on an empty queue, so
				// callers check MessagesAvailable first.
				return this.receiveQueue.Peek();
			}
		}

		public IInboundMessage Receive()
		{
			lock (this.receiveQueue) {
				return this.receiveQueue.Dequeue();
			}
		}

		/// <summary>
		/// Both messages are queued under a single hold of sendQueueAccess, so they reach the send
		/// thread together and in order.
		/// </summary>
		public void Send(IOutboundMessage firstMessage, IOutboundMessage secondMessage = null)
		{
			this.sendQueueAccess.WaitOne();
			
			this.sendQueue.Enqueue(firstMessage);
			if (secondMessage != null)
				this.sendQueue.Enqueue(secondMessage);
			
			this.sendQueueAccess.Set();
			this.sendDataAvailable.Set();
		}
		#endregion

		private void ProtocolEnded()
		{
			this.state = GameState.Init;
		}

		private enum GameState
		{
			Init = 0,
			Starting = 1,
			Running = 2,
			Stopping = 3,
			Error = 4
		}

		private class ProtocolShutdown {
			
			private readonly Thread receiveThread;
			private readonly Thread sendThread;
			private readonly TcpClient tcpClient;
			private readonly GameProtocolManager manager;
			
			public ProtocolShutdown(GameProtocolManager manager, Thread receiveThread, Thread sendThread, TcpClient tcpClient)
			{
				this.manager = manager;
				this.receiveThread = receiveThread;
				this.sendThread = sendThread;
				this.tcpClient = tcpClient;
			}

			public void ShutdownAsync()
			{
				new Thread(Shutdown).Start();
			}

			public void Shutdown()
			{
				if (this.receiveThread != null)
				{
					try
					{
						// The receive thread is aborted rather than joined because it may be
						// blocked in a read; ReceiveThread_Start swallows the abort.
						this.receiveThread.Abort();
					}
					catch (Exception) { }
				}
				
				if (this.sendThread != null)
				{
					try
					{
						// The send thread exits on its own after writing the gone message, so the
						// socket is closed only once it is joined.
						this.sendThread.Join();
					}
					catch (Exception) { }
				}
				
				try
				{
					this.tcpClient.Close();
				}
				catch (Exception) { }

				// Null when the send thread performs a swap itself, so the state is not reset to
				// Init after Init has set it to Starting.
				if (this.manager != null)
				{
					this.manager.ProtocolEnded();
				}
			}
		}

		private void Init(string hostname, int port, long gameId, long playerId) {
			this.state = GameState.Starting;
			this.gotoMessage = null;
			this.authMessage = new AuthMessage(gameId, playerId, AppConfig.GameProtocolVersion);

			this.hostname = hostname;
			this.port = port;
			
			this.tcpClient = new TcpClient();
			
			this.sendThread = new Thread(this.SendThread_Start) { IsBackground = true };
			this.sendThread.Start();
		}
		
		private void SendThread_Start()
		{
			try
			{
				try
				{
					// A failed connect reaches the outer catch, which stores the exception and
					// sets Error.
					this.tcpClient.Connect(this.hostname, this.port);
				}
				catch (SocketException)
				{
					throw;
				}
				
				var stream = this.tcpClient.GetStream();
				
				this.state = GameState.Running;
				this.SendThread_Run();
			}
			catch (Exception ex)
			{
				/* do not process exception, because the port has been forcibly closed from ProtocolShutdown */
				if (ex is ThreadAbortException || ex.InnerException != null && ex.InnerException is ThreadAbortException)
				{}
				else
				{
					this.exception = ex;
					this.state = GameState.Error;
				}
			}
			finally
			{}
		}

		private void SendThread_Run() {
			
			var writer = new BigEndianBinaryWriter(new BufferedStream(this.tcpClient.GetStream(), 32), encodingUtf8);
			
			// Send the authentication/start message
			this.authMessage.Serialize(writer);
			
			// Send time for network latency calculation
			new Protocol.Outbound.TimeMessage(TimeMessageType.Sender).Serialize(writer);
			// Recorded after the probe is serialized; any value above DateTime.MinValue marks a
			// time reply as pending.
			this.timeMessageDateTime = DateTime.UtcNow;
			
			writer.Flush();
			
			// Allow for server response / pings
			this.receiveThread = new Thread(this.ReceiveThread_Start) { IsBackground = true };
			// Started only after auth is written and the state is Running, so its loop starts
			// reading.
			this.receiveThread.Start();

			try
			{
				// Routine to send messages
				while (this.state == GameState.Running)
				{
					// Blocks until there is data available
					this.sendDataAvailable.WaitOne();
					
					// The event also fires for state changes, so the state is checked again before
					// draining.
					if (this.state != GameState.Running)
						break;

					this.sendQueueAccess.WaitOne();
					while (this.sendQueue.Count > 0)
					{
						// Move all enqueued messages to send back
						this.sendBackQueue.Enqueue(this.sendQueue.Dequeue());
					}
					this.sendQueueAccess.Set();
					
					// In case other thread swapped before it could transfer messages to sendBackQueue
					if (this.sendBackQueue.Count == 0) continue;
					
					// Empty the sendBackQueue & send the messages
					while (this.sendBackQueue.Count > 0)
					{
						try
						{
							var message = this.sendBackQueue.Peek();
							message.Serialize(writer);
						}
						catch (Exception)
						{}
						finally
						{
							// Dequeued in finally, so a message that throws while serializing is
							// dropped and cannot stall the loop.
							this.sendBackQueue.Dequeue();
						}
					}

					writer.Flush();
				}
			}
			finally
			{
				// Notify gone & flush
				var message = new GoneMessage();
				// Written on every exit from the loop, including stop and swap.
				message.Serialize(writer);
				writer.Flush();

				// Swap the protocol if we requested swap and it was received within stream timeout
				if (this.state == GameState.Starting && this.gotoMessage.HasValue) {
					var msg = this.gotoMessage.Value;
					this.gotoMessage = null;
					
					// Aborts the old receive thread and closes the old socket without a join,
					// since this thread is the caller. Init then starts a fresh send thread, and
					// this thread ends.
					new ProtocolShutdown(null, this.receiveThread, null, this.tcpClient).Shutdown();
					Init(msg.Host, msg.Port, msg.GameId, msg.PlayerId);
				}
			}
		}

		private DateTime timeMessageDateTime = DateTime.MinValue;
		
		private void ReceiveThread_Start()
		{
			try
			{
				this.ReceiveThread_Run();
			}
			catch (Exception ex)
			{
				/* do not process exception, because the port has been forcibly closed from ProtocolShutdown */
				if (ex is ThreadAbortException || ex.InnerException != null && ex.InnerException is ThreadAbortException)
				{}
				else
				{
					this.exception = ex;
					this.state = GameState.Error;
				}
			}
			finally
			{}
		}

		private void ReceiveThread_Run() {
			
			var reader = new ServerMessageReader(new BigEndianBinaryReader(tcpClient.GetStream(), encodingUtf8));
			while (this.state == GameState.Running)
			{
				try
				{
					var message = reader.ReadNext(this.ServerTimeOffset);
					switch (message.Type)
					{
						case InboundMessageType.UNKN:
							break;
						case InboundMessageType.TIME:
							// if there is a time message waiting to be received
							if (this.timeMessageDateTime > DateTime.MinValue)
							{
								var clientResponse = DateTime.UtcNow;
								var clientRequest = this.timeMessageDateTime;
								var serverBroadcast = ((Protocol.Inbound.TimeMessage) message).Time;
								
								// Half the round trip. Example: request at tick 1000, reply at
								// tick 1400, server time 900 gives a latency of 200 and an offset
								// of 1000 + 200 - 900 = 300 ticks.
								var networkLatency = (clientResponse.Ticks - clientRequest.Ticks) / 2;

								this.ServerTimeOffset = TimeSpan.FromTicks(clientRequest.Ticks + networkLatency - serverBroadcast.Ticks);
								this.timeMessageDateTime = DateTime.MinValue;
							}
							break;
						case InboundMessageType.GOTO:
							this.gotoMessage = (GotoMessage) message;
							this.state = GameState.Starting;
							this.sendDataAvailable.Set();
							break;
						default: {
							lock (this.receiveQueue)
							{
								this.receiveQueue.Enqueue(message);
							}
							if (message.Type == InboundMessageType.OVER)
							{
								this.EndProtocol();
							}
							continue;
						}
					}
				}
				catch (SocketException ex)
				{
					// Error code 10060 makes the loop wait one second and read again; any other
					// socket error ends the thread with state Error.
					if (ex.ErrorCode == 10060)
						Thread.Sleep(1000);
					else throw;
				}
				catch (IOException ex)
				{
					// Same check for the socket error when the stream wraps it in an IOException.
					if (ex.InnerException is SocketException && (ex.InnerException as SocketException).ErrorCode == 10060)
						Thread.Sleep(1000);
					else throw;
				}
			}
		}
	}
}
