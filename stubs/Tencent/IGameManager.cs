// Stand-in for LinKing.IGameManager (LinKing "Plusin" platform plugin): the game's manager scripts (GameManager,
// BattleManager) implement it to hear that the game has been initialised.
namespace LinKing
{
    public interface IGameManager
    {
        void OnGameInit();
    }
}
