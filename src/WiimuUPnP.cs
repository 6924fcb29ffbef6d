/*
 * Sends the phone's current Wi-Fi network name and a password to a shared provisioning service and
 * reports one result string. Start records a start time and a callback. A watchdog started by the
 * static constructor checks once a second; 30 seconds after Start it stops provisioning and
 * reports "TimeOut". Stop resets the start time to DateTime.MaxValue, which keeps the watchdog
 * quiet.
 */
using Foundation;
using System;
using System.Threading.Tasks;

namespace Shared
{
    public static class WiimuUPnP
    {
        public static string SSID
        {
            get
            {
                NSDictionary ssidDictionary;
                // Returns the SSID of the first interface with network info, or null when none has
                // any.
                SystemConfiguration.CaptiveNetwork.TryGetSupportedInterfaces(out string[] supportedInterfaces);
                foreach (var interfaceName in supportedInterfaces ?? new string[0])
                {
                    SystemConfiguration.CaptiveNetwork.TryCopyCurrentNetworkInfo(interfaceName, out ssidDictionary);
                    if (ssidDictionary != null)
                    {
                        var ssid = ssidDictionary.ValueForKey(SystemConfiguration.CaptiveNetwork.NetworkInfoKeySSID);
                        return ssid.ToString();
                    }
                }

                return null;
            }
        }

        static Action<string> currentAction;
        public static void Start(string password, Action<string> action)
        {
            // Without a network name nothing starts and the callback is never called.
            if (SSID == null)
            {
                return;
            }

            Stop();

            startTime = DateTime.Now;
            currentAction = action;
            // A result is passed to the callback and provisioning then stops; with a null callback
            // it keeps running until the timeout.
            WiimuSmartlink.SharedInstance.StartProvision(SSID, password, new CommunSmartPlugBolck((result) =>
            {
                if (action != null)
                {
                    action(result);
                    Stop();
                }
            }));
        }

        static DateTime startTime;

        static WiimuUPnP()
        {
            startTime = DateTime.MaxValue;
            Task.Run(() =>
            {
                while (true)
                {
                    System.Threading.Thread.Sleep(1000);

                    // With startTime at MaxValue the difference is negative, so no timeout fires.
                    // A timeout fires once, about 30 seconds after Start, because Stop then resets
                    // the time.
                    if (30 <= (DateTime.Now - startTime).TotalSeconds)
                    {
                        Stop();
                        if (currentAction != null)
                        {
                            currentAction("TimeOut");
                        }
                    }
                }
            });
        }

        public static void Stop()
        {
            startTime = DateTime.MaxValue;
            WiimuSmartlink.SharedInstance.StopProvision(new CommunSmartPlugBolck((result) =>
            {
            }));

        }
    }
}
