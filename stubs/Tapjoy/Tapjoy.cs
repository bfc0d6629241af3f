// Stand-in for the Tapjoy SDK: an offerwall placement that is shown by logging its name.
using UnityEngine;

namespace Tapjoy
{
    public class TJPlacement
    {
        readonly string name;

        TJPlacement(string placementName)
        {
            name = placementName;
        }

        public static TJPlacement CreatePlacement(string placementName)
        {
            return new TJPlacement(placementName);
        }

        public void ShowContent()
        {
            Debug.Log("Tapjoy: showing placement " + name);
        }
    }
}
