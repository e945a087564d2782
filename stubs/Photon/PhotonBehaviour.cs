// Stand-in for Photon PUN's Photon.MonoBehaviour: a MonoBehaviour that finds its object's PhotonView.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return PhotonView.Get(this); }
        }
    }
}
