// Stand-in for the Time of Day asset's sky: its cycle's hour of day.
using UnityEngine;

public class TOD_Sky : MonoBehaviour {
	public TOD_CycleParameters Cycle = new TOD_CycleParameters();
}

public class TOD_CycleParameters {
	public float Hour = 12f;
}
