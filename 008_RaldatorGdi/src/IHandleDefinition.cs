/*
 * Describes an object that exposes a numeric id and a native handle.
 */
using System;

namespace Raldator.Gdi
{
    interface IHandleDefinition
    {
        int Id { get; }
        IntPtr Handle { get; }
    }
}
