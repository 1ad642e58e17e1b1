using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Server
{
    /// <summary>
    /// Test server for SocketTest: a TCP listener on ip:port that sends each message back to the
    /// client that sent it.
    /// </summary>
    public class Serv
    {
        private Socket listenfd;

        public void Start(string ip, int port)
        {
            listenfd = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            listenfd.Bind(new IPEndPoint(IPAddress.Parse(ip), port));
            listenfd.Listen(10);
            Debug.Log("服务端启动---" + listenfd.LocalEndPoint);
            listenfd.BeginAccept(AcceptCb, null);
        }

        private void AcceptCb(IAsyncResult ar)
        {
            try
            {
                Socket client = listenfd.EndAccept(ar);
                Debug.Log("客户端连接---" + client.RemoteEndPoint);
                Receive(client, new byte[1024]);
                listenfd.BeginAccept(AcceptCb, null);
            }
            catch (SocketException ex)
            {
                Debug.Log(ex);
            }
        }

        /// <summary>
        /// A zero-byte read means the client closed the connection: its socket is closed too.
        /// </summary>
        private void Receive(Socket client, byte[] buff)
        {
            client.BeginReceive(buff, 0, buff.Length, 0, ar =>
            {
                try
                {
                    int count = client.EndReceive(ar);
                    if (count == 0)
                    {
                        client.Close();
                        return;
                    }
                    client.Send(buff, count, 0);
                    Receive(client, buff);
                }
                catch (SocketException ex)
                {
                    Debug.Log(ex);
                    client.Close();
                }
            }, null);
        }
    }
}
