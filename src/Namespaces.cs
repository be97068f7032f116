/*
 * Namespaces that files import although they use no type from them.
 */
namespace AlleTo.Network.Hashing
{
}

namespace AlleTo.Byte_Unified
{
}

namespace EvveRen.Utils
{
}

namespace EvveRen.Services
{
}

namespace Com.Torrotor.Achievement
{
}

namespace Events
{
}
