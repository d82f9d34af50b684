using System;

namespace Torlafen.Threads
{
    /// <summary>
    /// Delegate for loop thread.
    /// </summary>
    public delegate void DelegateLoopFunction();
}
