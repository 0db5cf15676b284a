/*
 * Returns a game message piece view model to its idle state after the base reset: its text
 * emptied, its canvas group fully opaque and its active flag cleared.
 */
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class BaseGameMessagePieceController : BaseGameMessagePieceControllerBase
    {
        public override void ResetGameMessagePiece(BaseGameMessagePieceViewModel gameMessagePiece)
        {
            base.ResetGameMessagePiece(gameMessagePiece);

            Debug.Log("MessagePiece - ResetSystemMessagePiece");
            gameMessagePiece.TextMessage.text = string.Empty;
            gameMessagePiece.MessageCanvasGroup.alpha = 1f;
            gameMessagePiece.IsActive = false;
        }
    }
}
