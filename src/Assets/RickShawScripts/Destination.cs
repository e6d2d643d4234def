/*
 * Runs the stop-and-park check at a level's finish zone. While a Player-tagged collider stays
 * inside, a repeating call fills a progress bar from 0 to 1. When the bar is full, the view
 * switches to the destination camera and a success message appears. Two seconds later,
 * ShowGameComplete on the TruckGamePlay is called. Leaving the zone early clears the bar and
 * cancels the filling.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.UI;

[Serializable]
public class Destination : MonoBehaviour
{
	public GameObject stopImageObj;
	public GameObject parkingStop;
	public TruckGamePlay gController;
	private bool isVehicleStop;
	private float parkingScale;
	public GameObject DestinationCamera;

	public GameObject MainCamera;
	public GameObject DriveControlls;
	public GameObject HelpMenu;
	public GameObject DropPassenger;

	public virtual void Start ( ) 
	{
		parkingStop.SetActive(false);
		if (DropPassenger)
			DropPassenger.SetActive(false);
		// At this point parkingScale is still 0, so the bar starts empty along x.
		if (stopImageObj)
			stopImageObj.transform.localScale = new Vector3(parkingScale, 1f, 1f);
		DestinationCamera.SetActive(false);
	}

	public virtual void OnTriggerEnter ( Collider other ) 
	{
		if (other.CompareTag("Player"))
		{
			parkingScale = 0;
			isVehicleStop = true;
			// The call repeats every 0.04 s of scaled time and adds 0.01 each time, so the bar
			// takes 100 ticks, about 4 seconds, to fill.
			InvokeRepeating("WaitForStop", 0.04f, 0.04f);
		}
	}

	public virtual void WaitForStop ( ) 
	{
		parkingScale += 0.01f;

		if (parkingScale >= 1)
		{
			// isVehicleStop is cleared here, so the block at the end of this method is skipped on
			// the final tick and the bar is hidden, not redrawn.
			parkingScale = 0;
			parkingStop.SetActive(false);
			isVehicleStop = false;
			CancelInvoke("WaitForStop");
			DestinationCamera.SetActive(true);
			MainCamera.SetActive(false);
			transform.GetChild(0).gameObject.SetActive(false);
			gController.BlackOut.SetActive(true);
			gController.ObjectiveText.text = "Congratulations . . . Level Upgraded ";
			HelpMenu.GetComponent<Animation>().Play("DialogAnimShow");
			// The 2-second delay lets the help dialog animation play before the completion screen
			// opens.
			Invoke("ReachDestination", 2f);

			if (DropPassenger)
				DropPassenger.SetActive(true);
			if (gController.AutoPassenger)
				gController.AutoPassenger.SetActive(false);
		}

		if (isVehicleStop)
		{
			parkingStop.SetActive(true);
			stopImageObj.transform.localScale = new Vector3(parkingScale, 1f, 1f);
		}
	}

	public virtual void OnTriggerExit ( Collider other ) 
	{
		if (other.CompareTag("Player"))
		{
			parkingStop.SetActive(false);
			isVehicleStop = false;
			parkingScale = 0;
			CancelInvoke("WaitForStop");
		}
	}

	public virtual void ReachDestination ( ) 
	{
		gController.ShowGameComplete();
	}
}
