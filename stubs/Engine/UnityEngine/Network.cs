// Stand-in for Unity's legacy networking (Network, NetworkView, RPCMode, BitStream, NetworkMessageInfo; [RPC] is in Object.cs).
// There is never a connection; RPC calls are only recorded in NetworkView.Calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Network
	{
		public static bool isClient => false;
		public static bool isServer => false;
	}

	public enum RPCMode { Server = 0, Others = 1, All = 2 }

	public sealed class NetworkView : Behaviour
	{
		/// Every RPC sent, e.g. "SendAttack Others 1".
		public static readonly List<string> Calls = new List<string>();
		public void RPC(string name, RPCMode mode, params object[] args) => Calls.Add($"{name} {mode} {string.Join(" ", args)}".TrimEnd());
	}

	public sealed class BitStream
	{
		public bool isWriting { get; set; }
	}

	public struct NetworkMessageInfo { }
}
