/*
 * Event data that carries a single Score to the event's handlers.
 */
using System;
using Matching_Pairs.GameModes.Objects;

namespace Matching_Pairs.GameModes
{
    public class GameCompletedEventArgs : EventArgs
    {
        public Score Score { get; set; }
    }
}
