// Stand-in for the PrintScreen library, a Windows keyboard hook that blocks the Print Screen key
// while a protected document is open. X has no such hook, so this one hooks nothing.
using System;

namespace PrintScreen
{
    public class KeyboardHook : IDisposable
    {
        public void RemoveHook(bool remove)
        {
        }

        public void Dispose()
        {
        }
    }
}
