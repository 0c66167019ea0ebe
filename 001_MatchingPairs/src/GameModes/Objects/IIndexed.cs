/*
 * Declares a settable integer Index for implementing types.
 */
using System;

namespace Matching_Pairs.GameModes.Objects
{
    public interface IIndexed
    {
        int Index { get; set; }
    }
}
