// Stand-in for the map asset, fed by an online tile server: the map shown is printed and kept for the host.
using System.Collections.Generic;
using UnityEngine;

namespace MapObjects {

	public class Map {
		public int zoom;
	}

	public class Manager : MonoBehaviour {
		public Map sy_Map = new Map();
		public List<string> shown = new List<string>();
		int zoom, type;

		public void ChangeZoom() { zoom = sy_Map.zoom; }
		public void ChangeType(int index) { type = index; }
		public void RefreshMap() {
			string map = "Map at zoom " + zoom + ", type " + type;
			Debug.Log(map);
			shown.Add(map);
		}
	}
}
