// Stands in for the Chartboost SDK's More Apps page and its CBLocation.
using UnityEngine;

namespace ChartboostSDK
{
    public static class Chartboost
    {
        public static void showMoreApps(CBLocation location)
        {
            Debug.Log("[Chartboost] showMoreApps - " + location);
        }
    }

    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
