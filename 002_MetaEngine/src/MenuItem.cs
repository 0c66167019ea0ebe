/*
 * Seven menu entries as int values, numbered 0 to 6 in order.
 */
namespace MetaEngine
{
    public enum MenuItem : int
        {
            SinglePlayer,
            MultiPlayer,
            Gallery,
            HighScores,            
            HowTo,
            Purchase,
            Exit,                
        }
}
