/*
 * Session strategy that marks each session-extend event as handled and leaves every other session
 * callback empty.
 */
using Melrilix.ProSystemFx.Security.Sso.Session;

namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
	public class SessionStrategy : PfxSessionStrategy
	{
		public override void OnSessionExtend(object sender, SessionExtendEventArgs sessionEventArgs)
		{
			// This is the only override with a body; the empty overrides below take no action when
			// those events fire.
			sessionEventArgs.Status = SessionExtendEventStatus.Handled;
		}
		public override void OnSessionExpiring(object sender, SessionExpiringEventArgs sessionEventArgs)
		{
		}
		public override void OnSessionAfterExtend(object sender, SessionExtendEventArgs sessionEventArgs)
		{
		}
		public override void OnSessionBeforeExtend(object sender)
		{
		}
		public override void OnSessionCreated(object sender, SessionCreatedEventArgs sessionEventArgs)
		{
		}
		public override void OnSessionCreating(object sender, SessionCreatingEventArgs sessionEventArgs)
		{
		}
		public override void OnSessionExpired(object sender, SessionExpiredEventArgs sessionEventArgs)
		{
		}
		public override void OnSDKSessionRenewStatus(object sender, SessionExtendEventArgs sessionEventArgs)
		{
		}
	}
}
