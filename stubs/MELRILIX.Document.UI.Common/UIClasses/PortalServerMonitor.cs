// Stand-in for MELRILIX.Document.UI.Common.UIClasses.PortalServerMonitor and its event types: tells the views whether the portal server can be reached.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;

    public delegate void PortalServerConnectionStatusChangedEventHandler(object sender, PortalServerConnectionStatusEventArgs e);

    public class PortalServerConnectionStatusEventArgs : EventArgs
    {
        public PortalServerConnectionStatusEventArgs(bool isPortalServerConnected)
        {
            this.IsPortalServerConnected = isPortalServerConnected;
        }

        public bool IsPortalServerConnected { get; private set; }
    }

    /// <summary>
    /// Holds the last known state of the portal server connection (not connected until the host or a connection
    /// check reports it) and raises PortalServerConnectionStatusChanged whenever that state changes.
    /// </summary>
    public static class PortalServerMonitor
    {
        private static readonly object SyncRoot = new object();
        private static bool isPortalServerAvailable;

        public static event PortalServerConnectionStatusChangedEventHandler PortalServerConnectionStatusChanged;

        public static bool IsPortalServerAvailable
        {
            get
            {
                lock (SyncRoot)
                {
                    return isPortalServerAvailable;
                }
            }

            set
            {
                lock (SyncRoot)
                {
                    if (isPortalServerAvailable == value)
                    {
                        return;
                    }

                    isPortalServerAvailable = value;
                }

                PortalServerConnectionStatusChangedEventHandler handler = PortalServerConnectionStatusChanged;
                if (handler != null)
                {
                    handler(null, new PortalServerConnectionStatusEventArgs(value));
                }
            }
        }
    }
}
