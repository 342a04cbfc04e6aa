// Stand-in for the Google Analytics plug-in: plain, each call prints one log line.
using System;

namespace GoogleMobileAnalytics
{
    public class GoogleAnalyticsControl
    {
        public static readonly GoogleAnalyticsControl Instance = new GoogleAnalyticsControl();

        public void LogScreen(string title)
        {
            Console.WriteLine("Analytics screen: " + title);
        }

        public void LogEvent(string category, string action)
        {
            Console.WriteLine("Analytics event: " + category + " / " + action);
        }

        public void LogEvent(string category, string action, string label)
        {
            Console.WriteLine("Analytics event: " + category + " / " + action + " / " + label);
        }
    }
}
