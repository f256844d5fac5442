// Stand-in for the engine fork of Json.NET's AotHelper: hints for ahead-of-time compilers, nothing to do on this runtime.
using System;

namespace Newtonsoft.Json.Utilities
{
    public static class AotHelper
    {
        public static void Ensure(Action action) { }
        public static void EnsureList<T>() { }
    }
}
