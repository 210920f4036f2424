/*
 * Lists call moments with explicit values from one: Click, Finished, Awake and Start.
 */
namespace Creatures
{
    public enum WhenTheCall
    {
        Click = 1,
        Finished = 2,
        Awake = 3,	
        Start = 4,    
    }
}
