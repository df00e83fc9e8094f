/*
 * Declares a PlayerPositions subtype that adds nothing beyond an empty public constructor.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace Assets.Scripts
{
    public class MultiplayerPlayerPositions : PlayerPositions
    {
        public MultiplayerPlayerPositions()
        {
            
        }     
    }
}
