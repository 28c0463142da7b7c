using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Net;
using System.Net.Sockets;
using System.IO;

public class ServerTime : MonoBehaviour {

	/// <summary>
	/// The year-1000 date marks "no time obtained". GetNISTDate returns it when every server fails.
	/// </summary>
	public static DateTime GetDummyDate() {
		return new DateTime (1000, 1, 1);
	}



	public static DateTime GetNetworkTime()
	{
		DateTime dt;
		byte[] Req = new byte[48];
		// This is a 48-byte NTP packet. 27 (0x1B) sets leap indicator 0, version 3 and client mode
		// 3.
		Req[0] = 27;
		IPAddress[] addr = System.Net.Dns.GetHostEntry("pool.ntp.org").AddressList;
		IPEndPoint iep = new IPEndPoint(addr[0],123);
		Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
		// A lost packet or a silent server ends the wait after 3 s with a SocketException.
		s.ReceiveTimeout = 3000;
		try
		{
			s.Connect(iep);
			s.Send(Req);
			s.Receive(Req);
		}
		finally
		{
			s.Close();
		}

		// Bytes 40 to 47 are the transmit timestamp: 32-bit seconds since 1900, then a 32-bit
		// fraction. (fraction * 1000) >> 32 turns the fraction into milliseconds, so 0x80000000
		// gives 500. The result is UTC.
		ulong seconds = ((ulong)Req[40] << 24) | ((ulong)Req[41] << 16) | ((ulong)Req[42] << 8) | Req[43];
		ulong fraction = ((ulong)Req[44] << 24) | ((ulong)Req[45] << 16) | ((ulong)Req[46] << 8) | Req[47];
		ulong Mills = (seconds * 1000) + ((fraction * 1000) >> 32);
		dt = new DateTime(1900,1,1).AddMilliseconds((long)Mills);

		return dt;

	}
	/// <summary>
	/// Get DataTime from NIST server
	///	http://tycho.usno.navy.mil/cgi-bin/timer.pl - Delphi example
	///	http://tf.nist.gov/service/time.htm#telnet_socket
	/// </summary>
	public static DateTime GetNISTDate()
	{

		var dt = GetDummyDate ();

		string nist = string.Empty;
		string[] servers = {"time.windows.com", "time.nist.gov"};

		for (int i = 0; i < servers.Length; i++)
		{
			Debug.Log("Get time");
			TcpClient client = null;
			try
			{
				// This uses the daytime protocol on TCP port 13. Servers are tried in order, and
				// the loop stops at the first reply that parses.
				client = new TcpClient(servers[i],13);
				client.ReceiveTimeout = 200;// добаление таймаута
				client.SendTimeout = 200;// добаление таймаута
				Debug.Log("RT - " +client.ReceiveTimeout + "  ST - " + client.SendTimeout);
				StreamReader reader = new StreamReader(client.GetStream());
				nist = reader.ReadToEnd();
				reader.Close();

				// Expected layout: MJD at 1-5, yy-mm-dd at 7, hh:mm:ss at 16 and "UTC(NIST)" at
				// 38. An MJD from 51544 (2000-01-01) on puts the two-digit year in the 2000s.
				if (nist.Length > 47 && nist.Substring(38, 9).Equals("UTC(NIST)"))
				{
					int jd = int.Parse(nist.Substring(1,5));
					int yr = int.Parse(nist.Substring(7,2));
					int mo = int.Parse(nist.Substring(10,2));
					int dy = int.Parse(nist.Substring(13,2));
					int hh = int.Parse(nist.Substring(16,2));
					int mm = int.Parse(nist.Substring(19,2));
					int ss = int.Parse(nist.Substring(22,2));
					
					if(jd >= 51544)
					{
						yr += 2000;
					}
					else
					{
						yr += 1900;
					}

					dt = new DateTime(yr, mo, dy, hh, mm, ss);

					Debug.Log("Get time!!!" + i);
					break;
				}
			}
			catch (Exception ex)
			{
				// Any connect, timeout or parse failure falls through to the next server.
				Debug.Log("EX - " + ex);
			}
			finally
			{
				if (client != null)
				{
					client.Close();
				}
			}
		}

		return dt;
	}





}
