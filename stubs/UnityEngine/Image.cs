// Stands in for Unity's UI Image: a sprite and a fill amount.
using System;

namespace UnityEngine.UI {

    public class Image : Component {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount {
            get { return fill; }
            set { fill = Math.Clamp(value, 0, 1); }
        }
    }
}
