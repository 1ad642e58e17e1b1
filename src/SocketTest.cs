using Mono.Data.Sqlite;
using System;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SocketTest : MonoBehaviour
{
    public GameObject btn;
    public GameObject connServer;
    public GameObject sendMSG;

    private string ip = "127.0.0.1";
    private int port = 8001;
    private Socket socket;
    public byte[] readBuff = new byte[buffer_Size];
    private const int buffer_Size = 1024;
    public string recvStr;
    void Start()
    {
        btn.GetComponent<Button>().onClick.AddListener(delegate { ToastManager.GetInstance().CreatToast("启动服务端"); Server.Serv serv = new Server.Serv(); serv.Start(ip, port); });
        connServer.GetComponent<Button>().onClick.AddListener(delegate  { ToastManager.GetInstance().CreatToast("连接服务端"); Connetion(); });
        sendMSG.GetComponent<Button>().onClick.AddListener(delegate { Send(); });
    }
    /// <summary>
    /// 开启客户端
    /// </summary>
    public void Connetion()
    {
        // The previous socket is closed before it is replaced.
        if (socket != null)
            socket.Close();
        socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        //开始连接
        socket.Connect(ip, port);

        Debug.Log("客户端地址---" + socket.LocalEndPoint);

        // Receives into the 1024-byte readBuff and passes the socket as state, so the callback
        // works on the socket it was started on.
        socket.BeginReceive(readBuff, 0, buffer_Size, 0, ReceiveCb, socket);
    }

    public void ReceiveCb(IAsyncResult ar)
    {
        // The socket this receive was armed on, which a later connect may have replaced.
        Socket socket = (Socket)ar.AsyncState;
        try
        {
            int count = socket.EndReceive(ar);//获取数据大小
            // Zero bytes: the server closed the connection, so no further receive is armed.
            if (count == 0)
            {
                socket.Close();
                return;
            }
            string str = Encoding.UTF8.GetString(readBuff, 0, count);
            // Once the log is longer than 300 characters it is cleared before appending, so it
            // keeps only recent messages.
            if (recvStr.Length > 300)
                recvStr = "";
            recvStr += socket.LocalEndPoint + str + "\n";
            Debug.Log("接收消息:" + recvStr);
            socket.BeginReceive(readBuff, 0, buffer_Size, 0, ReceiveCb, socket);
        }
        catch (SocketException ex)
        {
            Debug.Log(ex);
        }
    }

    private void OnDestroy()
    {
        if (socket != null)
            socket.Close();
    }

    public void Send()
    {
        string str = " ----hello !  this is a msg!";
        byte[] sendbuff = Encoding.UTF8.GetBytes(str);
        try
        {
            socket.Send(sendbuff);
        }
        catch (SocketException ex)
        {
            Debug.Log(ex);
        } 
    }
}
