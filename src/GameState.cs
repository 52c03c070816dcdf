/// <summary>
/// Phases of the game; each state manager reports one as its State.
/// </summary>
public enum GameState
{
    Loading,    //0 
    PreIntro,   //1
    Intro,      //2
    Gameplay,   //3
    Over,       //4
    Exiting,    //5
    Shutdown,   //6
}
