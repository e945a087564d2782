/*
 * Buffers the last 20 received poses with their send timestamps and renders a transform 0.4
 * seconds behind estimated server time. OnPhotonSerializeView shifts the buffer so index 0 holds
 * the newest sample. Interpolate then finds the pair around the delayed time and blends between
 * them; when even the newest sample is older than that time, it holds the newest pose for a while.
 * AttAcessor carries the transform to write.
 */
using UnityEngine;

public class AttAcessor
{
    public Transform   m_t;
}

public struct NetworkPosition
{
    double m_ts;
    public double Ts { get { return m_ts; } set { m_ts = value; } }
    
    double m_creationTime;
    public double CreationTime { get { return m_creationTime; } set { m_creationTime = value; } }

    Vector3 m_pos;
    public Vector3 Pos { get { return m_pos; } set { m_pos = value; } }


    Quaternion m_rot;
    public Quaternion Rot { get { return m_rot; } set { m_rot = value; } }
}

public class CasualTransformInterpolator : IPhotonSerializationReceiver
{
    private int                 m_count = 0;
    private NetworkPosition[ ]  m_positions = new NetworkPosition[20];

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isReading)
        {
            // Shifts every entry one slot older, discarding the oldest, before the new one is
            // written at 0.
            for (int i = m_positions.Length - 1; i >= 1; i--)
            {
                m_positions[i] = m_positions[i - 1];
            }

            NetworkPosition np = new NetworkPosition();

            np.CreationTime = PhotonNetwork.time;
            np.Pos = (Vector3)stream.ReceiveNext();
            np.Rot = (Quaternion)stream.ReceiveNext();
            np.Ts = info.timestamp;

            m_positions[0] = np;

            // m_count saturates at 20, which limits the search in Interpolate to filled slots.
            m_count = Mathf.Min(m_count + 1, m_positions.Length);
        }
    }

    public void Interpolate(AttAcessor _for)
    {
        double estimatedServTime = PhotonNetwork.time - 0.4f;

        if (m_positions[0].Ts > estimatedServTime)
        {//interpolating

            for (int i = 0; i < m_count; ++i)
            {
                // Stops at the first sample at or before the delayed time, or at the oldest filled
                // one; start is its newer neighbour. Example: start.Ts 10.2, end.Ts 10.0 and a
                // delayed time of 10.05 give t = 0.25.
                if (m_positions[i].Ts <= estimatedServTime || i == m_count - 1)
                {
                    NetworkPosition start = m_positions[Mathf.Max(i - 1, 0)];
                    NetworkPosition end = m_positions[i];

                    double length = start.Ts - end.Ts;
                    float t = 0.0f;
                    if (length > 0.0001)
                    {
                        t = (float)((estimatedServTime - end.Ts) / length);
                    }

                    _for.m_t.position = Vector3.Lerp(end.Pos, start.Pos, t);
                    _for.m_t.rotation = Quaternion.Slerp(end.Rot, start.Rot, t);

                    return;
                }
            }
        }
        else
        {//extrapolating
            NetworkPosition latest = m_positions[0];
            float diff = (float)(estimatedServTime - latest.Ts);

            // Beyond that staleness the transform is left unchanged.
            if (diff < 0.7)//whatever length, just to interpolate a bit in case of packet loss, not to much not to little
            {
                _for.m_t.position = latest.Pos;
                _for.m_t.rotation = latest.Rot;
            }
        }
    }
}
