/*
 * Provides network helpers: a hex hardware-address string taken from the Win32 GetAdaptersInfo
 * adapter list, the local host name, and a web proxy built from settings. GetMyAdaptersInfo asks
 * for the buffer size, allocates the buffer with LocalAlloc, fills it, then walks the native
 * linked list. For each entry it builds an IP_ADAPTER_INFO, which copies fields out at fixed byte
 * offsets through CustomMarshal, and it filters the adapters before freeing the buffer.
 * GetLocalHostIP hex-encodes the last adapter kept. Failures in GetLocalHostIP and
 * GetLocalHostName are logged and turned into an empty string.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using calrivel.jbdict.settings;

namespace calrivel.jbdict.tools
{
	/// <summary>
	/// Various tools related to network connectivity
	/// </summary>
	public class NetUtils
	{
		#region Get PC_ip / PC_name
		
		/// <summary>
		/// gets the network adapter info
		/// </summary>
		/// <param name="pAdapterInfo"></param>
		/// <param name="OutBufferLen"></param>
		/// <returns></returns>
		[DllImport("iphlpapi.dll")]
		private static extern int GetAdaptersInfo( IntPtr pAdapterInfo, ref int OutBufferLen);
		
		/// <summary>
		/// gets the hardware address of the last usable network adapter
		/// </summary>
		/// <returns></returns>
		public static string GetLocalHostIP() {
			try {
				IP_ADAPTER_INFO adpter_info = null;
				List<IP_ADAPTER_INFO> lst_msg = null;
				bool b_has_adapter = GetMyAdaptersInfo(out lst_msg);
				
				// Takes the last adapter that passed the filters; with two kept adapters this is
				// lst_msg[1].
				adpter_info = b_has_adapter && lst_msg.Count > 0 ? 
					(IP_ADAPTER_INFO) lst_msg[lst_msg.Count - 1] : null;
				
				if(b_has_adapter && adpter_info != null) {
					// Only the first AddressLength bytes of the 8 copied address bytes are
					// encoded, for example 6 for an Ethernet adapter.
					string s_ref_ip = HexUtils.ByteArray2hex(adpter_info.Address, 0, (int) adpter_info.AddressLength);
					return s_ref_ip;
				}
			} catch(Exception e1) { Globals.LogError(e1); }
			// Reached when the native call failed, no adapter passed the filters, or an exception
			// was logged.
			return string.Empty;
		}
		
		/// <summary>
		/// gets the local host name
		/// </summary>
		/// <returns></returns>
		public static string GetLocalHostName() {
			try {
				string s_ret = Dns.GetHostName();
				return s_ret;
			} catch(Exception e1) { Globals.LogError(e1); }
			return string.Empty;
		}
		
		/// <summary>
		/// gets if any adapters in the machine is available
		/// </summary>
		/// <param name="alInfo"></param>
		/// <returns></returns>
		private static bool GetMyAdaptersInfo(out List<IP_ADAPTER_INFO> alInfo) {
			int iBufLen = 0;
			IntPtr pAdapterInfo = IntPtr.Zero;
			int retval = 0;
			// Assigned first so the out parameter holds a list on every return path, including the
			// false return.
			alInfo = new List<IP_ADAPTER_INFO>();
	
			try {
				// With a null buffer and zero length, this call only writes the required size into
				// iBufLen, so its return value is ignored.
				retval = GetAdaptersInfo( IntPtr.Zero, ref iBufLen );
				pAdapterInfo = CustomMarshal.AllocHLocal((uint) iBufLen);
		
				retval = GetAdaptersInfo(pAdapterInfo, ref iBufLen);
				// On failure the list stays empty, and the finally block still frees the buffer.
				if (retval != 0) {
					return false;
				}
			
				IP_ADAPTER_INFO aInf = new IP_ADAPTER_INFO(pAdapterInfo);
				while( aInf != null && aInf.Address != null ) {
					string s_desc = aInf.Description != null ? 
						aInf.Description.ToLower() : string.Empty;
					
					// Bit 0x02 of the first MAC byte marks a locally administered address. A first
					// byte of 0x02 is treated as virtual; 0x00 is kept.
					bool b_virtual = aInf.Address != null &&
						aInf.Address.Length >= 1 && ( aInf.Address[0] & 0x02 ) != 0;
					
					// The description is lowercased, so "Bluetooth" anywhere in it, or a "TAP"
					// prefix, excludes the adapter.
					if( !b_virtual && s_desc.IndexOf( "bluetooth" ) < 0 && !s_desc.StartsWith( "tap" ) ) {
						alInfo.Add(aInf);
					}
					
					// A zero Next pointer marks the last native entry and ends the loop.
					aInf = aInf.Next != IntPtr.Zero ? new IP_ADAPTER_INFO(aInf.Next) : null;
				}
			} finally {
				// Strings and address bytes were already copied into managed memory during the
				// walk, so freeing the buffer here does not affect them.
				CustomMarshal.FreeHLocal(pAdapterInfo);
			}
			// Returns true even when every adapter was filtered out, so callers must also check
			// Count.
			return true;
		}
		
		#endregion
		
		/// <summary>
		/// Gets web proxy
		/// </summary>
		/// <returns></returns>
		public static IWebProxy GetWebProxy() {
			// Stays null when no proxy URI is configured, which leaves the choice of proxy to the
			// caller.
			IWebProxy oWebProxy = null;
			
			string s_proxy_url = DictSettings.HttpProxyUri;
			if(s_proxy_url != null && s_proxy_url.Length > 0) {
				// The true argument bypasses the proxy for local addresses, and the current user's
				// default credentials are sent.
				oWebProxy = new WebProxy( s_proxy_url, true );
				oWebProxy.Credentials = CredentialCache.DefaultCredentials;
			}
			
			return oWebProxy;
		}
		
		#region internal structs and classes
		
		/// <summary>
		/// Mirrors the 32-bit native layout with 4-byte pointers. Description at 268 follows the
		/// 260-byte AdapterName field that starts at 8, though only 256 bytes of that field are
		/// read.
		/// </summary>
		internal class IP_ADAPTER_INFO {
			public IntPtr Next;
			public uint ComboIndex;
			public string AdapterName;
			public string Description;
			public uint AddressLength;
			public byte[] Address;
			public uint Index;
			public uint Type;
			public uint DhcpEnabled;
			public IP_ADDR_STRING CurrentIpAddress;
			public IP_ADDR_STRING IpAddressList;
			public IP_ADDR_STRING GatewayList;
			public IP_ADDR_STRING DhcpServer;
			public uint HaveWins;
			public IP_ADDR_STRING PrimaryWinsServer;
			public IP_ADDR_STRING SecondaryWinsServer;
			public DateTime LeaseObtained;
    		public DateTime LeaseExpires;
			
			public IP_ADAPTER_INFO(IntPtr baseAddress) {
				if(baseAddress != IntPtr.Zero) {
					Next = CustomMarshal.GetIntPtr(baseAddress, 0);
					ComboIndex = CustomMarshal.GetUInt32(baseAddress, 4);
					AdapterName = CustomMarshal.PtrToStringAscii(baseAddress, 8, 256);
					Description = CustomMarshal.PtrToStringAscii(baseAddress, 268, 128);
					AddressLength = CustomMarshal.GetUInt32(baseAddress, 400);
					Address = CustomMarshal.GetByteArray(baseAddress, 404, 8);
					Index = CustomMarshal.GetUInt32(baseAddress, 412);
					Type = CustomMarshal.GetUInt32(baseAddress, 416);
					DhcpEnabled = CustomMarshal.GetUInt32(baseAddress, 420);
					// CurrentIpAddress is stored as a pointer, so it is dereferenced. The other
					// address lists are embedded 40-byte blocks: 428 + 40 = 468, then 508.
					CurrentIpAddress = new IP_ADDR_STRING(CustomMarshal.GetIntPtr(baseAddress, 424));
					IpAddressList = new IP_ADDR_STRING(new IntPtr((int) baseAddress + 428));
					GatewayList = new IP_ADDR_STRING(new IntPtr((int) baseAddress + 468));
					DhcpServer = new IP_ADDR_STRING(new IntPtr((int) baseAddress + 508));
					HaveWins = CustomMarshal.GetUInt32(baseAddress, 548);
					PrimaryWinsServer = new IP_ADDR_STRING(new IntPtr((int) baseAddress + 552));
					SecondaryWinsServer = new IP_ADDR_STRING(new IntPtr((int) baseAddress + 592));
					// The two lease fields are 32-bit time_t values at 632 and 636.
					LeaseObtained = CustomMarshal.Time_tToDateTime(CustomMarshal.GetUInt32(baseAddress, 632));
					LeaseExpires = CustomMarshal.Time_tToDateTime(CustomMarshal.GetUInt32(baseAddress, 636));
				}
			}
		}
		
		/// <summary>
		/// A 40-byte block: a 4-byte Next pointer, two 16-byte ASCII strings at 4 and 20, and
		/// Context at 36.
		/// </summary>
		internal class IP_ADDR_STRING {
			public IntPtr Next;
			public IP_ADDRESS_STRING IpAddress;
			public IP_ADDRESS_STRING IpMask;
			public int Context;
			
			public IP_ADDR_STRING(IntPtr baseAddress) {
				if(baseAddress != IntPtr.Zero) {
					Next = CustomMarshal.GetIntPtr(baseAddress, 0);
					IpAddress = new IP_ADDRESS_STRING(baseAddress, 4);
					IpMask = new IP_ADDRESS_STRING(baseAddress, 4+16);
					Context = CustomMarshal.GetInt32(baseAddress, 4+32);
				}
			}
		}
		
		/// <summary>
		/// Reads a 16-byte ASCII buffer and cuts it at the first NUL.
		/// </summary>
		internal class IP_ADDRESS_STRING {
			public string String;
			
			public IP_ADDRESS_STRING(IntPtr baseAddress, int offset) {
				if(baseAddress != IntPtr.Zero) {
					String = CustomMarshal.PtrToStringAscii(baseAddress, offset, 16);
				}
			}
		}

		/// <summary>
		/// Every read adds the offset to the base address through an int cast, which matches the
		/// 32-bit layout assumed above.
		/// </summary>
		internal class CustomMarshal {
			private const uint LMEM_FIXED = 0x0000;
			private const uint LMEM_MOVEABLE = 0x0002;
			private const uint LMEM_ZEROINIT = 0x0040;
			/// <summary>
			/// LPTR combines the fixed and zero-init flags, so allocated memory starts zeroed.
			/// </summary>
			private const uint LPTR = (LMEM_FIXED | LMEM_ZEROINIT);

			[DllImport("Kernel32.dll", SetLastError = true)]
			internal extern static IntPtr LocalAlloc(uint uFlags, uint Bytes);

			[DllImport("Kernel32.dll", SetLastError = true)]
			internal extern static IntPtr LocalFree(IntPtr hMem);
			
			/// <summary>
			/// Reads only 4 bytes, so the pointers it returns are 32-bit.
			/// </summary>
			public static IntPtr GetIntPtr(IntPtr ptr, int ofs) {
				int iPtr = GetInt32(ptr, ofs);
				return new IntPtr(iPtr);
			}

			public static int GetInt32(IntPtr ptr, int ofs) {
				byte[] buff = new byte[0x04];
				Marshal.Copy(new IntPtr((int) ptr + ofs), buff, 0x00, 0x04);
				return BitConverter.ToInt32(buff, 0x00);
			}

			public static uint GetUInt32(IntPtr ptr, int ofs) {
				byte[] buff = new byte[0x04];
				Marshal.Copy(new IntPtr((int) ptr + ofs), buff, 0x00, 0x04);
				return BitConverter.ToUInt32(buff, 0x00);	
			}

			public static Int16 GetInt16(IntPtr ptr, int ofs) {
				byte[] buff = new byte[0x02];
				Marshal.Copy(new IntPtr((int) ptr + ofs), buff, 0x00, 0x02);
				return BitConverter.ToInt16(buff, 0x00);
			}

			public static UInt16 GetUInt16(IntPtr ptr, int ofs) {
				byte[] buff = new byte[0x02];
				Marshal.Copy(new IntPtr((int) ptr + ofs), buff, 0x00, 0x02);
				return BitConverter.ToUInt16(buff, 0x00);
			}

			public static string PtrToStringUni(IntPtr ptr, int ofs, int len) {
				int num = len * Marshal.SystemDefaultCharSize;
				byte[] array = new byte[num];
				Marshal.Copy(new IntPtr((int) ptr + ofs), array, 0x00, num);
				string s = Encoding.Unicode.GetString(array, 0x00, len);
				int n = s.IndexOf('\0');
				if(n > -1) { s = s.Substring(0x00, n); }
				return s;
			}

			/// <summary>
			/// Decodes exactly len bytes and truncates at the first NUL; "eth0" followed by zero
			/// bytes becomes "eth0".
			/// </summary>
			public static string PtrToStringAscii(IntPtr ptr, int ofs, int len) {
				int num = len;
				byte[] array = new byte[num];
				Marshal.Copy(new IntPtr((int) ptr + ofs), array, 0x00, num);
				string s = Encoding.ASCII.GetString(array, 0x00, len);
				int n = s.IndexOf('\0');
				if(n > -1) { s = s.Substring(0x00, n); }
				return s;
			}

			public static char GetChar(IntPtr ptr, int ofs) {
				byte[] array = new byte[Marshal.SystemDefaultCharSize];
				Marshal.Copy(new IntPtr((int) ptr + ofs), array, 0x00, array.Length);
				return BitConverter.ToChar(array, 0x00);
			}

			public static byte[] GetByteArray(IntPtr ptr, int ofs, int len) {
				byte[] array = new byte[len];
				Marshal.Copy(new IntPtr((int) ptr + ofs), array, 0x00, len);
				return array;
			}

			public static IntPtr AllocHLocal(uint cb) {
				return LocalAlloc(LMEM_ZEROINIT | LPTR, cb);
			}

			/// <summary>
			/// Skips a zero handle, so the finally block is harmless when the allocation never
			/// happened.
			/// </summary>
			public static void FreeHLocal(IntPtr hMem) {
				if(hMem != IntPtr.Zero) {
					LocalFree(hMem);
				}
			}

			public static DateTime Time_tToDateTime(uint time_t) {
				// Converts seconds to 100-nanosecond ticks (times 10,000,000) and adds the tick
				// count of the Unix epoch within FILETIME. Zero maps to the epoch itself, and 1
				// adds one second.
				long dt = (( long) time_t * 10000000L) + 116444736000000000L;
				return( DateTime.FromFileTimeUtc(dt) );
			}
		}
		
		#endregion
	}
}
