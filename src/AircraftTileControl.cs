/*
 * Every quarter second, casts a 20-unit ray straight down on _shootrayMask. It shows the WaterTile
 * particles at the hit point when the hit collider is tagged Water and the vehicle is alive, and
 * hides them otherwise or while EnableTile is off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AircraftTileControl : MonoBehaviour
{
    public VehShip _vehicle;
    public LayerMask _shootrayMask;
    public ParticleSystem WaterTile;
    int _shootrayDistance = 20;
    public bool EnableTile = true;

    // Use this for initialization
    void Start () 
	{
		StartCoroutine(Tiling());		
	}
	
	System.Collections.IEnumerator Tiling()
	{
		bool showTile = false;

		while (true)
		{
			yield return new WaitForSeconds(0.25f); 
            if (EnableTile)
            {
                if (_vehicle == null)
                {
                    // A missing vehicle ends the coroutine for good and leaves the tile in its
                    // last state.
                    yield break;
                }
                RaycastHit hit = Probe();
                // Probe returns a default RaycastHit on a miss, and its null collider is what
                // signals no hit.
                if (hit.collider != null)
                {
                    if (hit.collider.gameObject != null)
                    {
                        bool waterCondition = hit.collider.tag == "Water";
                        showTile = waterCondition && !_vehicle.Vehicle_GetDeathStatus();
                        WaterTile.transform.position = hit.point;
                    }
                }
                else
                {
                    showTile = false;
                }
            }
            // With EnableTile off, showTile keeps its old value, but the tile stays hidden until
            // tiling is enabled again.
            WaterTile.gameObject.SetActive(showTile && EnableTile);

        }
    }

    private RaycastHit Probe()
    {
        RaycastHit hitObj;
        if (Physics.Raycast(transform.position, -Vector3.up, out hitObj, _shootrayDistance, _shootrayMask))
        {
            Debug.DrawLine(transform.position, hitObj.point, Color.cyan);
        }
        return hitObj;
    }
}
