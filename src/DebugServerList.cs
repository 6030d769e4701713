/*
 * Fills the debug server popup from the serialized list and preselects the entry that matches
 * Config.serverIp and Config.serverPort. It copies the chosen entry's IP and port into the two
 * inputs, which DebugLoginUi reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugServerList : MonoBehaviour
{
	[SerializeField]
	private UIPopupList _popupList;
	[SerializeField]
	private List< ServerInfo > _serverInfoS;
	public UIInput _inputIp;
	public UIInput _inputPort;


	// Use this for initialization
	void Start()
	{
		int port = 0;
		if (!Int32.TryParse(Config.serverPort, out port))
		{
			// A config port that cannot be parsed becomes -1 before it is compared with each
			// entry's port.
			port = -1;
		}

		_popupList.items.Clear();
		int currentIndex = -1 ;
		string namePrefix = "[Server] ";
		for ( int i = 0 ; i < _serverInfoS.Count ; ++i )
		{			
			// Ports are compared as numbers, so "080" matches 80, and each entry port must parse
			// as an int or int.Parse throws. The last matching entry wins.
			if( Config.serverIp == _serverInfoS[i].ip &&
				port == int.Parse (_serverInfoS[i].port))
			{
				currentIndex = i ;
			}
            _serverInfoS[i].name = namePrefix + _serverInfoS[i].name;
			_popupList.items.Add(_serverInfoS[i].name);
		}

		// If nothing matches, an "[Server] Unknown" entry holding the config values is appended
		// and selected.
		if (currentIndex == -1)
		{
			ServerInfo info = new ServerInfo();
			info.name = namePrefix + "Unknown";
			info.ip   = Config.serverIp;
			info.port = Config.serverPort;
			_serverInfoS.Add(info);
			_popupList.items.Add(info.name);
			currentIndex = _serverInfoS.Count - 1;
		}

		_popupList.selection = _serverInfoS[currentIndex].name;
		_popupList.onSelectionChange = _OnSelectionChange;

		_inputIp.text = _serverInfoS[currentIndex].ip;
		_inputPort.text = _serverInfoS[currentIndex].port;


	}

	private void _OnSelectionChange( string name )
	{
		// Choosing an entry overwrites whatever was typed into the two inputs.
		for( int i = 0 ; i < _serverInfoS.Count ; ++i )
		{
			if( _serverInfoS[i].name == name )
			{
				_inputIp.text = _serverInfoS[i].ip;
				_inputPort.text = _serverInfoS[i].port;
				break ;
			}
		}
	}
	
	[Serializable]
	public class ServerInfo
	{
		public string name;
		public string ip ;
		public string port;
	}
}
