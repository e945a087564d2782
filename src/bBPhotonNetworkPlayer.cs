/*
 * Synchronises a networked player vehicle over Photon. The owning client writes target, firing
 * flags, health, position, rotation and weapon state on each serialization, and remote copies read
 * them back in that same order. Remote copies do not jump to the received pose; instead, Update
 * eases the transform toward correctPlayerPos and correctPlayerRot. On respawn the targets are set
 * to the current transform, which stops the easing until new data arrives.
 */
using UnityEngine;

public class bBPhotonNetworkPlayer : Photon.MonoBehaviour
{	
	private Player				PlayerScr;
	private VehShip				VehicleScr;
	private FireableObjects		FireableScr;

	private Vector3				correctPlayerPos;
	private Quaternion			correctPlayerRot;
    public float	dataUpdatedTime;
	
	void Awake()
	{
		PlayerScr = SafeGetComponent.GetComponentSafe< Player >( gameObject );
		VehicleScr = SafeGetComponent.GetComponentSafe< VehShip >( gameObject );
		FireableScr = SafeGetComponent.GetComponentSafe< FireableObjects >( gameObject );

		// Ownership decides the role: only the local owner gets camera control and is marked as
		// the global player.
		if(photonView.isMine)
		{
			VehicleScr.EnableCameraControl();
			PlayerScr.IsGlobalPlayer = true;
		    PlayerScr.IsNetPlayer = false;
		}
		else
		{
			PlayerScr.IsGlobalPlayer = false;
            PlayerScr.IsNetPlayer = true;
		}
		
		gameObject.name = photonView.owner.NickName;

        VehicleScr.OnRespawn += VehicleScrOnOnRespawn;
	}

    private void OnDestroy()
    {
        VehicleScr.OnRespawn -= VehicleScrOnOnRespawn;
    }

    private void VehicleScrOnOnRespawn(VehShip vehShip)
    {
        correctPlayerPos = transform.position;
        correctPlayerRot = transform.rotation;
    }
	
    void Start()
    {
        correctPlayerPos = transform.position; //Set the first position.
        correctPlayerRot = transform.rotation; //Set the first rotation.
        
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
	        // 0 stands for no target; the reader maps 0, or an id whose view is not found, back to
	        // null.
	        int vehicleTargetId = 0;
            if (VehicleScr._vehicleTarget != null)
            {
                vehicleTargetId = VehicleScr._vehicleTarget.GetPhotonView().viewID;
            }

            // The reads below must take the values in exactly this order and with the same types,
            // or the casts fail.
            stream.SendNext(vehicleTargetId);
	        
            stream.SendNext(VehicleScr.IsFiring());
			stream.SendNext(VehicleScr._controlFireSecodary);
			stream.SendNext(FireableScr.health);

            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);

            stream.SendNext(VehicleScr._enableWeapons);
        }
        else
        {
			GameObject vehicleTarget = null;
			
			var viewId = (int)stream.ReceiveNext();
			if (viewId != 0)
			{
			    PhotonView vehicleTargetView = PhotonView.Find(viewId);
			    if(vehicleTargetView != null)
			    {
			        vehicleTarget = vehicleTargetView.gameObject;
			    }
			}

	        VehicleScr._vehicleTarget = vehicleTarget;
	        // The value sent from IsFiring() lands in _controlFirePrimary on the receiving side.
	        VehicleScr._controlFirePrimary = (bool)stream.ReceiveNext();
			VehicleScr._controlFireSecodary = (bool)stream.ReceiveNext();
			FireableScr.health = (float)stream.ReceiveNext();

			correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();

            VehicleScr._enableWeapons = (bool) stream.ReceiveNext();
        }

        dataUpdatedTime = Time.timeSinceLevelLoad;
    }

    void Update()
    {
        if (!photonView.isMine)
        {
            // Lerp with Time.deltaTime as t covers a fraction of the remaining gap each frame,
            // about 1/60 at 60 fps, so motion slows as it nears the target.
            transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime); //Update remote player (smooth this, this looks good, at the cost of some accuracy).
            transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime); //Update remote player (smooth this, this looks good, at the cost of some accuracy).
        }
    }
}
