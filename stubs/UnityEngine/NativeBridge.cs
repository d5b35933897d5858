// Stand-in for Unity's glue to native plugins on iOS: a plugin linked into the player calls
// UnitySendMessage(object, method, text) to reach a script, and the message is delivered by the
// engine. Here the plugins are lib__Internal.so (stubs/native/internal.c, beside the host and the
// tests); Init hands the library UnitySendMessage, which queues the message for the next frame, and a
// log function for its "[ios]" lines. Without the library both do nothing.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine.StandIn
{
	internal static class NativeBridge
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate void SendMessageFn([MarshalAs(UnmanagedType.LPUTF8Str)] string objectName,
			[MarshalAs(UnmanagedType.LPUTF8Str)] string method, [MarshalAs(UnmanagedType.LPUTF8Str)] string message);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate void LogFn([MarshalAs(UnmanagedType.LPUTF8Str)] string text);

		// Kept alive here: the library holds their function pointers for the life of the process.
		static readonly SendMessageFn sendMessage = (objectName, method, message) => Runtime.QueueMessage(objectName, method, message);
		static readonly LogFn log = text => Runtime.Log("ios", text);

		[DllImport("__Internal")]
		static extern void KWStandIn_SetUnitySendMessage(SendMessageFn fn);
		[DllImport("__Internal")]
		static extern void KWStandIn_SetLog(LogFn fn);
		[DllImport("__Internal")]
		static extern void KWStandIn_Reset();

		internal static void Init()
		{
			try {
				KWStandIn_SetUnitySendMessage(sendMessage);
				KWStandIn_SetLog(log);
			} catch (DllNotFoundException) {
			}
		}

		/// <summary>StoreKit stops paying (KWStandIn_SetStoreKitPays(0)) and transaction ids restart.</summary>
		internal static void Reset()
		{
			try {
				KWStandIn_Reset();
			} catch (DllNotFoundException) {
			}
		}
	}
}
