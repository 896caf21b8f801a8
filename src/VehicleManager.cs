using UnityEngine;

/// <summary>
/// Holds the buses of the gameplay scene, bus 1 first. Only the bus that PlayerPrefs "SelectedCar"
/// names is switched on, and it is SelectedCar for the other scripts from Awake on.
/// </summary>
public class VehicleManager : MonoBehaviour
{
	public static GameObject SelectedCar;
	public GameObject[] Vehicles;

	void Awake()
	{
		int selected = PlayerPrefs.GetInt ("SelectedCar");
		for (int i = 0; i < Vehicles.Length; i++)
		{
			Vehicles[i].SetActive (i == selected - 1);
		}
		SelectedCar = Vehicles[selected - 1];
	}
}
