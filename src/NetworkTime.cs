using System;
using LostPolygon.System.Net;
using LostPolygon.System.Net.Sockets;
using UnityEngine;
    
public class NetworkTime
{
    private const string NTPTimeProvider = "pool.ntp.org";

    /// <summary>
    /// Asks an NTP server for the time over UDP port 123. Any exception, or no reply within 3 s,
    /// gives null.
    /// </summary>
    public static DateTime? GetTime()
    {
        try
        {
            //create NTP packet paramters
            var ntpData = new byte[48];
            // Only the first header byte of the 48-byte request is set; the rest stay zero.
            ntpData[0] = 27;

            //open connection to NTP provider
            var ipEndPoint = new IPEndPoint(Dns.GetHostEntry(NTPTimeProvider).AddressList[0], 123);
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try
            {
                socket.Connect(ipEndPoint);
                // A lost reply gives up after 3 s instead of blocking for good.
                socket.ReceiveTimeout = 3000;

                //send and wait for incoming stream
                socket.Send(ntpData);
                socket.Receive(ntpData);
            }
            finally
            {
                socket.Close();
            }

            //read server transmit time
            const byte serverResponseTimeByte = 40; //Transmit Timestamp start byte
            // Bytes 40 to 47 hold the transmit timestamp, big-endian: whole seconds since 1900,
            // then a 32-bit fraction of a second.
            ulong integerTime = (ulong)ntpData[serverResponseTimeByte + 0] << 24 |
                      (ulong)ntpData[serverResponseTimeByte + 1] << 16 |
                      (ulong)ntpData[serverResponseTimeByte + 2] << 8 |
                      ntpData[serverResponseTimeByte + 3];

            ulong fraction = (ulong)ntpData[serverResponseTimeByte + 4] << 24 |
                           (ulong)ntpData[serverResponseTimeByte + 5] << 16 |
                           (ulong)ntpData[serverResponseTimeByte + 6] << 8 |
                           ntpData[serverResponseTimeByte + 7];

            // Scales the fraction to milliseconds, so 0x80000000 gives 500 ms.
            var milliseconds = integerTime * 1000ul + fraction * 1000ul / 0x100000000L;
            // NTP counts from the start of 1900 in UTC, so the result is UTC.
            DateTime networkDateTime = new DateTime(1900, 1, 1).AddMilliseconds((long)milliseconds);

            return networkDateTime;
        }
        catch (Exception)
        {
            return null;
        }

    }
}
