// Stand-in for the Game Center plugin, a game's server that can't be had here and is not
// rebuilt: no match or players exist, and what is sent is kept for a caller to read.
using System.Collections.Generic;

/// <summary>
/// Gives one instance of T, made on first use.
/// </summary>
public class ISN_Singleton<T> where T : class, new() {
	static T _instance;

	public static T instance {
		get {
			if (_instance == null) {
				_instance = new T();
			}
			return _instance;
		}
	}
}

public enum GK_MatchSendDataMode {
	RELIABLE,
}

/// <summary>
/// Real-time match: every call to SendDataToAll is kept in sent, in order.
/// </summary>
public class GameCenter_RTM {
	public readonly List<(byte[] data, GK_MatchSendDataMode mode)> sent = new List<(byte[] data, GK_MatchSendDataMode mode)>();

	public void SendDataToAll(byte[] data, GK_MatchSendDataMode mode) {
		sent.Add((data, mode));
	}
}
