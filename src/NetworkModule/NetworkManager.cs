/*
 * Holds one static BlockingSocket for the whole client and runs three connection paths on it.
 * ConnectLogin reaches a login server, MoveServer reconnects to the stored game-server address,
 * and ConnectMaintenance makes a one-shot notice check on a fixed port. Each path recreates the
 * socket and sets its ReceivedSeqInfoHandler so that SendVersion fires first and the path's own
 * request follows, built from account, CSN and session-key fields set earlier. OutPacket builds
 * those requests as a growing byte buffer that starts with a 2-byte protocol id, and Pack cuts it
 * into encrypted chunks for sending.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkModule;
using System;

public class NetworkManager : MonoSingleton<NetworkManager> {
	private string	m_sTargetServerIP;
	private int		m_nPort;
	private string  m_sAccountID;

	/// <summary>
	/// Sent as the first two 4-byte fields of CI_MigrateIn. Both are set from outside through CSN
	/// and SESSIONKEY, and ConnectLogin clears the session key to 0.
	/// </summary>
	private uint	m_nCSN = 0;
	private uint	m_nSessionKey = 0;

	public Received OnConnected;

	/// <summary>
	/// Used until SetAuthenInfo passes a non-null token. OnConnectedLogin sends FB.AccessToken
	/// instead whenever the Facebook profile id is not "0".
	/// </summary>
	private string		m_sAccessToken = "Test";
	private Constant.E_ACCOUNT_TYPE	m_eAccountType = Constant.E_ACCOUNT_TYPE.E_FACEBOOK;

	public bool IsConnected
	{
		// Reads the static socket, so Awake must have created it first; before that this throws
		// NullReferenceException.
		get { return m_clientSocket.isConnected; }
	}

	public void SetAuthenInfo(string sID, Constant.E_ACCOUNT_TYPE eAccountType, string sAccessToken)
	{
		m_sAccountID = sID;
		m_eAccountType = eAccountType;
		// A null token keeps the previous one (initially "Test"), while the id and account type
		// are always overwritten.
		if (sAccessToken != null)
			m_sAccessToken = sAccessToken;
		F1Logger.Logger.Log("[NetworkManager] SetAuthenInfo " + m_sAccountID + " type = " + m_eAccountType);
	}

	public Constant.E_ACCOUNT_TYPE GetAccountType()
	{
		return m_eAccountType;
	}

	public void SetAddressInfo(string ip, int port) {
		m_sTargetServerIP = ip;
		m_nPort = port;
		F1Logger.Logger.Log("[NetworkManager] SetAddressInfo " + m_sTargetServerIP + " : " + m_nPort);
	}

	public uint CSN {
		get { return m_nCSN; }
		set { m_nCSN = value; }
	}

	public uint SESSIONKEY {
		get { return m_nSessionKey; }
		set { m_nSessionKey = value; }
	}

	void Awake()
	{
		// The socket field is static, so a socket left by an earlier NetworkManager is destroyed
		// here before the new one replaces it.
		if (m_clientSocket != null) {
			m_clientSocket.DestorySocket();
			m_clientSocket = null;
		}
		m_clientSocket = new BlockingSocket();
		// With only SendVersion wired, a seq-info event on this fresh socket sends just the
		// version packet; the connect methods append their own request after it.
		m_clientSocket.ReceivedSeqInfoHandler = SendVersion;
		F1Logger.Logger.Log("[NetworkManager::Awake] Awake called");

		PacketHandler.UniqueInstance.Init();
	}

	public void Update() {
		if (m_clientSocket == null)
			return;
		// Gives the socket its per-frame update; frames before Awake has made a socket are skipped
		// by the null check above.
		m_clientSocket.Update();

		// Both tests run in the same frame: left Control must be held when Slash goes down.
		if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Slash))
		{
			Util.AddCheatBox();
		}
	}

	void OnDestroy() {
		m_clientSocket.DestorySocket();
		F1Logger.Logger.Log("[NetworkManager::OnDestroy] Destroyed");
	}

	void OnApplicationQuit() {
		m_clientSocket.DestorySocket();
		F1Logger.Logger.Log("[NetworkManager::OnApplicationQuit] OnApplicationQuit");
	}

	public bool ConnectLogin(string sIP, int port) {
		MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking(EventTrackingManager.eEventType.ConnectLoginServerGGAuthen);
		F1Logger.Logger.Log("[NetworkManager::Connect] start.");
		F1Logger.Logger.Log(string.Format("[NetworkManager::Connect] isConnected[{0}]", m_clientSocket.isConnected));

		// A CreateSocket failure returns false with only a log line, while a Connect failure below
		// also shows a message box.
		if (!m_clientSocket.CreateSocket()) {
			F1Logger.Logger.Log("[NetworkManager::MoveServer] MoveServer error = CreateSocket");
			return false;//연결 실패
		}
		// Assigning first drops handlers from an earlier connection; += then appends, and a
		// multicast delegate runs its targets in the order added, so the version packet always
		// goes out before CI_AccountLogin.
		m_clientSocket.ReceivedSeqInfoHandler = SendVersion;
		m_clientSocket.ReceivedSeqInfoHandler += OnConnectedLogin;

		// Login starts with session key 0; OnConnectedGame later sends whatever SESSIONKEY holds
		// by then.
		m_nSessionKey = 0;
		// The address is stored, not just used, because MoveServer reconnects to m_sTargetServerIP
		// and m_nPort.
		this.SetAddressInfo(sIP, port);
		string sErrorCode;
		if (!m_clientSocket.Connect(m_sTargetServerIP, m_nPort, out sErrorCode)) {
			// Both the OK and the close action of this box quit the application, so a failed login
			// connection ends the session.
			Util.AddMessageBox("[NetworkManager::ConnectLogin] error = " + sErrorCode, MessageBox.TYPE.OK,
				() => Application.Quit(), () => Application.Quit());
			return false;
		}
		return true;
	}

	/// <summary>
	/// Static so that OnNotification, which runs when the reply arrives, can report to the caller
	/// of ConnectMaintenance; each call replaces the previous callback.
	/// </summary>
	static System.Action<string> _onEndCallback;
	public void ConnectMaintenance(System.Action<string> _errorCallback) {
		_onEndCallback = _errorCallback;

		F1Logger.Logger.Log("[NetworkManager::Connect] start.");
		F1Logger.Logger.Log(string.Format("[NetworkManager::Connect] isConnected[{0}]", m_clientSocket.isConnected));

		// Failures report an error text through the callback right away; success reports nothing
		// here, and the result comes later from OnNotification as "@Maintenance@" or an empty
		// string.
		if (!m_clientSocket.CreateSocket()) {
			F1Logger.Logger.Log("[NetworkManager::ConnectMaintenance] error = CreateSocket");
			_onEndCallback("[NetworkManager::ConnectMaintenance] error = CreateSocket");
			return;//연결 실패
		}
		this.OnConnected = OnConnectedMaintenance;

		string sErrorCode;
		// Uses Config.serverIp and the fixed port 6255 rather than the address stored by
		// SetAddressInfo, and leaves that stored address unchanged.
		if(!m_clientSocket.Connect(Config.serverIp, 6255, out sErrorCode)){
			_onEndCallback("[NetworkManager::ConnectMaintenance] error = " + sErrorCode);
		}
	}

	public bool Disconnect() {
		F1Logger.Logger.Log("[NetworkManager::Disconnect] start.");
		return m_clientSocket.DestorySocket();
	}

	public bool MoveServer() {
		F1Logger.Logger.Log("[NetworkManager::MoveServer] MoveServer start");

		// Unlike ConnectLogin, this destroys the current socket first. It keeps CSN and the
		// session key as they are so that OnConnectedGame can send them.
		m_clientSocket.DestorySocket();
		if (!m_clientSocket.CreateSocket()) {
			F1Logger.Logger.Log("[NetworkManager::MoveServer] MoveServer error = CreateSocket");
			return false;//연결 실패
		}
		// Same handler order as ConnectLogin, but the second step sends CI_MigrateIn instead of a
		// login.
		m_clientSocket.ReceivedSeqInfoHandler = SendVersion;
		m_clientSocket.ReceivedSeqInfoHandler += OnConnectedGame;
		
		string sErrorCode;
		if(!m_clientSocket.Connect(m_sTargetServerIP, m_nPort, out sErrorCode)){
			Util.AddMessageBox("[NetworkManager::MoveServer] error = " + sErrorCode , MessageBox.TYPE.OK,
				() => Application.Quit(), () => Application.Quit());
			return false;
		}

		F1Logger.Logger.Log("[NetworkManager::MoveServer] MoveServer success");

		return true;
	}
	
	public void OnConnectedMaintenance(){		
		// The IC_Notification handler is registered before CI_CheckNotification is sent, so the
		// reply has a handler when it arrives.
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_Notification, this.OnNotification);

		OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_CheckNotification);
		// A profile email of "0" is read as no email, and the stored account id is sent in its
		// place.
		if (MonoSingleton<FacebookController>.UniqueInstance.profile["email"] == "0")
			oPacket.EncodeStr(m_sAccountID);
		else
			oPacket.EncodeStr(MonoSingleton<FacebookController>.UniqueInstance.profile["email"]);

		m_clientSocket.SendPacket(oPacket);
	}
	public void OnNotification(InPacket iPacket){				
		string maintenencePeriod = iPacket.DecodeStr();
		// The maintenance connection serves only this answer and is closed before the result is
		// reported. _onEndCallback must have been set by ConnectMaintenance; a null callback
		// throws here.
		m_clientSocket.DestorySocket();
		// A non-empty text is kept in Config.maintenancePeriod and reported as "@Maintenance@"; an
		// empty or null text reports string.Empty.
		if (!string.IsNullOrEmpty(maintenencePeriod))
		{
			Config.maintenancePeriod = maintenencePeriod;			
			_onEndCallback("@Maintenance@");
			F1Logger.Logger.Log("[NetworkManager::OnNotification] Mainternance");
		}
		else
		{
			_onEndCallback(string.Empty);
		}
	}

	public void SendVersion(){
		OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_Version);
		// After the 2-byte id come one byte 2, then two 2-byte values 1 and 17, seven bytes in
		// all.
		oPacket.Encode1(2);		
		oPacket.Encode2(1);
		oPacket.Encode2(17);

		// Goes through this class's SendPacket, so the default wait protocol NUM_IC is passed on.
		SendPacket(oPacket);
	}

	public void OnConnectedLogin()
	{
		F1Logger.Logger.Log(string.Format("[NetworkManager::OnReceivedSeqInfo] FN_ONRECVSEQ. m_nSessionKey[{0}]", m_nSessionKey));
		F1Logger.Logger.Log(string.Format("[NetworkManager::OnReceivedSeqInfo] Try PreLogin"));
				
		OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_AccountLogin);
		
		// Only the low byte of the account type's value is sent.
		oPacket.Encode1((byte)m_eAccountType);
		
		string sID = m_sAccountID;
		string sToken = m_sAccessToken;

		// A profile id of "0" means no Facebook login, and the stored id and token are sent. Any
		// other id replaces both with the Facebook id and FB.AccessToken.
		if (MonoSingleton<FacebookController>.UniqueInstance.profile["id"] != "0")
		{
			// id must be change to fb id.
			sToken = FB.AccessToken;
			sID = MonoSingleton<FacebookController>.UniqueInstance.profile["id"];
		}
		// The id is written twice, then the token, the raw profile id (which may still be "0"),
		// the user name with "0" for null, the picture URL, email and locale. The strings carry no
		// tags, so their order and count are the whole format.
		oPacket.EncodeStr(sID);
		oPacket.EncodeStr(sID);
		oPacket.EncodeStr(sToken);
		oPacket.EncodeStr(MonoSingleton<FacebookController>.UniqueInstance.profile["id"]);
        oPacket.EncodeStr((MonoSingleton<FacebookController>.UniqueInstance.Username != null) ? MonoSingleton<FacebookController>.UniqueInstance.Username : "0");
        oPacket.EncodeStr(MonoSingleton<FacebookController>.UniqueInstance.UserTextureUrl);
		oPacket.EncodeStr(MonoSingleton<FacebookController>.UniqueInstance.profile["email"]);
		oPacket.EncodeStr(MonoSingleton<FacebookController>.UniqueInstance.profile["locale"]);
		// Every branch writes exactly two strings, a platform name and then a device id or an
		// empty string, so the field count is the same on every platform.
		if ( Application.platform == RuntimePlatform.Android) {
			oPacket.EncodeStr("Android");
			oPacket.EncodeStr(MonoSingleton<FFMobileInterface>.UniqueInstance.deviceID);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			oPacket.EncodeStr("iOS");
			oPacket.EncodeStr(MonoSingleton<FFMobileInterface>.UniqueInstance.deviceID);
		} else if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
			oPacket.EncodeStr("FB_Canvas");
			oPacket.EncodeStr(string.Empty);
		} else {
			oPacket.EncodeStr("Unknown");
			oPacket.EncodeStr(string.Empty);
		}
		
		// Exactly one final string either way: the UUID only when guest login is enabled and the
		// account type is Facebook, otherwise an empty string.
		if (Util.IsEnableGuestLogin()) {
			if (m_eAccountType == Constant.E_ACCOUNT_TYPE.E_FACEBOOK)
				oPacket.EncodeStr(MonoSingleton<FFMobileInterface>.UniqueInstance.sUUID);
			else
                oPacket.EncodeStr(string.Empty);
		}else{
			oPacket.EncodeStr(string.Empty);
		}
		
		m_clientSocket.SendPacket(oPacket);
	}

	public void OnConnectedGame()
	{
		F1Logger.Logger.Log(string.Format("[NetworkManager::OnReceivedSeqInfo] FN_ONRECVSEQ. m_nSessionKey[{0}]", m_nSessionKey));
		F1Logger.Logger.Log(string.Format("[NetworkManager::OnReceivedSeqInfo] Try PostLogin"));
		OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_MigrateIn);
		// CSN and session key go first as 4-byte values, then the account type as one byte.
		oPacket.Encode4(m_nCSN);
		oPacket.Encode4(m_nSessionKey);
		oPacket.Encode1((byte)m_eAccountType);

		//multi packet setting..
		{
			// A pending enter-room packet kept as temp data rides along in the same send. It is
			// appended whole, its own 2-byte protocol id included, because operator + copies its
			// buffer from offset 0; the temp data is not removed here.
			object o = UtilObject.UniqueInstance.GetTempData(Constant.TempData.TempEnterRoomPacket);
			if (o != null) {
				OutPacket subPacket = (OutPacket)o;
				oPacket += subPacket;
				F1Logger.Logger.Log("enterroom packet " + subPacket.Offset);
			}
		}

		m_clientSocket.SendPacket(oPacket);
	}
	
	#region PacketHandle

	public void AddPacketHandler(Protocol.EINTERCLIENT packetType, OnPacket handler) {
		m_clientSocket.AddPacketHandler(packetType, handler);
	}

	public void SendPacket(OutPacket oPacket	, Protocol.EINTERCLIENT	_waitProtocol = Protocol.EINTERCLIENT.NUM_IC)
	{
		m_clientSocket.SendPacket(oPacket, _waitProtocol);
	}
	#endregion

	void OnApplicationPause(bool paused) {
		Debug.Log("~~~~~~Application paused:" + paused.ToString());
		// Only resuming does anything; a pause (paused true) just logs.
		if (!paused)
			m_clientSocket.Resume();
	}

    /// <summary>
    /// Static, so every NetworkManager instance shares this socket and it outlives any one of them;
    /// it stays null until the first Awake.
    /// </summary>
    private static BlockingSocket m_clientSocket = null;
}

namespace NetworkModule
{
    /// <summary>
    /// Builds an outgoing packet as a byte buffer plus a write offset. EncodeN methods grow the
    /// buffer through Preparer.EnlargeBuffer, write with BitConverter in machine byte order and
    /// advance the offset. EncodeAtN methods overwrite bytes at a given position without growing
    /// the buffer or moving the offset, so that position must already lie inside the buffer.
    /// </summary>
    public class OutPacket
    {
        private uint m_uOffset;
        private byte[] m_abOutBuff;

        //CONTENTS FUNCTION
        public bool IsLoopBack { get; set; }
        /// <summary>
        /// Returns the protocol id that Init wrote at the start. A packet from the parameterless
        /// constructor has no buffer to read.
        /// </summary>
        public ushort GetID()
        {
            return BitConverter.ToUInt16(m_abOutBuff, 0);
        }
        //CONTENTS FUNCTION_END
        public OutPacket()
        {
        }

        public OutPacket(Protocol.ECLIENTINTER e)
        {
            m_abOutBuff = new byte[Preparer.INITIAL_BUFFSIZE];
            // Writes the protocol id first, so a new packet starts at offset 2.
            Init((ushort)e);
        }

        public uint Offset
        {
            get { return m_uOffset; }
        }

        public byte[] GetBuffer() { return m_abOutBuff; }

        public void Init(ushort e)
        {
            m_uOffset = 0;
            Encode2(e);
        }

        /// <summary>
        /// Only rewinds the offset: the old bytes stay, and the next writes overwrite them, the
        /// protocol id slot included.
        /// </summary>
        public void Reset()
        {
            m_uOffset = 0;
        }

        public void Encode1(byte bByte)
        {
            Preparer.EnlargeBuffer(ref m_abOutBuff, m_uOffset, 1);
            m_abOutBuff[m_uOffset] = bByte;
            m_uOffset++;
        }

        public void EncodeAt1(byte bByte, uint uOffset)
        {
            m_abOutBuff[uOffset] = bByte;
        }

        public void Encode2(ushort uUInt16)
        {
            Preparer.EnlargeBuffer(ref m_abOutBuff, m_uOffset, 2);
            BitConverter.GetBytes(uUInt16).CopyTo(m_abOutBuff, m_uOffset);
            m_uOffset += 2;
        }

        /// <summary>
        /// The signed value is written by its bit pattern, so -1 becomes 0xFFFF.
        /// </summary>
        public void Encode2(short nInt16)
        {
            Encode2((ushort)nInt16);
        }

        public void EncodeAt2(ushort uUInt16, uint uOffset)
        {
            BitConverter.GetBytes(uUInt16).CopyTo(m_abOutBuff, uOffset);
        }

        public void EncodeAt2(short nInt16, uint uOffset)
        {
            BitConverter.GetBytes(nInt16).CopyTo(m_abOutBuff, uOffset);
        }

        public void Encode4(uint uUInt32)
        {
            Preparer.EnlargeBuffer(ref m_abOutBuff, m_uOffset, 4);
            BitConverter.GetBytes(uUInt32).CopyTo(m_abOutBuff, m_uOffset);
            m_uOffset += 4;
        }

        public void EncodeFloat(float fFloat)
        {
            // The float's four bytes go through EncodeBuffer, so the offset grows by whatever
            // Preparer.EncodeBuffer returns.
            byte[] pbyte = new byte[4];
            pbyte = BitConverter.GetBytes(fFloat);
            this.EncodeBuffer(ref pbyte, 4);
        }

        public void Encode4(int nInt32)
        {
            Encode4((uint)nInt32);
        }

        public void EncodeAt4(uint uUInt32, uint uOffset)
        {
            BitConverter.GetBytes(uUInt32).CopyTo(m_abOutBuff, uOffset);
        }

        public void EncodeAt4(int nInt32, uint uOffset)
        {
            BitConverter.GetBytes(nInt32).CopyTo(m_abOutBuff, uOffset);
        }

        public void EncodeBoolean(bool f)
        {
            // true is written as 1 and false as 0.
            Encode1(Convert.ToByte(f));
        }

        public void Encode8(ulong uUInt64)
        {
            Preparer.EnlargeBuffer(ref m_abOutBuff, m_uOffset, 8);
            BitConverter.GetBytes(uUInt64).CopyTo(m_abOutBuff, m_uOffset);
            m_uOffset += 8;
        }

        public void Encode8(long nInt64)
        {
            Encode8((ulong)nInt64);
        }

        public void EncodeAt8(ulong uUInt64, uint uOffset)
        {
            BitConverter.GetBytes(uUInt64).CopyTo(m_abOutBuff, uOffset);
        }

        public void EncodeAt8(long nInt64, uint uOffset)
        {
            BitConverter.GetBytes(nInt64).CopyTo(m_abOutBuff, uOffset);
        }

        /// <summary>
        /// Layout is a 2-byte count of UTF-16 code units, then two little-endian bytes per unit.
        /// For example, "abc" takes 2 + 3 × 2 = 8 bytes, and null or empty takes only the 2-byte
        /// zero count.
        /// </summary>
        public void EncodeStr(string sStr)
        {
            if (sStr == null)
                sStr = String.Empty;

            ushort nLen = (ushort)sStr.Length;
            uint uBufferSize = (uint)(2 + 2 * nLen);
            Preparer.EnlargeBuffer(ref m_abOutBuff, m_uOffset, uBufferSize);
            BitConverter.GetBytes(nLen).CopyTo(m_abOutBuff, m_uOffset);
            m_uOffset += 2;
            System.Text.Encoding.Unicode.GetBytes(sStr).CopyTo(m_abOutBuff, m_uOffset);
            m_uOffset += (uint)(nLen * 2);
        }

        public void EncodeDateTime(DateTime dtTime)
        {
            //서버로 보낼때 Offset을 적용.
            if (Util.IsInside(dtTime.Year, 2000, 3000))
            {
                // Only years for which Util.IsInside(year, 2000, 3000) holds are shifted. They are
                // converted to UTC and moved back by ServerTimer's iTimeOffset minutes, so with an
                // offset of 60 a UTC 12:00 is written as 11:00. Other years, such as
                // DateTime.MinValue's year 1, are written unchanged.
                dtTime = dtTime.ToUniversalTime().AddMinutes(-MonoSingleton<ServerTimer>.UniqueInstance.iTimeOffset);
            }

            // Eight 2-byte fields, 16 bytes in all: year, month, day of week with Sunday as 0,
            // day, hour, minute, second, millisecond.
            Encode2((short)dtTime.Year);
            Encode2((short)dtTime.Month);
            Encode2((short)dtTime.DayOfWeek);
            Encode2((short)dtTime.Day);
            Encode2((short)dtTime.Hour);
            Encode2((short)dtTime.Minute);
            Encode2((short)dtTime.Second);
            Encode2((short)dtTime.Millisecond);
        }

        public void EncodeBuffer(ref byte[] pSrc, uint uSize)
        {
            Preparer.EnlargeBuffer(ref m_abOutBuff, m_uOffset, uSize);
            m_uOffset += Preparer.EncodeBuffer(ref pSrc, uSize, ref m_abOutBuff, m_uOffset);
        }

        /// <summary>
        /// Splits the packet into chunks of at most Preparer.SOCKET_BUFFSIZE bytes and adds them to
        /// lSendBuff in order. The first chunk carries a HEADER_SIZE header with the sequence value
        /// and length, then the encrypted payload behind a 4-byte zero word; later chunks carry
        /// only encrypted payload. Each Encrypt call returns the key used for the next chunk, so
        /// the key is chained from chunk to chunk.
        /// </summary>
        public void Pack(List<byte[]> lSendBuff, ushort uSeqBase, uint uSeqKey)
        {
            uint uAddHeaderSize = 4;	//frag header size; BEWARE that it ignored add packet header
            uint nDataLeft = 0;
            // Total bytes to send are the header, the 4-byte zero word and the payload. For
            // example, a 100-byte payload needs HEADER_SIZE + 104, which is one chunk when
            // SOCKET_BUFFSIZE is at least that.
            uint nBuffLeft = Preparer.HEADER_SIZE + uAddHeaderSize + m_uOffset;
            uint nOffset = System.Math.Min(nBuffLeft, (uint)Preparer.SOCKET_BUFFSIZE);
            byte[] pBuff = new byte[nOffset];

            BitConverter.GetBytes((ushort)(uSeqBase ^ (uSeqKey >> 16) & 0xffff)).CopyTo(pBuff, 0);//encode seqnum and extract 1st packet key for encryption
            BitConverter.GetBytes(m_uOffset + uAddHeaderSize).CopyTo(pBuff, 2);//encode packet length

            //add header
            byte[] pSrcBuff = new byte[uAddHeaderSize + m_abOutBuff.Length];
            // The zero word sits in front of the payload only in this copy, so only the first
            // chunk encrypts from pSrcBuff.
            BitConverter.GetBytes((uint)0).CopyTo(pSrcBuff, 0);
            m_abOutBuff.CopyTo(pSrcBuff, uAddHeaderSize);

            uSeqKey = EncDec.Encrypt(ref pBuff, Preparer.HEADER_SIZE, pSrcBuff, nDataLeft, nOffset - Preparer.HEADER_SIZE, uSeqKey);

            // nDataLeft counts payload bytes of m_abOutBuff already consumed. The zero word is
            // left out because it exists only in pSrcBuff, which lets later chunks read
            // m_abOutBuff directly.
            nDataLeft += nOffset - Preparer.HEADER_SIZE - uAddHeaderSize;
            lSendBuff.Add(pBuff);


            // nOffset never exceeds nBuffLeft, so this unsigned subtraction stops at exactly 0 and
            // does not wrap.
            while (0 < (nBuffLeft -= nOffset))
            {
                nOffset = System.Math.Min(nBuffLeft, (uint)Preparer.SOCKET_BUFFSIZE);
                pBuff = new byte[nOffset];
                uSeqKey = EncDec.Encrypt(ref pBuff, 0, m_abOutBuff, nDataLeft, nOffset, uSeqKey);
                nDataLeft += nOffset;
                lSendBuff.Add(pBuff);
            }
        }

        /// <summary>
        /// Appends oPacket2's written bytes, from 0 up to its offset, to oPacket1 and returns
        /// oPacket1 itself, so a += b changes a in place instead of making a new packet.
        /// </summary>
        public static OutPacket operator +(OutPacket oPacket1, OutPacket oPacket2)
        {
            oPacket1.EncodeBuffer(ref oPacket2.m_abOutBuff, oPacket2.m_uOffset);
            return oPacket1;
        }
    }

}
