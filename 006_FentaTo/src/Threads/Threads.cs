/*
 * Declares a parameterless, void delegate type for loop functions.
 */
using FentaTo.Observer;

namespace FentaTo.Threads
{
    public delegate void DelegateLoopFunction();
}
