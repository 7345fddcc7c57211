// Stand-in for the movie-player asset: a renderer of pre-rendered frames, showing videoFrame.
using UnityEngine;

public class MoviePlayer : MonoBehaviour {
	public int videoFrame;
}
