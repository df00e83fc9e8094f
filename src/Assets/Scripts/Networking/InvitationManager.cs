using GooglePlayGames.BasicApi.Multiplayer;

namespace Assets.Scripts.Networking
{
    /*
     * Holds the last invitation to a multiplayer room that reached this player, until it is accepted.
     */
    public class InvitationManager
    {
        private static InvitationManager invitationManagerInstance = new InvitationManager();
        private Invitation invitation;

        public static InvitationManager Instance
        {
            get { return invitationManagerInstance; }
        }

        public Invitation Invitation
        {
            get { return invitation; }
        }

        /*
         * Registered with Google Play Games for invitations: keeps the one that came in until it is accepted
         */
        public void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
        {
            this.invitation = invitation;
        }

        public void Clear()
        {
            invitation = null;
        }
    }
}
