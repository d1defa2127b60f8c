// Stand-in for Melrilix.ProSystemFx.Security.Sso.Session: the single sign-on session manager and the strategies that follow its events.
namespace Melrilix.ProSystemFx.Security.Sso.Session
{
    using System;
    using System.Collections.Generic;

    public enum SessionExtendEventStatus
    {
        NotHandled,
        Handled,
    }

    public class SessionCreatingEventArgs : EventArgs
    {
    }

    public class SessionCreatedEventArgs : EventArgs
    {
    }

    public class SessionExpiringEventArgs : EventArgs
    {
    }

    public class SessionExpiredEventArgs : EventArgs
    {
    }

    public class SessionExtendEventArgs : EventArgs
    {
        public SessionExtendEventStatus Status { get; set; }
    }

    /// <summary>
    /// A party interested in the session's life: a registered strategy is told when the session is created,
    /// extended, about to expire or expired. Every step does nothing unless overridden.
    /// </summary>
    public abstract class PfxSessionStrategy
    {
        public virtual void OnSessionCreating(object sender, SessionCreatingEventArgs sessionEventArgs)
        {
        }

        public virtual void OnSessionCreated(object sender, SessionCreatedEventArgs sessionEventArgs)
        {
        }

        public virtual void OnSessionBeforeExtend(object sender)
        {
        }

        public virtual void OnSessionExtend(object sender, SessionExtendEventArgs sessionEventArgs)
        {
        }

        public virtual void OnSessionAfterExtend(object sender, SessionExtendEventArgs sessionEventArgs)
        {
        }

        public virtual void OnSessionExpiring(object sender, SessionExpiringEventArgs sessionEventArgs)
        {
        }

        public virtual void OnSessionExpired(object sender, SessionExpiredEventArgs sessionEventArgs)
        {
        }

        public virtual void OnSDKSessionRenewStatus(object sender, SessionExtendEventArgs sessionEventArgs)
        {
        }
    }

    /// <summary>The process's session manager: keeps the strategies registered with it, each once.</summary>
    public sealed class SessionManager
    {
        private static readonly SessionManager Manager = new SessionManager();
        private readonly List<PfxSessionStrategy> strategies = new List<PfxSessionStrategy>();

        private SessionManager()
        {
        }

        public static SessionManager Instance()
        {
            return Manager;
        }

        public void Register(PfxSessionStrategy strategy)
        {
            lock (this.strategies)
            {
                if (strategy != null && !this.strategies.Contains(strategy))
                {
                    this.strategies.Add(strategy);
                }
            }
        }

        public void Remove(PfxSessionStrategy strategy)
        {
            lock (this.strategies)
            {
                this.strategies.Remove(strategy);
            }
        }
    }
}
