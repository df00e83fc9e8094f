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

        public void Clear()
        {
            invitation = null;
        }
    }
}
