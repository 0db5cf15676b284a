namespace Welravia
{
    /// <summary>
    /// Something that asks for a valid conversation (FindValidConversationCommand.Sender): the conversation manager
    /// puts the one it found, or null, into ConversationInfo.
    /// </summary>
    public interface IConversationTrigger
    {
        /// <summary>
        /// Can hold null when no valid conversation was found.
        /// </summary>
        ConversationInfo ConversationInfo { get; set; }
    }
}
