// Stand-in for Photon PUN's PhotonStream: the values that OnPhotonSerializeView writes for the other clients, or
// reads from one of them, in order. Offline nothing is sent; a client of the stand-in server carries Values.
using System.Collections.Generic;

public class PhotonStream
{
    private readonly List<object> _values;
    private int _next;

    /// <summary>A stream to write (values start empty), or to read the values that arrived.</summary>
    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        _values = incomingData != null ? new List<object>(incomingData) : new List<object>();
    }

    public bool isWriting { get; private set; }

    public bool isReading
    {
        get { return !isWriting; }
    }

    public void SendNext(object obj)
    {
        if (isWriting)
        {
            _values.Add(obj);
        }
    }

    public object ReceiveNext()
    {
        return isReading && _next < _values.Count ? _values[_next++] : null;
    }

    /// <summary>The written values, for the connection to send.</summary>
    public object[] ToArray()
    {
        return _values.ToArray();
    }
}
