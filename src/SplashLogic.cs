/*
 * Caps the frame rate at 30 and right away asks StateManager to load the Level scene.
 */
using UnityEngine;
using Base;

namespace Game {
	public class SplashLogic : MonoBehaviour {

		void Start () {
			Application.targetFrameRate = 30;
            StateManager.instance.LoadScene("Level", true, true, null, 2f, 2.5f, true);
		}
	}
}
