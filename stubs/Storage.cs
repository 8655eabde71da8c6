// Stand-in for XNA's storage service (Microsoft.Xna.Framework.Storage), over a folder on this machine.
using System;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
    }
}
