// Stand-in for System.Management.Instrumentation (.NET Framework only; the System.Management package for .NET lacks it): holds only what the program uses.
using System;

namespace System.Management.Instrumentation
{
    /// <summary>The exception thrown to indicate that no instances are returned by a provider.</summary>
    public class InstanceNotFoundException : SystemException
    {
        public InstanceNotFoundException(string message)
            : base(message)
        {
        }
    }
}
