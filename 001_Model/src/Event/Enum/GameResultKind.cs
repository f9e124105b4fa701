/*
 * Game outcome; Nothing is 0, so it is the default.
 */
namespace Model.Event.Enum
{
    public enum GameResultKind
    {
        Nothing,
        Win,
        Lose,
        Draw
    }
}
