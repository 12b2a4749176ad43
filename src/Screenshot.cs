/*
 * Saves a PNG to the persistent data folder when 6, 7 or 8 is pressed, at 1x, 2x or 4x supersize
 * respectively. Only one key is handled per frame, checked in that order.
 */
using UnityEngine;
using System.IO;

namespace Game {
	public class Screenshot : MonoBehaviour {

        /// <summary>
        /// Static, so numbering is shared by every instance. It starts at 0 each run, so a new run
        /// writes over Screenshot_0.png and the files after it.
        /// </summary>
        public static int count = 0;

		void Update () {
            if (Input.GetKeyDown(KeyCode.Alpha6)) {
                ScreenCapture.CaptureScreenshot(Path.Combine(Application.persistentDataPath, "Screenshot_" + count + ".png"));
                count++;
            } else if (Input.GetKeyDown(KeyCode.Alpha7)) {
                ScreenCapture.CaptureScreenshot(Path.Combine(Application.persistentDataPath, "Screenshot_" + count + ".png"), 2);
                count++;
            } else if (Input.GetKeyDown(KeyCode.Alpha8)) {
                ScreenCapture.CaptureScreenshot(Path.Combine(Application.persistentDataPath, "Screenshot_" + count + ".png"), 4);
                count++;
            }
        }
	}
}
