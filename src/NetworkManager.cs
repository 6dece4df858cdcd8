using UnityEngine;

/// <summary>
/// Simple script for managing networking
/// </summary>
public class NetworkManager{
	
	/// <summary>
	/// Sends the package
	/// </summary>
	/// <param name="pack">Pack.</param>
	public static void send(BasePackage pack){
		// Each call sends the packet to all match players in reliable mode.
		ISN_Singleton<GameCenter_RTM>.instance.SendDataToAll( pack.getBytes(), GK_MatchSendDataMode.RELIABLE );
	}
	
}
