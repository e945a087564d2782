// Stand-in for the Internet Reachability Verifier asset: there is no captive portal to detect here, so a verifier
// in the scene reports the network verified.
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status
    {
        NetVerified
    }

    public Status status
    {
        get { return Status.NetVerified; }
    }
}
