/*
 * Stamps each change request with its UTC construction time in Created.
 */
using System;

namespace Monitor.Shared.General
{
    public abstract class ChangeRequest
    {
        public DateTime Created { get; } = DateTime.UtcNow;
    }
}
