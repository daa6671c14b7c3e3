/*
 * Names the supported platforms, numbered implicitly from zero in declaration order.
 */
using Calabash.Serializer;

namespace GalriVia.ClientIPC
{
    public enum Platform
    {
        DANMU_HELPER,

        DOUYU,
        PANDA,
        LONGZHU,
        QUANMIN,
        HUOMAO,
        MOMO
    }
}
