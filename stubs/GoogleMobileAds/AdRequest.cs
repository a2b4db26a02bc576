// A plain stand-in for the Google Mobile Ads SDK's AdRequest (ad services are not rebuilt here):
// it only gathers the test device ids that the project names.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        internal readonly List<string> testDevices;

        private AdRequest(List<string> testDevices)
        {
            this.testDevices = testDevices;
        }

        public class Builder
        {
            private readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<string>(testDevices));
            }
        }
    }
}
