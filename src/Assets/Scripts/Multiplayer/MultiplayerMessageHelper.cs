/*
 * Keeps, for each participant, the messages sent to them under numeric ids, and sends each new id
 * to that participant on a reliable channel so that acknowledgements can be matched with
 * updateRecipientAckStatus. The constructor's recipient list fixes which ids are known, and any
 * other recipient id makes the lookups throw.
 */
using GooglePlayGames.BasicApi.Multiplayer;
using System;
using System.Collections.Generic;
using System.Text;

namespace Assets.Scripts.Multiplayer
{
    class MultiplayerMessageHelper
    {
        private Dictionary<String, Dictionary<double, MultiplayerMessage>> recipientMessageMapper = new Dictionary<String, Dictionary<double, MultiplayerMessage>>();
        /// <summary>
        /// This counter is static, so every helper instance shares it and ids keep rising instead
        /// of restarting at zero.
        /// </summary>
        public static double messageId = 0;

        public MultiplayerMessageHelper(List<Participant> listOfRecipients)
        {
            foreach (Participant recipient in listOfRecipients)
            {
                recipientMessageMapper.Add(recipient.ParticipantId, new Dictionary<double, MultiplayerMessage>());
            }
        }

        public void addMessageSentToRecipient(String recipientId, MultiplayerMessage messageSent)
        {
            Dictionary<double, MultiplayerMessage> participantSentMessages =  recipientMessageMapper[recipientId];
            // This is a post-increment: with the counter at 0, the message is stored under 0 and
            // the counter becomes 1.
            double sentMessageId = MultiplayerMessageHelper.messageId++;
            participantSentMessages.Add(sentMessageId, messageSent);

            byte[] byteArray = BitConverter.GetBytes(sentMessageId);
            // The packet is nine bytes: the acknowledge tag at index 0, then the id's eight bytes
            // in the platform's byte order. The message payload itself is not included.
            byte[] union = new byte[byteArray.Length + 1];
            union[0] = MultiplayerMessageMapper.ACKNOWLEDGE_MESSAGE;
            Array.Copy(byteArray, 0, union, 1, byteArray.Length);

            ThuneeMultiplayerManager.sendMessageToParticipant(ThuneeMultiplayerManager.GetParticipantById(recipientId), union, (short)MultiplayerMessageMapper.MessagePriority.RELIABLE);

        }

        public Dictionary<double, MultiplayerMessage> getMessagesSentToRecipient(String recipientId)
        {
            return recipientMessageMapper[recipientId];
        }

        public void updateRecipientAckStatus(String recipientId, double messageId, Boolean ackStatus)
        {
            Dictionary<double, MultiplayerMessage> participantSentMessages = getMessagesSentToRecipient(recipientId);
            participantSentMessages[messageId].MessageReceivedAck = ackStatus;
        }

    }
}
