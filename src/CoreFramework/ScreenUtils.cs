using UnityEngine;

namespace CoreFramework
{
    public static class ScreenUtils
    {
        public static ScreenOrientation GetOrientation()
        {
            // A square screen counts as portrait. Only the aspect is compared, not the device's
            // actual rotation.
            return Screen.width > Screen.height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }
    }
}
