namespace Game {
	using UnityEngine;

	/// <summary>
	/// The "Splash" scene: a camera and SplashLogic, which sets the frame rate and loads "Level".
	/// </summary>
	public static class SplashScene {
		public static void Build() {
			new GameObject("Main Camera").AddComponent<Camera>();
			new GameObject("SplashLogic").AddComponent<SplashLogic>();
		}
	}
}
