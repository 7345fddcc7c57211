using UnityEngine;

/// <summary>
/// The apartment's type, 1 to 5; LevelManager sorts the lots by it.
/// </summary>
public class AppartType : MonoBehaviour {

	public int appartType;
}
