/*
 * Holds a palette of button and text colors set in the Unity inspector. Each color is exposed
 * through a read-only property, so other code can use the colors but not change them at runtime.
 */
using UnityEngine;

namespace GameGUI
{
    public class GUIPresets : CachedBehaviour
    {
        /// <summary>
        /// The fields are private but serialized, so they stay editable in the inspector while the
        /// getters below are the only access from code. GUIMap registers this type under the path
        /// GUI/GUIPresets.
        /// </summary>
        [SerializeField]
        private Color buttonColorBlue;
        [SerializeField]
        private Color buttonColorGreen;
        [SerializeField]
        private Color buttonColorYellow;
        [SerializeField]
        private Color buttonColorRed;
        [SerializeField]
        private Color textColorRegular;
        [SerializeField]
        private Color textColorAvailable;
        [SerializeField]
        private Color textColorForbidden;

        public Color ButtonColorBlue
        {
            get { return buttonColorBlue; }
        }

        public Color ButtonColorGreen
        {
            get { return buttonColorGreen; }
        }

        public Color ButtonColorYellow
        {
            get { return buttonColorYellow; }
        }

        public Color ButtonColorRed
        {
            get { return buttonColorRed; }
        }

        public Color TextColorRegular
        {
            get { return textColorRegular; }
        }

        public Color TextColorAvailable
        {
            get { return textColorAvailable; }
        }

        public Color TextColorForbidden
        {
            get { return textColorForbidden; }
        }
    }
}
