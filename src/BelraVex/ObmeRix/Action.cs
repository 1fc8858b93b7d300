/*
 * Declares a parameterless delegate that returns nothing, usable as a plain callback.
 */
using System;

namespace BelraVex.ObmeRix
{
    public delegate void Action ();
}
