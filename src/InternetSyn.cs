/*
 * Checks in the background whether the device clock is well ahead of the time given by public
 * daytime servers, and stores a flag if it is. synTimeLegal starts a thread running
 * _onStreamSocket, which calls GetInternetTime up to five times. GetInternetTime connects over TCP
 * to the first reachable host in Hosts on Port, reads until the server closes, and parses the date
 * and time fields of the reply. FinishTimeSyn stores ChangeDeviceTime on the main thread when the
 * clock is 24 hours or more ahead; isHonestPlayer reads it later, and this class only ever sets it
 * to 1.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class InternetSyn
{
    private Thread receiveThread;

    public static bool NetAvailable
    {
        // True for either carrier or local-network reachability, which says nothing about whether
        // a time server will answer.
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    public void synTimeLegal()
    {
        receiveThread = new Thread(_onStreamSocket);
        receiveThread.IsBackground = true;
        receiveThread.Start();
    }

    public static bool isHonestPlayer()
    {
        // Any positive stored value counts as a changed clock.
        if (UserDefault.getInstance().getIntegerForKey(_CHANGE_DEVICE_TIME) > 0) return false;
        return true;
    }

    public const string _CHANGE_DEVICE_TIME = "ChangeDeviceTime";


    /// <summary>
    /// The daytime servers asked in turn and their port: a setting, which tests and runs point at
    /// 127.0.0.1.
    /// </summary>
    public static int Port = 13;
    public static string[] Hosts = new string[]
        {
            "time-a.nist.gov", // NIST, Gaithersburg, Maryland
			"clock.sgi.com", // Silicon Graphics, Mountain View, California
			"time.nist.gov", // NIST, Gaithersburg, Maryland
			"time-nw.nist.gov", // Northwest, Washington
			"time-b.nist.gov", // NIST, Gaithersburg, Maryland
			"tick.mit.edu" // MIT, Cambridge, Massachusetts
        };

    private string GetInternetTime()
    {
        int _port = Port;
        string[] _hosts = Hosts;

        // One socket is shared by every host attempt, and the loop stops at the first successful
        // connect.
        Socket _s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        // A Receive blocking longer than 2000 ms throws, which the outer catch turns into a null
        // result.
        _s.ReceiveTimeout = 2000;

        foreach (var item in _hosts)
        {
            try
            {
                // Only the first resolved address is tried; an empty list or a non-IPv4 address
                // throws, and the catch moves on to the next host.
                System.Net.IPAddress ipAddress = Dns.GetHostEntry(item).AddressList[0];
                var _remoteEP = new IPEndPoint(ipAddress, _port);
                _s.Connect(_remoteEP);
                Debug.LogError(" host = " + item);
                if (_s.Connected)
                {
                    break;
                }
            }
            catch (Exception ex)
            {
                string ss = ex.Message;
            }
        }

        if (!_s.Connected)
        {
            Debug.LogError("Time server connection failed! ");
            return null;
        }

        byte[] _bytes = new byte[1024];
        int _nbytes = 0;
        int _nbytesAll = 0;
        Encoding ASCII = Encoding.UTF8;
        StringBuilder stringBuilder = new StringBuilder();
        try
        {
            // Keeps reading until Receive returns 0, meaning the server closed the connection
            // after sending its reply line.
            while ((_nbytes = _s.Receive(_bytes, 0, 1024, SocketFlags.None)) > 0)
            {
                _nbytesAll = _nbytesAll + _nbytes;
                stringBuilder.Append(ASCII.GetString(_bytes, 0, _nbytes));
            }
            _s.Close();
            // The reply is split on spaces, e.g. "JJJJJ YY-MM-DD HH:MM:SS ..." gives the date at
            // index 1 and the time at index 2.
            string[] _daytimes = stringBuilder.ToString().Split(' ');
            if (_daytimes.Length > 2)
            {
                System.DateTime _time = System.DateTime.Now;

                if (_daytimes[1].StartsWith("20"))
                {
                    _time = Convert.ToDateTime(_daytimes[1] + " " + _daytimes[2]);
                }
                else
                {
                    // A two-digit year such as "YY-MM-DD" becomes "20YY-MM-DD" so that
                    // Convert.ToDateTime reads a full year.
                    _time = Convert.ToDateTime("20" + _daytimes[1] + " " + _daytimes[2] + "");
                }


                Debug.LogError(" InternetSyn " + _time.ToString());
                // This is formatted in the current culture and parsed back with Convert.ToDateTime
                // in _onStreamSocket under the same culture.
                return _time.ToString();
            }
            else
                return null;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
            return null;
        }


    }

    //接收数据端口
    private void _onStreamSocket()
    {
        System.DateTime clientDateTime = System.DateTime.Now;

        // Each of the five attempts walks the whole host list again.
        int limitIndex = 5;
        string str = "";
        while (limitIndex > 0)
        {
            str = GetInternetTime();
            if (!String.IsNullOrEmpty(str))
            {
                break;
            }
            limitIndex--;
        }
        if (!String.IsNullOrEmpty(str))
        {
            System.DateTime _time = System.Convert.ToDateTime(str);
            // Example: a device 30 hours ahead gives 30, not below 24, so it is flagged; a device
            // behind the server gives a negative value and passes.
            if ((clientDateTime - _time).TotalHours < 24)
            {
                FinishTimeSyn(true);
            }
            else
            {
                FinishTimeSyn(false);
            }
        }
        else
        {
            // When no server answers the result is treated as legal, so being offline never sets
            // the flag.
            FinishTimeSyn(true);
        }
    }

    void FinishTimeSyn(bool legal)
    {
        if (!legal)
        {
            // This runs on the worker thread, so the UserDefault write is queued to the Unity main
            // thread.
            EasyMobile.Internal.Helper.RunOnMainThread(() =>
            {
                UserDefault.getInstance().setIntegerForKey(_CHANGE_DEVICE_TIME, 1);


            });
        }
        // Called from the worker thread itself, so receiveThread is the running thread; it is
        // aborted after a 100 ms sleep and the field cleared.
        StopThread();
    }

    void StopThread()
    {
        try
        {
            if (receiveThread != null && receiveThread.IsAlive)
            {
                Thread.Sleep(100);
                receiveThread.Abort();
                receiveThread = null;
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }
}
