using UnityEngine;

public class Player : MonoBehaviour {

	/// <summary>
	/// The start fills it with the body, both arms and both lower arms.
	/// </summary>
	public GameObject[] bodyParts; //partes do corpo que mudam de cor quando morre
}
