/*
 * Holds one outgoing multiplayer payload together with its priority, the recipient's id and
 * whether its receipt has been acknowledged. Every value is fixed at construction except the
 * acknowledgement flag, which can be changed later.
 */
using System;

namespace Assets.Scripts.Multiplayer
{
    class MultiplayerMessage
    {
        private short messagePriority;
        private String messageRecipient;
        private Boolean messageReceivedAck;
        /// <summary>
        /// The array is stored by reference, so later changes to the caller's array show through
        /// Message.
        /// </summary>
        private byte[] message;
        public MultiplayerMessage(short messagePriority, String messageRecipient, Boolean messageReceivedAck, byte[] message)
        {
            this.messagePriority = messagePriority;
            this.messageRecipient = messageRecipient;
            this.messageReceivedAck = messageReceivedAck;
            this.message = message;
        }

        public short MessagePriority
        {
            get { return messagePriority; }
        }

        public String MessageRecipient
        {
            get { return messageRecipient; }
        }

        public Boolean MessageReceivedAck
        {
            get { return messageReceivedAck; } set { messageReceivedAck = value; }
        }

        public byte[] Message
        {
            get { return message; }
        }



    }
}
