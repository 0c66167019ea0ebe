/*
 * Game screens and phases as int values, numbered from 0 in declaration order.
 */
namespace MetaEngine
{
    public enum GameState : int
    {
        /// <summary>
        /// TitleScreen is 0, the default value.
        /// </summary>
        TitleScreen,
        MainMenu,
        InstructionScreen,            
        Gallery,
        PickGameMode,
        PlayingState,        
        Options,        
        GameOver,        
        HighScores,
        PurchaseScreen,        
        PressStartScreen,
        Credits,        
    }
}
