/*
 * Runs the client's single blocking TCP connection to the game server and frames, encrypts and
 * dispatches its packets. CreateSocket and then Connect open it, and Update is then called
 * repeatedly: it polls without waiting and appends received bytes to m_RecvBuffer. OnReceive first
 * takes a 12-byte seed message, and after that ProcessPacket cuts 6-byte-header packets, decrypts
 * them with m_uSeqRecv and queues them. HandlePacket passes one queued packet per Update to the
 * handler registered for its type. SendPacket packs with m_uSeqSend and flushes the send queue,
 * and socket errors go through ConnectionReset to a message box that leads back to login.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

using NetworkModule;

public class BlockingSocket
{
    /// <summary>
    /// False until OnReceive has read the 12-byte seed message; CreateSocket and DestorySocket
    /// reset it together with both keys.
    /// </summary>
    private bool m_RecvedSeqInfo = false;
    /// <summary>
    /// Key for the next outgoing packet; SendPacket advances it once per packet with CrtRand after
    /// packing.
    /// </summary>
    private uint m_uSeqSend;
    /// <summary>
    /// Key for decrypting the next incoming packet body; ProcessPacket advances it once per packet,
    /// so packets must be unpacked in arrival order.
    /// </summary>
    private uint m_uSeqRecv;
    /// <summary>
    /// Invoked once the seed message is read; when unset, OnReceive shows a message and sends the
    /// version itself.
    /// </summary>
    public Received ReceivedSeqInfoHandler;

    private Socket conn = null;
    private SocketState _socketState = SocketState.None;

    /// <summary>
    /// Reply type the UI is waiting for, where NUM_IC means none; while one is set, input stays
    /// disabled until HandlePacket sees that type.
    /// </summary>
    private Protocol.EINTERCLIENT waitProtocol = Protocol.EINTERCLIENT.NUM_IC;
    private RecvBuffer m_RecvBuffer = new RecvBuffer(Preparer.RECVDATA_MAXSIZE);
	
    /// <summary>
    /// Packed byte arrays waiting to go out, sent head first; a buffer leaves the list only after
    /// it has been fully sent.
    /// </summary>
    private List<byte[]> m_lSendBuff = new List<byte[]>();
	
    /// <summary>
    /// Decoded packets waiting for HandlePacket, which takes one per Update; loopback packets are
    /// added here as well.
    /// </summary>
    private List<InPacket> m_lRecvPacket = new List<InPacket>();
    private List<OutPacket> m_SendBuffer = new List<OutPacket>();

    /// <summary>
    /// Scratch buffer for a single Receive call; whatever arrives is copied into m_RecvBuffer
    /// before parsing.
    /// </summary>
    byte[] m_buffer = new byte[ 65536 ];

    /// <summary>
    /// Handlers keyed by packet type; AddPacketHandler replaces any earlier handler for the same
    /// type.
    /// </summary>
    Dictionary<ushort, OnPacket> m_packetHandlers = new Dictionary<ushort, OnPacket>();
	
	private enum ADDRESSFAM
	{
		IPv4,
		IPv6,
	}
	private enum IPTYPE
	{
		LOCAL_IP,
		PUBLIC_IP
	}

	public enum SocketState
	{
		None,
		Created,
		TryConnect,
		Conntected,
		Resuming,
	}
	
	public BlockingSocket()
	{
	}
	
	/// <summary>
	/// Socket.Connected reflects the last completed operation, so this can stay true until a send
	/// or receive fails.
	/// </summary>
	public bool isConnected
	{
		get
		{
			return conn != null && conn.Connected;
		}
	}
	
    /// <summary>
    /// Creates an IPv4 blocking TCP socket only when none exists; with an existing socket it
    /// returns true without resetting the keys.
    /// </summary>
    public bool CreateSocket()
    {
        F1Logger.Logger.Log("[BlockingSocket::CreateSocket] CreateSocket start");

        if (conn == null)
        {
            try
            {
                m_RecvedSeqInfo = false;
                m_uSeqSend = 0;
                m_uSeqRecv = 0;

                F1Logger.Logger.Log("[BlockingSocket::CreateSocket] CreateSocket newsocket processing...");
                conn = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                conn.Blocking = true;
				
                _socketState = SocketState.Created;
            }
            catch (Exception e)
            {
                F1Logger.Logger.Log("[BlockingSocket::CreateSocket] CreateSocket error = " + e.ToString());
                Util.AddMessageBox("CreateSocket error = " + e.ToString());
                return false;
            }
        }

        F1Logger.Logger.Log("[BlockingSocket::CreateSocket] CreateSocket Success");

        return true;
    }

    /// <summary>
    /// Shuts down only a connected socket, closes it, then clears state, keys and every queue; with
    /// no socket it just returns true.
    /// </summary>
    public bool DestorySocket()
    {
        bool bRet = true;

        F1Logger.Logger.Log("[BlockingSocket::DestorySocket] DestroySocket start");

        if (conn != null)
        {
            try
            {
                F1Logger.Logger.Log("[BlockingSocket::DestorySocket] DestroySocket processing...");

                if (conn.Connected)
                {
                    conn.Shutdown(SocketShutdown.Both);
                }

                conn.Close();

                bRet = true;

            }
            catch (Exception e)
            {
                F1Logger.Logger.Log("[BlockingSocket::DestorySocket] DestroySocket error = " + e.ToString());

                Util.AddMessageBox("DestroySocket error = " + e.ToString());
                bRet = false;
            }

           
            // The reset runs after the catch, so a close that throws still leaves the object ready
            // for a fresh CreateSocket.
            conn = null;
            _socketState = SocketState.None;


            m_RecvBuffer.Clear();
            m_SendBuffer.Clear();

            m_RecvedSeqInfo = false;
            m_uSeqSend = 0;
            m_uSeqRecv = 0;

            m_lSendBuff.Clear();
            m_lRecvPacket.Clear();
        }

        F1Logger.Logger.Log("[BlockingSocket::DestorySocket] DestroySocket Success");
        return bRet;
    }

    /// <summary>
    /// Marks a connected socket as resuming; the next Update that runs returns it to Conntected.
    /// </summary>
    public void Resume()
    {
        if (_socketState == SocketState.Conntected)
            _socketState = SocketState.Resuming;
    }
	
	/// <summary>
	/// Returns the last address of the requested family found for this machine (LOCAL_IP) or for
	/// hostName (PUBLIC_IP). It returns an empty string when none matches, and null when IPv6 is
	/// requested but unsupported or hostName is empty.
	/// </summary>
	private string getIPAddress(string hostName, IPTYPE ipType, ADDRESSFAM Addfam)
	{
		if(ADDRESSFAM.IPv6 == Addfam)
		{
			if (false == Socket.OSSupportsIPv6)
				return null;
		}
		
		if((int)IPTYPE.LOCAL_IP == (int)ipType)
		{
			string ipv4Addr = string.Empty;
	    	IPHostEntry localDev = Dns.GetHostEntry(Dns.GetHostName());
	        // Each match overwrites the previous one, so the last matching address in the list
	        // wins.
	        foreach (IPAddress ipAddr in localDev.AddressList)
	        {
				if((int)ADDRESSFAM.IPv4 == (int)Addfam)
				{
		            if (ipAddr.AddressFamily == AddressFamily.InterNetwork)
					{
						ipv4Addr = ipAddr.ToString();
					}
				}
				else if(ADDRESSFAM.IPv6 == Addfam)
				{
					if (ipAddr.AddressFamily == AddressFamily.InterNetworkV6)
					{
						ipv4Addr = ipAddr.ToString();
					}
				}
	        }
	        return ipv4Addr;
		}
		else if(IPTYPE.PUBLIC_IP == ipType)
		{
			if(string.IsNullOrEmpty(hostName))	return null;

			string ipv4Addr = string.Empty;
	    	IPHostEntry localDev = Dns.GetHostEntry(hostName);
	        foreach (IPAddress ipAddr in localDev.AddressList)
	        {
				if((int)ADDRESSFAM.IPv4 == (int)Addfam)
				{
		            if (ipAddr.AddressFamily == AddressFamily.InterNetwork)
					{
						ipv4Addr = ipAddr.ToString();
					}
				}
				else if(ADDRESSFAM.IPv6 == Addfam)
				{
					if (ipAddr.AddressFamily == AddressFamily.InterNetworkV6)
					{
						ipv4Addr = ipAddr.ToString();
					}
				}
	        }
	        return ipv4Addr;
		}
		
		return null;
	}

    /// <summary>
    /// Expects CreateSocket to have set conn. Blocks until the connect completes or fails; on
    /// failure the state stays TryConnect and error holds the reason.
    /// </summary>
    public bool Connect(string ip, int port , out string error)
    {
        _socketState = SocketState.TryConnect;
        F1Logger.Logger.Log("[BlockingSocket::Connect] Connect start");

        try
        {
            conn.Connect(ip, port);
             
            F1Logger.Logger.Log("[BlockingSocket::Connect] Connect processing...");
        }
        catch (SocketException e)
        {
            F1Logger.Logger.Log("[BlockingSocket::Connect] Connect error [" + e.SocketErrorCode + "] Connect error" + e.ToString());

            error = e.Message + " [" + e.SocketErrorCode + "]";
            return false;
        }
        catch(Exception e)
        {
            F1Logger.Logger.Log("[BlockingSocket::Connect] Connect error" + e.ToString());
            error = e.Message;
            return false;
        }

        F1Logger.Logger.Log("[BlockingSocket::Connect] Connect success");
        _socketState = SocketState.Conntected;
        error = null;
        return true;
    }

    /// <summary>
    /// Blocking send of one buffer. Returns true when all bytes went out or there is no socket, and
    /// false on a short send; exceptions also trigger ConnectionReset.
    /// </summary>
    private bool Send(byte[] buffer)
    {
        try
        {
            if (conn != null)
            {
                int nSendSize = conn.Send(buffer);
                if (nSendSize != buffer.Length)
                {
                    F1Logger.Logger.Log("[BlockingSocket::Send] Send error = not fully sent , original = " + buffer.Length + " , sent = " + nSendSize);
                    
                    return false;
                }

            }
        }
        catch (SocketException se)
        {
            F1Logger.Logger.LogError("[BlockingSocket::Update] Poll error = [" + se.ErrorCode + "] :" + se.ToString());

            ConnectionReset(se.ErrorCode);

            return false;

        }
        catch (Exception e)
        {
            F1Logger.Logger.LogError("[BlockingSocket::Send] Send error = " + e.ToString());

            // Non-socket exceptions are reported as a connection reset.
            ConnectionReset((int)SocketError.ConnectionReset);
            return false;
        }

        return true;
    }

    /// <summary>
    /// A non-default _waitProtocol disables input until a packet of that type is handled. A
    /// loopback packet is queued for local handling as well as being sent.
    /// </summary>
    public void SendPacket(OutPacket oPacket, Protocol.EINTERCLIENT _waitProtocol = Protocol.EINTERCLIENT.NUM_IC)
    {
        if (_waitProtocol != Protocol.EINTERCLIENT.NUM_IC)
        {
            waitProtocol = _waitProtocol;
            Util.EnableInputForNGUI(false);
        }
		
		if (oPacket.IsLoopBack == true)
		{
		    byte[] sendMessage = oPacket.GetBuffer();
		    InPacket inPacket = new InPacket(sendMessage);
		    m_lRecvPacket.Add(inPacket);
		}
					   
		// Each packet is packed with the current key, which is then advanced so that the next
		// packet uses a new one.
		oPacket.Pack(m_lSendBuff, 19, m_uSeqSend);
		EncDec.CrtRand(ref m_uSeqSend);
			if (false == _SendPacket())
			{
				F1Logger.Logger.LogError("[BlockingSocket::SendPacket] SendPacket Fail"+((Protocol.ECLIENTINTER)oPacket.GetID()));
			}
    }

	/// <summary>
	/// Flushes queued buffers in order; on failure the failed buffer stays at the head for a later
	/// attempt, and nothing is sent while disconnected.
	/// </summary>
	private bool _SendPacket()
	{
		if (conn != null && conn.Connected == true)
		{
			while (m_lSendBuff.Count > 0)
			{
				if (Send(m_lSendBuff[0]) == false)
				{
					return false;
				}
				m_lSendBuff.RemoveAt(0);
			}
			return true;
		}
		else
		{
			return false;
		}
	}


    public void Update()
    {
        if (conn != null && conn.Connected)
        {
            try
            {
                // Poll with a zero timeout returns at once; it is true when data can be read or
                // the peer has closed, and a closed peer shows as a zero-byte Receive.
                if (conn.Poll(0, SelectMode.SelectRead))
                {
                    int nBytes = conn.Receive(m_buffer);
                    if (nBytes == 0)
                    {
                        F1Logger.Logger.Log("[BlockingSocket::Update] received 0 byte. Soccek Closed by peer");
                        this.DestorySocket();
                    }
                    else
                    {
                        OnReceive(nBytes);
                    }
                }

                // Runs on every Update whether or not data arrived, so packets queued earlier or
                // by loopback are still dispatched one at a time.
                HandlePacket();

                if (_socketState == SocketState.Resuming)
                {
                    _socketState = SocketState.Conntected;
                }
            }
            catch (SocketException se)
            {
                F1Logger.Logger.LogError("[BlockingSocket::Update] Poll error = [" + se.ErrorCode + "] :" + se.ToString());

                ConnectionReset(se.ErrorCode);
            }
            catch (Exception e)
            {
                F1Logger.Logger.LogError("[BlockingSocket::Update] StackTrace = " + e.StackTrace);
                F1Logger.Logger.LogError("[BlockingSocket::Update] Message = " + e.Message);
            }
        }
    }

    /// <summary>
    /// Re-enables input and removes the loading effect, then shows an error box whose two callbacks
    /// are both LoadLevelLogin. The Login scene uses a string table text; other scenes use a text
    /// that carries the SocketError name.
    /// </summary>
    void ConnectionReset(int errorCode)
    {
        Util.DeleteLoadingEffect();
        Util.EnableInputForNGUI(true);

        string errStr = string.Empty;

        if (UnityEngine.Application.loadedLevelName == "Login")
        {
            F1Logger.Logger.Log("[BlockingSocket::Update] socketError. in loginScene");
            int nResID = 260008;
            errStr = StringTable.Get(nResID);
        }
        else
            errStr = string.Format("There is another connection using your account or network connection failure.\nPlease, restart game client.\n[ErrorCode : {0}]", (SocketError)errorCode);
        Util.AddMessageBox(errStr, MessageBox.TYPE.OK, LoadLevelLogin, LoadLevelLogin);
    }

    /// <summary>
    /// Takes the oldest queued packet and reads its 2-byte type, which also advances its offset so
    /// that handlers start reading after the type.
    /// </summary>
    void HandlePacket()
    {
        if (m_lRecvPacket.Count > 0)
        {
            InPacket inPacket = m_lRecvPacket[0];
            m_lRecvPacket.RemoveAt(0);
            ushort pktType = inPacket.Decode2();
            // A matching reply ends the wait started in SendPacket and restores input.
            if (waitProtocol != Protocol.EINTERCLIENT.NUM_IC && (ushort)waitProtocol == pktType)
            {
                Util.EnableInputForNGUI(true);
                waitProtocol = Protocol.EINTERCLIENT.NUM_IC;
            }

            if (m_packetHandlers.ContainsKey(pktType) == true)
            {
                object obj = m_packetHandlers[pktType].Target;

                // Only a target whose ToString differs from "null" receives the packet; otherwise
                // the packet is dropped with a warning.
                if (obj.ToString() != "null")
                {
                    m_packetHandlers[pktType](inPacket);
                }
                else
                {
                    F1Logger.Logger.LogWarning(string.Format("[BlockingSocket::HandlePacket] target is null. packetType[{0}]", pktType));
                }
            }
            else
            {
                F1Logger.Logger.Log("Unknown packetType - " + pktType);
            }
        }
    }

    /// <summary>
    /// Appends the received bytes. Before the seed message has been read, it is taken from the
    /// first 12 buffered bytes; afterwards all bytes go through ProcessPacket.
    /// </summary>
    void OnReceive(int nBytes)
    {
        m_RecvBuffer.Add(m_buffer, nBytes);

        if (m_RecvedSeqInfo == false)
        {
            F1Logger.Logger.Log("[NetworkManager] OnReceive Process data :" + nBytes + " bytes");

            if (m_RecvBuffer.Length < 12)
            {
                ProcessPacket();
            }
            else
            {
                // 12 바이트 이상이면 구분해서 데이터 파싱 해야함
                // 암호화 키 값에 대한 패킷이 나옴

                byte[] temp = new byte[8];
                // Each read fills only the first four bytes of temp, which are the bytes
                // converted; the first field is read only to skip it.
                m_RecvBuffer.ReadBytes(ref temp, 4);            // magic, length
                m_RecvBuffer.ReadBytes(ref temp, 4);            // seed send
                m_uSeqSend = System.BitConverter.ToUInt32(temp, 0);

                m_RecvBuffer.ReadBytes(ref temp, 4);            // seed recv
                m_uSeqRecv = System.BitConverter.ToUInt32(temp, 0);

                // Any bytes beyond these 12 stay buffered and are framed on the next receive.
                m_RecvedSeqInfo = true;

                if (ReceivedSeqInfoHandler != null)
                {
                    ReceivedSeqInfoHandler();
                }
                else
                {
                    Util.AddMessageBox("Network manager error! Please wait some seconds..");
                    NetworkManager.UniqueInstance.SendVersion();
                }
            }
        }
        else
        {
            ProcessPacket();
        }

    }

    /// <summary>
    /// Cuts complete packets from m_RecvBuffer: it reads a header, and if the whole body is
    /// buffered it rewinds and copies header and body into one InPacket. That packet is decrypted
    /// with m_uSeqRecv and the key is advanced. For example, a length of 20 with only 14 bytes
    /// after the header rewinds to the header and stops until more data arrives.
    /// </summary>
    void ProcessPacket()
    {
        while (m_RecvBuffer.BytesAvalable >= Preparer.HEADERSIZE)
        {
            int nStartPosotion = m_RecvBuffer.Position;

            // read header size 
            byte[] temp = new byte[Preparer.HEADERSIZE];
            m_RecvBuffer.ReadBytes(ref temp, Preparer.HEADERSIZE);

            // packet type, packet length
            System.BitConverter.ToUInt16(temp, 0);
            // Bytes 2 to 5 of the header hold the body length; the type in bytes 0 and 1 is read
            // but not used here.
            int nPacketLen = System.BitConverter.ToInt32(temp, 2); // header size is set as 6 bytes

            if (m_RecvBuffer.BytesAvalable >= nPacketLen)
            {
                m_RecvBuffer.Position = nStartPosotion;

                byte[] tempArg = new byte[Preparer.HEADERSIZE + nPacketLen];
                m_RecvBuffer.ReadBytes(ref tempArg, Preparer.HEADERSIZE + nPacketLen);
				
                InPacket inPacket = new InPacket(tempArg);
                inPacket.unPack(m_uSeqRecv);
				
                EncDec.CrtRand(ref m_uSeqRecv);

				// Skips the first four body bytes, so the Decode2 in HandlePacket reads the type
				// from the next two bytes.
				inPacket.Decode4();
				
                m_lRecvPacket.Add(inPacket);

            }
            else
            {
                m_RecvBuffer.Position = nStartPosotion;
                break;
            }
        }
    }
	
    public void AddPacketHandler(Protocol.EINTERCLIENT packetType, OnPacket handler)
    {
        ushort Type = (ushort)packetType;

        m_packetHandlers[Type] = handler;
    }

    /// <summary>
    /// In the Login scene it drops the socket and restarts login through the scene's Login object,
    /// doing nothing if that object is not found; elsewhere it goes to the connect-error level.
    /// </summary>
    void LoadLevelLogin()
    {
        if (UnityEngine.Application.loadedLevelName == "Login")
        {
            Login login = (Login)UnityEngine.Object.FindObjectOfType(typeof(Login));
            if (login != null)
            {
                DestorySocket();

                login.LoginGameServer();
            }
        }
        else
        {
            Util.LoadLevelConnectError();
        }
    }

}
