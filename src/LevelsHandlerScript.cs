using UnityEngine;

/// <summary>
/// Switches on the level that PlayerPrefs "C_Level" names (1 to 20) and puts the selected bus at
/// its start. Each level's child 0 is its start and child 1 holds its checkpoints in order; only
/// the first is on until it is passed. lastCheckPointPosition is where a revived bus goes back to.
/// </summary>
public class LevelsHandlerScript : MonoBehaviour
{
	public static int point;
	public static Transform lastCheckPointPosition;
	public GameObject[] Levels;
	Transform checkPoints;

	void Start()
	{
		int level = PlayerPrefs.GetInt ("C_Level");
		for (int i = 0; i < Levels.Length; i++)
		{
			Levels[i].SetActive (i == level - 1);
		}
		lastCheckPointPosition = Levels[level - 1].transform.GetChild (0);
		VehicleManager.SelectedCar.transform.position = lastCheckPointPosition.position;
		VehicleManager.SelectedCar.transform.localEulerAngles = lastCheckPointPosition.localEulerAngles;
		point = 0;
		checkPoints = Levels[level - 1].transform.GetChild (1);
		for (int i = 0; i < checkPoints.childCount; i++)
		{
			checkPoints.GetChild (i).gameObject.SetActive (i == 0);
		}
	}

	/// <summary>
	/// Called after point++: the checkpoint just passed becomes the last one, and the next comes on.
	/// </summary>
	public void EnableNextPoint()
	{
		lastCheckPointPosition = checkPoints.GetChild (point - 1);
		if (point < checkPoints.childCount)
		{
			checkPoints.GetChild (point).gameObject.SetActive (true);
		}
	}
}
