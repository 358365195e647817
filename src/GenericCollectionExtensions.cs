/*
 * Adds IsIn, which checks whether a value equals any of the given arguments using the array's
 * Contains.
 */
using System.Collections.Generic;

public static class GenericCollectionExtensions
{
    public static bool IsIn<T>( this T @this, params T[] possibles )
    {
        return ((ICollection<T>)possibles).Contains( @this );
    }
    
}
