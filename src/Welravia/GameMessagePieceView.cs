/*
 * Handles one game message: Initialize hands the piece's TextMeshPro child and CanvasGroup to its
 * GameMessagePiece model, and IsActiveChanged mirrors the model's active flag onto the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UniRx;
using uFrame.MVVM;

namespace Welravia
{
    public class GameMessagePieceView : GameMessagePieceViewBase
    {
        public override void Initialize()
        {
            base.Initialize();

            Debug.Log("[GameMessagePiece - Initailize]");

            GameMessagePiece.TextMessage = transform.Find("TextMessage").GetComponent<TextMeshProUGUI>();
            GameMessagePiece.MessageCanvasGroup = GetComponent<CanvasGroup>();
        }

        public override void IsActiveChanged(bool active)
        {
            Debug.Log("GameMessagePiece - IsActiveChanged : " + active);

            if (active)
            {
                // Moving it to last sibling draws a newly activated message above the others.
                transform.rectTransform().SetAsLastSibling();
            }          

            gameObject.SetActive(active);
        }
    }
}
