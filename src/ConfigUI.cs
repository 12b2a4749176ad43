/*
 * Inspector-editable asset, created from the Config/UI menu, holding screen size, margins,
 * tutorial wait times and the ship's vertical position as floats.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "Config", menuName = "Config/UI", order = 2)]
    public class ConfigUI : ScriptableObject
    {
        #region Public Fields
        [Header("Screen")]
        public float screenWidth;
        public float screenHeight;
        public float screenMargin;
        public float screenPadding;

        [Header("Tutorial")]
        public float waitTutorialTime;
        public float waitLevelTextTime;

        [Header("Ship")]
        public float shipPositionY;
        #endregion Public Fields
    }
}
