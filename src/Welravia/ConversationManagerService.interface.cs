namespace Welravia {
  using UnityEngine;
  using PixelCrushers.DialogueSystem;
  
  
  /// <summary>
  /// The different types of signals for the ConversationManager context
  /// </summary>
  public struct StartNPCGossipCommand
  {
    /// <summary>
    /// As a struct this is copied on every pass, but a default instance leaves every field null;
    /// only the constructor fills them.
    /// </summary>
    public string conversationTitle;
    public Transform speaker;
    public BarkHistory barkHistory;

    public StartNPCGossipCommand(string conversationTitle, Transform speaker, BarkHistory barkHistory)
    {
      this.conversationTitle = conversationTitle;
      this.speaker = speaker;
      this.barkHistory = barkHistory;
    }
  }
  
  /// <summary>
  /// The different types of signals for the ConversationManager context
  /// </summary>
  public struct StartPlayerGossipCommand
  {
    public string conversationTitle;
    public Transform speaker;
    /// <summary>
    /// Copies share this Transform reference, so every copy points at the same scene object.
    /// </summary>
    public Transform listener;
    public BarkHistory barkHistory;

    public StartPlayerGossipCommand(string converastionTitle, Transform speaker, Transform listener, BarkHistory barkHistory)
    {
      conversationTitle = converastionTitle;
      this.speaker = speaker;
      this.listener = listener;
      this.barkHistory = barkHistory;
    }
  }
}
