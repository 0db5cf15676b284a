using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// GameMessagePiece 컨트롤러
    /// </summary>
    public class GameMessagePieceController : GameMessagePieceControllerBase
    {
    }
}
