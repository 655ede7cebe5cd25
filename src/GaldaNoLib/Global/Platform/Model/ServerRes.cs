/*
 * Server list: recommend is a string list and server_list holds ServerInfoItem entries with id,
 * name, api, socket host and port, version, an update flag and update URL.
 */
using System.Collections.Generic;
using System;
[Serializable]
public class ServerRes
{
		
	public List<string> recommend;
	public List<ServerInfoItem> server_list;
	public ServerRes(){
		
	}
	
}

[Serializable]
public class ServerInfoItem
{
    public string id;
    public string name { get; set; }
    public string api { get; set; }
    public string socket_host { get; set; }
    public int socket_port { get; set; }
    public string ver { get; set; }
    public bool needUpdate { get;  set; }
    public string updateUrl { get; set; }
}
