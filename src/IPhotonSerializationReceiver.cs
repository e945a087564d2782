/// <summary>
/// Something that takes its part of a PhotonView's state stream, as an observed component does.
/// </summary>
public interface IPhotonSerializationReceiver
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
