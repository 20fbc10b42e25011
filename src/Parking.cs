using UnityEngine;

/// <summary>
/// The places of a platform, filled in the order of the children. A place's child 0 is the point on
/// the road where the car turns in, child 1 the spot where it stops.
/// </summary>
public class Parking : MonoBehaviour {
	int currentPlace;

	public Transform currentHangar {
		get {
			return transform.GetChild (currentPlace < transform.childCount ? currentPlace : transform.childCount - 1);
		}
	}

	// null when no place is left
	public Transform GetTargetParkingPlaceTrans (int offset)
	{
		int place = currentPlace + offset;
		if (place >= transform.childCount) {
			return null;
		}
		return transform.GetChild (place).GetChild (0);
	}

	public bool LastParkingPlace ()
	{
		return currentPlace == transform.childCount - 1;
	}

	public void SwitchToNextParkingPlace ()
	{
		currentPlace++;
	}

	// gives back the places of cars that never parked
	public void RollbackParkingPlace (int count)
	{
		currentPlace = currentPlace > count ? currentPlace - count : 0;
	}
}
